/*
 * Fills one leaderboard row; a name longer than 17 characters is cut to 14 plus an ellipsis,
 * giving 17.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardEntry : MonoBehaviour 
{
	public Text rankText;
	public Text nameText;
	public Text scoreText;

	public void PopulateTextItems(string rank, string name, string score)
	{
		if(name.Length>17)
		{
			name = name.Substring(0,14) + "...";
		}
		rankText.text = rank;
		nameText.text = name;
		scoreText.text = score;
	}
}
