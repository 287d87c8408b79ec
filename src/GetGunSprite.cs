/*
 * Component exposing a single inspector-assigned UI Image field, with no behaviour.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class GetGunSprite : MonoBehaviour {

	public Image GunImage;
}
