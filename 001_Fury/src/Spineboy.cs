/*
 * Loops the walk animation from start. A mouse click plays jump once, then queues walk to loop
 * again after it.
 */
using UnityEngine;

public class Spineboy : MonoBehaviour {
	
	public void Start () {
		SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.SetAnimation("walk", true);
	}
	
	public void OnMouseDown () {
		SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.SetAnimation("jump", false);
		skeletonAnimation.state.AddAnimation("walk", true);
	}
}
