/*
 * Shows directional damage indicators around the screen together with a blood overlay.
 * EnableIndicator maps a hit angle onto one indicator slot and sets that slot's timer. Update
 * counts the timers down, shows or hides each indicator, and keeps the blood animation on while
 * any indicator is lit.
 */
using UnityEngine;

public class CanvasBloodEffects : MonoBehaviour
{
	private static CanvasBloodEffects instance;
	public GameObject[] fireIndicators;
	public GameObject healthBloodImage;
	public float[] indicatorTimer;
	public float onTime = 2;
	float angleGap;
	public Animator knifeKillAnimator;
	public Animator healthBloodAnimator;

	public static CanvasBloodEffects Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		
		// Integer division, so 8 indicators gives 45 degrees per slot.
		angleGap = 360 / fireIndicators.Length;
		indicatorTimer = new float[fireIndicators.Length];
		for (int i = 0; i < fireIndicators.Length; i++) {
			fireIndicators [i].SetActive (false);
			indicatorTimer [i] = 0;
		}
	}

	public void EnableIndicator (float angle)
	{
		// Normalizes the angle to 0–360. With 8 indicators, an angle of -30 becomes 330 and
		// selects index 7.
		angle = angle % 360;
		if (angle < 0) {
			angle += 360;
		}
		
		int index = (int)(angle / angleGap);

		indicatorTimer [index] = onTime;
	}

    public void PlayKnfieKillAnimation()
    {
        knifeKillAnimator.SetInteger("animState", 1);
    }

	void Update ()
	{
		bool showHealthBloodImage = false;

		for (int i = 0; i < indicatorTimer.Length; i++) {

			if (indicatorTimer [i] > 0) {
				indicatorTimer [i] -= Time.deltaTime;
				if(!fireIndicators [i].activeSelf)
				{
					fireIndicators [i].SetActive (true);
				}

                showHealthBloodImage = true;
			} else {
				indicatorTimer [i] = 0;
				if(fireIndicators [i].activeSelf)
				{
					fireIndicators [i].SetActive (false);
				}
			}
      
			
		}

		// The blood overlay state is set again on every frame, from whether any timer ran during
		// this frame.
		if (showHealthBloodImage) {
			healthBloodAnimator.SetInteger ("animstate", 1);	
		} else {
			healthBloodAnimator.SetInteger ("animstate", 0);
		}
    }
}
