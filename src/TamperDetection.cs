/*
 * A plain C# class rather than a MonoBehaviour, so it cannot be added to a GameObject.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TamperDetection
{
}
