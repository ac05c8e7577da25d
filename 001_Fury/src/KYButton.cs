using UnityEngine;

public class KYButton : MonoBehaviour {
	/// <summary>
	/// Holds no behaviour; the fields are set and read by other components.
	/// </summary>
	public int identifier;
	
	public Transform overlay;
	public SpriteText text;
	public PackedSprite sprite;
	public SpriteText max;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
