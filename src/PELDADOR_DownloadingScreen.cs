/*
 * Downloads a mission in two steps: the scene bundle first and, after it succeeds, the resource
 * bundle for the same lowercased name, each on its own temporary GameObject. It stays subscribed
 * to the downloaders' static events until the resource succeeds or any download fails, and
 * forwards progress and completion to LevelManager. Any failure resets the current mission in
 * GameState to k_None.
 */
using UnityEngine;
using UnityEngine.UI;

public class PELDADOR_DownloadingScreen : MonoBehaviour
{
    AssetBundleDownloader sceneDownloader;
    AssetBundleDownloader resourceDownloader;
    string baseUrl = "https://downloads.example/LeaderBoard/downloadFile";
    string fileName;

    public float downloadBarScaleX;

    public void DownloadScene(string file)
    {
        AssetBundleDownloader.downloadComplete += DownloadSuccessful;
        AssetBundleDownloader.downloadFailed += DownloadFailed;
        AssetBundleDownloader.downloadProgress += Progress;
        // Lowercased once here and reused for both requests, so the server is asked for the same
        // name the file is saved under.
        fileName = file.ToLower();
        GameObject sceneGameObject = new GameObject();
        sceneGameObject.name = "scene";
        sceneDownloader = sceneGameObject.AddComponent<AssetBundleDownloader>();
        sceneDownloader.DownloadGame(baseUrl, fileName, true);
    }
    
    void DownloadSuccessful(AssetBundleDownloader downloader)
    {
        if(downloader.isScene)
        {
            // Only the in-memory bundle is released; the saved file stays on disk, and false keeps
            // any objects already loaded from it.
            downloader.assetBundle.Unload(false);
            Destroy(downloader.gameObject);
            GameObject resourceGameObject = new GameObject();
            resourceGameObject.name = "resource";
            resourceDownloader = resourceGameObject.AddComponent<AssetBundleDownloader>();
            resourceDownloader.DownloadGame(baseUrl, fileName, false);
        }
        else
        {
            AssetBundleDownloader.downloadComplete -= DownloadSuccessful;
            AssetBundleDownloader.downloadFailed -= DownloadFailed;
            AssetBundleDownloader.downloadProgress -= Progress;
            resourceDownloader.assetBundle.Unload(false);
            Destroy(resourceDownloader.gameObject);
            LevelManager.Instance.CheckMissionLocksCompletedRewards();
            LevelManager.Instance.CloseDownloadPanel();
           
        }
    }

    void DownloadFailed(AssetBundleDownloader downloader)
    {
        AssetBundleDownloader.downloadComplete -= DownloadSuccessful;
        AssetBundleDownloader.downloadFailed -= DownloadFailed;
        AssetBundleDownloader.downloadProgress -= Progress;
        GameState.GetInstance.currentMission = GameState.AllMissions.k_None;

        // On a scene failure the failing downloader is destroyed, while on a resource failure the
        // field resourceDownloader is the one destroyed.
        if(downloader.isScene)
        {
            Destroy(downloader.gameObject);
        }
        else
        {
            Destroy(resourceDownloader.gameObject);
        }
    }


    /// <summary>
    /// Overload for callers outside the event flow: it tears down whichever downloaders still
    /// exist, and Unity's null check on destroyed objects skips any that are already gone.
    /// </summary>
    public void DownloadFailed()
    {
        AssetBundleDownloader.downloadComplete -= DownloadSuccessful;
        AssetBundleDownloader.downloadFailed -= DownloadFailed;
        AssetBundleDownloader.downloadProgress -= Progress;
        GameState.GetInstance.currentMission = GameState.AllMissions.k_None;

        if(sceneDownloader && sceneDownloader.gameObject)
        {
            Destroy(sceneDownloader.gameObject);
        }
        if(resourceDownloader && resourceDownloader.gameObject)
        {
            Destroy(resourceDownloader.gameObject);
        }
    }

    void Progress(AssetBundleDownloader bundleDownloader)
    {

        if (bundleDownloader.isScene)
        {
            // Multiplying and then dividing by 10 leaves the value unchanged, so 0.4 gives 0.4;
            // during the resource download this is skipped and the last scene value is sent again.
            downloadBarScaleX = (10f * bundleDownloader.progress) / 10;
        }
        LevelManager.Instance.UpdateDownloadPanel(downloadBarScaleX);
    }
}
