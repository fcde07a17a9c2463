// Stand-in for Joystick of Unity's mobile Standard Assets: the on-screen stick. There is no touch
// screen here; the controllers' keyboard path writes its position.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;

	public void Enable() { }
	public void Disable() { ResetJoystick(); }
	public void ResetJoystick() { position = Vector2.zero; }
}
