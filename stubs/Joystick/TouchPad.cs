// Stand-in for the joystick package's TouchPad / JoystickAbstract, written from TouchPadSwipe's use of them.
using UnityEngine;

public abstract class JoystickAbstract : MonoBehaviour
{
	public enum ReturnStyleOption { Linear, Curved }

	/// <summary>The joystick's value, each axis about -1..1.</summary>
	public Vector2 position;
	public ReturnStyleOption autoReturnStyle = ReturnStyleOption.Linear;
	public Vector2 autoReturnSpeed = new Vector2(4f, 4f);
	public float sensitivity = 1f;
	public bool useX = true, useY = true;

	public virtual void ResetJoystick() { position = Vector2.zero; }
	protected abstract void ZeroWhenUnused();
}

public class TouchPad : JoystickAbstract
{
	public int lastFingerId = -1;
	public Vector2 lastTouchPos;
	public Vector2 touchDelta;
	public float swipeScale = 1f;
	public float interpolateTime = 10f;

	/// <summary>Hands each touch to ForEachTouch; with none down, the joystick returns to zero.</summary>
	protected virtual void Update()
	{
		if (Input.touchCount == 0) {
			lastFingerId = -1;
			ZeroWhenUnused();
			return;
		}
		foreach (Touch touch in Input.touches) ForEachTouch(touch, touch.position);
	}

	/// <summary>The first touch to begin is the joystick's finger.</summary>
	protected virtual void ForEachTouch(Touch touch, Vector2 guiTouchPos)
	{
		if (lastFingerId == -1 && touch.phase == TouchPhase.Began) lastFingerId = touch.fingerId;
	}

	public override void ResetJoystick()
	{
		base.ResetJoystick();
		lastFingerId = -1;
		touchDelta = Vector2.zero;
	}

	protected override void ZeroWhenUnused() { }
}
