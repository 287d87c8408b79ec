/*
 * Each time the object is enabled, shows a random sprite from the list on the loading image. The
 * int Random.Range excludes its upper bound, so indexes 0 to Count-1 can come up, and an empty
 * list throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenManager : MonoBehaviour
{
    public Image loading;

    public List<Sprite> allLoadingScreens = new List<Sprite>();

    private void OnEnable()
    {
        loading.sprite = allLoadingScreens[Random.Range(0, allLoadingScreens.Count)];
    }

}
