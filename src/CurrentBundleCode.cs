/*
 * Holds the bundle code as one read-only static string.
 */
using UnityEngine;

public static class CurrentBundleCode
{
	public static readonly string bundleCode = "87";
}
