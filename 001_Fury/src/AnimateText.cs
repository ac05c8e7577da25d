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
		var spriteText = GetComponent<SpriteText> ();
		string fullText = GetComponent<SpriteText> ().Text;
		int i = 0;
		string precedingText = string.Empty;
		foreach (char c in fullText) {
						GameObject letter = Instantiate (gameObject) as GameObject;
						letter.GetComponent<SpriteText> ().text = c + string.Empty;
						letter.transform.parent = transform.parent;
						letter.transform.position = transform.position;
						// Each letter is offset by the width of the text before it, then starts 5
						// units left and moves 5 more while scaling up over one second.
						letter.transform.position += new Vector3 (spriteText.GetWidth (precedingText), 0, 0);
						letter.transform.position -= new Vector3 (5, 0, 0);
						AnimatePosition.Do (letter, EZAnimation.ANIM_MODE.By, letter.transform.localPosition, letter.transform.localPosition + new Vector3 (-5, 0, 0), EZAnimation.GetInterpolator (EZAnimation.EASING_TYPE.Linear), 1f, 0, null, null);
						AnimateScale.Do (letter, EZAnimation.ANIM_MODE.By, new Vector3 (0, 0, 1), new Vector3 (1, 1, 1), EZAnimation.GetInterpolator (EZAnimation.EASING_TYPE.Linear), 1f, 0, null, null);
						
						i++;
						precedingText += c;
				}
				// The original whole-word text is hidden once the letter copies stand in its
				// place.
				GetComponent<Renderer>().enabled = false;
}

}
