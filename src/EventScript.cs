/*
 * Plays scripted world-map events as a coroutine chosen by an event ID. StartEvent stores the ID
 * in Current and starts Run at step 0. Run waits briefly, then branches on Current and the step
 * number: it shows localized text, choices or talk through the GUI manager, and it changes
 * faction, base, battle, quest and player state through the managers that Start cached. Events
 * with two steps prompt at progress 0 and act at progress 1 on the chosen index. Values found in
 * the first step are kept in the scratch fields so the second step can use them. WinSiege is
 * shared by the WinSiege event and the second step of BattleEnd.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds only the cached manager references and scratch fields shared by every Run call. If a
/// second event starts before an earlier event's later step runs, it overwrites target1,
/// baseTarget, the ID fields and the others that the earlier event still reads.
/// </summary>
[System.Serializable]
public class EventScript : MonoBehaviour {

	/// <summary>
	/// Set once by Start from the object named "Managers". Run and WinSiege use these without null
	/// checks, so Start must run before StartEvent.
	/// </summary>
	private EventManager eventmanager;
	private UnitManager unitmanager;
	private FactionManager factionmanager;
	private BattleManager battlemanager;
	private DataManager datamanager;
	private BaseManager basemanager;
	/// <summary>
	/// Its GetLanguage value picks every message in Run: 0 gives the Japanese strings, 2 and 3 give
	/// the two Chinese variants, and any other value falls through to the English branch.
	/// </summary>
	private PlayerManager player;
	private GUIManager gui;
	private UnitDefs unitdefs;
	/// <summary>
	/// Event ID given to StartEvent and compared with EventID values in Run. If an ID matches no
	/// branch, Run only waits and returns.
	/// </summary>
	private int Current;
	private int i;
	/// <summary>
	/// Index into BattleManager.battle of the battle found near the player in step 0 of TalkEvent
	/// and EnterEvent, or -1 if there is none. The test event also uses it for the pending unit it
	/// picked.
	/// </summary>
	private int target1;
	
	private int target2;
	
	private int target3;
	private int target4;
	private int target5;
	private int target6;
	private int target7;
	private int target8;
	private int target9;
	private int target10;
	/// <summary>
	/// Holds a faction index in StartConquest, StartDefend, WinSiege, LoseSiege and BattleEnd, a
	/// unit index in Attacked and NPCGetCastle's base slot, and the first candidate base in
	/// PlayerGetCastle; its meaning depends on Current.
	/// </summary>
	private int ID1;
	/// <summary>
	/// Base index in the siege events and second candidate base in PlayerGetCastle. BattleEnd sets
	/// it to -1 to mean no base changes owner, and WinSiege reads it as the base that falls.
	/// </summary>
	private int ID2;
	
	/// <summary>
	/// Defending faction in StartConquest and third candidate base in PlayerGetCastle; -1 there
	/// means only two castles are offered.
	/// </summary>
	private int ID3;
	/// <summary>
	/// Index into UnitManager.unit of the unit the player talks to, or -1 when no unit qualifies.
	/// </summary>
	private int Talktarget;
	/// <summary>
	/// Base index chosen by EnterEvent, the conquest and defend tutorials or PlayerGetCastle. Step
	/// 1 of the sub tutorials reads it back to find the siege.
	/// </summary>
	private int baseTarget;
	/// <summary>
	/// Index into BaseManager.IB of the raid target; -1 when none is in range.
	/// </summary>
	private int IBTarget;
	private bool isCity;
	private int PlayerSide;
/// <summary>
/// Calls GameObject.Find once per manager and caches each component. If "Managers" or one of its
/// components is missing, the field is left null and fails later inside Run, not here.
/// </summary>
public void Start () {
		eventmanager = GameObject.Find("Managers").GetComponent<EventManager>();
		unitmanager = GameObject.Find("Managers").GetComponent<UnitManager>();
		unitdefs = GameObject.Find("Managers").GetComponent<UnitDefs>();
		basemanager = GameObject.Find("Managers").GetComponent<BaseManager>();
		datamanager = GameObject.Find("Managers").GetComponent<DataManager>();
		factionmanager = GameObject.Find("Managers").GetComponent<FactionManager>();
		battlemanager = GameObject.Find("Managers").GetComponent<BattleManager>();
		gui = GameObject.Find("Managers").GetComponent<GUIManager>();
		player = GameObject.Find("Managers").GetComponent<PlayerManager>();
		}
 
/// <summary>
/// Always starts at step 0 with selection 0. Later steps are run by calling Run again with progress
/// 1 and the chosen index.
/// </summary>
public void StartEvent(int id){
Current = id;
StartCoroutine(Run(0, 0));
}
 
/// <summary>
/// progress is the step (0 first, 1 follow-up) and selection is the index of the option picked (0
/// to 2). Most branches end the event with EventManager.EndEvent. Battle starts, scene loads and
/// the save message end without it.
/// </summary>
public IEnumerator Run(int progress, int selection) {
    	// Locals used only by the test event's direction picker.
    	bool istarget;
    	bool VPointer;
    	bool arrived;
    	int direction;
    	int facingdir;
    	// Every event, including one-step log events such as StartConquest, takes effect 0.1
    	// seconds after it is started.
    	yield return new WaitForSeconds(0.1f);
    	if (Current == (int)EventID.test){ 
          	
					if (progress == 0){
						PlayerSide = 0;
						// Repeats until no unit is pending or unit 0 was taken. Example: with
						// pendingunits {false, true, false}, unit 1 is marked done and the camera
						// follows it. The next scan finds nothing, so factionturn[0] returns to 0
						// and progress to 0, and the direction picker below is skipped.
						while (true){
							istarget = false;
							// The break keeps the lowest pending index, so units are handled in
							// index order.
							for (int j = 0; j < unitmanager.pendingunits.Length; j++){
									if (unitmanager.pendingunits[j] == true){
												target1 = j;
												istarget = true;
												target1 = j;
												break;
												}
											}
											if (istarget == true){
												// Taking unit 0 ends the scan with progress 1, which
												// is the only way into the direction picker below.
												if (target1 == 0){
													eventmanager.CameraTarget = target1;
													unitmanager.pendingunits[target1] = false;
													unitmanager.doneunits[target1] = true;
													factionmanager.factionturn[0] = 1;
													progress = 1;
													istarget = false;
													break;
												}else{
												eventmanager.CameraTarget = target1;
												unitmanager.pendingunits[target1] = false;
												unitmanager.doneunits[target1] = true;
												}
												
												factionmanager.factionturn[0] = 1;
												progress = 1;
												istarget = false;
											}else{
												factionmanager.factionturn[0] = 0;
												progress = 0;
												break;
											}
										}
										} 
										// The outer loop redoes the pick from direction 0 each
										// pass until a pick is confirmed and unitmanager.factionID
										// is 0.
										if (progress == 1){
											VPointer = true;
											arrived = false;
											eventmanager.TalkBubble = true;
											while (true){
			                				yield return new WaitForEndOfFrame();
													eventmanager.CameraTarget = 51;
											if (VPointer == true){		
											unitmanager.LightMap(5, true);
											direction = 0;
											facingdir = 0;
											if (direction == 2){
											arrived = true;
											}
											
											// Polls the arrow keys every 0.1 seconds. direction
											// runs 0 to 5 and wraps: down and left add one (5
											// becomes 0), and right and up subtract one (0 becomes
											// 5). facingdir 1 marks that the unit's facing and map
											// highlight need redrawing.
											while (true){
											if (Input.GetKeyDown("down")){
												if (direction == 0){
          									facingdir = 0;  
												}
          									if (direction +1 == 6){
											  direction = 0;
											  facingdir = 1;
											  }else{
												  facingdir = 1;
          									direction += 1;
          									}
        									}
        									if (Input.GetKeyDown("left")){
        									if (direction == 0){
        									facingdir = 0;
        									}
        									if (direction + 1 == 6){
		   									direction = 0;
		   									facingdir = 1;
        									}else{
        									facingdir = 1;
        									direction += 1;
        									}
          									}
          									if (Input.GetKeyDown("right")){
         									if (direction == 1){
         									facingdir = 0;
         									}
         									if (direction - 1 == -1){
		   									direction = 5;
		   									facingdir = 1;
         									}else{
         									facingdir = 1;
         									direction -= 1;
         									}
         									}
         									if (Input.GetKeyDown("up")){
         		 							if (direction == 1){
         		 							facingdir = 0;
         		 							}
         		  							if (direction - 1 == -1){
		   									direction = 5;
		   									facingdir = 1;
         									}else{
         									facingdir = 1;
										  	direction -= 1;
         									}
          									}											
											// Return confirms the current direction: the unit in
											// checkunit[2] gets Action 2, decisionlevel becomes 2
											// and the inner loop exits.
											if (Input.GetKeyDown("return")){
											VPointer = false;
											player.Player[unitmanager.checkunit[2]].Action = 2;
												unitmanager.decisionlevel = 2;
												direction = 2;
   											arrived = true;
												break;
												
											}
											// Writes the new direction to the unit in
											// checkunit[2], moves the pointer, relights the map
											// and clears the redraw mark.
											if (facingdir == 1){
     		  								var numUnit = unitmanager.checkunit[2];
     		  								player.Player[numUnit].MapFace = direction;
     		  								unitmanager.pointerunittarget(5, direction);
     		  								unitmanager.LightMap(5, true);
     		  								facingdir = 0;
   											}
											yield return new WaitForSeconds(0.1f); 
    										}
    										// Applies the confirmed pick again and moves the
    										// camera back to the chosen unit.
    										var numunit = unitmanager.checkunit[2];
    										player.Player[numunit].Action = 2;
    										unitmanager.decisionlevel = 2;
    										eventmanager.CameraTarget = unitmanager.checkunit[2];
    										player.Player[unitmanager.checkunit[2]].MapFace = direction;
											if (arrived == true){
            									if (unitmanager.factionID == 0){
           											break;
            }
            }
            }
            }
            }
        }
		else if (Current == (int)EventID.TalkEvent){
			// Step 0 looks for a non-siege battle, then a unit, each within 1 world unit of unit
			// 0. There is no break in either loop, so the last match in array order wins.
			if (progress == 0){
				target1 = -1;
				Talktarget = -1;
				// Battle entries may be null and are skipped; battledata is read with the same
				// index.
				for (int j = 0; j < BattleManager.battle.Length; j++){
					if (BattleManager.battle[j] != null && Vector3.Distance(UnitManager.unit[0].transform.position, BattleManager.battle[j].transform.position) < 1f && !BattleManager.battledata[j].GetIsSiege()) target1 = j;
				}
				// Starts at 1 so the player's own unit 0 is never a talk partner. It also skips
				// units whose algo is Battle, Recover or Defending and units whose GetIsAlive() is
				// 0.
				for (int j = 1; j < UnitManager.unit.Length; j++){
					if (Vector3.Distance(UnitManager.unit[0].transform.position, UnitManager.unit[j].transform.position) < 1f && UnitManager.unitdata[j].GetAlgo() != AlgoType.Battle && UnitManager.unitdata[j].GetAlgo() != AlgoType.Recover && UnitManager.unitdata[j].GetAlgo() != AlgoType.Defending && UnitManager.unitdata[j].GetIsAlive() != 0) Talktarget = j;
				}
				// A nearby battle takes priority over talking. The three options map to selection
				// 0 attackers, 1 defenders and 2 leave.
				if (target1 != -1){
					string atk = FactionManager.factiondata[BattleManager.battledata[target1].GetAttackerFactionID()].GetFactionName();
					string def = FactionManager.factiondata[BattleManager.battledata[target1].GetDefenderFactionID()].GetFactionName();
					if (player.GetLanguage() == 0){
						gui.ShowSelection("攻撃側（" + atk + "）", "防衛側（" + def + "）", "立ち去る");
						gui.ShowText("戦闘中です。どちらに加勢しますか？");
					}else if (player.GetLanguage() == 2){
						gui.ShowSelection("進攻方（" + atk + "）", "防守方（" + def + "）", "離開");
						gui.ShowText("戰鬥正在進行。要加入哪一方？");
					}else if (player.GetLanguage() == 3){
						gui.ShowSelection("进攻方（" + atk + "）", "防守方（" + def + "）", "离开");
						gui.ShowText("战斗正在进行。要加入哪一方？");
					}else{
						gui.ShowSelection("Attackers (" + atk + ")", "Defenders (" + def + ")", "Leave");
						gui.ShowText("A battle is going on. Which side will you join?");
					}
				}else if (Talktarget != -1){
					// Each talk adds 1 friendship before showing the unit's faction and army. The
					// follow-up step only ends the event, since target1 is -1 in this case.
					UnitManager.unitdata[Talktarget].AddFriendShip(1);
					string fac = FactionManager.factiondata[(int)UnitManager.unitdata[Talktarget].GetUnitFaction()].GetFactionName();
					if (player.GetLanguage() == 0){
						gui.ShowTalk(Talktarget, "所属：" + fac + "\n兵数：" + UnitManager.unitdata[Talktarget].GetArmy());
					}else if (player.GetLanguage() == 2){
						gui.ShowTalk(Talktarget, "所屬：" + fac + "\n兵數：" + UnitManager.unitdata[Talktarget].GetArmy());
					}else if (player.GetLanguage() == 3){
						gui.ShowTalk(Talktarget, "所属：" + fac + "\n兵数：" + UnitManager.unitdata[Talktarget].GetArmy());
					}else{
						gui.ShowTalk(Talktarget, "Nation: " + fac + "\nArmy: " + UnitManager.unitdata[Talktarget].GetArmy());
					}
				}else{
					// With nothing in range, the event ends at once.
					eventmanager.EndEvent();
				}
			}else if (progress == 1 && target1 != -1 && selection < 2){
				gui.HideNext();
				// Selection 0 (attackers) passes 1 to PlayerJoinBattle and selection 1 (defenders)
				// passes 0.
				if (selection == 0){
					StartCoroutine(battlemanager.PlayerJoinBattle(target1, 1));
				}else{
					StartCoroutine(battlemanager.PlayerJoinBattle(target1, 0));
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.EnterEvent){
			// Step 0 searches three kinds of target around unit 0: raid bases within 0.5, siege
			// battles within 1, and ordinary bases within 1. It acts on the first found in that
			// order, and within each kind the last match wins.
			if (progress == 0){
				IBTarget = -1;
				target1 = -1;
				baseTarget = -1;
				for (int j = 0; j < BaseManager.IB.Length; j++){
					if (BaseManager.IB[j] != null && Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.IB[j].transform.position) < 0.5f) IBTarget = j;
				}
				for (int j = 0; j < BattleManager.battle.Length; j++){
					if (BattleManager.battle[j] != null && Vector3.Distance(UnitManager.unit[0].transform.position, BattleManager.battle[j].transform.position) < 1f && BattleManager.battledata[j].GetIsSiege()) target1 = j;
				}
				// Unlike the IB and battle arrays, base entries are read without a null check.
				for (int j = 0; j < BaseManager.@base.Length; j++){
					if (Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[j].transform.position) < 1f) baseTarget = j;
				}
				if (IBTarget != -1){
					gui.HideNext();
					if (player.GetLanguage() == 0){
						gui.ShowText(BaseManager.IBdata[IBTarget].GetBaseName() + "を襲撃します！");
					}else if (player.GetLanguage() == 2){
						gui.ShowText("突襲" + BaseManager.IBdata[IBTarget].GetBaseName() + "！");
					}else if (player.GetLanguage() == 3){
						gui.ShowText("袭击" + BaseManager.IBdata[IBTarget].GetBaseName() + "！");
					}else{
						gui.ShowText("You raid the " + BaseManager.IBdata[IBTarget].GetBaseName() + "!");
					}
					// The battle is set up in this order: clear members, put unit 0 in friend slot
					// 0, put the IB index in enemy slot 0, set the IB type, then start the battle
					// coroutine. The event does not call EndEvent here.
					battlemanager.ResetBattleMember();
					battlemanager.SetBattleFriend(0, 0);
					battlemanager.SetBattleEnemy(0, IBTarget);
					battlemanager.SetIBID(BaseManager.IBdata[IBTarget].GetIBType());
					StartCoroutine(battlemanager.StartPlayerBattle(BattleType.IB));
				}else if (target1 != -1){
					string atk = FactionManager.factiondata[BattleManager.battledata[target1].GetAttackerFactionID()].GetFactionName();
					string def = FactionManager.factiondata[BattleManager.battledata[target1].GetDefenderFactionID()].GetFactionName();
					if (player.GetLanguage() == 0){
						gui.ShowSelection("攻撃側（" + atk + "）", "防衛側（" + def + "）", "立ち去る");
						// The besieged base name comes from the defender in slot 0 of that battle.
						gui.ShowText(BaseManager.basedata[BattleManager.battledata[target1].GetDefenderID(0)].GetBaseName() + "の攻城戦です。\nどちらに加勢しますか？");
					}else if (player.GetLanguage() == 2){
						gui.ShowSelection("進攻方（" + atk + "）", "防守方（" + def + "）", "離開");
						gui.ShowText(BaseManager.basedata[BattleManager.battledata[target1].GetDefenderID(0)].GetBaseName() + "正在被圍攻。\n要加入哪一方？");
					}else if (player.GetLanguage() == 3){
						gui.ShowSelection("进攻方（" + atk + "）", "防守方（" + def + "）", "离开");
						gui.ShowText(BaseManager.basedata[BattleManager.battledata[target1].GetDefenderID(0)].GetBaseName() + "正在被围攻。\n要加入哪一方？");
					}else{
						gui.ShowSelection("Attackers (" + atk + ")", "Defenders (" + def + ")", "Leave");
						gui.ShowText(BaseManager.basedata[BattleManager.battledata[target1].GetDefenderID(0)].GetBaseName() + " is under siege.\nWhich side will you join?");
					}
				}else if (baseTarget != -1){
					gui.HideNext();
					if (player.GetLanguage() == 0){
						gui.ShowText(BaseManager.basedata[baseTarget].GetBaseName() + "に入ります");
					}else if (player.GetLanguage() == 2){
						gui.ShowText("進入" + BaseManager.basedata[baseTarget].GetBaseName());
					}else if (player.GetLanguage() == 3){
						gui.ShowText("进入" + BaseManager.basedata[baseTarget].GetBaseName());
					}else{
						gui.ShowText("Entering " + BaseManager.basedata[baseTarget].GetBaseName());
					}
					// Records which base the player is in and calls InstanceMainData before the
					// City scene replaces this one.
					player.SetInCity(baseTarget);
					datamanager.InstanceMainData();
					Application.LoadLevel("City");
				}else{
					eventmanager.EndEvent();
				}
			}else if (progress == 1 && target1 != -1 && selection < 2){
				gui.HideNext();
				if (selection == 0){
					StartCoroutine(battlemanager.PlayerJoinSiege(target1, 1));
				}else{
					StartCoroutine(battlemanager.PlayerJoinSiege(target1, 0));
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.StatusEvent){
			if (progress == 0){
				gui.HideNext();
				datamanager.InstanceMainData();
				// Rank indexes a six-entry name array, so GetUnitRank must return 0 to 5.
				int r = (int)UnitManager.unitdata[0].GetUnitRank();
				// Army is shown as current over maximum, for example "120/300".
				string army = UnitManager.unitdata[0].GetArmy() + "/" + UnitManager.unitdata[0].GetMaxArmy();
				// Eight values joined by " / " in the same order as the header line printed above
				// them.
				string stat = player.GetNormalStatus(player.GetAttack()) + " / " + player.GetNormalStatus(player.GetNearDefence()) + " / " + player.GetNormalStatus(player.GetFarDefence()) + " / " + player.GetNormalStatus(player.GetCharge()) + " / " + player.GetNormalStatus(player.GetSpeed()) + " / " + player.GetNormalStatus(player.GetTravel()) + " / " + player.GetHPStatus() + " / " + player.GetHealStatus();
				if (player.GetLanguage() == 0){
					string[] rank = {"市民", "盗賊", "流れ者", "騎士", "領主", "国王"};
					gui.ShowInfo("階級：" + rank[r] + "　名声：" + player.GetFame() + "　リング：" + player.GetRing() + "　兵数：" + army + "\n攻撃/近防/遠防/突撃/速度/移動/HP/回復：\n" + stat + "\n必殺技：" + player.GetUltName() + "\nクエスト：" + player.GetQuestInfo() + "\n目標：" + player.GetTargetInfo());
				}else if (player.GetLanguage() == 2){
					string[] rank = {"市民", "強盜", "流浪者", "騎士", "領主", "國王"};
					gui.ShowInfo("階級：" + rank[r] + "　名聲：" + player.GetFame() + "　金幣：" + player.GetRing() + "　兵數：" + army + "\n攻擊/近防/遠防/衝鋒/速度/移動/HP/回復：\n" + stat + "\n必殺技：" + player.GetUltName() + "\n任務：" + player.GetQuestInfo() + "\n目標：" + player.GetTargetInfo());
				}else if (player.GetLanguage() == 3){
					string[] rank = {"市民", "强盗", "流浪者", "骑士", "领主", "国王"};
					gui.ShowInfo("阶级：" + rank[r] + "　名声：" + player.GetFame() + "　金币：" + player.GetRing() + "　兵数：" + army + "\n攻击/近防/远防/冲锋/速度/移动/HP/回复：\n" + stat + "\n必杀技：" + player.GetUltName() + "\n任务：" + player.GetQuestInfo() + "\n目标：" + player.GetTargetInfo());
				}else{
					string[] rank = {"Citizen", "Bandit", "Mercenary", "Knight", "Lord", "King"};
					gui.ShowInfo("Rank: " + rank[r] + "  Fame: " + player.GetFame() + "  Ring: " + player.GetRing() + "  Army: " + army + "\nAttack/Near def./Far def./Charge/Speed/Travel/HP/Heal:\n" + stat + "\nUlt: " + player.GetUltName() + "\nQuest: " + player.GetQuestInfo() + "\nGoal: " + player.GetTargetInfo());
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.MapEvent){
			// Step 0 opens the map. Any later step closes it and ends the event.
			if (progress == 0){
				gui.HideNext();
				gui.ShowMap();
			}else{
				gui.HideMap();
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.SetEvent){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowSelection("セーブする", "タイトルに戻る", "やめる");
					gui.ShowText("どうしますか？");
				}else if (player.GetLanguage() == 2){
					gui.ShowSelection("儲存", "返回標題", "取消");
					gui.ShowText("要做什麼？");
				}else if (player.GetLanguage() == 3){
					gui.ShowSelection("保存", "返回标题", "取消");
					gui.ShowText("要做什么？");
				}else{
					gui.ShowSelection("Save", "Back to title", "Cancel");
					gui.ShowText("What will you do?");
				}
			}else if (progress == 1 && selection == 0){
				datamanager.SaveMainData();
				if (player.GetLanguage() == 0){
					gui.ShowText("セーブしました");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("已儲存");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("已保存");
				}else{
					gui.ShowText("Saved");
				}
			}else if (progress == 1 && selection == 1){
				gui.HideNext();
				Application.LoadLevel("Title");
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.JoinBattleTutoreal){
			// Each hint event shows its text and sets its own flag to 1 in step 0. Any later step
			// ends the event.
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowText("近くで戦闘が起きています\n話すボタンで、どちらかに加勢できます");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("附近正在戰鬥。\n點擊對話按鈕，可以加入其中一方。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("附近正在战斗。\n点击对话按钮，可以加入其中一方。");
				}else{
					gui.ShowText("A battle is going on nearby.\nPress the Talk button to join a side.");
				}
				eventmanager.SetFlag(14, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.JoinSiegeTutoreal){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowText("攻城戦が起きています\n入るボタンで、攻撃側か防衛側に加われます");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("這裡正在進行攻城戰。\n點擊進入按鈕，可以加入進攻方或防守方。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("这里正在进行攻城战。\n点击进入按钮，可以加入进攻方或防守方。");
				}else{
					gui.ShowText("A siege is going on here.\nPress the Enter button to join the attackers or defenders.");
				}
				eventmanager.SetFlag(16, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.UnitTutoreal){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowText("近くに武将がいます\n話すボタンで、所属と兵数がわかります");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("附近有一名武將。\n點擊對話按鈕，可以知道他的所屬和兵數。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("附近有一名武将。\n点击对话按钮，可以知道他的所属和兵数。");
				}else{
					gui.ShowText("A leader is nearby.\nPress the Talk button to learn his nation and army.");
				}
				eventmanager.SetFlag(15, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.EnterTutoreal){
			// Flag 0 holds a stage number that this and later events move forward. This event
			// speaks only when the stage is 0 (moving it to 1) or 6 (moving it to 7), and it ends
			// at once for any other value.
			if (progress == 0 && eventmanager.GetFlag(0) == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "ご主人様、まずは近くの都市に入ってみましょう！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "主人，我們先進入附近的城市看看吧！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "主人，我们先进入附近的城市看看吧！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "Master, let's enter the city nearby first!");
				}
				eventmanager.SetFlag(0, 1);
			}else if (progress == 0 && eventmanager.GetFlag(0) == 6){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "近くの盗賊のねぐらを襲撃しましょう！\n入るボタンで攻め込めます！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "我們去突襲附近的強盜巢穴吧！\n點擊進入按鈕就能進攻！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "我们去袭击附近的强盗基地吧！\n点击进入按钮就能进攻！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "Let's raid the bandits' den nearby!\nPress the Enter button to attack!");
				}
				eventmanager.SetFlag(0, 7);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.EnterTutorealSub){
			// Step 0 announces the raid and sets stage 8. Step 1 starts the battle instead of
			// ending the event, and a step other than 0 or 1 does nothing.
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "一番近い盗賊のねぐらを襲撃します！\n行きましょう、ご主人様！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "我們去突襲最近的強盜巢穴！\n出發吧，主人！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "我们去袭击最近的强盗基地！\n出发吧，主人！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "We'll raid the nearest bandits' den!\nLet's go, master!");
				}
				eventmanager.SetFlag(0, 8);
			}else if (progress == 1){
				IBTarget = -1;
				for (int j = 0; j < BaseManager.IB.Length; j++){
					// Keeps the nearest non-null IB. A later entry replaces the current one only
					// when it is strictly closer, so on a tie the lower index stays.
					if (BaseManager.IB[j] != null && (IBTarget == -1 || Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.IB[j].transform.position) < Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.IB[IBTarget].transform.position))) IBTarget = j;
				}
				gui.HideNext();
				battlemanager.ResetBattleMember();
				battlemanager.SetBattleFriend(0, 0);
				battlemanager.SetBattleEnemy(0, IBTarget);
				battlemanager.SetIBID(BaseManager.IBdata[IBTarget].GetIBType());
				StartCoroutine(battlemanager.StartPlayerBattle(BattleType.IB));
			}
		}
		else if (Current == (int)EventID.ReturnTutoreal){
			if (progress == 0){
				// Only result 1 counts as a win here, while BattleEnd also accepts 3 and 5.
				bool win = (eventmanager.GetResult() == 1);
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", (win ? "勝ちましたね、ご主人様！" : "負けてしまいました、ご主人様…") + "\n都市に戻りましょう！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", (win ? "我們贏了，主人！" : "我們輸了，主人…") + "\n回城市去吧！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", (win ? "我们赢了，主人！" : "我们输了，主人…") + "\n回城市去吧！");
				}else{
					gui.ShowTalkWithName(21, "Medea", (win ? "We won, master!" : "We lost, master…") + "\nLet's go back to the city!");
				}
				eventmanager.SetFlag(0, 10);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.MapTutoreal){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "マップボタンを押すと\n世界の地図が見られます！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "點擊地圖按鈕，\n就能看到世界地圖！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "点击地图按钮，\n就能看到世界地图！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "Press the Map button\nto see the map of the world!");
				}
				eventmanager.SetFlag(0, 12);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.CityTutoreal){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "戦って名声を１００まで高めれば\n都市の城で騎士になれます！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "戰鬥使名聲達到100，\n就能在城市的城堡成為騎士！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "战斗使名声达到100，\n就能在城市的城堡成为骑士！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "Fight to raise your fame to 100,\nand you can become a knight at a city's castle!");
				}
				eventmanager.SetFlag(0, 14);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.ReadyWar){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "騎士になったので\nこれからは馬に乗って戦えます！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "成為騎士後，\n你可以騎馬作戰了！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "成为骑士后，\n就可以骑马作战了！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "Now that you are a knight,\nyou can fight on horseback!");
				}
				eventmanager.SetFlag(0, 18);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.WarHasBegun){
			if (progress == 0){
				// Sets War for every ordered pair of factions 1 to 4 with j not equal to k, 12
				// calls in all. Faction 0 keeps its relations.
				for (int j = 1; j < 5; j++){
					for (int k = 1; k < 5; k++){
						if (j != k) FactionManager.factiondata[j].SetRelation((FactionType)k, RelationType.War);
					}
				}
				if (player.GetLanguage() == 0){
					gui.ShowText("四つの国が互いに宣戦を布告しました\n戦争の始まりです！");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("四個國家互相宣戰了！\n戰爭開始了！");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("四个国家互相宣战了！\n战争开始了！");
				}else{
					gui.ShowText("The four nations have declared war on one another!\nThe war has begun!");
				}
				eventmanager.SetFlag(0, 20);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.ConquestTutoreal){
			if (progress == 0){
				// The announced base is the current conquest target of the player's faction, read
				// from unit 0's faction.
				baseTarget = FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetConquest();
				if (player.GetLanguage() == 0){
					gui.ShowText("我が国が" + BaseManager.basedata[baseTarget].GetBaseName() + "への攻撃を始めました\nその拠点に行けば、攻城戦に加われます");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("我國開始進攻" + BaseManager.basedata[baseTarget].GetBaseName() + "了！\n前往該據點就能加入攻城戰。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("我国开始进攻" + BaseManager.basedata[baseTarget].GetBaseName() + "了！\n前往该据点就能加入攻城战。");
				}else{
					gui.ShowText("Our nation attacks " + BaseManager.basedata[baseTarget].GetBaseName() + "!\nGo there to join the siege.");
				}
				eventmanager.SetFlag(4, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.DefendTutoreal){
			if (progress == 0){
				baseTarget = FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetDefend();
				if (player.GetLanguage() == 0){
					gui.ShowText(BaseManager.basedata[baseTarget].GetBaseName() + "が攻撃を受けています\nその拠点に行けば、防衛に加われます");
				}else if (player.GetLanguage() == 2){
					gui.ShowText(BaseManager.basedata[baseTarget].GetBaseName() + "正受到攻擊！\n前往該據點就能加入防守。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText(BaseManager.basedata[baseTarget].GetBaseName() + "正受到攻击！\n前往该据点就能加入防守。");
				}else{
					gui.ShowText(BaseManager.basedata[baseTarget].GetBaseName() + " is under attack!\nGo there to help defend it.");
				}
				eventmanager.SetFlag(5, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.ConquestSubTutoreal || Current == (int)EventID.DefendSubTutoreal){
			if (progress == 0){
				if (Current == (int)EventID.ConquestSubTutoreal){
					baseTarget = FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetConquest();
					eventmanager.SetFlag(6, 1);
				}else{
					baseTarget = FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetDefend();
					eventmanager.SetFlag(7, 1);
				}
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", BaseManager.basedata[baseTarget].GetBaseName() + "に着きました！\n味方と共に戦いましょう！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "我們到達" + BaseManager.basedata[baseTarget].GetBaseName() + "了！\n和同伴一起作戰吧！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "我们到达" + BaseManager.basedata[baseTarget].GetBaseName() + "了！\n和伙伴一起战斗吧！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "We have reached " + BaseManager.basedata[baseTarget].GetBaseName() + "!\nLet's fight alongside our allies!");
				}
			}else if (progress == 1 && battlemanager.FindBattleByBase(baseTarget) != -1){
				gui.HideNext();
				if (Current == (int)EventID.ConquestSubTutoreal){
					StartCoroutine(battlemanager.PlayerJoinSiege(battlemanager.FindBattleByBase(baseTarget), 1));
				}else{
					StartCoroutine(battlemanager.PlayerJoinSiege(battlemanager.FindBattleByBase(baseTarget), 0));
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.FiefSubTutoreal){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "ここはご主人様の領地です！\n入れば大臣や軍隊に会えます！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "這裡是主人的領地！\n進去就能見到大臣和軍隊！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "这里是主人的领地！\n进去就能见到大臣和军队！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "This is your own fief, master!\nEnter it to meet your minister and army!");
				}
				eventmanager.SetFlag(8, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.BecameKing){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowTalkWithName(21, "ミディア", "ご主人様が国王に！\nおめでとうございます！");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalkWithName(21, "米狄亞", "主人成為國王了！\n恭喜你！");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalkWithName(21, "美狄亚", "主人成为国王了！\n恭喜您！");
				}else{
					gui.ShowTalkWithName(21, "Medea", "You are the king now, master!\nCongratulations!");
				}
				eventmanager.SetFlag(0, 29);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.KingTutoreal){
			if (progress == 0){
				if (player.GetLanguage() == 0){
					gui.ShowText("目標：すべての拠点を攻め落とし、世界を統一する");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("目標：攻下所有據點，統一世界");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("目标：攻下所有据点，统一世界");
				}else{
					gui.ShowText("Goal: take every base and unite the world");
				}
				eventmanager.SetFlag(20, 1);
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.BattleEnd){
			if (progress == 0){
				int res = eventmanager.GetResult();
				// Results 1, 3 and 5 count as a win. Points become ring and kills become fame: for
				// example 40 points and 3 kills add 40 ring and 3 fame.
				bool win = (res == 1 || res == 3 || res == 5);
				if (player.GetLanguage() == 0){
					gui.ShowText((win ? "戦闘に勝利しました！" : "戦闘に敗れました…") + "\nヒット " + eventmanager.GetHit() + "　撃破 " + eventmanager.GetKill() + "　ポイント " + eventmanager.GetPoint());
				}else if (player.GetLanguage() == 2){
					gui.ShowText((win ? "戰鬥勝利！" : "戰鬥失敗…") + "\n命中 " + eventmanager.GetHit() + "　擊殺 " + eventmanager.GetKill() + "　點數 " + eventmanager.GetPoint());
				}else if (player.GetLanguage() == 3){
					gui.ShowText((win ? "战斗胜利！" : "战斗失败…") + "\n命中 " + eventmanager.GetHit() + "　击杀 " + eventmanager.GetKill() + "　点数 " + eventmanager.GetPoint());
				}else{
					gui.ShowText((win ? "You won the battle!" : "You lost the battle…") + "\nHits " + eventmanager.GetHit() + "  Kills " + eventmanager.GetKill() + "  Points " + eventmanager.GetPoint());
				}
				player.AddRing(eventmanager.GetPoint());
				player.AddFame(eventmanager.GetKill());
				//拠点が落ちたら、次へでイベント34と同じく持ち主を替える
				ID2 = -1;
				// Result 3 hands the base in enemy slot 1 to the faction of the unit in friend
				// slot 1. Result 6 hands the base in friend slot 1 to the faction of the unit in
				// enemy slot 0. The slots are read from PlayerPrefs keys.
				if (res == 3){
					ID1 = (int)UnitManager.unitdata[PlayerPrefs.GetInt("i_BattleFriend1")].GetUnitFaction();
					ID2 = PlayerPrefs.GetInt("i_BattleEnemy1");
				}else if (res == 6){
					ID1 = (int)UnitManager.unitdata[PlayerPrefs.GetInt("i_BattleEnemy0")].GetUnitFaction();
					ID2 = PlayerPrefs.GetInt("i_BattleFriend1");
				}else if (res == 5 && player.GetQuest() == (int)QuestType.Defend && player.GetQuestTarget() == PlayerPrefs.GetInt("i_BattleFriend1")){
					player.AddQuestProgress(1);
				}
				// Clears the result in step 0, after res has been copied, so the step-1 WinSiege
				// call depends only on ID1 and ID2.
				eventmanager.ResetResult();
			}else{
				// The base changes owner only after the player moves past the result message.
				if (ID2 != -1) WinSiege();
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.Pay){
			if (progress == 0){
				player.AddRing(player.GetPay());
				if (player.GetLanguage() == 0){
					gui.ShowText("給料として" + player.GetPay() + "リングを受け取りました");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("領取了" + player.GetPay() + "金幣的薪水。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("领取了" + player.GetPay() + "金币的薪水。");
				}else{
					gui.ShowText("You received your salary of " + player.GetPay() + " ring.");
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.PayUp){
			if (progress == 0){
				// Pay is set equal to current fame, so fame 250 gives a pay of 250.
				player.SetPay(player.GetFame());
				if (player.GetLanguage() == 0){
					gui.ShowText("名声が高まり、給料が" + player.GetPay() + "リングになりました");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("名聲提高了，薪水變為" + player.GetPay() + "金幣。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("名声提高了，薪水变为" + player.GetPay() + "金币。");
				}else{
					gui.ShowText("Your fame has grown: your salary is now " + player.GetPay() + " ring.");
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.EndQuest){
			if (progress == 0){
				player.AddRing(player.GetQuestReward());
				// Fame gains a tenth of the reward with integer division: a reward of 95 adds 95
				// ring and 9 fame.
				player.AddFame(player.GetQuestReward() / 10);
				player.EndQuest();
				if (player.GetLanguage() == 0){
					gui.ShowText("クエストを達成しました！\n報酬として" + player.GetQuestReward() + "リングを受け取りました");
				}else if (player.GetLanguage() == 2){
					gui.ShowText("任務完成！\n領取了" + player.GetQuestReward() + "金幣的報酬。");
				}else if (player.GetLanguage() == 3){
					gui.ShowText("任务完成！\n领取了" + player.GetQuestReward() + "金币的报酬。");
				}else{
					gui.ShowText("Quest complete!\nYou received a reward of " + player.GetQuestReward() + " ring.");
				}
			}else{
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.StartConquest){
			// One-step event that uses three IDs from EventManager: attacking faction, target base
			// and defending faction. It logs the attack and ends without waiting for input.
			ID1 = eventmanager.GetID(1);
			ID2 = eventmanager.GetID(2);
			ID3 = eventmanager.GetID(3);
			FactionManager.factiondata[ID1].SetConquest(ID2);
			FactionManager.factiondata[ID3].SetDefend(ID2);
			if (player.GetLanguage() == 0){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "が" + BaseManager.basedata[ID2].GetBaseName() + "への攻撃を開始しました！");
			}else if (player.GetLanguage() == 2){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "開始進攻" + BaseManager.basedata[ID2].GetBaseName() + "了！");
			}else if (player.GetLanguage() == 3){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "开始进攻" + BaseManager.basedata[ID2].GetBaseName() + "了！");
			}else{
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + " has begun to attack " + BaseManager.basedata[ID2].GetBaseName() + "!");
			}
			eventmanager.EndEvent();
		}
		else if (Current == (int)EventID.StartDefend){
			// Marks base ID2 as the defend target of faction ID1 and ends at once.
			ID1 = eventmanager.GetID(1);
			ID2 = eventmanager.GetID(2);
			FactionManager.factiondata[ID1].SetDefend(ID2);
			if (player.GetLanguage() == 0){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "が" + BaseManager.basedata[ID2].GetBaseName() + "の防衛に向かいました！");
			}else if (player.GetLanguage() == 2){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "前往防守" + BaseManager.basedata[ID2].GetBaseName() + "了！");
			}else if (player.GetLanguage() == 3){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "前往防守" + BaseManager.basedata[ID2].GetBaseName() + "了！");
			}else{
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + " moves to defend " + BaseManager.basedata[ID2].GetBaseName() + "!");
			}
			eventmanager.EndEvent();
		}
		else if (Current == (int)EventID.WinSiege){
			// Reads the winning faction and fallen base, applies them through WinSiege and ends at
			// once.
			ID1 = eventmanager.GetID(1);
			ID2 = eventmanager.GetID(2);
			WinSiege();
			eventmanager.EndEvent();
		}
		else if (Current == (int)EventID.LoseSiege){
			// Clears only the attacker's conquest target. Any faction defending that base keeps
			// its defend setting.
			ID1 = eventmanager.GetID(1);
			ID2 = eventmanager.GetID(2);
			FactionManager.factiondata[ID1].SetConquest(-1);
			if (player.GetLanguage() == 0){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "は" + BaseManager.basedata[ID2].GetBaseName() + "の攻略をあきらめました");
			}else if (player.GetLanguage() == 2){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "放棄進攻" + BaseManager.basedata[ID2].GetBaseName() + "了。");
			}else if (player.GetLanguage() == 3){
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + "放弃进攻" + BaseManager.basedata[ID2].GetBaseName() + "了。");
			}else{
				gui.SetLog(FactionManager.factiondata[ID1].GetFactionName() + " gave up the attack on " + BaseManager.basedata[ID2].GetBaseName() + ".");
			}
			eventmanager.EndEvent();
		}
		else if (Current == (int)EventID.Attacked){
			// ID1 is the attacking unit. The only option is to fight, and the text box repeats the
			// log line just written.
			if (progress == 0){
				ID1 = eventmanager.GetID(1);
				if (player.GetLanguage() == 0){
					gui.SetLog(UnitManager.unitdata[ID1].GetUnitName() + "が襲いかかってきました！");
					gui.ShowSelection("戦う");
				}else if (player.GetLanguage() == 2){
					gui.SetLog(UnitManager.unitdata[ID1].GetUnitName() + "向你發動攻擊了！");
					gui.ShowSelection("戰鬥");
				}else if (player.GetLanguage() == 3){
					gui.SetLog(UnitManager.unitdata[ID1].GetUnitName() + "向你发动攻击了！");
					gui.ShowSelection("战斗");
				}else{
					gui.SetLog(UnitManager.unitdata[ID1].GetUnitName() + " has attacked you!");
					gui.ShowSelection("Fight");
				}
				gui.ShowText(gui.GetLog());
			}else{
				// Any follow-up step starts a field battle with unit 0 in friend slot 0 and unit
				// ID1 in enemy slot 0. The event is not ended here.
				gui.HideNext();
				battlemanager.ResetBattleMember();
				battlemanager.SetBattleFriend(0, 0);
				battlemanager.SetBattleEnemy(0, ID1);
				StartCoroutine(battlemanager.StartPlayerBattle(BattleType.Field));
			}
		}
		else if (Current == (int)EventID.PlayerGetCastle){
			if (progress == 0){
				ID1 = eventmanager.GetID(1);
				ID2 = eventmanager.GetID(2);
				ID3 = eventmanager.GetID(3);
				// Offers one, two or three castles: ID2 of -1 limits the list to ID1, and ID3 of
				// -1 limits it to ID1 and ID2.
				if (ID2 == -1){
					gui.ShowSelection(BaseManager.basedata[ID1].GetBaseName());
				}else if (ID3 == -1){
					gui.ShowSelection(BaseManager.basedata[ID1].GetBaseName(), BaseManager.basedata[ID2].GetBaseName());
				}else{
					gui.ShowSelection(BaseManager.basedata[ID1].GetBaseName(), BaseManager.basedata[ID2].GetBaseName(), BaseManager.basedata[ID3].GetBaseName());
				}
				if (player.GetLanguage() == 0){
					gui.ShowTalk(FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetKing(), "そなたの働きに城を与えよう\nどの城を望む？");
				}else if (player.GetLanguage() == 2){
					gui.ShowTalk(FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetKing(), "為了獎勵你的功勞，賜你一座城堡。\n你想要哪一座？");
				}else if (player.GetLanguage() == 3){
					gui.ShowTalk(FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetKing(), "为奖励你的功劳，赐你一座城堡。\n你想要哪一座？");
				}else{
					gui.ShowTalk(FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetKing(), "For your service, I grant you a castle.\nWhich one do you wish for?");
				}
			}else{
				// Selection 0 picks ID1, 1 picks ID2 and any other value picks ID3.
				if (selection == 0){
					baseTarget = ID1;
				}else if (selection == 1){
					baseTarget = ID2;
				}else{
					baseTarget = ID3;
				}
				// Owner values are unit indices (NPCGetCastle passes a unit and WinSiege a king),
				// so 0 makes the player's unit 0 the lord.
				BaseManager.basedata[baseTarget].SetBaseOwner(0);
				// Moves the stage from 23 to 24 only if it is exactly 23; at any other stage the
				// flag is left alone.
				if (eventmanager.GetFlag(0) == 23) eventmanager.SetFlag(0, 24);
				if (player.GetLanguage() == 0){
					gui.SetLog(BaseManager.basedata[baseTarget].GetBaseName() + "を領地として与えられました！");
				}else if (player.GetLanguage() == 2){
					gui.SetLog("獲得了領地" + BaseManager.basedata[baseTarget].GetBaseName() + "！");
				}else if (player.GetLanguage() == 3){
					gui.SetLog("获得了领地" + BaseManager.basedata[baseTarget].GetBaseName() + "！");
				}else{
					gui.SetLog("You were granted " + BaseManager.basedata[baseTarget].GetBaseName() + " as your fief!");
				}
				eventmanager.EndEvent();
			}
		}
		else if (Current == (int)EventID.NPCGetCastle){
			// One-step event: base ID1 gets unit ID2 as its owner, and the change is logged.
			ID1 = eventmanager.GetID(1);
			ID2 = eventmanager.GetID(2);
			BaseManager.basedata[ID1].SetBaseOwner(ID2);
			if (player.GetLanguage() == 0){
				gui.SetLog(UnitManager.unitdata[ID2].GetUnitName() + "が" + BaseManager.basedata[ID1].GetBaseName() + "の領主になりました");
			}else if (player.GetLanguage() == 2){
				gui.SetLog(UnitManager.unitdata[ID2].GetUnitName() + "成為" + BaseManager.basedata[ID1].GetBaseName() + "的領主了。");
			}else if (player.GetLanguage() == 3){
				gui.SetLog(UnitManager.unitdata[ID2].GetUnitName() + "成为" + BaseManager.basedata[ID1].GetBaseName() + "的领主了。");
			}else{
				gui.SetLog(UnitManager.unitdata[ID2].GetUnitName() + " became the lord of " + BaseManager.basedata[ID1].GetBaseName() + ".");
			}
			eventmanager.EndEvent();
		}
    }
    
    
	//拠点ID2が国ID1に落ちる（イベント34、プレイヤーの攻城戦の後のイベント26）
	private void WinSiege() {
		BaseManager.basedata[ID2].SetBaseOwner(FactionManager.factiondata[ID1].GetKing());
		// Every faction that targeted the fallen base, as attacker or defender, has that target
		// cleared to -1.
		for (int j = 0; j < FactionManager.factiondata.Length; j++){
			if (FactionManager.factiondata[j].GetConquest() == ID2) FactionManager.factiondata[j].SetConquest(-1);
			if (FactionManager.factiondata[j].GetDefend() == ID2) FactionManager.factiondata[j].SetDefend(-1);
		}
		if (player.GetLanguage() == 0){
			gui.SetLog(BaseManager.basedata[ID2].GetBaseName() + "は" + FactionManager.factiondata[ID1].GetFactionName() + "に陥落しました！");
		}else if (player.GetLanguage() == 2){
			gui.SetLog(BaseManager.basedata[ID2].GetBaseName() + "被" + FactionManager.factiondata[ID1].GetFactionName() + "攻陷了！");
		}else if (player.GetLanguage() == 3){
			gui.SetLog(BaseManager.basedata[ID2].GetBaseName() + "被" + FactionManager.factiondata[ID1].GetFactionName() + "攻陷了！");
		}else{
			gui.SetLog(BaseManager.basedata[ID2].GetBaseName() + " has fallen to " + FactionManager.factiondata[ID1].GetFactionName() + "!");
		}
		// A conquest quest advances only when its target is this base and the winner is the
		// player's faction.
		if (player.GetQuest() == (int)QuestType.Conquest && player.GetQuestTarget() == ID2 && ID1 == (int)UnitManager.unitdata[0].GetUnitFaction()) player.AddQuestProgress(1);
		// Stage 30 is set when the player's faction holds as many bases as the base array has
		// entries.
		if (FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetBaseNum() == BaseManager.@base.Length) eventmanager.SetFlag(0, 30);
	}
    
    public void Main () {
	
	}
	
	
}
