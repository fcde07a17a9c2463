/*
 * Spawns the player's chosen character model at a tagged marker in the city scene and drives the
 * city's story events. Start caches the GUI, event-script and flag components from the "Managers"
 * object, and every other method relies on those references. Each frame that no event is running,
 * Update reads story flags and starts the first matching event. StartEvent resets the step
 * counter, RunEvent advances it and runs the script coroutine for that step, and EndEvent hides
 * the event GUI and restores the camera.
 */
using UnityEngine;

[System.Serializable]

public class CityManager : MonoBehaviour {

	// CLASS
	CityGUI gui;
	CityScript script;
	PlayerManager player;
	int progress;
	int FaceID;
	int MaxTalkString = 5;
	string Name;
	string[] TalkString;
	FlagManager flag;
	
	public GameObject Midia_Base;

	public bool isMovie;
	
	public int uid = -1;
	public int fid = -1;
	
	public int targetid = 0;

	public bool isEnding = false;


	// Use this for initialization
	public void Start () {
		// Every collaborator is found on the object named "Managers". Update and the other methods
		// dereference these fields, so they depend on Start having run first.
		player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		GameObject midiaPos = GameObject.FindGameObjectWithTag("MidiaPos");
		if (midiaPos != null) {
			GameObject MidiaModel = null;
			if (player.GetMidia() == (int)MidiaType.Default){
				MidiaModel = (GameObject) Resources.Load ("Midia");
			}else if (player.GetMidia() == (int)MidiaType.Normal){
				MidiaModel = (GameObject) Resources.Load ("Midia_Normal");
			}else if (player.GetMidia() == (int)MidiaType.Armor){
				MidiaModel = (GameObject) Resources.Load ("Midia_Armor");
			}else if (player.GetMidia() == (int)MidiaType.Bunny){
				MidiaModel = (GameObject) Resources.Load ("Midia_Bunny");
			}
			Midia_Base = Instantiate(MidiaModel, midiaPos.transform.position, midiaPos.transform.rotation) as GameObject;
			// The marker is removed once the model stands at its position and rotation.
			Destroy (midiaPos.gameObject);
		}
		gui = (CityGUI) GameObject.Find("Managers").GetComponent(typeof(CityGUI));
		script = (CityScript) GameObject.Find("Managers").GetComponent(typeof(CityScript));
		flag = (FlagManager) GameObject.Find("Managers").GetComponent(typeof(FlagManager));
		// Until SetTalkString replaces it, TalkString is a five-slot array of nulls.
		TalkString = new string[MaxTalkString];

		// A nonzero "i_StartMain" resets flag 12 to 0 on every Start. This re-enables the
		// PreKnight, PreLord and PreKing branches in Update, which require flag 12 not to equal 1.
		if (PlayerPrefs.GetInt ("i_StartMain") != 0) {
			SetFlag(12, 0);
		}
	}


	public int GetCityOwner()
	{
		// -1 means the owner has not been read yet, so PlayerPrefs is read once and then cached.
		// For example, city 3 reads "i_basedata3_BaseOwner".
		if (-1 == uid)
			uid = PlayerPrefs.GetInt("i_basedata" + player.GetInCity() + "_BaseOwner");

		return uid;
	}

	public int GetCityFaction()
	{
		if (-1 == fid) {
			// Reading the faction also refreshes uid, then uses that owner id to build the faction
			// key.
			uid = PlayerPrefs.GetInt("i_basedata" + player.GetInCity() + "_BaseOwner");
			fid = PlayerPrefs.GetInt("i_unitdata" + uid + "_UnitFaction");
		}
	
		return fid;
	}


	public void StartEvent(int id)
	{
		gui.ShowNext();
		gui.HideInfo();
		gui.isEvent = true;
		progress = 0;
		script.StartEvent(id);
	}

	public void RunEvent(int selection)
	{
		// The counter is incremented before the step runs. StartEvent sets it to 0, so the first
		// RunEvent runs step 1, and SetProgress(id) stores id-1 so the next RunEvent runs step id.
		progress += 1;
		gui.HideSelection();
		script.StartCoroutine_Auto(script.Run(progress, selection));
	}
	
	public void SetProgress(int id)
	{
		progress = id - 1;
	}

	public void EndEvent()
	{
		gui.HideBackGround();
		gui.HideSelection();
		gui.HideTalk();
		gui.HideText();
		gui.HideNext();
		// Clearing isEvent lets Update choose and start another event on a later frame.
		gui.isEvent = false;
		gui.ResetCameraPos();
		gui.ResetCameraLook();
	}
	
	public void SetFaceID(int id)
	{
		FaceID = id;
	}

	public int GetFaceID()
	{
		return FaceID;
	}
	
	public void SetName(string str)
	{
		Name = str;
	}

	public string GetName()
	{
		return Name;
	}
	
	public void SetTalkString(string[] str)
	{
		TalkString = str;
	}
	
	public string GetTalkString(int id)
	{
		return TalkString[id];
	}
	
	public int GetTalkStringLength()
	{
		return TalkString.Length;
	}
	
	public void SetFlag(int id, int num)
	{
		flag.SetFlag(id, num);
	}
	
	public int GetFlag(int id)
	{
		return flag.GetFlag(id);
	}
	
	public void InstanceFlag()
	{
		flag.InstanceData();
	}
	
	public void Update () {
		// While isEvent is true no new event starts. StartEvent sets it, so each event is started
		// once rather than every frame.
		if (gui.isEvent == true) return;
        // Branches are checked in order, so the first match wins and later ones are skipped. For
        // example, with flag 0 = 14, flag 21 = 1 and flag 12 = 0, UltTutoreal is skipped and
        // PreKnight starts.
        if (isEnding == true) {
            StartEvent((int)CityEventID.Ending);
        } else if (GetFlag(0) == 0) {
			if (PlayerPrefs.GetInt("i_opening") == 1)
				StartEvent((int)CityEventID.Tutoreal2);
			else
		        StartEvent((int)CityEventID.Opening);
        } else if (GetFlag(0) == 3) {
	        StartEvent((int)CityEventID.Tutoreal2);
        } else if (GetFlag(0) == 10) {
            StartEvent((int)CityEventID.Tutoreal5);
        } else if (GetFlag(0) == 12) {
            StartEvent((int)CityEventID.Event1);
        } else if ((GetFlag(0) == 14) && (GetFlag(21) != 1)) {
            StartEvent((int)CityEventID.UltTutoreal);
        } else if ((GetFlag(0) == 14) && (GetFlag(12) != 1)) {
            StartEvent((int)CityEventID.PreKnight);
        } else if (GetFlag(0) == 16) {
            StartEvent((int)CityEventID.AftKnight);
        } else if (GetFlag(0) == 20) {
            StartEvent((int)CityEventID.Event2);
        } else if ((GetFlag(0) == 21) && (GetFlag(12) != 1)) {
            StartEvent((int)CityEventID.PreLord);
        } else if (GetFlag(0) == 22) {
            StartEvent((int)CityEventID.AftLord);
        } else if ((GetFlag(0) >= 24) && (GetFlag(9) != 1) && (GetCityOwner() == 0)) {
            StartEvent((int)CityEventID.MyCastle);
        } else if ((GetFlag(0) == 24) && (GetCityOwner() != 0)) {
            StartEvent((int)CityEventID.Event3);
        } else if ((GetFlag(0) == 25) && (GetFlag(12) != 1)) {
            StartEvent((int)CityEventID.PreKing);
        } else if (GetFlag(0) == 27) {
            StartEvent((int)CityEventID.AftKing);
        } else if (GetFlag(0) == 30) {
            StartEvent((int)CityEventID.Ending);
		}
	}
}
