// Stand-in for the power-up package's pick-up description: its pick-up sound and how long it lasts once taken.
using UnityEngine;

public class CustomizablePowerUp : MonoBehaviour
{
	public AudioClip pickUpSound;
	public float duration = 10f;
}
