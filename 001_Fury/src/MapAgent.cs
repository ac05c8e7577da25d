/*
 * Walks a map character along one level's stretch of the waypoint table in MapResource, then shows
 * that level's marker with a "You're here." dialog. move slices the points between two entries of
 * MapResource.iss and starts walkPath as a coroutine. walkPath waits while MapResource.instance is
 * null or TitleController.isStar is set, waits one more second, then hands the points to iTween.
 * While isMoving is true, Update plays "move", flips the sprite by the tween's winding and keeps
 * the main camera on the agent inside TitleController's h and w bounds. Otherwise it plays "rest".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// map agent.
/// </summary>
public class MapAgent : MonoBehaviour {
	private SkeletonAnimation skeleton;
	private iTween tween;
	/// <summary>
	/// Set once the tween is running and cleared in its onComplete callback; Update switches
	/// between walking and resting on this flag.
	/// </summary>
	private bool isMoving;

	void Awake() {
		skeleton = GetComponent<SkeletonAnimation>();
	}

	// Use this for initialization
	void Start() {

	}

	/// <summary>
	/// move this agent to specified level.
	/// </summary>
	/// <param name="level">Level.</param>
	public void move(int level) {
		// iss holds 1-based point numbers, so level n uses points iss[n-1] to iss[n] inclusive,
		// e.g. level 2: 4 - 1 + 1 = 4 points copied from vs index 0. Consecutive levels share
		// their boundary point. level must be at least 1.
		Vector3[] paths = new Vector3[MapResource.instance.iss[level] - MapResource.instance.iss[level-1] + 1];
		Array.Copy(MapResource.instance.vs, MapResource.instance.iss[level-1]-1, paths, 0, MapResource.instance.iss[level] - MapResource.instance.iss[level-1] + 1);
		StartCoroutine(walkPath(paths, level));
	}

	/// <summary>
	/// Walks the agent along the path to the marker of the level.
	/// </summary>
	/// <returns>The walk, run as a coroutine.</returns>
	/// <param name="path">Path.</param>
	/// <param name="level">Level.</param>
	public IEnumerator walkPath(Vector3[] path, int level) {
		while (MapResource.instance == null || TitleController.isStar) {
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		// A one-point slice, such as level 1 (1 - 1 + 1) or any level past the last distinct iss
		// entry, ends here with no walk and isMoving left unchanged.
		if (path.Length <= 1)
			yield break;
		// Duration is 1.5 s per point at linear easing, e.g. 4 points take 6 s.
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", path.Length * 1.5f, "movetopath", false, "easetype", "linear", "onComplete", (KYAnimator.handler)((GameObject go) => { 
			// The marker is looked up by name under TitleController's level parent; when it is
			// missing, only isMoving is cleared.
			Transform trans = TitleController.instance.transformLevelParent.Find("level" + level);
			if (trans != null) {
				trans.gameObject.SetActive(true);
				GameObject dialog = GameObject.Find("dialog");
				SpriteText text = dialog.transform.Find("text").gameObject.GetComponent<SpriteText>();
				text.maxWidth = dialog.GetComponent<PackedSprite>().width - 0.5f;
				text.Text = "You're here.";
				dialog.transform.parent = trans;
				dialog.transform.localPosition = new Vector3(1f, 1.8f, -1f);
				// World z is forced to -1 after the local placement, whatever depth the new parent
				// has.
				Vector3 position = dialog.transform.position;
				position.z = -1;
				dialog.transform.position = position;
				// The marker starts at zero scale so the scale animation and punch make it pop in.
				trans.transform.localScale = Vector3.zero;
				AnimateScale.Do(trans.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0f, 0f, 1f), new Vector3(1f, 1f, 1f), 
				                                            EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.3f, 0f, null, null);
				PunchScale.Do(trans.gameObject, new Vector3(0, -0.5f, 0), 0.5f, 0.3f, null, null);
			}
			isMoving = false;
		}
		)));
		// Reads the iTween component that MoveTo added, so Update can read its winding; isMoving
		// is set only after this so Update never reads a null tween.
		tween = GetComponent<iTween>();
		isMoving = true;
	}

	// Update is called once per frame
	void Update() {
		if (isMoving) {
			if (skeleton.state.Animation == null || skeleton.state.Animation.Name != "move")
				skeleton.state.SetAnimation("move", true);
			// Winding 1 gives the normal 0.3 scale and 2 mirrors it on x; any other value leaves
			// the scale unchanged.
			if (tween.winding == 1) {
				transform.localScale = new Vector3(0.3f, 0.3f, 1f);
			} else if (tween.winding == 2) {
				transform.localScale = new Vector3(-0.3f, 0.3f, 1f);
			}
			Vector3 camera = transform.position;
			float height = TitleController.instance.h, width = TitleController.instance.w;
			// The camera follows the agent but is clamped to y in [-h - 14.4, h] and x in [-w, w],
			// at z = -10.
			if (camera.y > height) {
				camera.y = height;
			} else if (camera.y < -height - 14.4f) {
				camera.y = -height - 14.4f;
			}
			if (camera.x > width) {
				camera.x = width;
			} else if (camera.x < -width) {
				camera.x = -width;
			}
			camera.z = -10;
			Camera.mainCamera.transform.position = camera;
		} else {
			if (skeleton.state.Animation == null || skeleton.state.Animation.Name != "rest")
				skeleton.state.SetAnimation("rest", true);
		}
	}
}
