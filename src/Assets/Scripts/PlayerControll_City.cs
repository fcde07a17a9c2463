/*
 * Drives a character with a CharacterController from touch or keyboard input, running when pushed
 * forward, walking when pulled back, and turning about the world Y axis. Start reads the
 * "Controll" preference: 0 selects button mode, where four screen rectangles are hit-tested
 * against raw touches, and any other value reads the two Joystick components, which W/S/A/D can
 * override. Each Update, unless the CityGUI reports an event in progress, moves and rotates the
 * character, picks the run, walk or idle animation, and applies gravity when airborne. It also
 * refreshes the public touch and moving flags each frame.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (CharacterController))]
public class PlayerControll_City : MonoBehaviour {

	public Joystick moveJoystick;
	public Joystick rotateJoystick;
	/// <summary>
	/// Both speeds scale a per-frame displacement by Time.deltaTime; in button mode the direction
	/// has length 0.7, so a run covers 0.7 * runSpeed * deltaTime.
	/// </summary>
	public float runSpeed = 0.4f;
	public float walkSpeed = 0.1f;
	public float rotationSpeed = 3;
	public float gravity = 20.0f;

	/// <summary>
	/// These four flags are rewritten on every Update that is not blocked by an event;
	/// isStickTouched is true when either movement or rotation input is active.
	/// </summary>
	public bool isMoving;
	public bool isLeftStickTouched;
	public bool isRightStickTouched;
	public bool isStickTouched;
	
	private SkinnedMeshRenderer smr;
	public Material m_mercenary;
	public Material m_empire;
	public Material m_kingdom;
	public Material m_republic;
	public Material m_holy;

	public Transform TalkPos;
	private Transform thisTransform;
	private CharacterController character;
	/// <summary>
	/// Guards the toggles so Disable and Enable reach the joysticks only when the state actually
	/// changes.
	/// </summary>
	private bool isJoyStickEnabled = true;

	private CityGUI gui;
	
	// Use this for initialization
	public virtual void  Start (){
		thisTransform = (Transform)GetComponent(typeof(Transform));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		gui = (CityGUI)GameObject.Find("Managers").GetComponent(typeof(CityGUI));
		Skin = gui.Skin;
		sw = Screen.width;
		sh = Screen.height;
		if(PlayerPrefs.GetInt("Controll") == 0){
			isButtonControll = true;
			// With sw = 1000 and sh = 600, grect1 is (20, 340, 200, 125), grect2 is (20, 490, 200,
			// 125), grect3 is about (750, 400, 167, 200) and grect4 is (900, 400, 200, 200), all
			// in top-left-origin GUI coordinates.
			grect1 = new Rect(sw / 2 - sw / 8 * 4 + sw / 50, sh - sw / 4 - sw / 100, sw / 5, sw / 4 / 2);
			grect2 = new Rect(sw / 2 - sw / 8 * 4 + sw / 50, sh - sw / 5 / 2 - sw / 100, sw / 5, sw / 4 / 2);
			grect3 = new Rect(sw / 2 + sw / 8 * 2, sh - sw / 6 - sw / 30, sw / 3 / 2, sw / 5);
			grect4 = new Rect(sw / 2 + sw / 8 * 3 + sw / 40, sh - sw / 6 - sw / 30, sw / 5, sw / 5);
		}
	}

	public virtual void  OnEndGame (){
		enabled = false;
	}

	public virtual void  DisableJoyStick (){
		if(isJoyStickEnabled){
			moveJoystick.Disable();
	       	rotateJoystick.Disable();
	       	isJoyStickEnabled = false;
		} 
	}
	
	public virtual void  EnableJoyStick (){
		if(!isJoyStickEnabled){
			moveJoystick.Enable();
	       	rotateJoystick.Enable();
	       	isJoyStickEnabled = true;
		}
	}
	
    public virtual void  OnGUI (){}

	public bool isButtonControll;

	// Update is called once per frame
	public virtual void  Update (){
		// While an event runs, input, movement, animation and gravity are all skipped.
		if(gui.isEvent)return;
		if(isButtonControll){
			var forward = 0.0f;
	        var rot = 0.0f;
	        for(int i = 0; i < Input.touchCount; i++){
	        	Touch touch = Input.GetTouch(i);
	        	Vector2 gpos = Vector2.zero;
	        	// Touch positions use a bottom-left origin, so y is flipped to match the
	        	// top-left-origin rectangles.
	        	gpos.y = sh - touch.position.y;
	        	gpos.x = touch.position.x;
		        // Canceled touches are ignored; every other phase counts as pressing the button
		        // under it.
		        if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began|| touch.phase == TouchPhase.Ended|| touch.phase == TouchPhase.Moved){
		        	// One touch can hit at most one rectangle, but forward and rot are separate,
		        	// so a move touch and a turn touch combine; a later touch on the same axis
		        	// overwrites an earlier one.
		        	if(grect1.Contains(gpos)) forward = 0.7f;
		            else if(grect2.Contains(gpos)) forward = -0.7f;
		            else if(grect3.Contains(gpos)) rot = -1;
		            else if(grect4.Contains(gpos)) rot = 1;
		        }
	        }
			var move = thisTransform.TransformDirection (new Vector3 (0.0f, 0.0f, forward));
			// Exact float comparison works here because forward is only ever assigned 0, 0.7 or
			// -0.7.
			if(forward == 0.7f){
				move = move * Time.deltaTime * runSpeed;
				character.Move (move);
				animation.Play("run");
				isMoving = true;
				isStickTouched = true;
			}else if(forward == -0.7f){
				move = move * Time.deltaTime * walkSpeed;
				character.Move (move);
				animation.Play("walk");
				isMoving = true;
				isStickTouched = true;
			}else if(rot == -1 || rot == 1){
				isMoving = false;
				isStickTouched = true;
			}else{
				isMoving = false;
				isStickTouched = false;
			}
			if(forward == -0.7f || forward == 0.7f){
				isLeftStickTouched = true;
			}else{
				isLeftStickTouched = false;
			}
			if(rot == -1 || rot == 1){
				isRightStickTouched = true;
			}else{
				isRightStickTouched = false;
			}
			if(!isLeftStickTouched)moveJoystick.ResetJoystick();
	        if(!isRightStickTouched)rotateJoystick.ResetJoystick();
			// With rot = 1, rotationSpeed = 3 and deltaTime = 0.02, the character turns 0.06
			// degrees this frame.
			var r = new Vector3(0,rot * rotationSpeed,0);
	        r *= Time.deltaTime;
			thisTransform.Rotate(0,r.y,0, Space.World);
			if(!isMoving)animation.CrossFade("idle",0.3f);
	        if (!character.isGrounded) {
		        Vector3 grav = Vector3.zero;
		        // The fall is a fixed displacement per frame rather than an accelerating velocity,
		        // applied only while the controller is not grounded.
		        grav.y -= gravity * Time.deltaTime;
		        character.Move (grav);
		    }
		}else{
			var direction = Vector3.zero;
		    if(Input.GetKey(KeyCode.W)){
		        moveJoystick.position.y = 1;
		        PCMode = true;
		    }else if(Input.GetKey(KeyCode.S)){
		        moveJoystick.position.y = -1;
		        PCMode = true;
		    }else if(PCMode)moveJoystick.position.y = 0;
			var move = thisTransform.TransformDirection (new Vector3 (moveJoystick.position.x, 0.0f, moveJoystick.position.y));
	        move.y = 0;
	        // Normalizing makes speed independent of how far the stick is pushed; the thresholds
	        // below only choose between run, walk and idle.
	        move.Normalize();
	        var moveAbs = new Vector2(Mathf.Abs(moveJoystick.position.x),Mathf.Abs(moveJoystick.position.y));
	        if(moveAbs.y !=0){
	        	isLeftStickTouched = true;
	        }else{
	        	isLeftStickTouched = false;
	        }
	        // Position (0.3, 0.8) runs, (0, -0.9) walks backward, and (0.8, 0.75) idles because
	        // the sideways component dominates.
	        if(moveAbs.y > moveAbs.x){
				if(moveJoystick.position.y > 0.7f){
					move = move * Time.deltaTime * runSpeed;
					character.Move (move);
					animation.Play("run");
					isMoving = true;
				}else if(moveJoystick.position.y < -0.7f ){
					move = move * Time.deltaTime * walkSpeed;
					character.Move (move);
					animation.Play("walk");
					isMoving = true;
				}else{
					isMoving = false;
				}
			}else{
				isMoving = false;
			}
		    if(Input.GetKey(KeyCode.A)){
		        rotateJoystick.position.x = -1;
		        PCMode = true;
		    }else if(Input.GetKey(KeyCode.D)){
		        rotateJoystick.position.x = 1;
		        PCMode = true;
		    }else if(PCMode)rotateJoystick.position.x = 0;
		    var rotateAbs = new Vector2(Mathf.Abs(rotateJoystick.position.x),Mathf.Abs(rotateJoystick.position.y));
			if(rotateAbs.x != 0){
				isRightStickTouched = true;
			}else{
				isRightStickTouched = false;
			}
			// Only the x component turns the character; the stick's y value is carried along but
			// never used for rotation.
			direction = rotateJoystick.position;
			direction.x = direction.x * rotationSpeed;
	        direction *= Time.deltaTime;
			thisTransform.Rotate(0,direction.x,0, Space.World);
	        if(isLeftStickTouched || isRightStickTouched){
				isStickTouched = true;
			}else{
				isStickTouched = false;
			}
			if(!isMoving)animation.CrossFade("idle",0.3f);
	        if (!character.isGrounded) {
		        Vector3 grav = Vector3.zero;
		        grav.y -= gravity * Time.deltaTime;
		        character.Move (grav);
		    }
		}
	}
	private float sw;
	private float sh;
	private GUISkin Skin;
	public virtual void  Main (){}
	private bool PCMode;

    private Rect grect1;
    private Rect grect2;
    private Rect grect3;
    private Rect grect4;
}
