/*
 * Exports every scene Localize component's term as one CSV row into the project's Resources
 * folder, with one column per language and the term key last. Start does all the work:
 * it gathers rows into a list, joins each row with commas, and writes the file in one pass,
 * overwriting any earlier copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using I2.Loc;
using System;

public class LocalizationCSVGenerator : MonoBehaviour {

	public int NoOfLanguages = 11;

	void Start()
	{
		Localize[] localizeComponents = GameObject.FindObjectsOfType<Localize>();
		List<string[]> myList = new List<string[]>();
		//First line 
		string[] strHead = new string[NoOfLanguages+1];
		// Indexes 0 to 11 are written, so NoOfLanguages must be at least 11.
		strHead[0]="English";
		strHead[1]="Arabic";
		strHead[2]="French";
		strHead[3]="Russian";
		strHead[4]="Chinese";
		strHead[5]="Japanese";
		strHead[6]="Persian";
		strHead[7]="Spanish";
		strHead[8]="Portuguese";
		strHead[9]="German";
		strHead[10]="Turkish";
		strHead[11]="Term";
		myList.Add(strHead);
		for (int i = 0; i < localizeComponents.Length; i++)
		{
			TermData item = LocalizationManager.GetTermData(localizeComponents[i].Term);
			string[] strLangs = new string[NoOfLanguages+1];
			if (item != null)
			{
				for (int j = 0; j < item.Languages_Touch.Length; j++) 
				{
				// An untouched translation falls back to the stored one, and commas become spaces
				// so no field splits into extra CSV columns.
				if (item.Languages_Touch[j] == string.Empty || item.Languages_Touch[j] == null ) {
					strLangs[j] = item.Languages[j].Replace(",", " "); 
				}
				else
				{
					strLangs[j] = item.Languages_Touch[j].Replace(",", " "); 
				}

			}
				// The term goes right after the last language, so with 11 languages it fills
				// column 11 under the "Term" header.
				strLangs[item.Languages_Touch.Length] = item.Term;

				myList.Add(strLangs);

			}
		}


		string[][] output = new string[myList.Count][];

		for (int i = 0; i < output.Length; i++)
		{
			output[i] = myList[i];
		}

		int length = output.GetLength(0);
		string delimiter = ",";
		
		StringBuilder sb = new StringBuilder();
		
		for (int index = 0; index < length; index++)
			sb.AppendLine(string.Join(delimiter, output[index]));
		
		string filePath = GetPath();
		
		StreamWriter outStream = System.IO.File.CreateText(filePath);
		outStream.WriteLine(sb);
		outStream.Close();
		Debug.Log("CSV Saved Successfully To Path = "+filePath);
	}




	private string GetPath()
	{
		
		return Application.dataPath +"/Resources/"+"YALGHARLocalizationFile.csv";
	}
}
