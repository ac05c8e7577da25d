using UnityEngine;
using Fury;

public class InGameCamera : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last camera to awaken wins.
	/// </summary>
	public static InGameCamera instance;
	
    public float offsetX;
    
	private void Awake()
	{
		instance = this;
	}
	
    // Start is called before the first frame update
    private void Start()
    {
    }
}
