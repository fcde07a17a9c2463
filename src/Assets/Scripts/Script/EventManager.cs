/*
 * Runs scripted story events and keeps the latest battle results. Each frame with no event active,
 * Update tests story flags, battle result, pay cycle and quest progress in a fixed priority order
 * and starts the first matching event. StartEvent marks the GUI as busy and hands the id to
 * EventScript. Each RunEvent then advances a step counter and runs the next script step as a
 * coroutine. EndEvent clears the busy mark so Update can choose again. Battle results come from
 * PlayerPrefs unless the start mode is a new game or a continue.
 */
using UnityEngine;
using System;

[System.SerializableAttribute]
public class EventManager : MonoBehaviour {

	private GUIManager gui;
	private PlayerManager player;
	private UnitManager unitmanager;
	private FactionManager factionmanager;
	private EventScript script;
	/// <summary>
	/// Step index passed to EventScript.Run; StartEvent sets it to 0 and each RunEvent adds one
	/// before running.
	/// </summary>
	private int progress;
	private FlagManager flag;

	/// <summary>
	/// -1 means no pending battle result; any other value makes Update start the BattleEnd event.
	/// </summary>
	private int result;
	private int hit;
	private int kill;
	private int friendkill;
	private int point;
	/// <summary>
	/// Keeps the hour-0 Pay event to one firing per cycle; it is re-armed at hour 12.
	/// </summary>
	private bool HasPayed;

	private int ID1;
	private int ID2;
	private int ID3;
	public int CameraTarget;	// カメラが追うユニット
	public bool TalkBubble;		// 吹き出しの表示
	
	// Use this for initialization
	public virtual void  Start (){
	    gui = (GUIManager)GameObject.Find("Managers").GetComponent(typeof(GUIManager));
        unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
        script = (EventScript)GameObject.Find("Managers").GetComponent(typeof(EventScript));
        flag = (FlagManager)GameObject.Find("Managers").GetComponent(typeof(FlagManager));
	    player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
	    factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
	    // New game and continue both clear the stored results, and any other start mode restores
	    // the five values saved in PlayerPrefs.
	    if((int)StartMain.NewGame == PlayerPrefs.GetInt("i_StartMain")){
	    	ResetResult();
	    }else if((int)StartMain.Continue == PlayerPrefs.GetInt("i_StartMain")){
	    	ResetResult();
	    }else{
	    	result = PlayerPrefs.GetInt("i_result");
	    	hit = PlayerPrefs.GetInt("i_hit");
	    	kill = PlayerPrefs.GetInt("i_kill");
	    	friendkill = PlayerPrefs.GetInt("i_friendkill");
	    	point = PlayerPrefs.GetInt("i_point");
	    }
	    // Starting at hour 0 counts as already paid, so Pay does not fire right away.
	    if(player.GetHour() == 0)HasPayed = true;
	}
	
	public virtual void  StartEvent (int id){
		gui.ShowNext();
		gui.HideInfo();
		gui.isEvent = true;
		progress = 0;
		script.StartEvent(id);
	}

	public virtual void  RunEvent (int selection){
		progress++;
		gui.HideInfo();
		gui.HideSelection();
		script.StartCoroutine_Auto(script.Run(progress,selection));
	}
	
	/// <summary>
	/// Stores id - 1 because RunEvent increments first: SetProgress(5) followed by RunEvent runs
	/// step 5.
	/// </summary>
	public virtual void  SetProgress (int id){
		progress = id - 1;
	}
	
	public virtual void  EndEvent (){
		gui.HideBackGround();
		gui.HideSelection();
		gui.HideTalk();
		gui.HideText();
		gui.HideNext();
		gui.isEvent = false;
	}
	
	/// <summary>
	/// Only slots 1 to 3 exist; other ids are ignored here and read back as 0 from GetID.
	/// </summary>
	public virtual void  SetID (int id,int num){
		if(1 == id){
			ID1 = num;
		}else if(2 == id){
			ID2 = num;
		}else if(3 == id){
			ID3 = num;
		}
	}
	
	public virtual int  GetID (int id){
		var num = 0;
		if(1 == id){
			num = ID1;
		}else if(2 == id){
			num = ID2;
		}else if(3 == id){
			num = ID3;
		}
		return num;
	}
	
	public virtual void  SetFlag (int id,int num){
		flag.SetFlag(id,num);
	}
	
	public virtual int  GetFlag (int id){
		return flag.GetFlag(id);
	}
	
	/// <summary>
	/// Resets both PlayerPrefs and the fields, so the BattleEnd check stays off until a new result
	/// is written.
	/// </summary>
	public virtual void  ResetResult (){
		PlayerPrefs.SetInt("i_result", -1);
		PlayerPrefs.SetInt("i_hit", 0);
		PlayerPrefs.SetInt("i_kill", 0);
		PlayerPrefs.SetInt("i_friendkill", 0);
		PlayerPrefs.SetInt("i_point", 0);
		this.result = -1;
		this.hit = 0;
		this.kill = 0;
		this.friendkill = 0;
		this.point = 0;
	}
	
	public virtual int  GetResult (){
		return result;
	}
	
	public virtual int  GetHit (){
		return hit;
	}
	
	public virtual int  GetKill (){
		return kill;
	}
	
	public virtual int  GetFriendKill (){
		return friendkill;
	}
	
	public virtual int  GetPoint (){
		return point;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Since StartEvent sets isEvent, at most one event starts per frame, and none starts until
		// EndEvent.
		if(gui.isEvent)return;
		// Branch order is the priority: flag 0 milestones come first, then conquest and defend
		// tutorials (once flag 0 reaches 20, while flag 4 or 5 is not 1 and the player's faction
		// has a target), then becoming king, battle results, pay and quests.
		if(GetFlag(0) == 0){
    		StartEvent((int)EventID.EnterTutoreal);
    	}else if(GetFlag(0) == 6){
    		StartEvent((int)EventID.EnterTutoreal);
		}else if(GetFlag(0) == 9){
    		StartEvent((int)EventID.ReturnTutoreal);
		}else if(GetFlag(0) == 11){
    		StartEvent((int)EventID.MapTutoreal);
		}else if(GetFlag(0) == 13){
    		StartEvent((int)EventID.CityTutoreal);
		}else if(GetFlag(0) == 17){
    		StartEvent((int)EventID.ReadyWar);
		}else if(GetFlag(0) == 19){
    		StartEvent((int)EventID.WarHasBegun);
		}else if(GetFlag(0) >= 20 && GetFlag(4) != 1 && -1 != FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetConquest()){
            StartEvent((int)EventID.ConquestTutoreal);
    	}else if(GetFlag(0) >= 20 && GetFlag(5) != 1 && -1 != FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetDefend()){
            StartEvent((int)EventID.DefendTutoreal);
		}else if(GetFlag(0) == 28){
    		StartEvent((int)EventID.BecameKing);
    	}else if(result != -1){
    		StartEvent((int)EventID.BattleEnd);
    	}else if(player.GetProgress() == (int)ProgressType.ReadyForWar && player.GetHour() == 0 && !HasPayed){
    		StartEvent((int)EventID.Pay);
    		HasPayed = true;
    	}else if(player.GetHour() == 12 && HasPayed){
    		HasPayed = false;
    	}else if(player.GetQuest() == (int)QuestType.Defeat && player.GetQuestProgress() >= player.GetQuestOrder()){
    		StartEvent((int)EventID.EndQuest);
    	}else{
    		// Conquest and defend quests end the same way as defeat quests, but they are checked
    		// only after every branch above has been passed.
    		if(player.GetQuest() == (int)QuestType.Conquest || player.GetQuest() == (int)QuestType.Defend){
    			if(player.GetQuestProgress() >= player.GetQuestOrder()){
    				StartEvent((int)EventID.EndQuest);
    				return;
    			}
    		}
    		// PayUp requires Knight rank, fame above current pay, and pay under 1000; for example,
    		// fame 800 and pay 500 qualify.
    		if(UnitManager.unitdata[0].GetUnitRank() == RankType.Knight && 0 < player.GetFame() - player.GetPay() && 1000 > player.GetPay()){
    			StartEvent((int)EventID.PayUp);
    		}
    	}
	}
	
	public virtual void  Main (){}
}
