using UnityEngine;

public class AnimateText : MonoBehaviour {

	public bool d;


	/// <summary>
	/// When d is set, the title splits into letters after a 2 second delay.
	/// </summary>
	void Start () {


			if (d) {
			StartCoroutine( GameController.execute2 (2f, delegate {
				Debug.Log("ddd");
				doit();
			
			}));
			}
	
	}

	public void doit() {
		// The flag is cleared first: Destroy takes effect at the end of the frame, so each
		// per-letter clone copies this component, and with the flag off it splits no further.
		d = false;
		Destroy (this);
		var s = GetComponent<SpriteText> ();
		string s0 = GetComponent<SpriteText> ().Text;
		int i = 0;
		string text = string.Empty;
		foreach (char c in s0) {
						GameObject amt = Instantiate (gameObject) as GameObject;
						amt.GetComponent<SpriteText> ().text = c + string.Empty;
						amt.transform.parent = transform.parent;
						amt.transform.position = transform.position;
						// Each letter is offset by the width of the text before it, then starts 5
						// units left and moves 5 more while scaling up over one second.
						amt.transform.position += new Vector3 (s.GetWidth (text), 0, 0);
						amt.transform.position -= new Vector3 (5, 0, 0);
						AnimatePosition.Do (amt, EZAnimation.ANIM_MODE.By, amt.transform.localPosition, amt.transform.localPosition + new Vector3 (-5, 0, 0), EZAnimation.GetInterpolator (EZAnimation.EASING_TYPE.Linear), 1f, 0, null, null);
						AnimateScale.Do (amt, EZAnimation.ANIM_MODE.By, new Vector3 (0, 0, 1), new Vector3 (1, 1, 1), EZAnimation.GetInterpolator (EZAnimation.EASING_TYPE.Linear), 1f, 0, null, null);
						
						i++;
						text += c;
				}
				// The original whole-word text is hidden once the letter copies stand in its
				// place.
				GetComponent<Renderer>().enabled = false;
}

}
