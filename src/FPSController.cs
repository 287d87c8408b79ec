/*
 * The player's mouse look: while the cursor is locked for play, moving the mouse turns the player's body
 * and his upper body, which carries the view, together (Mouse X), so that he walks where he looks, and
 * tilts the view up to 80 degrees either way (Mouse Y), at the aim sensitivity. The upper body stays
 * where the body is, on foot or riding. The end screens disable it when they hand the cursor back.
 */
using UnityEngine;

public class FPSController : MonoBehaviour
{
	void LateUpdate()
	{
		Transform upper = GameController.Instance.playerupper.transform;
		upper.position = transform.position;
		float x = Input.GetAxis("Mouse X");
		float y = Input.GetAxis("Mouse Y");
		if (Cursor.lockState != CursorLockMode.Locked || (x == 0f && y == 0f) || SensitivityManager.Instance == null)
		{
			return;
		}
		float speed = SensitivityManager.Instance.sensitivity;
		transform.Rotate(0f, x * speed, 0f);
		upper.Rotate(0f, x * speed, 0f);
		Vector3 view = Camera.main.transform.localEulerAngles;
		float pitch = view.x > 180f ? view.x - 360f : view.x;
		Camera.main.transform.localEulerAngles = new Vector3(Mathf.Clamp(pitch - y * speed, -80f, 80f), view.y, view.z);
	}
}
