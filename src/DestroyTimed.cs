/*
 * Gets rid of its object DestroyTime seconds away, ten by default, by calling Destroy with that
 * delay on every frame.
 */
using UnityEngine;

public class DestroyTimed : MonoBehaviour {

	public float DestroyTime = 10;
	void Update () {

		Destroy(gameObject,DestroyTime);

	}
}
