/*
 * A land mine that goes off once. A collider entering the trigger sets it off, unless the collider
 * is on layer 10 or the mission is k_JungleNight_Getaway. ForceExplode then clears activated, has
 * the GrenadeScript on this object explode, and tells LandMineManager to decrement its mine count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MineScript : MonoBehaviour
{

    public GameObject redLight;
    public bool activated = true;

    void Start()
    {
        GetComponentInChildren<Animator>().Play("RedLightAnimation");
        activated = true;
    }

    void Update()
    {

    }

    public void ForceExplode()
    {
        // activated guards against a second explosion and a second decrement when several triggers
        // or outside calls arrive.
        if (activated)
        {
            activated = false;
            GetComponent<GrenadeScript>().ExplodeLandMine();
            LandMineManager.Instance.DecrementMine();
        }

    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer != 10)
        {
            if(GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Getaway)
            {
                ForceExplode();
            }
        }
    }
}
