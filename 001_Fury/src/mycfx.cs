/*
 * Deactivates its particle object one second after every enable.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class mycfx : MonoBehaviour
{
	private void OnEnable()
	{
		base.StartCoroutine(this.CheckIfAlive());
	}

	private IEnumerator CheckIfAlive()
	{
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			// Deactivating stops this coroutine, so the loop never repeats.
			base.gameObject.SetActive(false);
		}
	}

	public float time;
}
