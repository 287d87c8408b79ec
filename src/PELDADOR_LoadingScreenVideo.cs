/*
 * Copies the intro movie from the streaming assets (the .mp4 files shipped there) into persistent
 * storage, where ShowVideo plays it from, then tells the splash screen the copy is complete. A
 * movie already copied is left as it is, and with no movie shipped there is nothing to copy.
 */
using UnityEngine;
using System.IO;

public class PELDADOR_LoadingScreenVideo : MonoBehaviour
{
	public SplashScreen splashScreen;

	public void StartCopying()
	{
		if (Directory.Exists(Application.streamingAssetsPath))
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			foreach (string source in Directory.GetFiles(Application.streamingAssetsPath, "*.mp4"))
			{
				string target = Path.Combine(Application.persistentDataPath, Path.GetFileName(source));
				if (!File.Exists(target))
				{
					File.Copy(source, target);
					Debug.Log("Copied = " + Path.GetFileName(source));
				}
			}
		}
		splashScreen.VideoCopyComplete();
	}
}
