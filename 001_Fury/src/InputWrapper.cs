/*
 * Merges mouse and touch input into one per-frame state: trigger, press and release flags, hold
 * time in chargeTime, and screen position with per-frame and accumulated movement. update must be
 * called once per frame. It clears the flags, then reads the left mouse button on non-handheld
 * devices, or touches through updateTouch on handheld ones.
 */
using UnityEngine;

public class InputWrapper
{
	public Vector3 screenPos = Vector3.zero;
	public TouchWrapper touchWrapper;
	public float chargeTime;
	
	public bool prevLMB = false;
	public bool isMouseRelease;
	public bool isTrigger = false;
	public bool isRelease = false;
	public bool isPress = false;
	public Vector3 deltaMove;//change of position per frame
	public Vector3 prevScreenPos;//to find delta..
	public Vector3 accumulateMove;
	
	public InputWrapper ()
	{
		this.touchWrapper = new TouchWrapper();
		// A timeElapsed of -1 means no finger is being tracked.
		this.touchWrapper.timeElapsed = -1f;
	}
	
	private void updateTouch ()
	{
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			foreach (Touch touch in Input.touches)
			{
				// Only a touch that begins while none is tracked gets taken. Other fingers are
				// ignored until the tracked one ends or is cancelled.
				if ((touch.phase == TouchPhase.Began) && (this.touchWrapper.timeElapsed == -1f))
				{
					this.touchWrapper.touch = touch;
					this.touchWrapper.timeElapsed = 0f;
					this.isTrigger = true;
				}
				else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == this.touchWrapper.touch.fingerId)
				{
					this.chargeTime = this.touchWrapper.timeElapsed;
					this.touchWrapper.timeElapsed = -1f;
					this.isRelease = true;
				}
			}

			foreach (Touch touch in Input.touches)
			{
				if (touch.fingerId == this.touchWrapper.touch.fingerId && this.touchWrapper.timeElapsed != -1f)
				{	this.screenPos = touch.position;	}
			}
			
			// On the press frame timeElapsed goes from 0 up by one deltaTime, so chargeTime starts
			// at a single frame's time. On release, chargeTime keeps the last held value.
			if (this.touchWrapper.timeElapsed != -1f)
			{
				this.touchWrapper.timeElapsed += Time.deltaTime;
				this.chargeTime = this.touchWrapper.timeElapsed;
				this.isPress = true;
			}
		}
	}
	
	public void update ()
	{
		this.isMouseRelease = false;
		this.isTrigger = false;
		this.isRelease = false;
		this.isPress = false;
		
		if (SystemInfo.deviceType != DeviceType.Handheld)
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.chargeTime = 0f;
				this.prevLMB = true;
				this.isTrigger = true;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				this.isMouseRelease = true;
				this.prevLMB = false;
				this.isRelease = true;
			}
			else if (this.prevLMB)
			{
				this.chargeTime += Time.deltaTime;
				this.isPress = true;
			}
			
			this.screenPos = Input.mousePosition;
		}
		
		if (this.isTrigger)
		{	this.isPress = true;	}

		this.updateTouch();
		// Movement uses unclamped positions, since prevScreenPos is stored before the clamp.
		// accumulateMove also takes the release frame's delta and is then reset.
		this.deltaMove = this.screenPos - this.prevScreenPos;
		this.accumulateMove += this.deltaMove;
		this.prevScreenPos = this.screenPos;
		
		if (this.isRelease)
		{	this.accumulateMove = Vector3.zero;	}
		
		this.screenPos.x = Mathf.Clamp(this.screenPos.x, 0, Screen.width);
		this.screenPos.y = Mathf.Clamp(this.screenPos.y, 0, Screen.height);
	}
	
	public class TouchWrapper
	{
		public Touch touch;
		public float timeElapsed;
	}
}
