/*
 * Destroys its object three seconds after spawn and calls GrenadeScript's ExplodeBazooka on the
 * first trigger contact only.
 */
using UnityEngine;

public class BazookaTrigger : MonoBehaviour
{

    private bool triggered;


    void Start()
    {
        Destroy(gameObject, 3);
    }

    void OnTriggerEnter(Collider col)
    {
        if (!triggered)
        {
            triggered = true;
            GetComponent<GrenadeScript>().ExplodeBazooka();
        }
    }
}
