// Stand-in for Input.Touches' Gesture events (the early API with static events on class Gesture) and
// DragInfo. Not the real library. One Gesture component reads the host's finger from UnityEngine.Input
// each frame and, as on the phone, raises the touch family alone, once each: on press onTouchDownE; while
// moving onDraggingE; on release onTouchUpE, then onDraggingEndE if it dragged (s_FBInviteFriend's release
// handler must still see its drag flag). The mouse family (onMouse1DownE, onMouse1UpE, onMouse1E) is the
// editor's and is not raised. Positions are screen pixels.
using UnityEngine;

public class DragInfo
{
	public Vector2 pos;
	public DragInfo(Vector2 pos) { this.pos = pos; }
}

public class Gesture : MonoBehaviour
{
	public delegate void TouchDownHandler(Vector2 pos);
	public delegate void TouchUpHandler(Vector2 pos);
	public delegate void Mouse1DownHandler(Vector2 pos);
	public delegate void Mouse1UpHandler(Vector2 pos);
	public delegate void Mouse1Handler(Vector2 pos);
	public delegate void DraggingHandler(DragInfo dragInfo);
	public delegate void DraggingEndHandler(DragInfo dragInfo);

	public static event TouchDownHandler onTouchDownE;
	public static event TouchUpHandler onTouchUpE;
	public static event Mouse1DownHandler onMouse1DownE;
	public static event Mouse1UpHandler onMouse1UpE;
	public static event Mouse1Handler onMouse1E;
	public static event DraggingHandler onDraggingE;
	public static event DraggingEndHandler onDraggingEndE;

	bool dragged;

	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch t = Input.GetTouch(0);
		Vector2 p = t.position;
		switch (t.phase)
		{
			case TouchPhase.Began:
				dragged = false;
				onTouchDownE?.Invoke(p);
				break;
			case TouchPhase.Moved:
				dragged = true;
				onDraggingE?.Invoke(new DragInfo(p));
				break;
			case TouchPhase.Stationary:
				break;
			default:
				onTouchUpE?.Invoke(p);
				if (dragged) onDraggingEndE?.Invoke(new DragInfo(p));
				dragged = false;
				break;
		}
	}
}
