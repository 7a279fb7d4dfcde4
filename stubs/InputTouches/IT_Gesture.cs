// Replacement of the Input.Touches gesture asset's drag events (IT_Gesture, DragInfo, Tap), raised from the
// engine stand-in's pointer: a press that moves starts a drag, its release ends it.
using System.Collections.Generic;
using UnityEngine;

public class DragInfo
{
	public Vector2 pos;
	public Vector2 delta;
}

public class Tap { }

public static class IT_Gesture
{
	public delegate void DraggingStartHandler(DragInfo dragInfo);
	public delegate void DraggingEndHandler(DragInfo dragInfo);
	public static event DraggingStartHandler onDraggingStartE;
	public static event DraggingEndHandler onDraggingEndE;

	static bool wasPressed, dragging;
	static Vector3 last;

	static IT_Gesture()
	{
		Host.BeforeUpdate.Add(Poll);
		Host.OnReset.Add(() => { wasPressed = dragging = false; });
	}

	static void Poll()
	{
		bool pressed = Input.GetMouseButton(0);
		Vector3 pos = Input.mousePosition;
		if (pressed && wasPressed && !dragging && pos != last)
		{
			dragging = true;
			onDraggingStartE?.Invoke(new DragInfo { pos = pos, delta = pos - last });
		}
		else if (!pressed && dragging)
		{
			dragging = false;
			onDraggingEndE?.Invoke(new DragInfo { pos = pos, delta = pos - last });
		}
		wasPressed = pressed;
		last = pos;
	}
}
