/*
 * Reads one pointer as a touch phase and a position, using the left mouse button in the editor and
 * the first touch on a device.
 */
using UnityEngine;

public static class AppUtil {

	/// <summary>
	/// The values mirror TouchPhase, so a touch phase casts straight into this enum; None is 99,
	/// outside that range, and means no input.
	/// </summary>
	public enum TouchInfo {
		None = 99,
		Began = (int)TouchPhase.Began,
		Moved = (int)TouchPhase.Moved,
		Stationary = (int)TouchPhase.Stationary,
		Ended = (int)TouchPhase.Ended,
		Canceled = (int)TouchPhase.Canceled,
	}

	public static TouchInfo GetTouch()
	{
		// In the editor a held button reports Moved and never Stationary. On the release frame
		// GetMouseButton is false, so the Ended branch is reached.
		if ( Application.isEditor ) {
			if ( Input.GetMouseButtonDown(0) ) {
				return TouchInfo.Began;
			} else if ( Input.GetMouseButton(0) ) {
				return TouchInfo.Moved;
			} else if ( Input.GetMouseButtonUp(0) ) {
				return TouchInfo.Ended;
			}
		} else {
			if (Input.touchCount > 0) {
				return (TouchInfo)Input.GetTouch(0).phase;
			}
		}

		return TouchInfo.None;
	}

	public static Vector2 GetTouchPosition() {
		if ( Application.isEditor ) {
			return new Vector2( Input.mousePosition.x, Input.mousePosition.y );
		}

		// Requires at least one active touch, which GetTouch reports as a phase other than None.
		return Input.GetTouch(0).position;
	}
}
