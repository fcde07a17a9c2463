/*
 * Start marks the saved start state as in-game and caches five manager components found on the
 * "Managers" object. InstanceMainData and SaveMainData then call InstanceData or SaveData on each
 * cached manager in a fixed order, so Start must have run before either is called.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

	UnitManager unitmanager;
	PlayerManager playermanager;
	FactionManager factionmanager;
	BaseManager basemanager;
	FlagManager flagmanager;

	// Use this for initialization
	public virtual void Start () {
		PlayerPrefs.SetInt("i_StartMain",(int)StartMain.inGame);
		// Each lookup repeats GameObject.Find; if no object named "Managers" exists, Find returns
		// null and these lines throw.
		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		playermanager = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
		basemanager = (BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
		flagmanager = (FlagManager)GameObject.Find("Managers").GetComponent(typeof(FlagManager));
	}

	//メインデータの初期化
	public virtual void InstanceMainData(){
		unitmanager.InstanceData();
		basemanager.InstanceData();
		factionmanager.InstanceData();
		playermanager.InstanceData();
		flagmanager.InstanceData();		
	}
	//メインデータの保存
	public virtual void SaveMainData(){
		playermanager.SaveData();
		unitmanager.SaveData();
		basemanager.SaveData();
		factionmanager.SaveData();
		flagmanager.SaveData();
		// The flag is written only after every SaveData call has returned, so an exception in any
		// of them leaves "Saved" as it was.
		PlayerPrefs.SetInt("Saved",1);
	}

	public virtual void Main () {}
}
