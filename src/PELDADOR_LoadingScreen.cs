/*
 * On start, loads the scene whose name GameState gives for the current mission or, with
 * testBundleLocal, takes the copy path below when that scene is not in the build; while enabled
 * it listens to LoadLocalGame's events. When both bundles report ready it waits half a second and
 * opens the first scene inside the scene bundle. Its copy path walks a list of bundle names,
 * copies each missing one from streaming assets into persistent storage, and finishes by calling
 * LoadLocalGame.LoadGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;

public class PELDADOR_LoadingScreen:MonoBehaviour
{

	int counter;
	bool isGameLoaded;
	string fileName;
	ArrayList assetBundleNames = new ArrayList();

	public bool testBundleLocal = true;

	void OnDisable()
	{
		LoadLocalGame.loadLocalComplete -= OnLoadGameComplete;
		LoadLocalGame.loadLocalFailed -= OnLoadGameFailed;
	}

	void OnEnable()
	{
		LoadLocalGame.loadLocalComplete += OnLoadGameComplete;//INVOKED WHEN THE GAME GETS LOADED FROM THE LOCAL STORAGE OF APP
		LoadLocalGame.loadLocalFailed += OnLoadGameFailed;//INVOKED WHEN GAME GETS FAILED - ERROR WHILE LOADING
	}

	void LoadFullGame()
	{
		Debug.Log("Game Load Complete");
		// The scene is taken from the first path the bundle lists, and its file name without
		// extension is the name SceneManager accepts; for example, a path ending in
		// Levels/Mission2.unity gives Mission2.
		string[] levelPaths = LoadLocalGame.CurrentLoadedGame.sceneLoadFile.assetBundle.GetAllScenePaths();
		string levelName = Path.GetFileNameWithoutExtension(levelPaths[0]);
		Debug.Log("Scene Name = " + levelName);
		SceneManager.LoadScene(levelName);
	}

	void OnLoadGameComplete()
	{
		isGameLoaded = true;
		Invoke("LoadFullGame",0.5f);
	}

	void OnLoadGameFailed()
	{
		isGameLoaded = false;
		Debug.Log("Game Load Failed");
	}

	void Start()
	{
		string sceneName = GameState.GetInstance.SceneName((int)GameState.GetInstance.currentMission);
		if(testBundleLocal && !Application.CanStreamedLevelBeLoaded(sceneName))
		{
			AssignAssetBundleNames();
			CopyAssetBundles((string)assetBundleNames[counter]);
			return;
		}
		SceneManager.LoadScene(sceneName);
	}

	void CopyAssetBundles(string fileName)
	{
		if(!doesFileExist(fileName))
		{
			StartCoroutine(WriteAssetBundles(fileName));
		}
		else
		{
			// Files already in persistent storage are not copied again; counter indexes
			// assetBundleNames, and the chain of calls ends when counter reaches Count.
			counter++;
			if(counter < assetBundleNames.Count)
			{
				CopyAssetBundles((string)assetBundleNames[counter]);
			}
			else //COPY COMPLETE
			{
				Invoke("CopyComplete",0.5f);
			}
		}
	}

	IEnumerator WriteAssetBundles(string fileName)
	{
		string filePath = System.IO.Path.Combine(Application.streamingAssetsPath,fileName);
		// A path with a scheme, as on Android where streaming assets sit inside the package, has
		// to be read through WWW; otherwise it is a plain file read.
		if(filePath.Contains("://"))  
		{
			WWW www = new WWW(filePath);
			yield return www;  
			// A failed read saves nothing, so the next start copies the bundle again.
			if(string.IsNullOrEmpty(www.error))
			{
				SaveBytesAsFile(Application.persistentDataPath+"/"+fileName,www.bytes); 
				Debug.Log("Copied = " + fileName);    
			}
		}  
		else
		{  
			SaveBytesAsFile(Application.persistentDataPath+"/"+fileName,System.IO.File.ReadAllBytes(filePath)); 
			Debug.Log("Copied = " + fileName); 
		}
		counter++;
		if(counter < assetBundleNames.Count)
		{
			CopyAssetBundles((string)assetBundleNames[counter]);
		}
		else //COPY COMPLETE
		{
			Invoke("CopyComplete",0.5f);
		}
	}

	private void SaveBytesAsFile(string _path, byte[] _data)
	{
		// We must save the downloaded bytes so we can access the asset bundle next time from the file
		// instead of downloading again. This will load faster when the same asset is loaded next.
		System.IO.File.WriteAllBytes(_path, _data);
	}

	void AssignAssetBundleNames()
	{
		string gameURLName = GameState.GetInstance.SceneName((int)GameState.GetInstance.currentMission);
		// Names follow the same lowercase pattern the downloader saves under; for example,
		// Mission2 gives mission2scene.unity3d and mission2resources.unity3d.
		string sceneFileName = string.Format("{0}scene.unity3d",gameURLName.ToLower());
		string resourceFileName = string.Format("{0}resources.unity3d",gameURLName.ToLower());
		assetBundleNames.Add(sceneFileName);
		assetBundleNames.Add(resourceFileName);
	}

	public static bool doesFileExist(string fileName)
	{
		var fileInfo = new FileInfo(Application.persistentDataPath +"/" +fileName);
		bool doesExist = true;
		if(fileInfo == null || !fileInfo.Exists)
		{
			doesExist = false;
		}
		return doesExist;
	}

	public static void DeleteIfFileExist(string fileName)
	{
		var fileInfo = new FileInfo(Application.persistentDataPath +"/" +fileName);
		if(fileInfo == null || !fileInfo.Exists) return;
		fileInfo.Delete();
	}

    void CopyComplete()
    {
		LoadLocalGame.LoadGame();
    }
}
