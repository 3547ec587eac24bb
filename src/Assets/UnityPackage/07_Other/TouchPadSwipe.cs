using UnityEngine;

/// <summary>
/// Makes a virtual joystick out of multi-touch swipes.  Currently only handles the first touch.
/// </summary>
public class TouchPadSwipe : TouchPad {
	/// <summary>
	/// Curved eases back by a fraction of the remaining offset each frame, so it slows near zero.
	/// Otherwise it moves back at a fixed rate of autoReturnSpeed units per second.
	/// </summary>
	protected override void ZeroWhenUnused () {
		if (autoReturnStyle == JoystickAbstract.ReturnStyleOption.Curved) {
			position.x = Mathf.Lerp (position.x, 0,  Time.deltaTime * autoReturnSpeed.x); 
			position.y = Mathf.Lerp (position.y, 0,  Time.deltaTime * autoReturnSpeed.y);
		} else {
			position.x = Mathf.MoveTowards (position.x, 0,  Time.deltaTime * autoReturnSpeed.x); 
			position.y = Mathf.MoveTowards (position.y, 0,  Time.deltaTime * autoReturnSpeed.y);
		}
	}

	protected override void ForEachTouch(Touch touch, Vector2 guiTouchPos)
	{
		base.ForEachTouch (touch, guiTouchPos);
		if (lastFingerId != touch.fingerId)
		{
			return; // Only handle the original Finger
		}

		// Record initial touch position.
		if (touch.phase == TouchPhase.Began) {
			// Starting lastTouchPos at the current position makes the first drag target zero, so
			// no stale position from an earlier touch leaks in.
			lastTouchPos = touch.position;
			touchDelta = Vector2.zero;
		}
		// The target is last minus current, so dragging right or up gives negative values. It is
		// smoothed toward that target, and Lerp clamps t at 1.
		touchDelta = Vector2.Lerp(touchDelta, (lastTouchPos - touch.position) / swipeScale, Time.deltaTime * interpolateTime);
		
		// Avoid jump at origin.
		if (touch.deltaTime > 0) {
			if (useX) {
				position.x = touchDelta.x * sensitivity;
			} 
			if (useY) {
				position.y = touchDelta.y * sensitivity;
			}
		}

		// Store touch position for next frame.
		lastTouchPos = touch.position;
		
		// Check for touches off of the joystick.
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			// Lifting or cancelling the finger returns the stick through ResetJoystick.
			ResetJoystick();
		}
	}
}
