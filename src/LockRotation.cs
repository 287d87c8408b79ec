/*
 * Pins the object to its starting world rotation after each frame's updates, while its position
 * still follows its parents.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour {

    private Quaternion rotation;

    void Awake() {
        rotation = transform.rotation;
    }

    void LateUpdate() {
        transform.rotation = rotation;
    }
}
