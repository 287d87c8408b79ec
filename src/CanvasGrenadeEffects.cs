/*
 * Works like the damage indicators, but for grenades. Each indicator stays lit for only 0.1 s
 * after its last EnableIndicator call, so it remains visible only while calls keep arriving.
 */
using UnityEngine;

public class CanvasGrenadeEffects : MonoBehaviour
{
	private static CanvasGrenadeEffects instance;

	public static CanvasGrenadeEffects Instance {
		get {
			return instance;
		}
	}

	public GameObject[] fireIndicators;
	public float[] indicatorTimer;
	float onTime = 0.1f;

	float angleGap;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		angleGap = 360 / fireIndicators.Length;

		indicatorTimer = new float[fireIndicators.Length];

		for (int i = 0; i < fireIndicators.Length; i++) {
			fireIndicators [i].SetActive (false);
			indicatorTimer [i] = 0;
		}

	}

	public void EnableIndicator (float angle)
	{

		angle = angle % 360;

		if (angle < 0) {
			angle += 360;

		}

		// With 4 indicators angleGap is 90, so an angle of 200 selects index 2.
		int index = (int)(angle / angleGap);

		// A timer that is already above onTime is left as it is rather than shortened.
		if (indicatorTimer [index] > onTime) {
			return;
		}

		indicatorTimer [index] = onTime;
	}

	void Update ()
	{

		for (int i = 0; i < indicatorTimer.Length; i++) {

			if (indicatorTimer [i] > 0) {
				indicatorTimer [i] -= Time.deltaTime;
				if (!fireIndicators [i].activeSelf) {
					fireIndicators [i].SetActive (true);
				}

			} else {
				indicatorTimer [i] = 0;
				if (fireIndicators [i].activeSelf) {
					fireIndicators [i].SetActive (false);
				}
			}
		}


	}


}
