// Stand-in for Joystick of Unity's mobile Standard Assets: the on-screen stick. There is no touch
// screen here; the controllers' keyboard path writes its position.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	bool enabledStick = true;

	public void Enable() { enabledStick = true; }
	public void Disable() { enabledStick = false; ResetJoystick(); }
	public void ResetJoystick() { position = Vector2.zero; }
}
