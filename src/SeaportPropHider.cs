/*
 * Decides once, in Awake, whether a prop appears in the current seaport mission. Each mission maps
 * to one bool flag and one entry in positions, taken in case order (0 for k_SeaPortFirst through 6
 * for k_SeaPortEnemyBazookas). A set flag deactivates the object, and the matching position
 * becomes the target. In k_SeaPortSniper, the object is also deactivated when it has a child
 * CoverParent that fails the line-of-sight test toward that target.
 */
using UnityEngine;

public class SeaportPropHider : MonoBehaviour
{
    /// <summary>
    /// Each flag, when true, hides this object in the mission of the same name.
    /// </summary>
    public bool k_SeaPortFirst;
    public bool k_SeaPortSecond;
    public bool k_SeaPortCollection;
    public bool k_SeaPortSniper;
    public bool k_SeaPortEnemySnipers;
    public bool k_SeaPortSniper2;
    public bool k_SeaPortEnemyBazookas;

    /// <summary>
    /// The array must reach the index of every listed mission the object loads in. For example,
    /// k_SeaPortSniper2 reads index 5, so fewer than six entries makes Awake throw.
    /// </summary>
    public Transform[] positions;

    /// <summary>
    /// Layers that count as blocking in CanSeeTarget's linecast.
    /// </summary>
    public LayerMask searchMask;

    CoverParent cp;
    Vector3 targetPos;

    void Awake()
    {
        // Missions outside the switch leave the target at the origin.
        targetPos = Vector3.zero;

        switch (GameState.GetInstance.currentMission)
        {
            case GameState.AllMissions.k_SeaPortFirst:
                if (k_SeaPortFirst)
                    gameObject.SetActive(false);
                // The position is read even after SetActive(false), because deactivation does not
                // stop the rest of Awake from running.
                targetPos = positions[0].position;
                break;
            case GameState.AllMissions.k_SeaPortSecond:
                if (k_SeaPortSecond)
                    gameObject.SetActive(false);
                targetPos = positions[1].position;
                break;
            case GameState.AllMissions.k_SeaPortCollection:
                if (k_SeaPortCollection)
                    gameObject.SetActive(false);
                targetPos = positions[2].position;
                break;
            case GameState.AllMissions.k_SeaPortSniper:
                if (k_SeaPortSniper)
                    gameObject.SetActive(false);
                targetPos = positions[3].position;
                break;
            case GameState.AllMissions.k_SeaPortEnemySnipers:
                if (k_SeaPortEnemySnipers)
                    gameObject.SetActive(false);
                targetPos = positions[4].position;
                break;
            case GameState.AllMissions.k_SeaPortSniper2:
                if (k_SeaPortSniper2)
                    gameObject.SetActive(false);
                targetPos = positions[5].position;
                break;
            case GameState.AllMissions.k_SeaPortEnemyBazookas:
                if (k_SeaPortEnemyBazookas)
                    gameObject.SetActive(false);
                targetPos = positions[6].position;
                break;
        }
        // Both comparisons test the same mission, so only k_SeaPortSniper reaches the visibility
        // check.
        if ((GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper) || 
            (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper))
        {
            cp = GetComponentInChildren<CoverParent>();
            // Without a CoverParent child, the object keeps whatever state the switch gave it.
            if (cp)
            {
                if (!CanSeeTarget(targetPos))
                    gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Returns true only when a linecast from the cover to the target hits nothing on searchMask
    /// and the angle between the cover's forward and the target-to-cover direction is above zero. A
    /// target straight behind the cover gives 0 degrees and false; one straight ahead gives 180 and
    /// true. cp must already be set by Awake.
    /// </summary>
    public bool CanSeeTarget(Vector3 targetPosition)
    {
        RaycastHit hit;
        Vector3 origin = cp.transform.position;
        if (!Physics.Linecast(origin, targetPosition, out hit, searchMask))
        {
            Vector3 targetDir = cp.transform.position - targetPosition;
            float angle = Vector3.Angle(cp.transform.forward, targetDir);
            if (angle > 0)
                return true;
            return false;
        }

        return false;
    }
}
