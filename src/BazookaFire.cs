/*
 * Fires a rocket from an enemy after a delay, aimed at a target point that may be shifted sideways
 * by a random amount scaled by the target's collider width and the accuracy setting. The aim is
 * fixed when FireBazooka is called. A yellow debug ray shows it from then until the rocket is
 * spawned.
 */
using UnityEngine;
using System.Collections;

public class BazookaFire : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform firePosition;
    private Vector3 direction;
    private Transform shootPoint;
    public float force = 100f;
    public float accuracy = 75f;
    public float targetWidth;
    public float inAccuracyFactor;
    public float inAccuracyFactorRand;
    private Vector3 inAccuracy;
    private Vector3 targetDir;
    private Vector3 rayOrigin;
    private float alarmTimer;
    private bool alarmTimerStarted;

    public void FireBazooka(Vector3 direction, Transform trans, float wait)
    {
        StartCoroutine(FireBazookaAfter(direction, trans, wait));
    }

    private IEnumerator FireBazookaAfter(Vector3 targetPosition, Transform trans, float wait)
    {
        CalculateInaccuracy();
        targetPosition += inAccuracy;
        direction = targetPosition - trans.position;
        shootPoint = trans;
        yield return new WaitForSeconds(wait);
        GameObject bullet = Instantiate(bulletPrefab, firePosition.position, trans.rotation);
        // direction is not normalised, so the impulse grows with distance and is also scaled by
        // the frame's deltaTime: with force 100, deltaTime 0.02 and a target 10 units away, the
        // impulse magnitude is 20.
        bullet.GetComponent<Rigidbody>().AddForce(direction * Time.deltaTime * force, ForceMode.Impulse);
        shootPoint = null;
    }

    private void CalculateInaccuracy()
    {

        EnemyAINew e = GetComponent<EnemyAINew>();
        // Spread is applied only when the enemy is aiming at the player and accuracy is under 100;
        // otherwise the shot goes to the exact point.
        if (e && e.targetPlayer && e.targetTag == "Player" && accuracy < 100)
        {
            targetWidth = e.target.GetComponent<BoxCollider>().size.x;
            targetWidth *= 4;
            float targetHeight = e.target.GetComponent<BoxCollider>().size.x;

            // With W four times the collider width, this reduces to 50·W / accuracy: a width of
            // 0.5 gives W of 2, and accuracy 75 then gives an offset range of ±1.333 along world
            // X.
            inAccuracyFactor = ((targetWidth / (accuracy / 100)) - targetWidth) / 2 + targetWidth / 2;

            inAccuracyFactorRand = Random.Range(-inAccuracyFactor, inAccuracyFactor);

            inAccuracy = new Vector3(inAccuracyFactorRand, 0, 0);

        }
        else
        {
            inAccuracy = new Vector3(0, 0, 0);
        }

    }

    void Update()
    {
        if (shootPoint)
        {
            Debug.DrawRay(shootPoint.position, direction, Color.yellow);
        }



    }
}
