/*
 * Plays the animation named aname through the shared KYAnimator after a delay, either once or
 * repeated every t seconds while isLoop stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QUAVONOAgent : MonoBehaviour
{
	public AnimationWrapper anime;
	public Vector3 oriScale;
	public string aname=string.Empty;
	public bool runOnStart;
	public bool isLoop;
	public float del;
	public float t;		//jarak ke next loop
	
	public class AnimationWrapper
	{
		public EZAnimation anim;
		public string name;
	}

	public virtual void Start()
	{
		anime = new AnimationWrapper();
		anime.name = string.Empty;

		oriScale = transform.localScale;
		
		// Starting on its own always loops, after del seconds.
		if(runOnStart)Animate(del, true);
	}

	public void Animate(float d=0, bool loop=false)
	{
		isLoop = loop;
		StartCoroutine(animate(d));
	}

	public IEnumerator animate(float d)
	{
		yield return new WaitForSeconds(d);

		// An unregistered name plays nothing.
		if(KYAnimator.instance.dictionaryAnimation.ContainsKey(aname))
		{
			if(isLoop)
			{
				StartCoroutine(loopAnimate(true));
			}
			else
				KYAnimator.instance.doAnim(this, aname);
		}

		yield return null;
	}

	public void finish()
	{
		anime.name = string.Empty;
	}

	public IEnumerator loopAnimate(bool isFirst)
	{
		// Setting isLoop to false stops the chain at its next pass.
		if(!isLoop)yield break;

		if(!isFirst)
		yield return new WaitForSeconds(t);

		// The next pass is scheduled before this one plays, so passes start t seconds apart.
		StartCoroutine(loopAnimate(false));

		KYAnimator.instance.doAnim(this, aname);
		yield return null;
	}

}
