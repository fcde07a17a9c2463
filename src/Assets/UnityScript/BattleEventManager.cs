using UnityEngine;

[System.Serializable]
public class BattleEventManager : MonoBehaviour {
	private PlayerBattleManager battle;
	private PlayerManager player;
	private BattleGUI gui;
	private BattleEventScript script;
	/// <summary>
	/// Step index handed to script.Run; StartEvent resets it to 0 and RunEvent increments it before
	/// each call, so the first RunEvent runs step 1.
	/// </summary>
	private int progress = 0;
	private FlagManager flag;
	private int result = 0;
	private int hit = 0;
	private int kill = 0;
	/// <summary>
	/// Set only through SetRetreat; Update clears it once the player is back below z 19, which lets
	/// TryRun fire again on the next crossing.
	/// </summary>
	private bool RetreatTry;

	public virtual void Start () {
		// All five components are looked up on the object named "Managers".
		battle = (PlayerBattleManager)GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
		gui = (BattleGUI)GameObject.Find("Managers").GetComponent(typeof(BattleGUI));
		script = (BattleEventScript)GameObject.Find("Managers").GetComponent(typeof(BattleEventScript));
		flag = (FlagManager)GameObject.Find("Managers").GetComponent(typeof(FlagManager));
		player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
	}

	public virtual void SetRetreat (bool b){
		RetreatTry = b;
	}

	public virtual void  StartEvent (int id) {
		gui.ShowNext();
		// While isEvent is true, Update starts nothing new; EndEvent clears it.
		gui.isEvent = true;
		progress = 0;
		script.StartEvent(id);
	}

	public virtual void  RunEvent (int selection) {
		progress++;
		gui.HideInfo();
		gui.HideSelection();
		script.StartCoroutine_Auto(script.Run(progress, selection));
	}
	
	public virtual void  SetProgress (int id) {
		// Stores id-1 because RunEvent increments first: SetProgress(5) leaves 4, so the next
		// RunEvent runs step 5.
		progress = id-1;
	}
	
	public virtual void  EndEvent () {
		gui.HideBackGround();
		gui.HideSelection();
		gui.HideTalk();
		gui.HideText();
		gui.HideNext();
		gui.isEvent = false;
	}

	public virtual void  SetFlag (int id, int num) {
		flag.SetFlag(id, num);
	}

	public virtual int GetFlag (int id) {
		return flag.GetFlag(id);
	}

	public virtual void  Update () {
		if(gui.isEvent == true) return;

		// At most one of these four starts per frame, tested in this order.
		if(GetFlag(0)==8) StartEvent((int)BattleEventID.AttackTutoreal);
		else if(GetFlag(0)==18) StartEvent((int)BattleEventID.HorseTutoreal);
		else if(GetFlag(17)!=1 && battle.IsSiege() == true) StartEvent((int)BattleEventID.SiegeTutoreal);
		else if(GetFlag(22)!=1 && player.GetUlt() != 0 && player.GetUltNum() > 0) StartEvent((int)BattleEventID.UltTutoreal);
		// Checked again because the chain above may have just started an event.
		if(gui.isEvent == true) return;

		if(GetFlag(0)>8 && GetFlag(1)!=1){
			// Starts at 1 because index 0 is the player's soldier, the point distances are
			// measured from.
			for(var i=1;i<PlayerBattleManager.soldier.Length;i++){
				if(PlayerBattleManager.soldier[i]==null) continue;
				if(PlayerBattleManager.soldierdata[i].GetIsFriend()){
					continue;
				}
				var distance = Vector3.Distance(PlayerBattleManager.soldier[0].transform.position,PlayerBattleManager.soldier[i].transform.position); 
				if(distance<1) { StartEvent((int)BattleEventID.AttackTutoreal2); return; }
			}	
		}
		if(GetFlag(0)>8 && GetFlag(2)!=1 && PlayerBattleManager.soldier[0]!=null && PlayerBattleManager.soldierdata[0].GetHP()<90) { StartEvent((int)BattleEventID.HealTutoreal); return; }
		if(GetFlag(0)>18 && GetFlag(3)!=1 && gui.IsOnHorse()) { StartEvent((int)BattleEventID.ChargeTutoreal); return; }
		// At exactly z 19 neither this branch nor the reset below applies.
		if(!RetreatTry && PlayerBattleManager.soldier[0].transform.position.z > 19) {
			StartEvent((int)BattleEventID.TryRun);
			return;
		}
		if(RetreatTry && PlayerBattleManager.soldier[0].transform.position.z < 19) RetreatTry=false;
	}
}
