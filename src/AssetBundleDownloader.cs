/*
 * Requests one mission bundle by POSTing a JSON body with a token and a platform-prefixed file
 * name. It reports progress, failure or success through static events shared by every downloader
 * instance. On success it writes the raw response bytes to persistent storage under a lowercased
 * name ending in scene.unity3d or resources.unity3d, which is the name the local loaders later
 * read. Because the events are static, subscribers receive calls from all downloaders and tell
 * them apart by the instance passed, for example by its isScene flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Class is used to download bundles from URL
public class AssetBundleDownloader : MonoBehaviour
{

    /// <summary>
    /// Bundle decoded from the response; it stays loaded after success, so the receiver of
    /// downloadComplete decides when to unload it.
    /// </summary>
    public AssetBundle assetBundle;
    public string urlName;
    public string fileName;
    public bool isScene;
    /// <summary>
    /// Fraction from 0 to 1, copied from the request each frame while it runs and reset to 0 by
    /// DownloadGame.
    /// </summary>
    public float progress;

    //Delegates for download complete and download failed
    public delegate void OnDownloadComplete(AssetBundleDownloader loader);

    public static event OnDownloadComplete downloadComplete;

    public delegate void OnDownloadFailed(AssetBundleDownloader loader);

    public static event OnDownloadFailed downloadFailed;

    public delegate void OnDownloadProgress(AssetBundleDownloader loader);

    public static event OnDownloadProgress downloadProgress;
    /// <summary>
    /// Public Function to initiate Downloading by the  class which needs to download the bundle.
    /// Example RemoteLoader.
    /// </summary>
    /// @param _urlName : Url from Where the bundle needs to be downloaded
    /// @param _fName : Name of the Bundle to be Downloaded
    public void DownloadGame(string _urlName, string _fName, bool _isScene)
    {
        // The coroutine reads these fields rather than parameters, and listeners read them back
        // from the instance passed with each event.
        urlName = _urlName;
        fileName = _fName;
        isScene = _isScene;
        progress = 0;
        StartCoroutine(loadAssetBundle());
    }

    IEnumerator loadAssetBundle()
    {
        Hashtable form = new Hashtable();
        form.Add("token", "<DOWNLOAD_SERVICE_TOKEN>");
        // Any platform other than iPhone, the editor included, takes the Android/ folder; for
        // example, fileName mission2 with isScene true requests Android/mission2scene.unity3d.
        string platform = "iOS";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = "iOS/";
        }
        else
        {
            platform = "Android/";
        }

        if (isScene)
        {
            form.Add("fileName", platform + fileName + "scene.unity3d");
        }
        else
        {
            form.Add("fileName", platform + fileName + "resources.unity3d");
        }
        // The table becomes a JSON object string, which is sent as ASCII bytes; supplying post
        // data makes WWW send a POST request.
        string JSONStr = easy.JSON.JsonEncode(form);
        byte[] pData = System.Text.Encoding.ASCII.GetBytes(JSONStr.ToCharArray());
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        Debug.Log("WWW is : " + urlName);
        Debug.Log("JSON QUERY PARAMETERS = " + form["fileName"]);
        using (WWW www = new WWW(urlName, pData, headers))
        {
            // Polls once per frame and raises downloadProgress each time; the loop ends without a
            // further progress event once isDone turns true.
            while (!www.isDone)
            {
                progress = www.progress;
                if (downloadProgress != null)
                {
                    downloadProgress(this);
                }
                yield return null;
            }
            // On an error the failure event fires, and the error text is passed to LevelManager
            // only when at least one listener is subscribed to downloadFailed.
            if (!string.IsNullOrEmpty(www.error))
            {
                //No need to process the error as we are already failing,let the GUI element handle it.
                Debug.Log("WWW load has an error : " + www.error);
                if (downloadFailed != null)
                {
                    downloadFailed(this);
                    LevelManager.Instance.ShowDownloadError(www.error);
                }
                yield break;
            }
            
            // When no bundle comes out of the response, failure is raised without calling
            // LevelManager and nothing is saved.
            assetBundle = www.assetBundle;

            if(assetBundle == null)
            {
                if (downloadFailed != null)
                {
                    downloadFailed(this);
                }
                yield break;
            }
            // The saved name is lowercased, while the request used fileName as passed, so Mission2
            // is fetched as Mission2scene.unity3d but stored as mission2scene.unity3d.
            string savedFileName = fileName.ToLower();
            if (isScene)
            {
                savedFileName += "scene.unity3d";
            }
            else
            {
                savedFileName += "resources.unity3d";
            }
            // The file is written before downloadComplete fires, so listeners can rely on it being
            // on disk; WriteAllBytes replaces any older copy.
            SaveBytesAsFile(Application.persistentDataPath + "/" + savedFileName, www.bytes);
            //Invoke the delegates if you are asigned to them via the the functions.
            //This will inform them about completion of download.
            // This is checked so that null reference issues don't take place.
            if (downloadComplete != null)
            {
                downloadComplete(this);
            }
            //We must ALWAYS call dispose or it will save the asset bundle in memory for as long as the loader Function is up.
            www.Dispose();
            yield return null;
        }
    }

    private void SaveBytesAsFile(string _path, byte[] _data)
    {
        // We must save the downloaded bytes so we can access the asset bundle next time from the file
        // instead of downloading again. This will load faster when the same asset is loaded next.
        System.IO.File.WriteAllBytes(_path, _data);
    }
}
