/*
 * Opens a bundle file already in persistent storage through Unity's cache, keyed by a version
 * hash, and tells listeners through static events whether it succeeded. Resource bundles have all
 * their assets loaded at once; scene bundles are only opened. The hash must be set before
 * loadFileFromLocalStorage is called, because the coroutine reads it from the field.
 */
using UnityEngine;
using System.Collections;
using System;
public class AssetBundleLoader : MonoBehaviour
{
    public AssetBundle assetBundle;
    public string fileName;
    public Hash128 hash;
    public bool isScene;
    public float progress;
    /// <summary>
    /// Event declarations
    /// </summary>
    public delegate void OnLoadFromStorageComplete(AssetBundleLoader loader);
    public static event OnLoadFromStorageComplete loadFromStorageComplete;

    public delegate void OnLoadFromStorageFailed(AssetBundleLoader loader);
    public static event OnLoadFromStorageFailed loadFromStorageFailed;

    public delegate void OnDownloadProgressLoading(AssetBundleLoader loader);
    public static event OnDownloadProgressLoading downloadProgress;

    public void loadFileFromLocalStorage(string fName,bool _isScene)
    {
        isScene = _isScene;
        fileName = fName;
        StartCoroutine(loadAssetBundle());
    }

    IEnumerator loadAssetBundle()
    {
        string filePath = "file://"+Application.persistentDataPath + "/" + fileName;
        using (WWW www = WWW.LoadFromCacheOrDownload(filePath, hash))
        {
            yield return www;
            // A read error raises loadFromStorageFailed, then throws out of the coroutine, which
            // ends it.
            if (!string.IsNullOrEmpty(www.error))
            {
                //No need to process the error as we are already failing,let the GUI element handle it.
                if (loadFromStorageFailed != null)
                {
                    loadFromStorageFailed(this);
                }
                throw new Exception("WWW load has an error : " + www.error);
            }
            assetBundle = www.assetBundle;
            if (!isScene && assetBundle != null)
            {
                assetBundle.LoadAllAssets();
            }

            www.Dispose();
            if(assetBundle == null)
            {
                if (loadFromStorageFailed != null)
                {
                    loadFromStorageFailed(this);
                }
                yield break;
            }
            // Every subscriber hears every loader's completion, so handlers compare the passed
            // instance with their own loaders.
            if (loadFromStorageComplete != null)
            {
                loadFromStorageComplete(this);
            }
        }
    }
}
