/*
 * Controls a city NPC that walks a loop of waypoints, turns toward the player during a
 * conversation, and starts a city event when the player's talk marker comes within range. Start
 * must run before the other methods, because it caches the transform, the controller, the object
 * tagged "TalkTarget" and the managers on the "Managers" object. Start also pads every empty
 * dialogue array with one "…" line. Talk runs the first role flag that is set, branching on story
 * flags. If no role flag is set, it gives CityManager the lines and name that match the player's
 * rank and language, then starts the NPC event. Update keeps the talk pose only while the GUI
 * reports an event; otherwise it resumes walking or idling.
 */
using UnityEngine;

[System.Serializable]
public class CityAlgo : MonoBehaviour {
	/// <summary>
	/// Talk tests these role flags in a fixed order, and the first true flag wins. That order is
	/// not the field order: isSchool is checked before isHorse, and isUltRep before isUltKng.
	/// </summary>
	public bool isMidia = false;
	public bool isCastle = false;
	public bool isWeapon = false;
	public bool isArmor = false;
	public bool isHorse = false;
	public bool isSchool = false;
	public bool isBar = false;
	public bool isTutoreal = false;
	public bool isMinister = false;
	public bool isArmy = false;
	public bool isDiplomat = false;
	public bool isUltKng = false;
	public bool isUltRep = false;
	public bool isUltEmp = false;
	public bool isUltHol = false;

	public int FaceID = 0;

	/// <summary>
	/// Talk picks a dialogue set by language: the unprefixed set for language 0, TC_ for 2, SC_ for
	/// 3 and E_ for any other value. Inside the set it picks the array for the player's rank.
	/// </summary>
	public string TalkName;
	public string[] TalkStr_Mercenary;
	public string[] TalkStr_Knight;
	public string[] TalkStr_Lord;
	public string[] TalkStr_King;
	public string[] TalkStr_ThisKing;

	public string E_TalkName;
	public string[] E_TalkStr_Mercenary;
	public string[] E_TalkStr_Knight;
	public string[] E_TalkStr_Lord;
	public string[] E_TalkStr_King;
	public string[] E_TalkStr_ThisKing;

	public string TC_TalkName;
	public string[] TC_TalkStr_Mercenary;
	public string[] TC_TalkStr_Knight;
	public string[] TC_TalkStr_Lord;
	public string[] TC_TalkStr_King;
	public string[] TC_TalkStr_ThisKing;

	public string SC_TalkName;
	public string[] SC_TalkStr_Mercenary;
	public string[] SC_TalkStr_Knight;
	public string[] SC_TalkStr_Lord;
	public string[] SC_TalkStr_King;
	public string[] SC_TalkStr_ThisKing;

	/// <summary>
	/// When set, this NPC always uses its Mercenary lines, whatever the player's rank.
	/// </summary>
	public bool isSimple = false;
	/// <summary>
	/// Serves two purposes: it is the 3D talk range in GetTalk and Talk, and it is the per-axis
	/// arrival tolerance in isUnitAtTarget.
	/// </summary>
	private float TalkDistance = 0.2f;

	public bool isTurnable = true;
	public string PlayAnimation = "idle";
	/// <summary>
	/// With fewer than two points the NPC stays in place. With two or more it loops through them in
	/// order.
	/// </summary>
	public GameObject[] WalkPoint;
	public float walkSpeed = 0.5f;
	public float rotateSpeed = 70.0f;
	public float rotateSpeedOnTalk = 360.0f;
	public float gravity = 20.0f;
	private int NowWalkingTo = 0;
	private Vector3 targetpos;
	private Transform thisTransform;
	private GameObject TalkTarget;
	private CityManager city;
	private FlagManager flag;
	private CityGUI gui;
	private CharacterController character;
	private PlayerManager player;
	private bool talking;

	public int ID = -1;

	public void Start () {
		thisTransform = GetComponent<Transform>();
		TalkTarget = GameObject.FindGameObjectWithTag("TalkTarget");
		city = GameObject.Find("Managers").GetComponent<CityManager>();
		gui = GameObject.Find("Managers").GetComponent<CityGUI>();
		flag = GameObject.Find("Managers").GetComponent<FlagManager>();
		player = GameObject.Find("Managers").GetComponent<PlayerManager>();
		character = GetComponent<CharacterController>();
		// Other rigidbodies and controllers stop colliding with this controller, so the player can
		// pass through the NPC.
		character.detectCollisions = false;
		// targetpos is only read on the patrol path, which also requires at least two points.
		if(WalkPoint.Length >= 2) targetpos = WalkPoint[NowWalkingTo].transform.position;
		//########## if blank talk ###########
		if(TalkStr_Mercenary.Length == 0) {
			TalkStr_Mercenary = new string[1];
			TalkStr_Mercenary[0] = "…";
		}
		if(TalkStr_Knight.Length == 0) {
			TalkStr_Knight = new string[1];
			TalkStr_Knight[0] = "…";
		}
		if(TalkStr_Lord.Length == 0) {
			TalkStr_Lord = new string[1];
			TalkStr_Lord[0] = "…";
		}
		if(TalkStr_King.Length == 0) {
			TalkStr_King = new string[1];
			TalkStr_King[0] = "…";
		}
		if(TalkStr_ThisKing.Length == 0) {
			TalkStr_ThisKing = new string[1];
			TalkStr_ThisKing[0] = "…";
		}
		//==============
		if(E_TalkStr_Mercenary.Length == 0) {
			E_TalkStr_Mercenary = new string[1];
			E_TalkStr_Mercenary[0] = "…";
		}
		if(E_TalkStr_Knight.Length == 0) {
			E_TalkStr_Knight = new string[1];
			E_TalkStr_Knight[0] = "…";
		}
		if(E_TalkStr_Lord.Length == 0) {
			E_TalkStr_Lord = new string[1];
			E_TalkStr_Lord[0] = "…";
		}
		if(E_TalkStr_King.Length == 0) {
			E_TalkStr_King = new string[1];
			E_TalkStr_King[0] = "…";
		}
		if(E_TalkStr_ThisKing.Length == 0) {
			E_TalkStr_ThisKing = new string[1];
			E_TalkStr_ThisKing[0] = "…";
		}
		//==============
		if(TC_TalkStr_Mercenary.Length == 0) {
			TC_TalkStr_Mercenary = new string[1];
			TC_TalkStr_Mercenary[0] = "…";
		}
		if(TC_TalkStr_Knight.Length == 0) {
			TC_TalkStr_Knight = new string[1];
			TC_TalkStr_Knight[0] = "…";
		}
		if(TC_TalkStr_Lord.Length == 0) {
			TC_TalkStr_Lord = new string[1];
			TC_TalkStr_Lord[0] = "…";
		}
		if(TC_TalkStr_King.Length == 0) {
			TC_TalkStr_King = new string[1];
			TC_TalkStr_King[0] = "…";
		}
		if(TC_TalkStr_ThisKing.Length == 0) {
			TC_TalkStr_ThisKing = new string[1];
			TC_TalkStr_ThisKing[0] = "…";
		}
		//==============
		if(SC_TalkStr_Mercenary.Length == 0) {
			SC_TalkStr_Mercenary = new string[1];
			SC_TalkStr_Mercenary[0] = "…";
		}
		if(SC_TalkStr_Knight.Length == 0) {
			SC_TalkStr_Knight = new string[1];
			SC_TalkStr_Knight[0] = "…";
		}
		if(SC_TalkStr_Lord.Length == 0) {
			SC_TalkStr_Lord = new string[1];
			SC_TalkStr_Lord[0] = "…";
		}
		if(SC_TalkStr_King.Length == 0) {
			SC_TalkStr_King = new string[1];
			SC_TalkStr_King[0] = "…";
		}
		if(SC_TalkStr_ThisKing.Length == 0) {
			SC_TalkStr_ThisKing = new string[1];
			SC_TalkStr_ThisKing[0] = "…";
		}
	}

	public void IsTalking(int id) {
		// Only the NPC whose ID matches reacts, so one id can be sent to every NPC.
		if(ID==id) SetTalking(true);
	}

	public void IsNotTalking(int id) {
		if(ID==id) SetTalking(false);
	}

	public void SetTalking(bool tk) {
		talking = tk;
	}

	public void GetTalk() {
		bool check;
		// Example: at a distance of 0.15 the GUI is told talking is possible; at 0.25 it is not.
		if(Vector3.Distance(thisTransform.position,TalkTarget.transform.position) <= TalkDistance) {
			check = true;
		} else {
			check = false;
		}
		gui.SetTalk(check);
	}

	public void Talk() {
		// Out of range the call does nothing, so it is safe to call on every input.
		if(Vector3.Distance(thisTransform.position,TalkTarget.transform.position) <= TalkDistance) {
			talking = true;
			gui.SetCamTalk();
			// Story flag 0 selects tutorial steps here: value 4 gives Tutoreal2Sub, value 5 gives
			// Tutoreal4, and any other value gives the normal Midia event.
			if(true==isMidia) {
				if(4==flag.GetFlag(0)) city.StartEvent((int)CityEventID.Tutoreal2Sub);
				else if(5==flag.GetFlag(0)) city.StartEvent((int)CityEventID.Tutoreal4);
				else city.StartEvent((int)CityEventID.Midia);
			} else if(true==isCastle) {
				city.StartEvent((int)CityEventID.Castle);
			} else if(true==isWeapon) {
				city.StartEvent((int)CityEventID.Weapon);
			} else if(true==isArmor) {
				city.StartEvent((int)CityEventID.Armor);
			} else if(true==isSchool) {
				city.StartEvent((int)CityEventID.School);
			} else if(true==isHorse) {
				city.StartEvent((int)CityEventID.Horse);
			} else if(true==isBar) {
				if(4==flag.GetFlag(0)) city.StartEvent((int)CityEventID.Tutoreal3);
				else city.StartEvent((int)CityEventID.Bar);
			} else if(true==isMinister) {
				// The MyMinister event takes priority until flag 10 is 1. Example: flag 10 = 1,
				// flag 0 = 29, flag 18 = 0 gives GiveTutoreal. Once flag 18 is 1 the regular
				// Minister event runs.
				if(flag.GetFlag(10)!=1) {city.StartEvent((int)CityEventID.MyMinister);}
				else if(flag.GetFlag(0)>28&&flag.GetFlag(18)!=1) {city.StartEvent((int)CityEventID.GiveTutoreal);}
				else city.StartEvent((int)CityEventID.Minister);
			} else if(true==isArmy) {
				if(flag.GetFlag(11)!=1) {city.StartEvent((int)CityEventID.MyArmy);}
				else if(flag.GetFlag(0)>28&&flag.GetFlag(19)!=1) {city.StartEvent((int)CityEventID.SQTutoreal);}
				else city.StartEvent((int)CityEventID.Army);
			} else if(true==isUltRep) {
				city.StartEvent((int)CityEventID.UltRep);
			} else if(true==isUltKng) {
				city.StartEvent((int)CityEventID.UltKng);
			} else if(true==isUltEmp) {
				city.StartEvent((int)CityEventID.UltEmp);
			} else if(true==isUltHol) {
				city.StartEvent((int)CityEventID.UltHol);
			} else if(true==isDiplomat) {
				city.StartEvent((int)CityEventID.Diplomat);
			} else if(true==isTutoreal) {
				// targetid is set before StartEvent so the tutorial event knows which NPC started
				// it.
				city.targetid = ID;
				city.StartEvent((int)CityEventID.Tutoreal);
			}else {
				int cur_owner = city.GetCityOwner();
				int cur_faction = city.GetCityFaction();
				// The rank is read from the first unit's saved data in PlayerPrefs.
				int unit_rank = PlayerPrefs.GetInt("i_unitdata0_UnitRank");
				// isSimple or Mercenary rank is checked first. A King gets ThisKing lines only
				// when the city owner is 0; otherwise the King falls through to the final branch.
				// Any unmatched rank value also lands in that final branch.
				if((int)RankType.Mercenary==unit_rank||true==isSimple) {
					if(player.GetLanguage()==0) city.SetTalkString(TalkStr_Mercenary);
					else if(player.GetLanguage()==2) city.SetTalkString(TC_TalkStr_Mercenary);
					else if(player.GetLanguage()==3) city.SetTalkString(SC_TalkStr_Mercenary);
					else city.SetTalkString(E_TalkStr_Mercenary);
				} else if((int)RankType.King==unit_rank&&0==cur_owner) {
					if(player.GetLanguage()==0) city.SetTalkString(TalkStr_ThisKing);
					else if(player.GetLanguage()==2) city.SetTalkString(TC_TalkStr_ThisKing);
					else if(player.GetLanguage()==3) city.SetTalkString(SC_TalkStr_ThisKing);
					else city.SetTalkString(E_TalkStr_ThisKing);
				} else if((int)RankType.Knight==unit_rank) {
					if(player.GetLanguage()==0) city.SetTalkString(TalkStr_Knight);
					else if(player.GetLanguage()==2) city.SetTalkString(TC_TalkStr_Knight);
					else if(player.GetLanguage()==3) city.SetTalkString(SC_TalkStr_Knight);
					else city.SetTalkString(E_TalkStr_Knight);
				} else if((int)RankType.Lord==unit_rank) {
					if(player.GetLanguage()==0) city.SetTalkString(TalkStr_Lord);
					else if(player.GetLanguage()==2) city.SetTalkString(TC_TalkStr_Lord);
					else if(player.GetLanguage()==3) city.SetTalkString(SC_TalkStr_Lord);
					else city.SetTalkString(E_TalkStr_Lord);
				} else {
					if(player.GetLanguage()==0) city.SetTalkString(TalkStr_King);
					else if(player.GetLanguage()==2) city.SetTalkString(TC_TalkStr_King);
					else if(player.GetLanguage()==3) city.SetTalkString(SC_TalkStr_King);
					else city.SetTalkString(E_TalkStr_King);
				}

				// The speaker name uses the same language mapping as the lines. It is set before
				// the NPC event starts.
				if(player.GetLanguage()==0) city.SetName(TalkName);
				else if(player.GetLanguage()==2) city.SetName(TC_TalkName);
				else if(player.GetLanguage()==3) city.SetName(SC_TalkName);
				else city.SetName(E_TalkName);
				city.StartEvent((int)CityEventID.NPC);
			}
		}
	}

	public void Update () {
		// Gravity is applied first, every frame, even while talking.
		DropUnit();

		if(true==talking && true==isTurnable) {
			FaceTarget();
		}
		// If there is no GUI event or the NPC cannot turn, talking is cleared. So a non-turnable
		// NPC drops out of talk mode on the next frame and resumes its routine.
		if(true==talking && true==gui.isEvent && true==isTurnable) {
			if(PlayAnimation!="no") GetComponent<CharacterController>().animation.CrossFade("talk", 0.5f);
		} else {
			talking=false;
			if(2>WalkPoint.Length) {
				if(PlayAnimation!="no") GetComponent<CharacterController>().animation.CrossFade(PlayAnimation, 0.5f);
			}else if(true==isUnitAtTarget()) {
				NowWalkingTo++;
				if(NowWalkingTo>=WalkPoint.Length) NowWalkingTo = 0;
				targetpos = WalkPoint[NowWalkingTo].transform.position;
				MoveUnit();
			} else {
				MoveUnit();
			}
		}
	}

	/// <summary>
	/// Converts the player's position to local space, where Atan2(x, z) is the signed yaw still
	/// needed (positive means turn right). Each frame the turn is capped at rotateSpeedOnTalk *
	/// deltaTime. Example: 360 * 0.02 = 7.2, so a needed 30° turns only 7.2° this frame. The player
	/// is looked up by tag on every call.
	/// </summary>
	public void FaceTarget() {
		Vector3 targetdir;
		float targetAngle;
		float turnAngle;
		float rotateAngle;
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		targetdir = transform.InverseTransformPoint(playerObject.transform.position);
		targetAngle = Mathf.Atan2(targetdir.x,targetdir.z) * Mathf.Rad2Deg;

		turnAngle = rotateSpeedOnTalk*Time.deltaTime;
		rotateAngle = Mathf.Clamp(targetAngle, -turnAngle, turnAngle);
		transform.Rotate(0, rotateAngle, 0);
	}

	public void MoveUnit() {
		// PlayAnimation selects the moving animation: "idle" maps to "walk", "no" plays nothing,
		// and any other name is played as given.
		if(PlayAnimation!="idle"&&PlayAnimation!="no") GetComponent<CharacterController>().animation.CrossFade(PlayAnimation, 0.5f);
		else if(PlayAnimation=="idle") GetComponent<CharacterController>().animation.CrossFade("walk", 0.5f);
		Vector3 targetdir;
		float targetAngle;
		float turnAngle;
		float rotateAngle;

		targetdir = transform.InverseTransformPoint(targetpos);
		targetAngle = Mathf.Atan2(targetdir.x,targetdir.z) * Mathf.Rad2Deg;

		turnAngle = rotateSpeed*Time.deltaTime;
		rotateAngle = Mathf.Clamp(targetAngle, -turnAngle, turnAngle);
		transform.Rotate(0, rotateAngle, 0);

		// The NPC moves along its current facing, not straight at the target, so it walks in an
		// arc while it turns. SimpleMove applies gravity itself and takes the speed in units per
		// second.
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		character.SimpleMove(forward * walkSpeed);
	}

	public bool isUnitAtTarget() {
		bool check = false;
		float distanceX;
		float distanceZ;

		// The absolute differences are computed separately on x and z, and height is ignored.
		if(transform.position.x > targetpos.x) {
			distanceX = transform.position.x - targetpos.x;
		} else {
			distanceX = targetpos.x - transform.position.x;
		}

		if(transform.position.z > targetpos.z) {
			distanceZ = transform.position.z - targetpos.z;
		} else {
			distanceZ = targetpos.z - transform.position.z;
		}

		// Both axes must be strictly under the tolerance. Example: dx 0.1 and dz 0.25 is not yet
		// arrived.
		if(TalkDistance > distanceX &&  TalkDistance > distanceZ) {check = true;}
		return check;
	}

	public void DropUnit() {
		// While airborne the NPC drops a fixed gravity * deltaTime each frame without
		// accelerating. Example: 20 * 0.02 = 0.4 units per frame.
		if(character.isGrounded != true) {
			Vector3 moveDirection = Vector3.zero;
			moveDirection.y -= gravity * Time.deltaTime;
			character.Move(moveDirection);
		}
	}
}
