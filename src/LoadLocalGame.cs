/*
 * Owns the pair of bundle loaders for one mission and acts as the single current-game holder that
 * other code asks for assets. LoadGame first unloads any previous game, then builds a persistent
 * GameObject carrying this component and two AssetBundleLoader components, fills in the lowercased
 * bundle file names and subscribes to the loaders' static events. Start, which Unity runs
 * afterward, reads both hashes from GameState and starts the two loads. Success from both raises
 * loadLocalComplete, while the first failure unsubscribes and raises loadLocalFailed. Asset
 * lookups go to the resource bundle when one exists and fall back to Resources otherwise.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Class is responsible for loading game via negotiated scene and resource bundles
/// fileName --> is the file or bundle to be loaded from the local storage
/// </summary>
public class LoadLocalGame: MonoBehaviour
{
	public AssetBundleLoader sceneLoadFile; //Class for handling the scene asset bundle
	public AssetBundleLoader resourceLoadFile;

	string sceneFileName;
	string resourceFileName;

	/// <summary>
	/// Set by LoadGame and cleared only by UnLoadCurrentGame; a non-null value means a loader
	/// object exists, though its bundles may still be loading.
	/// </summary>
	public static LoadLocalGame CurrentLoadedGame = null;

	bool sceneLoaded;
	bool resourcesLoaded;

	//Delegate to handle call back to notify the loading is complete
	public delegate void OnLoadGameComplete();
	public static event OnLoadGameComplete loadLocalComplete;

	public delegate void OnLoadGameFailed();
	public static event OnLoadGameFailed loadLocalFailed;

	void OnDisable()
	{
		AssetBundleLoader.loadFromStorageComplete -= OnLoadFromStorageComplete; //INVOKED WHEN THE GAME GETS SUCCESSFULLY LOADED FROM THE CACHE
		AssetBundleLoader.loadFromStorageFailed -= OnLoadFromStorageFailed; //INVOKED WHEN LOADING THE GAME FROM THE CACHE FAILS
	}

	/// <summary>
	/// LoadGame fills in the file names right after AddComponent, before Unity calls Start on the
	/// new component, so they are set when the loads begin.
	/// </summary>
	void Start()
	{
		//LOAD HASH VALUES FROM THE GAME STATE
		resourceLoadFile.hash = Hash128.Parse(GameState.GetInstance.ResourcesHash((int)GameState.GetInstance.currentMission));
		sceneLoadFile.hash = Hash128.Parse(GameState.GetInstance.SceneHash((int)GameState.GetInstance.currentMission));

		sceneLoadFile.loadFileFromLocalStorage(sceneFileName,true);
		resourceLoadFile.loadFileFromLocalStorage(resourceFileName,false);
	}

	/// <summary>
	/// Function to unload current game if it was loaded before loading the asset from the memory.
	/// Asset from the memory could be loaded in a lower priority also by unloading.
	/// </summary>
	public static void UnLoadCurrentGame()
	{
		//UnLoad the asset bundle if it exists in the memory.
		if(CurrentLoadedGame != null)
		{
			if(CurrentLoadedGame.sceneLoadFile.assetBundle != null)
			{
				//True Indicates all the assets are unloaded from the memory also.
				//False just unloads the assetbundle.
				CurrentLoadedGame.sceneLoadFile.assetBundle.Unload(true);
			}
			if(CurrentLoadedGame.resourceLoadFile.assetBundle != null)
			{
				CurrentLoadedGame.resourceLoadFile.assetBundle.Unload(true);
			}
			//Class is destroyed once bundle is uloaded.
			Destroy(CurrentLoadedGame.gameObject);
			CurrentLoadedGame = null;
		}
	}

    public static void LoadGame()
    {
        UnLoadCurrentGame();
        string gameURLName = GameState.GetInstance.SceneName((int)GameState.GetInstance.currentMission);
		GameObject go = new GameObject("LocalLoader" + "-" + gameURLName);
		LoadLocalGame loader = go.AddComponent<LoadLocalGame>();
		loader.resourceLoadFile = go.AddComponent<AssetBundleLoader>();
		loader.sceneLoadFile = go.AddComponent<AssetBundleLoader>();
		loader.sceneFileName = string.Format("{0}scene.unity3d", gameURLName.ToLower());
		loader.resourceFileName = string.Format("{0}resources.unity3d", gameURLName.ToLower());

		AssetBundleLoader.loadFromStorageComplete += loader.OnLoadFromStorageComplete; //RECIEVER
		AssetBundleLoader.loadFromStorageFailed += loader.OnLoadFromStorageFailed;

		// Passing the component keeps its whole GameObject, both loaders included, alive across
		// the scene changes that follow.
		DontDestroyOnLoad(loader);

		CurrentLoadedGame = loader;

    }
		
	public static UnityEngine.Object getAssetAccordingToAvailableResource(string _path)
	{
		if(GetCurrentlyLoadedGameBundle() == null)
		{
			return Resources.Load(_path);
		}
		else
		{
			// Only the last path segment is used as the asset name inside the bundle, so
			// Prefabs/Enemies/Rocket looks up Rocket; with no game loaded, the full path goes to
			// Resources.Load.
			string[] parts = _path.Split('/');
			string lastPath = parts[parts.Length - 1];
			return GetCurrentlyLoadedGameBundle().LoadAsset(lastPath);
		}
	}

	public static T getAssetAccordingToAvailableResource<T>(string _path) where T:UnityEngine.Object
	{
		if(GetCurrentlyLoadedGameBundle() == null)
		{
			return (T)Resources.Load(_path,typeof(T));
		}
		else
		{
			string[] parts = _path.Split('/');
			string lastPath = parts[parts.Length - 1];

			return (T)GetCurrentlyLoadedGameBundle().LoadAsset(lastPath,typeof(T));
		}
	}

	public static AssetBundle GetCurrentlyLoadedGameBundle()
	{
		if(CurrentLoadedGame != null)
		{
			// Assets are served from the resource bundle only; this method never returns the scene
			// bundle.
			return CurrentLoadedGame.resourceLoadFile.assetBundle;
		}
		else
		{
			return null;
		}
	}

	void OnLoadFromStorageComplete(AssetBundleLoader loader)
	{
		Debug.Log("Success:" + loader.fileName);
		if(loader == sceneLoadFile)
		{
			sceneLoaded = true;
		}
		if(loader == resourceLoadFile)
		{
			resourcesLoaded = true;
		}

		// Completion is raised only after both flags are set, whichever loader finishes first;
		// each loader's coroutine reports once, so the event fires once per load.
		if(resourcesLoaded && sceneLoaded)
		{
			if(loadLocalComplete != null)
			{
				loadLocalComplete();
			}
		}
			
	}

    void OnLoadFromStorageFailed(AssetBundleLoader loader)
    {
		Debug.Log("Fail:" + loader.fileName);
		// Failures from loaders that belong to other LoadLocalGame objects are ignored; on its own
		// failure the handlers are removed, so a later success from the other loader is not
		// counted.
		if(loader == sceneLoadFile || loader == resourceLoadFile)
		{
			AssetBundleLoader.loadFromStorageComplete -= OnLoadFromStorageComplete;
			AssetBundleLoader.loadFromStorageFailed -= OnLoadFromStorageFailed;
			//ERROR IN LOADING THE GAME
			if(loadLocalFailed != null)
			{
				loadLocalFailed();
			}
		}


    }

}
