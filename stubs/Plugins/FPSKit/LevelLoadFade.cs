// Stand-in for the shooter kit's screen fade: FadeAndLoadLevel fades the Image it carries from the colour to clear
// over fadeLength seconds and then removes itself, or with fadeOut from clear to the colour.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelLoadFade : MonoBehaviour
{
	public float alpha;

	public void FadeAndLoadLevel(Color color, float fadeLength, bool fadeOut)
	{
		StartCoroutine(Fade(color, fadeLength, fadeOut));
	}

	IEnumerator Fade(Color color, float fadeLength, bool fadeOut)
	{
		Image image = GetComponentInChildren<Image>();
		for (float time = 0f; time <= fadeLength; time += Time.deltaTime)
		{
			alpha = fadeOut ? time / fadeLength : 1f - time / fadeLength;
			if (image)
				image.color = new Color(color.r, color.g, color.b, alpha);
			yield return null;
		}
		if (!fadeOut)
			Destroy(gameObject);
	}
}
