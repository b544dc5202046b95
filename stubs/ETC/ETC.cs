// Stand-in for Easy Touch Controls (ETC), the touch joystick and button package (a device's touch
// input). A pushed joystick moves its target transform by the push times axis speed each frame
// and raises its move events; a held button raises down, pressed (each frame) and up. Push, Release,
// Press and the events are how the example's scenes wire and work them.
using System;
using UnityEngine;

public class ETCAxis
{
	public string name;
	public float speed;

	public ETCAxis(string name) { this.name = name; }

	/// <summary>Puts the axis back at rest; the pushed value lives in the joystick.</summary>
	public void InitAxis() { }
}

public class ETCJoystick : MonoBehaviour
{
	public bool activated = true;
	public ETCAxis axisX = new ETCAxis("Horizontal");
	public ETCAxis axisY = new ETCAxis("Vertical");
	public Transform target;
	public event Action onMoveStart, onMoveLeft, onMoveRight, onMoveEnd;
	Vector2 push;
	bool pushed;

	/// <summary>A finger pushes the stick; each axis value runs from -1 to 1.</summary>
	public void Push(Vector2 value)
	{
		if (!activated || !isActiveAndEnabled) return;
		push = value;
		if (!pushed && onMoveStart != null) onMoveStart();
		pushed = true;
	}

	public void Release()
	{
		if (!pushed) return;
		pushed = false;
		if (onMoveEnd != null) onMoveEnd();
	}

	void Update()
	{
		if (!pushed || !activated) return;
		if (push.x < 0 && onMoveLeft != null) onMoveLeft();
		if (push.x > 0 && onMoveRight != null) onMoveRight();
		if (target != null) target.position += new Vector3(push.x * axisX.speed, push.y * axisY.speed, 0) * Time.deltaTime;
	}
}

public class ETCButton : MonoBehaviour
{
	public Sprite normalSprite;
	public Sprite pressedSprite;
	public event Action onDown, onPressed, onUp;
	bool held;

	public void Press()
	{
		if (!isActiveAndEnabled) return;
		held = true;
		if (onDown != null) onDown();
	}

	public void Release()
	{
		if (!held) return;
		held = false;
		if (onUp != null) onUp();
	}

	void Update()
	{
		if (held && onPressed != null) onPressed();
	}
}

public static class ETCInput
{
	/// <summary>Sets the speed of every joystick axis with that name.</summary>
	public static void SetAxisSpeed(string axisName, float speed)
	{
		foreach (ETCJoystick joystick in Engine.FindObjects<ETCJoystick>(true))
		{
			if (joystick.axisX.name == axisName) joystick.axisX.speed = speed;
			if (joystick.axisY.name == axisName) joystick.axisY.speed = speed;
		}
	}
}
