/*
 * Turns touch drags into camera look. While enabled, it listens to the shared touch handler's
 * begin, move and end events and re-raises each one as its own static event. It adds each drag
 * delta to SmoothMouseLook's rotation, divided by a larger factor while the player is zoomed.
 */
using UnityEngine;

public class TouchScriptNavy : MonoBehaviour {
	
	private FPSPlayer FPSPlayerComponent;
	SmoothMouseLook smoothMouseLook;
	public InputControl inputControl;
	private float defaultZoomedTouchDrag;

	/// <summary>
	/// These are divisors, so a larger value means slower turning: a 50-pixel drag adds 1 to
	/// rotationX at the zoomed default of 50 and 10 at the unzoomed 5.
	/// </summary>
	public float ZoomedTouchDrag = 50f;
	public float UnZoomedTouchDrag = 5f;
	
	public float sx, sy, rotationX, rotationY;
	public delegate void TouchDelegate(Vector2 touch);
	public static event TouchDelegate onTouchBeginEvent, onTouchMovEvent, onTouchEndEvent;

	void Start(){
		smoothMouseLook = transform.GetComponent<SmoothMouseLook>();
		FPSPlayerComponent = inputControl.GetComponent<FPSPlayer>();
		defaultZoomedTouchDrag = ZoomedTouchDrag;
	}


	void OnDisable () {
		
		GSFPSTouchesHandler.onTouchBeginEvent -= OnTouchDown;
		GSFPSTouchesHandler.onTouchMovEvent -= OnTouchMoved;
		GSFPSTouchesHandler.onTouchEndEvent -= OnTouchUp;
	}

	void OnEnable(){
		
		GSFPSTouchesHandler.onTouchBeginEvent += OnTouchDown;
		GSFPSTouchesHandler.onTouchMovEvent += OnTouchMoved;
		GSFPSTouchesHandler.onTouchEndEvent += OnTouchUp;
	}

	void OnTouchDown(Vector2 touch){

		if (onTouchBeginEvent != null) onTouchBeginEvent(touch);

		sx = touch.x;
		sy = touch.y;
	}
	void OnTouchMoved(Vector2 touch){
		
		// sx and sy still hold the previous position here and become the delta for this move; they
		// are reset to the current position at the end.
		sx = touch.x - sx;
		sy = touch.y - sy;

		if (onTouchMovEvent != null) onTouchMovEvent(touch);

		// Rotate the player controller
		if (FPSPlayerComponent.zoomed) {
			smoothMouseLook.rotationX += sx / ZoomedTouchDrag;
			smoothMouseLook.rotationY -= sy / ZoomedTouchDrag;
		} else {
			smoothMouseLook.rotationX += sx / UnZoomedTouchDrag;
			smoothMouseLook.rotationY -= sy / UnZoomedTouchDrag;
		}

		// Store the x and y
		sx = touch.x;
		sy = touch.y;
	}
	void OnTouchUp(Vector2 touch){
		if (onTouchEndEvent != null) onTouchEndEvent(touch);
	}

	/// <summary>
	/// Maps a slider value from 0 to 1 onto a range from UnZoomedTouchDrag up to the zoomed
	/// default: with 5 and 50, 0.5 gives 27.5. Start must run first, because the default is 0
	/// before then.
	/// </summary>
	public void updateTouchDragWithSlider(float sliderValue){
		float temp = defaultZoomedTouchDrag - UnZoomedTouchDrag;
		ZoomedTouchDrag = UnZoomedTouchDrag + (temp * sliderValue);
	}


	RaycastHit hit;
}
