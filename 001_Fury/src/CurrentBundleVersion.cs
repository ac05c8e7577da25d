/*
 * Exposes one shared, read-only bundle version string that can be read without an instance.
 */
using UnityEngine;

public static class CurrentBundleVersion
{
	public static readonly string version = "1.0";
}
