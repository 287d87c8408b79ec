/*
 * Every frame, even in the editor, sets particle start size to the length of the object's world
 * scale vector.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleParticles : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		GetComponent<ParticleSystem>().startSize = transform.lossyScale.magnitude;
	}
}
