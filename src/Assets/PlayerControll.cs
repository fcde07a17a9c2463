/*
 * Moves and turns the player's CharacterController each frame, from either four on-screen touch
 * areas or two Joystick objects that the W/S and A/D keys can also drive. Start caches the shared
 * manager components and, when the saved "Controll" preference is 0, switches to touch mode and
 * lays out the touch rectangles. Update then reads touches or joystick positions and applies
 * movement, rotation, animation and gravity. It also sets public flags, of which UnitAlgo reads
 * isMoving so other units walk only while the player does.
 */
using UnityEngine;
using UnityScript.Lang;

[RequireComponent(typeof(CharacterController))]
public class PlayerControll : MonoBehaviour
{
public Joystick moveJoystick;
public Joystick rotateJoystick;


public float walkSpeed = 4.0f;
public float rotationSpeed = 3.0f;
public float gravity = 20.0f;

/// <summary>
/// True only while the player walks forward or backward. UnitAlgo.MoveUnit reads it to decide
/// whether units advance this frame.
/// </summary>
public bool isMoving = false;
public bool isLeftStickTouched = false;
public bool isRightStickTouched = false;

public bool isStickTouched = false;

private UnitManager unitmanager;
private PlayerManager player;
private Transform thisTransform;
private CharacterController character;


private bool isJoyStickEnabled = true;
private GUIManager gui;

/// <summary>
/// Becomes true the first time a movement key is pressed and stays true. After that, releasing the
/// keys zeroes the matching joystick axis every frame.
/// </summary>
private bool PCMode = false;


public bool isButtonControll;

private float sw;
private float sh;

private GUISkin Skin;
/// <summary>
/// Touch areas in GUI coordinates, origin top-left: forward, backward, turn left and turn right,
/// tested in that order.
/// </summary>
private Rect grect1;
private Rect grect2;
private Rect grect3;
private Rect grect4;
public void Start()
{
		thisTransform = GetComponent<Transform>();
		character = GetComponent<CharacterController>();

		unitmanager = GameObject.Find("Managers").GetComponent<UnitManager>();
		player = GameObject.Find("Managers").GetComponent<PlayerManager>();
		gui = GameObject.Find("Managers").GetComponent<GUIManager>();

		Skin = gui.Skin;

		sw = Screen.width;
		sh = Screen.height;
		// PlayerPrefs.GetInt returns 0 when the key is missing, so touch buttons are the default.
		if(PlayerPrefs.GetInt("Controll") == 0)
		{
				isButtonControll = true;
				// All sizes scale with screen width. For a 1000x600 screen this gives forward
				// (20,340,200,125), backward (20,490,200,125), left turn (750,400,166.7,200) and
				// right turn (900,400,200,200). The two turn areas overlap from x 900 to 916.7,
				// where left wins.
				grect1 = new Rect(sw/2-sw/8*4+sw/50, sh-sw/4-sw/100, sw/5, sw/4/2);
				grect2 = new Rect(sw/2-sw/8*4+sw/50, sh-sw/5/2-sw/100, sw/5, sw/4/2);
				grect3 = new Rect(sw/2+sw/8*2, sh-sw/6-sw/30, sw/3/2, sw/5);
				grect4 = new Rect(sw/2+sw/8*3+sw/40, sh-sw/6-sw/30, sw/5, sw/5);

		}
}



public void OnGUI()
{
}





public void OnEndGame()
{
	enabled = false;
}



public void DisableJoyStick()
{
	if(true == isJoyStickEnabled)
	{
			moveJoystick.Disable();
			rotateJoystick.Disable();
			isJoyStickEnabled = false;
	}

}


public void EnableJoyStick()
{
	if(isJoyStickEnabled == false)
	{
			moveJoystick.Enable();
			rotateJoystick.Enable();
			isJoyStickEnabled = true;
	}
}


public void Update()
{
		// Anything that falls below y -10 is put back at y 10, keeping x and z.
		if(transform.position.y < -10)
		{
				Vector3 pos = transform.position;
				pos.y = 10;
				transform.position = pos;

		}


    // During a GUI event nothing is moved, though the fall reset above still runs.
    if(true == gui.isEvent)    return;
		if(isButtonControll == true)
		{
				float forward = 0;
				float turn = 0;
				int c = 0;

				// Every touch is checked, so one thumb on a move area and another on a turn area
				// combine. Two touches on the same axis leave the later one's value.
				for (; c < Input.touchCount; c++) 
				{	// タッチされた個数/回数
						Touch touch = Input.GetTouch(c);
						Vector2 touchpos = new Vector2();
						// Touch positions start at the bottom-left, so y is flipped to match the
						// top-left Rect layout, using the height captured in Start.
						touchpos.y = sh - touch.position.y;
						touchpos.x = touch.position.x;

						if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended|| touch.phase == TouchPhase.Stationary)
						{
								if(grect1.Contains(touchpos))
								{
										forward = 0.7f;	
								}
								else if(grect2.Contains(touchpos))
								{
										forward = -0.7f;
								}
								else if(grect3.Contains(touchpos))
								{
										turn = -1;
								}
								else if(grect4.Contains(touchpos))
								{
										turn = 1;
								}
						}

				}

				Vector3 move1 = thisTransform.TransformDirection(new Vector3(0,0,forward));

				// Only the forward value moves the controller; backward just marks the player as
				// moving.
				if(forward == 0.7f)
				{
					move1 = move1 * Time.deltaTime * walkSpeed;
					character.Move(move1);
					animation.Play("run");
					isMoving = true;
					isStickTouched = true;
				}
				else if(forward == -0.7f)
				{
					isMoving = true;
					isStickTouched = true;
				}
				else if(turn == -1 || turn == 1)
				{
					isMoving = false;
					isStickTouched = true;
				}
				else
				{
					isMoving = false;
					isStickTouched = false;
				}


				if(forward == -0.7f || forward == 0.7f) isLeftStickTouched = true;
				else   isLeftStickTouched = false;
				if(turn == -1 || turn == 1) isRightStickTouched = true;
				else isRightStickTouched = false; 

				if(isLeftStickTouched == false) moveJoystick.ResetJoystick();
				if(isRightStickTouched == false) rotateJoystick.ResetJoystick();

				Vector3 rotate = Vector3.zero;
				// turn is ±1, so the player yaws rotationSpeed degrees per second around world Y.
				rotate.x = turn * rotationSpeed;
				rotate *= Time.deltaTime;
				thisTransform.Rotate(0,rotate.x,0,Space.World);

				if(isMoving == false)		animation.CrossFade("idle", 0.3f);

				// While airborne, the player falls at a constant gravity units per second rather
				// than accelerating: at 20 and 60 fps that is about 0.33 per frame.
				if(true != character.isGrounded)
				{
						Vector3 gra2 = Vector3.zero;
						gra2.y -= gravity * Time.deltaTime;
			   	 	character.Move(gra2);
				}


		}

		else
		{
				if(Input.GetKey("w"))
				{
						moveJoystick.position.y = 1;
						PCMode = true;
				}
				else if(Input.GetKey("s"))
				{
						moveJoystick.position.y = -1;
						PCMode = true;
				}
				else if(PCMode == true)	moveJoystick.position.y = 0;

				// The stick is turned into world space, flattened and normalized, so speed comes
				// only from movespeed below, not from how far the stick is pushed.
				Vector3 move = thisTransform.TransformDirection(new Vector3(moveJoystick.position.x,0,moveJoystick.position.y));

				move.y = 0;
				move.Normalize();

				Vector2 move2 = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));

				if(move2.y != 0) isLeftStickTouched = true;
				else  isLeftStickTouched = false;

				// The player stands idle when the stick is pushed more sideways than forward, or
				// not at all.
				if(move2.y <= move2.x)
				{
						animation.CrossFade("idle");
						isMoving = false;
				}
				else
				{
						if(moveJoystick.position.y > 0.7f)
						{

								// Entry 0 of the unit table is read for the army, the same index
								// UnitAlgo sends to PlayerIsAttacked.
								float army = UnitManager.unitdata[0].GetArmy();
								float travelrate = player.GetTravel();
								// Speed falls as the army grows and rises with the travel value.
								// Army 150 and travel 100 give a rate of 1.5 - 0.5 = 1.0, so
								// walkSpeed 4 becomes 3; the result never drops below 0.1.
								float rate = (army/100) - (travelrate/200);
								if(rate < 0)	rate = 0;
								float movespeed = walkSpeed - rate;
								if(movespeed < 0.1f)	movespeed = 0.1f;

								move = move * Time.deltaTime * movespeed;
								character.Move(move);

								animation.Play("run");
								isMoving = true;
						}
						else if(moveJoystick.position.y < -0.7f)
						{
								isMoving = true;
						}
						else
						{
								animation.CrossFade("idle");
								isMoving = false;
						}

				}


				//	右スティック
				if(Input.GetKey("a"))
				{
						rotateJoystick.position.x = -1;
						PCMode = true;
				}
				else if(Input.GetKey("d"))
				{
						rotateJoystick.position.x = 1;
						PCMode = true;
				}
				else if(PCMode == true)	rotateJoystick.position.x = 0;

				Vector2 move3 = new Vector2(Mathf.Abs(rotateJoystick.position.x), Mathf.Abs(rotateJoystick.position.y));

				if(move3.x != 0) isRightStickTouched = true;
				else   isRightStickTouched = false; 

				Vector3 rotate;
				// Only the rotate stick's x is used, scaled to degrees per second.
				rotate = rotateJoystick.position;
				rotate.x = rotate.x * rotationSpeed;
				rotate *= Time.deltaTime;
				thisTransform.Rotate(0,rotate.x,0,Space.World);

				if(true == isLeftStickTouched || true == isRightStickTouched) isStickTouched = true;
				else isStickTouched = false;


				if(true != character.isGrounded)
				{
						Vector3 g = Vector3.zero;
						g.y -= gravity * Time.deltaTime;
			   	 	character.Move(g);
				}




		}


}
}
