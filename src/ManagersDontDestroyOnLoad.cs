/*
 * In Awake, spawns the managers prefab only when no GameStatisticsManager exists yet, so entering
 * a scene again adds no second set.
 */
using UnityEngine;

public class ManagersDontDestroyOnLoad : MonoBehaviour
{
    public GameObject managers;

    void Awake()
    {
        if (FindObjectOfType<GameStatisticsManager>() == null)
        {
            Instantiate(managers);
        }
    }
}
