/*
 * Singleton that holds the map's 41 waypoints (vs) and the per-level boundaries into them (iss).
 * Awake drops any earlier instance, fills both tables, registers itself and survives scene loads.
 * It then destroys itself at once if the current scene name contains "level". It also instantiates
 * the "sprites" resource and leaves the copy inactive.
 */
using UnityEngine;

/// <summary>
/// map resource.
/// </summary>
public class MapResource : MonoBehaviour {

	public static MapResource instance;
	public Vector3[] vs;
	/// <summary>
	/// Point numbers are 1-based into vs, e.g. level 21 spans points 40 to 41. The repeated
	/// trailing 41s give one-point paths, so those levels never walk. The 25 entries allow levels 1
	/// to 24.
	/// </summary>
	public int[] iss;

	void Awake() {
		if (instance != null) {
			// The older copy is destroyed before instance is reassigned, so instance always refers
			// to the newest object.
			DestroyImmediate(instance.gameObject);
		}
		vs = new Vector3[] {
			new Vector3(2.78f, 2.98f, 0f),
			new Vector3(6.1f, 2.6f, 0f),
			new Vector3(6.65f, 0.174f, 0f),
			new Vector3(4.8f, 0.121f, 0f),
			new Vector3(2.71f, 0.31f, 0f),
			new Vector3(0.23f, 0.23f, 0f),
			new Vector3(-1.713f, 0.244f, 0f),
			new Vector3(-2.764f, -0.364f, 0f),
			new Vector3(-5.73f, -2.1f, 0f),
			new Vector3(-6.5422f, -5.068542f, 0f),
			new Vector3(-4.347241f, -5.979044f, 0f),
			new Vector3(-3.496926f, -7.351483f, 0f),
			new Vector3(-2.139405f, -6.426577f, 0f),
			new Vector3(0.6088532f, -5.202298f, 0f),
			new Vector3(0.8841313f, -3.623362f, 0f),
			new Vector3(3.066214f, -1.799151f, 0f),
			new Vector3(4.9f, -1.4f, 0f),
			new Vector3(6.2f, -2.36f, 0f),
			new Vector3(5.05f, -3.3f, 0f),
			new Vector3(2.884429f, -5.068382f, 0f),
			new Vector3(4.7f, -5.12f, 0f),
			new Vector3(6.995314f, -5.872684f, 0f),
			new Vector3(5.915411f, -7.20131f, 0f),
			new Vector3(4.903116f, -7.20131f, 0f),
			new Vector3(3.335491f, -9.532505f, 0f),
			new Vector3(3.48787f, -10.01987f, 0f),
			new Vector3(5.089697f, -13.45204f, 0f),
			new Vector3(6.822255f, -13.93183f, 0f),
			new Vector3(7.77543f, -16.15591f, 0f),
			new Vector3(8.469366f, -17.15517f, 0f),
			new Vector3(6.829993f, -19.58596f, 0f),
			new Vector3(5.303687f, -20.6035f, 0f),
			new Vector3(4.087194f, -19.16213f, 0f),
			new Vector3(1.601403f, -18.72453f, 0f),
			new Vector3(1.601403f, -16.3865f, 0f),
			new Vector3(0.788855f, -14.98917f, 0f),
			new Vector3(-1.754608f, -12.94084f, 0f),
			new Vector3(-3.705352f, -12.76083f, 0f),
			new Vector3(-5.157036f, -14.63592f, 0f),
			new Vector3(-6.561198f, -15.82406f, 0f),
			new Vector3(-6.57036f, -19.33592f, 0f),
		};
		iss = new int[] {1, 1, 4, 6, 8, 9, 11, 13, 15, 17, 19, 21, 24, 26, 28, 30, 32, 34, 36, 38, 40, 41, 41, 41, 41};
		instance = this;
		DontDestroyOnLoad(gameObject);
		// Runs the scene check for the scene this object first wakes in, as well as on later
		// loads.
		OnLevelWasLoaded();

		// The inactive copy is not stored anywhere.
		GameObject go = Resources.Load("sprites") as GameObject;
		(GameObject.Instantiate(go) as GameObject).SetActive(false);
	}

	// destroy myselft when out of the story mode.
	public void OnLevelWasLoaded()
	{
		if (Application.loadedLevelName.Contains("level")) {
			Destroy(gameObject);
		}
	}
}
