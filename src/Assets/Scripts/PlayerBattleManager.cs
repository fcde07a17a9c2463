/*
 * Runs one battle scene. Start reads the battle setup from PlayerPrefs, builds up to five friendly
 * and five enemy groups, and spawns the player, the midia, group leaders or castles, and rank
 * troops into three static arrays that share one soldier ID. Slot 0 holds the player, slot 1 the
 * midia, the next slots hold leaders and castles, and the remaining slots hold troops.
 * SoldierDeath empties a slot and offers every null slot to CreateSoldier, which draws from groups
 * that still have men. Each frame Update calls CheckEnd; on a player death or when no enemy leader
 * is left, EndBattle writes results and surviving armies back to PlayerPrefs and loads "Main".
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class PlayerBattleManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Start overwrites this with the BattleGUI found on the "Managers" object, so any value set in
	/// the inspector is replaced.
	/// </summary>
	public BattleGUI gui;

	public UnityEngine.Transform FriendSpawn;
	public UnityEngine.Transform EnemySpawn;

	public Joystick LJoyStick;
	public Joystick RJoyStick;

	UnityEngine.GameObject CastlePrefabF;
	UnityEngine.GameObject CastlePrefabE;
	UnityEngine.GameObject TentPrefabF;
	UnityEngine.GameObject TentPrefabE;

	UnityEngine.GameObject midiaPrefab;
	UnityEngine.GameObject midiaNormalPrefab;
	UnityEngine.GameObject midiaArmorPrefab;
	UnityEngine.GameObject midiaBunnyPrefab;
	
	/// <summary>
	/// These prefab fields start null. CreateSoldier loads each one from Resources the first time
	/// it is needed and reuses the cached reference for later spawns.
	/// </summary>
	UnityEngine.GameObject banditPrefab;
	UnityEngine.GameObject runawayPrefab;
	UnityEngine.GameObject soldierPrefab;
	UnityEngine.GameObject archerPrefab;
	UnityEngine.GameObject lightinfantryPrefab;
	UnityEngine.GameObject lightarcherPrefab;
	UnityEngine.GameObject heavyinfantryPrefab;
	UnityEngine.GameObject heavyarcherPrefab;
	UnityEngine.GameObject royalinfantryPrefab;
	UnityEngine.GameObject royalarcherPrefab;
	UnityEngine.GameObject banditleaderPrefab;
	/// <summary>
	/// CreateKnight fills this from "knight_battle" on first use, for every leader whose faction is
	/// not 6, 7 or 8.
	/// </summary>
	UnityEngine.GameObject knightPrefab;
	UnityEngine.GameObject runawayleaderPrefab;
	UnityEngine.GameObject mercenaryleaderPrefab;

	/// <summary>
	/// NewBattle instantiates this ten times, and each copy must carry a PlayerBattleGroup
	/// component, because the friend and enemy entries are taken from those copies.
	/// </summary>
	public UnityEngine.GameObject battlegroupPrefab;
	/// <summary>
	/// CreateCastle spawns this next to each castle and sends it "SetOwner" with the castle's
	/// soldier ID and "SetLifeTime" with 0.
	/// </summary>
	public UnityEngine.GameObject turretPrefab;
	/// <summary>
	/// The castle prefab must carry SoldierAlgo, SoldierData, a child TextMesh, a Billboard and a
	/// MeshRenderer, because CreateCastle fetches each of them without a null check.
	/// </summary>
	public UnityEngine.GameObject castlePrefab;
	/// <summary>
	/// Every spawn position uses this as its Y coordinate, whether it is a fixed point or a random
	/// one.
	/// </summary>
	public int dropHeight;

	public UnityEngine.GameObject Red;//デバック用描画オブジェクト
	[System.NonSerialized]
	public static UnityEngine.GameObject[] soldier;
	[System.NonSerialized]
	public static SoldierData[] soldierdata;
	[System.NonSerialized]
	public static SoldierAlgo[] soldieralgo;

	/// <summary>
	/// CreateSoldier looks up names, HP, attack, defence and score here, indexed by the SoldierType
	/// value converted to int. CreateKnight uses index 0 for leader names.
	/// </summary>
	SoldierDefs soldierdefs;

	/// <summary>
	/// Source of language, difficulty and the player's and midia's stats. The language checks treat
	/// 0, 2 and 3 specially and fall back to English for any other value.
	/// </summary>
	PlayerManager player;

	/// <summary>
	/// Read from "battlesize". It must be at least 2 plus the number of leaders and castles, since
	/// NewBattle writes slots 0 and 1 and then one slot per leader before any troop.
	/// </summary>
	int MaxSoldier;
	/// <summary>
	/// Only EndBattle sets this. Once true, CheckEnd stops checking and CreateSoldier stops
	/// spawning.
	/// </summary>
	bool End;

	/// <summary>
	/// Totals start as the sum of every group's army at load and drop by one on each death on that
	/// side.
	/// </summary>
	public int enemysum;
	public int friendsum;

	/// <summary>
	/// Counts units on the field. A spawn adds one and SoldierDeath removes one.
	/// </summary>
	public int enemynum;
	public int friendnum;

	int deadenemy;
	int deadfriend;

	public UnityEngine.GUIText hittext;
	public UnityEngine.GUIText debugtext;

	UnitDefs unitdefs;

	/// <summary>
	/// Ten group objects. Friend group i takes element i and enemy group i takes element 5+i,
	/// because the shared counter c keeps running across both loops in NewBattle.
	/// </summary>
	UnityEngine.GameObject[] battlegroup;
	/// <summary>
	/// Five entries each, indexed by group ID. An entry stays null when its
	/// "i_BattleFriend"/"i_BattleEnemy" key is -1. CreateSoldier checks for null, and EndBattle
	/// rereads the same keys before touching an entry.
	/// </summary>
	public PlayerBattleGroup[] friend;
	public PlayerBattleGroup[] enemy;

	public UnityEngine.GameObject HealEffect;

	/// <summary>
	/// Class-level loop index, reused by the loops in NewBattle and EndBattle.
	/// </summary>
	int i;
	/// <summary>
	/// Set from "i_BattleIBID" only while enemy group 0 of a tp 3 battle is built, and left at its
	/// default otherwise. For factions 6 to 8 it chooses the leader and troop prefabs and the
	/// leader stats.
	/// </summary>
	IBType enemyIB;

	//戦闘の記録用
	public int hit;
	/// <summary>
	/// KillCount adds one each call. Update folds this into point at 50 each.
	/// </summary>
	public int kill;
	public int friendkill;
	/// <summary>
	/// Recomputed every frame in Update, so a value set from outside lasts only until the next
	/// frame.
	/// </summary>
	public int point;
	/// <summary>
	/// Set by CheckEnd or RunFromBattle: 1, 3 or 5 for the victory branches and 2, 4 or 6 for the
	/// defeat branches. EndBattle saves it as "i_result".
	/// </summary>
	int result;

	/// <summary>
	/// One count per enemy leader or castle spawned in NewBattle, and one less each time an enemy
	/// with master -1 dies. CheckEnd declares victory when it reaches 0.
	/// </summary>
	public int eknightsum;

	/// <summary>
	/// Leader and player body materials by faction ID: 1 to 4 pick empire, kingdom, republic or
	/// holy, and any other ID gets m_mercenary.
	/// </summary>
	public UnityEngine.Material m_mercenary;
	public UnityEngine.Material m_empire;
	public UnityEngine.Material m_kingdom;
	public UnityEngine.Material m_republic;
	public UnityEngine.Material m_holy;

	/// <summary>
	/// Castle materials for faction IDs 1 to 4. Any other ID keeps the castle prefab's own
	/// material.
	/// </summary>
	public UnityEngine.Material f_empire;
	public UnityEngine.Material f_kingdom;
	public UnityEngine.Material f_republic;
	public UnityEngine.Material f_holy;

	/// <summary>
	/// NewBattle sets these from tp: 1 means AttackSiege, 2 means DefendSiege, 3 means IB, and
	/// anything else sets none. They decide whether group 1 becomes a castle and which PlayerPrefs
	/// keys the armies are loaded from and saved to.
	/// </summary>
	bool AttackSiege;
	bool DefendSiege;
	bool IB;
	/// <summary>
	/// Stays -1 outside sieges. In a siege the group-1 slot key ("i_BattleEnemy1" or
	/// "i_BattleFriend1") holds the base ID rather than a unit ID.
	/// </summary>
	public int BaseID;
	/// <summary>
	/// Battle type read from "i_BattleType". CreateKnight checks it again to give IB enemy group 0
	/// its fixed stats.
	/// </summary>
	public int tp;

	/// <summary>
	/// Finds the managers, sizes the unit arrays, then builds the battle. The arrays must exist
	/// before NewBattle runs, because it writes into them right away.
	/// </summary>
	public virtual void  Start ()
	{
		gui = ((BattleGUI)UnityEngine.GameObject.Find("Managers").GetComponent(typeof(BattleGUI)));
		
		unitdefs = ((UnitDefs)UnityEngine.GameObject.Find("Managers").GetComponent(typeof(UnitDefs)));
		player = ((PlayerManager)UnityEngine.GameObject.Find("Managers").GetComponent(typeof(PlayerManager)));
		// Ten objects: five friendly groups followed by five enemy groups.
		battlegroup = new UnityEngine.GameObject[10];
		friend = new PlayerBattleGroup[5];
		enemy = new PlayerBattleGroup[5];
		
		soldierdefs = ((SoldierDefs)GetComponent(typeof(SoldierDefs)));
		// PlayerPrefs.GetInt returns 0 for a missing key, which would give empty arrays.
		MaxSoldier = UnityEngine.PlayerPrefs.GetInt("battlesize");
		soldier = new UnityEngine.GameObject[MaxSoldier];
		soldierdata = new SoldierData[MaxSoldier];
		soldieralgo = new SoldierAlgo[MaxSoldier];
		
		NewBattle();
	}
	
	
	/// <summary>
	/// Passes the charge amount to the BattleGUI unchanged.
	/// </summary>
	public virtual void  AddCharge (int num)
	{
		gui.AddCharge(num);
	}
	
	
	/// <summary>
	/// Reports only an attacking siege, so a defending siege returns false here.
	/// </summary>
	public virtual bool  IsSiege ()
	{
		return AttackSiege;
	}
	
	public virtual int  GetMaxSoldier ()
	{
		return MaxSoldier;
	}
	
	public virtual int  GetFriendSum ()
	{
		return friendsum;
	}
	
	public virtual int  GetEnemySum ()
	{
		return enemysum;
	}
	
	/// <summary>
	/// Adds num to the hit total. Update then sets point to hit + 50·kill + 50·friendkill; for
	/// example, hit 30 and kill 2 give 130.
	/// </summary>
	public virtual void  HitCount (int num)
	{
		hit += num;
	}
	
	public virtual void  KillCount ()
	{
		++kill;
	}
	
	public virtual bool  GetEnd ()
	{
		return End;
	}
	
	/// <summary>
	/// Repaints the player model with friend group 0's faction material. It needs NewBattle to have
	/// filled friend[0] and soldier[0].
	/// </summary>
	public virtual void  SetMaterial ()
	{
		// friend[0] is non-null only when "i_BattleFriend0" is not -1.
		int index = friend[0].GetFactionID();
		UnityEngine.SkinnedMeshRenderer msr = ((UnityEngine.SkinnedMeshRenderer)soldier[0].GetComponentInChildren(typeof(UnityEngine.SkinnedMeshRenderer)));
		if(1==index)
			msr.material = m_empire;
		else if(2==index)
			msr.material = m_kingdom;
		else if(3==index)
			msr.material = m_republic;
		else if(4==index)
			msr.material = m_holy;
		else
			msr.material = m_mercenary;
		
	}
	
	
	/// <summary>
	/// Order matters here. Groups are filled first so that army totals and factions exist. Next
	/// come the player and midia in slots 0 and 1, then one leader or castle per group from slot 2,
	/// and troops fill the rest.
	/// </summary>
	public virtual void  NewBattle ()
	{
		// Reset so that non-siege battles keep -1.
		BaseID = -1;
		
		// A missing key reads as 0 and falls through to the plain field battle.
		tp = UnityEngine.PlayerPrefs.GetInt("i_BattleType");
		//インスタンス用拠点
		if(3==tp) {
			// tp 3: both sides camp in tents, and IB switches enemy group 0 to the "i_IBdata"
			// records.
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("EnemyTent"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FriendTent"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			AttackSiege = false;
			DefendSiege = false;
			IB = true;
		}
		else if(1==tp) {
			// tp 1: the enemy holds a wall and the enemy group-1 slot carries the base ID.
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("EnemyWall"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FriendTent"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			AttackSiege = true;
			DefendSiege = false;
			IB = false;
			BaseID = UnityEngine.PlayerPrefs.GetInt("i_BattleEnemy1");
		}
		else if(2==tp) {
			// tp 2: the friendly side holds the wall and the friendly group-1 slot carries the
			// base ID.
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("EnemyTent"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FriendWall"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			AttackSiege = false;
			DefendSiege = true;
			IB = false;
			BaseID = UnityEngine.PlayerPrefs.GetInt("i_BattleFriend1");
		}
		else {
			// Any other type is a plain field battle with no base.
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("EnemyTent"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("FriendTent"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
			AttackSiege = false;
			DefendSiege = false;
			IB = false;
		}
		
		// Creates all ten group objects up front, even when a side uses fewer groups.
		for(i=0; i<Extensions.get_length(battlegroup); i++)
			battlegroup[i] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(battlegroupPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity));
		// c is not reset between the two loops, so after the friend loop it starts at 5 for enemy
		// group 0.
		int c=0;
		// A slot value of -1 means no group, and that entry of friend stays null.
		for(i=0; i<Extensions.get_length(friend); c++, i++)
			if(-1 != UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleFriend",i)))
				if(DefendSiege && 1==i) {
					friend[i] = ((PlayerBattleGroup)battlegroup[c].GetComponent(typeof(PlayerBattleGroup)));
					friend[i].SetBattleGroupID(i);
					friend[i].SetUnitID(BaseID);
					friend[i].SetRank(3);
					// Two-step lookup: the base's owner ID from "i_basedata{BaseID}_BaseOwner",
					// then that unit's "_UnitFaction".
					friend[i].SetFactionID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_BaseOwner"))),"_UnitFaction")));
					friend[i].SetUnitName(UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_BaseName")));
					friend[i].SetArmy(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_Army")));
					// CreateSoldier compares this against the group's archer percentage, so 50
					// aims for about half archers.
					friend[i].SetArcherNum(50);
					friendsum += friend[i].GetArmy();
				}
				else {
					// Regular group: the slot holds a unit ID, and rank, faction, name and army
					// come from "i_unitdata{ID}_…".
					friend[i] = ((PlayerBattleGroup)battlegroup[c].GetComponent(typeof(PlayerBattleGroup)));
					friend[i].SetBattleGroupID(i);
					friend[i].SetUnitID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleFriend",i)));
					friend[i].SetRank(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",friend[i].GetUnitID()),"_UnitRank")));
					friend[i].SetFactionID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",friend[i].GetUnitID()),"_UnitFaction")));
					friend[i].SetUnitName(UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",friend[i].GetUnitID()),"_UnitName")));
					friend[i].SetArmy(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",friend[i].GetUnitID()),"_Army")));
					friend[i].SetArcherNum(50);
					friendsum += friend[i].GetArmy();
				}
		for(i=0; i<Extensions.get_length(enemy); c++, i++)
			if(-1 != UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleEnemy",i)))
				if(AttackSiege && 1==i) {
					enemy[i] = ((PlayerBattleGroup)battlegroup[c].GetComponent(typeof(PlayerBattleGroup)));
					enemy[i].SetBattleGroupID(i);
					enemy[i].SetUnitID(BaseID);
					enemy[i].SetRank(3);
					enemy[i].SetFactionID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_BaseOwner"))),"_UnitFaction")));
					enemy[i].SetUnitName(UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_BaseName")));
					enemy[i].SetArmy(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_Army")));
					enemy[i].SetArcherNum(50);
					enemysum += enemy[i].GetArmy();
				}
				else if(IB && i==0){
					enemy[i] = ((PlayerBattleGroup)battlegroup[c].GetComponent(typeof(PlayerBattleGroup)));
					enemy[i].SetBattleGroupID(i);
					enemy[i].SetUnitID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleEnemy",i)));
					enemy[i].SetRank(1);
					// Saved in a field, because CreateKnight and CreateSoldier read it later to
					// choose prefabs.
					enemyIB = (IBType)UnityEngine.PlayerPrefs.GetInt("i_BattleIBID");
					if(IBType.Bandit==enemyIB) {
						if(player.GetLanguage()==0)
						    enemy[i].SetUnitName("盗賊");
						else if(player.GetLanguage()==2)
							enemy[i].SetUnitName("強盜");
						else if(player.GetLanguage()==3)
							enemy[i].SetUnitName("强盗");
						else
							enemy[i].SetUnitName("Bandit");
						// Faction 6 is what CreateKnight and CreateSoldier test for to use the
						// bandit variants. Factions 7 and 8 take the mercenary and deserter paths
						// below.
						enemy[i].SetFactionID(6);
					}
					else if(IBType.Mercenary==enemyIB) {
						if(player.GetLanguage()==0)
							enemy[i].SetUnitName("傭兵");
						else if(player.GetLanguage()==2)
							enemy[i].SetUnitName("僱傭兵");
						else if(player.GetLanguage()==3)
							enemy[i].SetUnitName("雇佣兵");
						else
							enemy[i].SetUnitName("Mercenary");
						
						enemy[i].SetFactionID(7);
					}
					else {
						if(player.GetLanguage()==0)
							enemy[i].SetUnitName("脱走兵");
						else if(player.GetLanguage()==2)
							enemy[i].SetUnitName("逃兵");
						else if(player.GetLanguage()==3)
							enemy[i].SetUnitName("逃兵");
						else
							enemy[i].SetUnitName("Deserter");
						
						enemy[i].SetFactionID(8);
					}
					// The IB army is read from its own key family, separate from the unit and base
					// records.
					enemy[i].SetArmy(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_IBdata",enemy[i].GetUnitID()),"_Army")));
					enemy[i].SetArcherNum(50);
					enemysum += enemy[i].GetArmy();
				}
				else {
					enemy[i] = ((PlayerBattleGroup)battlegroup[c].GetComponent(typeof(PlayerBattleGroup)));
					enemy[i].SetBattleGroupID(i);
					enemy[i].SetUnitID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleEnemy",i)));
					enemy[i].SetRank(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",enemy[i].GetUnitID()),"_UnitRank")));
					enemy[i].SetFactionID(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",enemy[i].GetUnitID()),"_UnitFaction")));
					enemy[i].SetUnitName(UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",enemy[i].GetUnitID()),"_UnitName")));
					enemy[i].SetArmy(UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",enemy[i].GetUnitID()),"_Army")));
					enemy[i].SetArcherNum(50);
					enemysum += enemy[i].GetArmy();
				}
		//プレイヤーの駒情報を登録
		soldier[0] = UnityEngine.GameObject.FindGameObjectWithTag("Player");
		// The scene must already hold an object tagged "Player" with SoldierData and a child
		// TextMesh. The lookup just above is not checked for null.
		soldierdata[0] = ((SoldierData)soldier[0].GetComponent(typeof(SoldierData)));
		soldierdata[0].SetSoldierBillBoard(((UnityEngine.TextMesh)soldier[0].GetComponentInChildren(typeof(UnityEngine.TextMesh))));
		soldierdata[0].SetSoldierID(0);
		soldierdata[0].SetSoldierName("プレイヤー");
		soldierdata[0].SetIsFriend(true);
		
		soldierdata[0].SetMaxHP(player.GetHPStatus());
		soldierdata[0].SetHP(player.GetHPStatus());
		// Master -1 marks a unit that leads its group. SoldierDeath switches the whole group to
		// Attack when such a unit dies.
		soldierdata[0].SetMaster(-1);
		// The player counts toward friendly group 0's in-battle tally and acts as its master, so
		// group 0 gets no separate leader.
		friend[0].AddArmyInBattle(1);
		friend[0].SetMasterID(0);
		soldierdata[0].SetAtk(player.GetNormalStatus(player.GetAttack()));
		soldierdata[0].SetDef(player.GetNormalStatus(player.GetNearDefence()));
		soldierdata[0].SetFarDef(player.GetNormalStatus(player.GetFarDefence()));
		++friendnum;
		//ミディアの情報を登録
		friend[0].AddArmyInBattle(1);
		// The midia is also counted in group 0 and drops at a fixed point on the friendly side.
		UnityEngine.Vector3 pos = new UnityEngine.Vector3(7,dropHeight,17);
		++friendnum;
		// Only values 0 to 3 load a prefab. Any other value leaves soldier[1] null, and the
		// GetComponent calls below then fail.
		if(0==player.GetMidia())
			soldier[1] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("midia_battle"), pos, UnityEngine.Quaternion.identity));
		else if(1==player.GetMidia())
			soldier[1] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("midia_battle_normal"), pos, UnityEngine.Quaternion.identity));
		else if(2==player.GetMidia())
			soldier[1] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("midia_battle_armor"), pos, UnityEngine.Quaternion.identity));
		else if(3==player.GetMidia())
			soldier[1] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("midia_battle_bunny"), pos, UnityEngine.Quaternion.identity));
		soldieralgo[1] = ((SoldierAlgo)soldier[1].GetComponent(typeof(SoldierAlgo)));
		soldierdata[1] = ((SoldierData)soldier[1].GetComponent(typeof(SoldierData)));
		soldierdata[1].SetSoldierID(1);
		soldierdata[1].SetGroupID(0);
		// Master 0 ties the midia to the player in slot 0, and it follows group 0's current
		// algorithm.
		soldierdata[1].SetIsMedea();
		soldierdata[1].SetIsFriend(true);
		// The midia's far defence reuses the same M-defence stat as its near defence.
		soldierdata[1].SetMaster(0);
		soldierdata[1].SetAlgo(friend[0].GetGroupAlgo());
		soldierdata[1].SetMaxHP(player.GetMidiaHPStatus());
		soldierdata[1].SetHP(player.GetMidiaHPStatus());
		soldierdata[1].SetAtk(player.GetNormalStatus(player.GetMAttack()));
		soldierdata[1].SetDef(player.GetNormalStatus(player.GetMDefence()));
		soldierdata[1].SetFarDef(player.GetNormalStatus(player.GetMDefence()));
		((Billboard)soldier[1].GetComponentInChildren(typeof(Billboard))).SetCamera(UnityEngine.Camera.main);
		
		
		//城の作成
		int id = 2;
		// Starts at group 1, because the player already leads group 0. In a defending siege, group
		// 1 always becomes the castle.
		for(i=1; i<Extensions.get_length(friend); i++)
			if(DefendSiege && 1==i) {
				CreateCastle(id, i, true);
				++id;
			}
			else if(-1 != UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleFriend",i))) {
				CreateKnight(id, i, true);
				++id;
			}
		// Enemy groups start at 0. Each leader or castle raises eknightsum, which CheckEnd counts
		// down to victory.
		for(i=0; i<Extensions.get_length(enemy); i++)
			if(AttackSiege && 1==i) {
				CreateCastle(id, i, false);
				++eknightsum;
				++id;
			}
			else if(-1 != UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleEnemy",i))) {
				CreateKnight(id, i, false);
				++eknightsum;
				++id;
			}
		
		// Every slot after the leaders is offered to CreateSoldier. For example, MaxSoldier 30
		// with one friendly and two enemy leaders uses slots 2 to 4 for leaders and 5 to 29 for
		// troops. Slots stay null once no group has men left.
		for(i=id;i<MaxSoldier;++i)
			CreateSoldier(i);//駒の作成
	}
	

	/// <summary>
	/// Swaps in a new player object for slot 0 and carries over its current HP. Max HP and the
	/// other stats are reloaded from the player, and group counts are left alone.
	/// </summary>
	public virtual void ResetPlayer(UnityEngine.GameObject p)
	{
		// HP is read before the slot is overwritten, because afterwards soldierdata[0] points at
		// the new object.
		int HP = soldierdata[0].GetHP();
		soldier[0] = p;
		soldierdata[0] = ((SoldierData)soldier[0].GetComponent(typeof(SoldierData)));
		soldierdata[0].SetSoldierBillBoard(((UnityEngine.TextMesh)soldier[0].GetComponentInChildren(typeof(UnityEngine.TextMesh))));
		soldierdata[0].SetSoldierID(0);
		soldierdata[0].SetSoldierName("プレイヤー");
		soldierdata[0].SetIsFriend(true);
		soldierdata[0].SetMaxHP(player.GetHPStatus());
		soldierdata[0].SetHP(HP);
		soldierdata[0].SetMaster(-1);
		soldierdata[0].SetAtk(player.GetNormalStatus(player.GetAttack()));
		soldierdata[0].SetDef(player.GetNormalStatus(player.GetNearDefence()));
		soldierdata[0].SetFarDef(player.GetNormalStatus(player.GetFarDefence()));
	}


	/// <summary>
	/// Places a turret and a castle for one group. The castle takes soldier slot id with fixed
	/// stats: 1000 HP, 200 attack and 200 defence. It counts as the group's master, with master -1.
	/// </summary>
	public virtual void CreateCastle(int id, int group, bool isFriend)
	{
		UnityEngine.Vector3 dropPos = default(UnityEngine.Vector3);//出現座標
		int faction = default(int);//所属国
		if(isFriend)
			faction = friend[group].GetFactionID();
		else
			faction = enemy[group].GetFactionID();
		//出現座標
		if(isFriend)
			dropPos = new UnityEngine.Vector3(10,dropHeight,18);
		else
			dropPos = new UnityEngine.Vector3(10,dropHeight,2);
		//ターレット作成
		UnityEngine.GameObject turret = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(turretPrefab, dropPos, UnityEngine.Quaternion.identity));
		// The turret is told the castle's soldier ID as its owner. SendMessage needs a receiver of
		// that name on the turret.
		turret.SendMessage("SetOwner",id);
		turret.SendMessage("SetLifeTime",0);
		
		// The castle drops one unit behind its turret: z 17 behind the friendly turret at 18, and
		// z 3 behind the enemy turret at 2.
		if(isFriend) {
			friend[group].AddArmyInBattle(1);
			friend[group].SetMasterID(id);
			dropPos = new UnityEngine.Vector3(10, dropHeight, 17);
			++friendnum;
		}
		else {
			enemy[group].AddArmyInBattle(1);
			enemy[group].SetMasterID(id);
			dropPos = new UnityEngine.Vector3(10,dropHeight,3);
			++enemynum;
		}
		soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(castlePrefab, dropPos, UnityEngine.Quaternion.identity));//召喚
		soldieralgo[id] = ((SoldierAlgo)soldier[id].GetComponent(typeof(SoldierAlgo)));
		soldierdata[id] = ((SoldierData)soldier[id].GetComponent(typeof(SoldierData)));
		soldierdata[id].SetSoldierBillBoard(((UnityEngine.TextMesh)soldier[id].GetComponentInChildren(typeof(UnityEngine.TextMesh))));
		soldierdata[id].SetSoldierID(id);
		soldierdata[id].SetGroupID(group);
		// Score 1000; CreateKnight gives regular enemy leaders 500.
		soldierdata[id].SetScore(1000);
		// The castle's SoldierAlgo must be flagged here after spawning.
		soldieralgo[id].isCastle = true;

		UnityEngine.MeshRenderer msr;
		if(isFriend) {
			// eulerAngles returns a copy, so the vector is edited and written back to turn the
			// friendly castle 180° about Y.
			int angle = 180;
			UnityEngine.Vector3 r = soldier[id].transform.eulerAngles;

			r.y = angle;
			soldier[id].transform.eulerAngles = r;

			soldierdata[id].SetIsFriend(true);
			soldierdata[id].SetMaster(-1);
			soldierdata[id].SetAlgo(friend[group].GetGroupAlgo());
			soldierdata[id].SetMaxHP(1000);
			soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
			soldierdata[id].SetAtk(200);
			soldierdata[id].SetDef(200);
			soldierdata[id].SetFarDef(200);
		}
		else {
			soldierdata[id].SetIsFriend(false);
			soldierdata[id].SetMaster(-1);
			soldierdata[id].SetAlgo(enemy[group].GetGroupAlgo());
			soldierdata[id].SetMaxHP(1000);
			soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
			soldierdata[id].SetAtk(200);
			soldierdata[id].SetDef(200);
			soldierdata[id].SetFarDef(200);
		}
		// Both castles are named from the same BaseID, and only one side has a castle in a given
		// battle type.
		soldierdata[id].SetSoldierName(UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_BaseName")));
		soldierdata[id].SetSoldierText();
		((Billboard)soldier[id].GetComponentInChildren(typeof(Billboard))).SetCamera(UnityEngine.Camera.main);//設定終了を知らせる
		// Factions outside 1 to 4 keep the prefab's material, since there is no else branch here.
		msr = ((UnityEngine.MeshRenderer)soldier[id].GetComponentInChildren(typeof(UnityEngine.MeshRenderer)));
		if(1==faction)
			msr.material = f_empire;
		else if(2==faction)
			msr.material = f_kingdom;
		else if(3==faction)
			msr.material = f_republic;
		else if(4==faction)
			msr.material = f_holy;
		UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Castle",id)," group"),group)," isFriend"),isFriend)," HP="),soldierdata[id].GetMaxHP()));
	}


	/// <summary>
	/// Spawns one group leader into slot id. It picks the prefab by faction, scales stats by
	/// difficulty and tints non-IB leaders by faction.
	/// </summary>
	public virtual void CreateKnight(int id, int group, bool isFriend)
	{
		UnityEngine.Vector3 dropPos = default(UnityEngine.Vector3);
		int faction = default(int);
		if(isFriend)
			faction = friend[group].GetFactionID();
		else
			faction = enemy[group].GetFactionID();
			
		if(isFriend) {
			friend[group].AddArmyInBattle(1);
			friend[group].SetMasterID(id);
			// Random.Range with ints excludes the maximum, so friendly leaders land at x 4 to 14
			// and z 15 to 17.
			dropPos = new UnityEngine.Vector3(UnityEngine.Random.Range(4, 15), dropHeight, UnityEngine.Random.Range(15, 18));
			++friendnum;
		}
		else {
			enemy[group].AddArmyInBattle(1);
			enemy[group].SetMasterID(id);
			// Enemy leaders land at x 4 to 14 and z 2 to 4.
			dropPos = new UnityEngine.Vector3(UnityEngine.Random.Range(4, 15), dropHeight, UnityEngine.Random.Range(2, 5));
			++enemynum;
		}
		// Factions 6 to 8 use leader prefabs chosen by enemyIB rather than by faction. This also
		// applies to a friendly group with one of those factions.
		switch(faction) {
			case 6:
			case 7:
			case 8:
				if(IBType.Bandit==enemyIB)
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("banditleader_battle"),dropPos,UnityEngine.Quaternion.identity));
				else if(IBType.Mercenary==enemyIB)
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("mercenaryleader_battle"),dropPos,UnityEngine.Quaternion.identity));
				else
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("runawayleader_battle"),dropPos,UnityEngine.Quaternion.identity));
			break;
			default:
				if(null==knightPrefab)
					knightPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("knight_battle"));
				soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(knightPrefab, dropPos, UnityEngine.Quaternion.identity));
			break;
		}
		soldieralgo[id] = ((SoldierAlgo)soldier[id].GetComponent(typeof(SoldierAlgo)));
		soldierdata[id] = ((SoldierData)soldier[id].GetComponent(typeof(SoldierData)));
		soldierdata[id].SetSoldierBillBoard(((UnityEngine.TextMesh)soldier[id].GetComponentInChildren(typeof(UnityEngine.TextMesh))));
		soldierdata[id].SetSoldierID(id);
		soldierdata[id].SetGroupID(group);
		// Leaders scale by 1.0, 1.1 or 1.2 for difficulty 0, 1 or higher on both sides. For
		// example, unit HP 250 at difficulty 1 becomes (int)(250·1.1) = 275.
		float statusRate = 1.0f;
		if(isFriend) {
			if(0==player.GetDifficulty())
				statusRate = 1.0f;
			else if(1==player.GetDifficulty())
				statusRate = 1.1f;
			else
				statusRate = 1.2f;
			soldierdata[id].SetIsFriend(true);
			soldierdata[id].SetMaster(-1);
			soldierdata[id].SetAlgo(friend[group].GetGroupAlgo());
			soldierdata[id].SetMaxHP((int)(unitdefs.GetHP(friend[group].GetUnitID())*statusRate));
			soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
			soldierdata[id].SetAtk((int)(unitdefs.GetAtk(friend[group].GetUnitID())*statusRate));
			soldierdata[id].SetDef((int)(unitdefs.GetDef(friend[group].GetUnitID())*statusRate));
			soldierdata[id].SetFarDef((int)(unitdefs.GetDef(friend[group].GetUnitID())*statusRate));
		}
		else {
			if(0==player.GetDifficulty())
				statusRate = 1.0f;
			else if(1==player.GetDifficulty())
				statusRate = 1.1f;
			else
				statusRate = 1.2f;
				
			// The IB enemy leader in group 0 has no unit record to read, so its base stats are
			// fixed at 100 HP and 70, 80 or 90 attack and defence by IB type. For example, a
			// mercenary at difficulty 2 gets attack (int)(80·1.2) = 96.
			if(3==tp && 0==group) {
				soldierdata[id].SetIsFriend(false);
				soldierdata[id].SetMaster(-1);
				soldierdata[id].SetAlgo(enemy[group].GetGroupAlgo());
				if(IBType.Bandit==enemyIB) {
					soldierdata[id].SetMaxHP((int)(100*statusRate));
					soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
					soldierdata[id].SetAtk((int)(70*statusRate));
					soldierdata[id].SetDef((int)(70*statusRate));
					soldierdata[id].SetFarDef((int)(70*statusRate));
					soldierdata[id].SetScore(100);
				}
				else if(IBType.Mercenary==enemyIB) {
					soldierdata[id].SetMaxHP((int)(100*statusRate));
					soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
					soldierdata[id].SetAtk((int)(80*statusRate));
					soldierdata[id].SetDef((int)(80*statusRate));
					soldierdata[id].SetFarDef((int)(80*statusRate));
					soldierdata[id].SetScore(200);
				}
				else {
					soldierdata[id].SetMaxHP((int)(100*statusRate));
					soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
					soldierdata[id].SetAtk((int)(90*statusRate));
					soldierdata[id].SetDef((int)(90*statusRate));
					soldierdata[id].SetFarDef((int)(90*statusRate));
					soldierdata[id].SetScore(300);
				}
			} else {
				soldierdata[id].SetIsFriend(false);
				soldierdata[id].SetMaster(-1);
				soldierdata[id].SetAlgo(enemy[group].GetGroupAlgo());
				soldierdata[id].SetMaxHP((int)(unitdefs.GetHP(enemy[group].GetUnitID())*statusRate));
				soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
				soldierdata[id].SetAtk((int)(unitdefs.GetAtk(enemy[group].GetUnitID())*statusRate));
				soldierdata[id].SetDef((int)(unitdefs.GetDef(enemy[group].GetUnitID())*statusRate));
				soldierdata[id].SetFarDef((int)(unitdefs.GetDef(enemy[group].GetUnitID())*statusRate));
				// Only enemy leaders get a score. Friendly leaders keep whatever score the prefab
				// starts with.
				soldierdata[id].SetScore(500);
			}
			
			
		}
		// Every leader takes the name at index 0 of SoldierDefs.
		soldierdata[id].SetSoldierName(soldierdefs.GetSoldierName(0));
		soldierdata[id].SetSoldierText();
		((Billboard)soldier[id].GetComponentInChildren(typeof(Billboard))).SetCamera(UnityEngine.Camera.main);
		// IB leaders keep their prefab materials, and all other leaders are tinted by faction.
		switch(faction) {
			case 6:
			case 7:
			case 8:
			break;
			default:
				UnityEngine.SkinnedMeshRenderer msr = ((UnityEngine.SkinnedMeshRenderer)soldier[id].GetComponentInChildren(typeof(UnityEngine.SkinnedMeshRenderer)));
				if(1==faction)
					msr.material = m_empire;
				else if(2==faction)
					msr.material = m_kingdom;
				else if(3==faction)
					msr.material = m_republic;
				else if(4==faction)
					msr.material = m_holy;
				else
					msr.material = m_mercenary;
			break;
		}
		UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Knight",id)," group"),group)," isFriend"),isFriend)," HP="),soldierdata[id].GetMaxHP()));
	}


	/// <summary>
	/// Spawns one troop into slot id, unless the battle has ended or no group has men left. The
	/// search makes four passes, and the first match wins: friendly groups under their ready count,
	/// enemy groups under ready, friendly groups under their army, then enemy groups under army.
	/// Within each pass, lower group indices fill first.
	/// </summary>
	public virtual void CreateSoldier(int id)
	{
		// After the battle ends, slots freed by deaths stay empty.
		if(End)
			return;
		bool flag = false;
		int group = 0;
		UnityEngine.Vector3 dropPos = default(UnityEngine.Vector3);
		bool isFriend = default(bool);
		bool isArcher = default(bool);
		bool spawnedArcher = default(bool);
		int a = default(int);
		// The in-battle count is raised as soon as a group is chosen, so the archer ratio below
		// already includes this unit.
		for(a=0;a < Extensions.get_length(friend);++a)
			if(null!=friend[a] && friend[a].GetArmyInBattle()<friend[a].GetReady() && 0<friend[a].GetArmy()) {
				flag = true;
				isFriend = true;
				group = a;
				friend[a].AddArmyInBattle(1);
				break;
			}
		// Enemy groups are tried only when no friendly group is under its ready count.
		if(!flag) {
			for(a=0;a < Extensions.get_length(enemy);++a)
				if(null!=enemy[a] && enemy[a].GetArmyInBattle()<enemy[a].GetReady() && 0<enemy[a].GetArmy()) {
					flag = true;
					isFriend = false;
					group = a;
					enemy[a].AddArmyInBattle(1);
					break;
				}
		}
		// The fallback passes ignore ready and fill up to each group's full army.
		if(!flag) {
			for(a=0;a < Extensions.get_length(friend);++a)
				if(null!=friend[a] && friend[a].GetArmyInBattle()<friend[a].GetArmy()) {
					flag = true;
					isFriend = true;
					group = a;
					friend[a].AddArmyInBattle(1);
					break;
				}
		}
		if(!flag) {
			for(a=0;a < Extensions.get_length(enemy);++a)
				if(null!=enemy[a] && enemy[a].GetArmyInBattle()<enemy[a].GetArmy()) {
					flag = true;
					isFriend = false;
					group = a;
					enemy[a].AddArmyInBattle(1);
					break;
				}
		}
		// No group can field another unit, so the slot stays null.
		if(!flag)
			return;

		int faction = default(int);
		if(isFriend)
			faction = friend[group].GetFactionID();
		else
			faction = enemy[group].GetFactionID();

		if(isFriend) {
			dropPos = new UnityEngine.Vector3(UnityEngine.Random.Range(4, 15), dropHeight, UnityEngine.Random.Range(17, 18));
			++friendnum;
			// Percentage of archers among the group's units in battle, with integer division. For
			// example, 2 archers of 5 gives 40, which is under 50, so the unit becomes an archer.
			// The divisor is at least 1 because this unit was already counted.
			int rankArcherNum = friend[group].GetArcherInBattle()*100/friend[group].GetArmyInBattle();
			if(rankArcherNum<friend[group].GetArcherNum())
				isArcher = true;
		}
		else {
			dropPos = new UnityEngine.Vector3(UnityEngine.Random.Range(4, 15), dropHeight, UnityEngine.Random.Range(2, 3));
			++enemynum;
			int rankArcherNum = enemy[group].GetArcherInBattle()*100/enemy[group].GetArmyInBattle();
			if(rankArcherNum<enemy[group].GetArcherNum())
				isArcher = true;
		}
		object st = null;
		// Factions 6 to 8 never get archers. They fall through to the melee branches with their
		// IB-specific prefabs.
		if(isArcher && 6!=faction && 7!=faction && 8!=faction) {
			if(isFriend) {
				if(6==faction) {
					st = SoldierType.Bandit;
					if(null==banditPrefab)
						banditPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("bandit_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(banditPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else if(3==friend[group].GetRank()) {
					// Archer type follows group rank: 3 gives light, 4 heavy and 5 royal. Any
					// other rank gets the basic archer prefab with the Mercenary type.
					st = SoldierType.LightArcher;
					if(null==lightarcherPrefab)
						lightarcherPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_light_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(lightarcherPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else if(4==friend[group].GetRank()) {
					st = SoldierType.HeavyArcher;
					if(null==heavyarcherPrefab)
						heavyarcherPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_heavy_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(heavyarcherPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else if(5==friend[group].GetRank()) {
					st = SoldierType.RoyalArcher;
					if(null==royalarcherPrefab)
						royalarcherPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_royal_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(royalarcherPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else {
					st = SoldierType.Mercenary;
					if(null==archerPrefab)
						archerPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(archerPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				// Counted only for archers, which keeps the percentage above near the group's
				// archer number.
				friend[group].AddArcherInBattle(1);
			}
			else {
				if(6==faction) {
					st = SoldierType.Bandit;
					if(null==banditPrefab)
						banditPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("bandit_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(banditPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else if(3==enemy[group].GetRank()) {
					st = SoldierType.LightArcher;
					if(null==lightarcherPrefab)
						lightarcherPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_light_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(lightarcherPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else if(4==enemy[group].GetRank()) {
					st = SoldierType.HeavyArcher;
					if(null==heavyarcherPrefab)
						heavyarcherPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_heavy_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(heavyarcherPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else if(5==enemy[group].GetRank()) {
					st = SoldierType.RoyalArcher;
					if(null==royalarcherPrefab)
						royalarcherPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_royal_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(royalarcherPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				else {
					st = SoldierType.Mercenary;
					if(null==archerPrefab)
						archerPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("archer_battle"));
					soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(archerPrefab,dropPos,UnityEngine.Quaternion.identity));
				}
				enemy[group].AddArcherInBattle(1);
			}
			spawnedArcher = true;
		}
		else if(isFriend){
			// Friendly melee troops: factions 6 to 8 choose by enemyIB, and other factions choose
			// by rank as the archers do.
			switch(faction) {
				case 6:
				case 7:
				case 8:
					// Factions 6 to 8 take their prefab from enemyIB even on the friendly side.
					if(IBType.Bandit==enemyIB) {
						st = SoldierType.Bandit;
						if(null==banditPrefab)
							banditPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("bandit_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(banditPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else if(IBType.Mercenary==enemyIB) {
						st = SoldierType.Mercenary;
						if(null==soldierPrefab)
							soldierPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("mercenary_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(soldierPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else {
						st = SoldierType.Runaway;
						if(null==runawayPrefab)
							runawayPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("lightinfantry_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(runawayPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
				break;
				default:
					// Rank 3, 4 or 5 gives light, heavy or royal infantry. Other ranks, including
					// the rank 1 of IB groups, get the mercenary prefab.
					if(3==friend[group].GetRank()) {
						st = SoldierType.LightInfantry;
						if(null==lightinfantryPrefab)
							lightinfantryPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("infantry_light_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(lightinfantryPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else if(4==friend[group].GetRank()) {
						st = SoldierType.HeavyInfantry;
						if(null==heavyinfantryPrefab)
							heavyinfantryPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("infantry_heavy_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(heavyinfantryPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else if(5==friend[group].GetRank()) {
						st = SoldierType.RoyalInfantry;
						if(null==royalinfantryPrefab)
							royalinfantryPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("infantry_royal_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(royalinfantryPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else {
						st = SoldierType.Mercenary;
						if(null==soldierPrefab)
							soldierPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("mercenary_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(soldierPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
				break;
			}
		}
		else {
			// Enemy melee troops follow the same faction and rank rules as friendly ones.
			switch(faction) {
				case 6:
				case 7:
				case 8:
					if(IBType.Bandit==enemyIB) {
						st = SoldierType.Bandit;
						if(null==banditPrefab)
							banditPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("bandit_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(banditPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else if(IBType.Mercenary==enemyIB) {
						st = SoldierType.Mercenary;
						if(null==soldierPrefab)
							soldierPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("mercenary_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(soldierPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else {
						st = SoldierType.Runaway;
						if(null==runawayPrefab)
							runawayPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("lightinfantry_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(runawayPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
				break;
				default:
					if(3==enemy[group].GetRank()) {
						st = SoldierType.LightInfantry;
						if(null==lightinfantryPrefab)
							lightinfantryPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("infantry_light_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(lightinfantryPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else if(4==enemy[group].GetRank()) {
						st = SoldierType.HeavyInfantry;
						if(null==heavyinfantryPrefab)
							heavyinfantryPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("infantry_heavy_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(heavyinfantryPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else if(5==enemy[group].GetRank()) {
						st = SoldierType.RoyalInfantry;
						if(null==royalinfantryPrefab)
							royalinfantryPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("infantry_royal_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(royalinfantryPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
					else {
						st = SoldierType.Mercenary;
						if(null==soldierPrefab)
							soldierPrefab = ((UnityEngine.GameObject)UnityEngine.Resources.Load("mercenary_battle"));
						soldier[id] = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(soldierPrefab,dropPos,UnityEngine.Quaternion.identity));
					}
				break;
			}
		}
		// The prefab must carry SoldierAlgo, SoldierData and a child TextMesh, since these are
		// read without checks.
		soldieralgo[id] = ((SoldierAlgo)soldier[id].GetComponent(typeof(SoldierAlgo)));
		soldierdata[id] = ((SoldierData)soldier[id].GetComponent(typeof(SoldierData)));
		soldierdata[id].SetSoldierBillBoard(((UnityEngine.TextMesh)soldier[id].GetComponentInChildren(typeof(UnityEngine.TextMesh))));
		soldierdata[id].SetSoldierID(id);
		soldierdata[id].SetGroupID(group);
		// Only units spawned through the archer branch are flagged as archers.
		if(spawnedArcher) {
			soldierdata[id].SetIsArcher(true);
		}
		// st holds a boxed SoldierType. It is converted to int as the index for SoldierDefs' name
		// and stat tables.
		soldierdata[id].SetSoldierName(soldierdefs.GetSoldierName(RuntimeServices.UnboxInt32(st)));
		// Troop stats scale more steeply than leaders': enemies by 1.0, 1.5 or 2.0, and friends by
		// 1.0, 1.4 or 1.7 for difficulty 0, 1 or higher. For example, a table HP of 100 at
		// difficulty 2 gives 200 for an enemy and 170 for a friend.
		float lvRate = 1.0f;
		if(!isFriend) {
			if(0==player.GetDifficulty())
				lvRate = 1.0f;
			else if(1==player.GetDifficulty())
				lvRate = 1.5f;
			else
				lvRate = 2.0f;
		}else{
			if(0==player.GetDifficulty())
				lvRate = 1.0f;
			else if(1==player.GetDifficulty())
				lvRate = 1.4f;
			else
				lvRate = 1.7f;
		}
		soldierdata[id].SetMaxHP((int)(soldierdefs.GetHP(RuntimeServices.UnboxInt32(st))*lvRate));
		// Score comes straight from the table, with no difficulty scaling.
		soldierdata[id].SetScore(soldierdefs.GetScore(RuntimeServices.UnboxInt32(st)));
		soldierdata[id].SetHP(soldierdata[id].GetMaxHP());
		soldierdata[id].SetAtk((int)(soldierdefs.GetAtk(RuntimeServices.UnboxInt32(st))*lvRate));
		soldierdata[id].SetDef((int)(soldierdefs.GetDef(RuntimeServices.UnboxInt32(st))*lvRate));
		soldierdata[id].SetFarDef((int)(soldierdefs.GetDef(RuntimeServices.UnboxInt32(st))*lvRate));
		if(isFriend) {
			soldierdata[id].SetIsFriend(true);
			// The master is the soldier ID of the group's leader or castle, and 0 for the player's
			// group. SoldierData receives this as the unit to follow.
			soldierdata[id].SetMaster(friend[group].GetMasterID());
			soldierdata[id].SetAlgo(friend[group].GetGroupAlgo());
		}
		else {
			soldierdata[id].SetIsFriend(false);
			soldierdata[id].SetMaster(enemy[group].GetMasterID());
			soldierdata[id].SetAlgo(enemy[group].GetGroupAlgo());
			// Enemy troops get a Red marker 0.3 above their drop point, parented to the unit so
			// that it follows.
			dropPos.y = dropPos.y + 0.3f;
			UnityEngine.GameObject debug = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Red, dropPos, UnityEngine.Quaternion.identity));
			debug.transform.parent = soldier[id].transform;
		}
	}


	/// <summary>
	/// Updates counts for a fallen unit and frees its slot. If the unit led its group, the group
	/// switches to Attack, and an enemy leader also lowers eknightsum. Every null slot is then
	/// offered to CreateSoldier.
	/// </summary>
	public virtual void SoldierDeath(int id)
	{
		// Side and group are read from soldierdata before the object is destroyed below.
		if(soldierdata[id].GetIsFriend()) {
			friend[soldierdata[id].GetGroupID()].AddArmyInBattle(-1);
			friend[soldierdata[id].GetGroupID()].AddArmy(-1);
			--friendsum;
			--friendnum;
			++deadfriend;
			// The player and friendly castles also carry master -1, so their deaths trigger the
			// same switch for their group.
			if(-1 == soldierdata[id].GetMaster())
				ChangeGroupAlgo(soldierdata[id].GetGroupID(), BattleAlgoType.Attack, true);
		}
		else {
			enemy[soldierdata[id].GetGroupID()].AddArmyInBattle(-1);
			enemy[soldierdata[id].GetGroupID()].AddArmy(-1);
			--enemysum;
			--enemynum;
			++deadenemy;
			// The enemy castle in an attacking siege counts here too, because CreateCastle gave it
			// master -1 and NewBattle counted it in eknightsum.
			if(-1 == soldierdata[id].GetMaster()) {
				ChangeGroupAlgo(soldierdata[id].GetGroupID(), BattleAlgoType.Attack, false);
				--eknightsum;
			}
		}
		// Unity's Destroy removes the object at the end of the frame, not during this call.
		UnityEngine.Object.Destroy(soldier[id]);
		// CreateSoldier returns without spawning when no group has men left, so slots can remain
		// null.
		for(int a=0; a < Extensions.get_length(soldier); a++)
			if(null==soldier[a])
				CreateSoldier(a);
	}


	/// <summary>
	/// Sets a group's stored algorithm, then pushes it to every live unit of that group on the same
	/// side. The side check is needed because friend and enemy groups share IDs 0 to 4.
	/// </summary>
	public virtual void ChangeGroupAlgo(int id, BattleAlgoType algo, bool isfriend)
	{
		if(isfriend)
			friend[id].SetGroupAlgo(algo);
		else
			enemy[id].SetGroupAlgo(algo);
		int a = default(int);
		// The null check skips empty slots, whose soldierdata entries may be stale.
		for(a=0; a < Extensions.get_length(soldier); a++)
			if(null!=soldier[a] && id==soldierdata[a].GetGroupID() && isfriend==soldierdata[a].GetIsFriend()) {//同じグループの所属かチェック
				soldierdata[a].SetAlgo(algo);
			}
	}


	/// <summary>
	/// Unity calls this every frame. The end check runs first, then the score is recomputed.
	/// </summary>
	public virtual void Update()
	{
		CheckEnd();
		
		// For example, hit 40, friendkill 1 and kill 3 give 40 + 50 + 150 = 240.
		point = hit + friendkill*50 + kill*50;
	}



	//プレイヤーが力尽きてバトルを投げる、もしくは殺される場合
	public virtual void RunFromBattle()//プレイヤーが撤退する時も
	{
		// Picks the defeat message and code by battle type: 4 for an attacking siege, 6 for a
		// defending siege, 2 otherwise. It does not set End or start EndBattle, so whatever calls
		// it must end the battle.
		if(AttackSiege) {
			if(player.GetLanguage()==0)
				gui.SetLog("あなたは力尽き、戦闘に敗北した…");
			else if(player.GetLanguage()==2)
				gui.SetLog("你現在不省人事，戰鬥敗北…");
			else if(player.GetLanguage()==3)
				gui.SetLog("你已尽力，战斗失败…");
			else
				gui.SetLog("You are now unconscious, and lost the battle…");
			result = 4;
		}
		else if(DefendSiege) {
			if(player.GetLanguage()==0)
				gui.SetLog("あなたは力尽き、戦闘に敗北した…");
			else if(player.GetLanguage()==2)
				gui.SetLog("你現在不省人事，戰鬥敗北…");
			else if(player.GetLanguage()==3)
				gui.SetLog("你已尽力，战斗失败…");
			else
				gui.SetLog("You are now unconscious, and lost the battle…");
			result = 6;
		}
		else {
			if(player.GetLanguage()==0)
				gui.SetLog("あなたは力尽き、戦闘に敗北した…");
			else if(player.GetLanguage()==2)
				gui.SetLog("你現在不省人事，戰鬥敗北…");
			else if(player.GetLanguage()==3)
				gui.SetLog("你已尽力，战斗失败…");
			else
				gui.SetLog("You are now unconscious, and lost the battle…");
			result = 2;
		}
	}



	//終了処理
	public virtual void CheckEnd()
	{
		// EndBattle sets End before its first wait, so after the first trigger this check stops a
		// second coroutine from starting.
		if(End)
			return;
		
		// Player death is tested before leader count, so when both happen in the same frame the
		// battle counts as lost.
		if(0 == soldierdata[0].GetHP()) {//プレイヤーが死んだ時
			// Defeat codes match those in RunFromBattle: 4 for an attacking siege, 6 for a
			// defending siege, 2 otherwise.
			if(AttackSiege) {
				if(player.GetLanguage()==0)
					gui.SetLog("あなたは力尽き、戦闘に敗北した…");
				else if(player.GetLanguage()==2)
					gui.SetLog("你現在不省人事，戰鬥敗北…");
				else if(player.GetLanguage()==3)
					gui.SetLog("你已尽力，战斗失败…");
				else
					gui.SetLog("You are now unconscious, and lost the battle…");
				result = 4;
			}
			else if(DefendSiege) {
				if(player.GetLanguage()==0)
					gui.SetLog("あなたは力尽き、戦闘に敗北した…");
				else if(player.GetLanguage()==2)
					gui.SetLog("你現在不省人事，戰鬥敗北…");
				else if(player.GetLanguage()==3)
					gui.SetLog("你已尽力，战斗失败…");
				else
					gui.SetLog("You are now unconscious, and lost the battle…");
				result = 6;
			}
			else {
				if(player.GetLanguage()==0)
					gui.SetLog("あなたは力尽き、戦闘に敗北した…");
				else if(player.GetLanguage()==2)
					gui.SetLog("你現在不省人事，戰鬥敗北…");
				else if(player.GetLanguage()==3)
					gui.SetLog("你已尽力，战斗失败…");
				else
					gui.SetLog("You are now unconscious, and lost the battle…");
				result = 2;
			}
			// The coroutine runs up to its first yield immediately, so End is already true when
			// this returns.
			StartCoroutine_Auto(EndBattle());
		}
		else if(0 == eknightsum) {//敵の武将がいなくなった時
			if(AttackSiege) {
				if(player.GetLanguage()==0)
					gui.SetLog("城は陥落し、攻城戦に勝利した！");
				else if(player.GetLanguage()==2)
					gui.SetLog("已經攻陷城堡！攻城戰勝利！");
				else if(player.GetLanguage()==3)
					gui.SetLog("城堡沦陷，攻城战胜利！");
				else
					gui.SetLog("The castle has fallen…You have Won the battle!");
				result = 3;
			}
			else if(DefendSiege) {
				if(player.GetLanguage()==0)
					gui.SetLog("城を守りきった！");
				else if(player.GetLanguage()==2)
					gui.SetLog("戰鬥勝利！");
				else if(player.GetLanguage()==3)
					gui.SetLog("战斗胜利啦！");
				else
					gui.SetLog("You have Won the battle!");
				result = 5;
			}
			else {
				if(player.GetLanguage()==0)
					gui.SetLog("敵軍の武将をすべて討ち取り、戦闘に勝利した！");
				else if(player.GetLanguage()==2)
					gui.SetLog("戰鬥勝利！");
				else if(player.GetLanguage()==3)
					gui.SetLog("战斗胜利啦！");
				else
					gui.SetLog("You have Won the battle!");
				result = 1;
			}
			// The victory path ends the battle the same way as a defeat.
			StartCoroutine_Auto(EndBattle());
		}
		
	}
	
	/// <summary>
	/// Closes the battle. It sets End, waits three seconds, writes the result, scores and each
	/// group's surviving army to PlayerPrefs, then fades out and loads "Main" two seconds later.
	/// </summary>
	public virtual System.Collections.IEnumerator EndBattle()
	{
		// Set before the wait, so spawning and end checks stop at once.
		End = true;
		yield return new UnityEngine.WaitForSeconds(3);
		// point is written as last computed by Update, which keeps running during the wait.
		UnityEngine.PlayerPrefs.SetInt("i_result", result);
		UnityEngine.PlayerPrefs.SetInt("i_hit", hit);
		UnityEngine.PlayerPrefs.SetInt("i_kill", kill);
		UnityEngine.PlayerPrefs.SetInt("i_friendkill", friendkill);
		UnityEngine.PlayerPrefs.SetInt("i_point", point);
		// Rereads the same slot keys as NewBattle and picks the same key family, so each army
		// returns to the base or unit record it was loaded from.
		for(i=0; i<Extensions.get_length(friend); i++)
			if(-1 != UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleFriend",i)))
				if(DefendSiege && 1==i)
					UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_Army"), friend[i].GetArmy());
				else
					UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",friend[i].GetUnitID()),"_Army"), friend[i].GetArmy());
		// Enemy armies go back to the base record in an attacking siege, to "i_IBdata" for IB
		// group 0, and to the unit record otherwise.
		for(i=0; i<Extensions.get_length(enemy); i++)
			if(-1 != UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("i_BattleEnemy",i)))
				if(AttackSiege && 1==i)
					UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata",BaseID),"_Army"), enemy[i].GetArmy());
				else if(IB && i==0)
					UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_IBdata",enemy[i].GetUnitID()),"_Army"), enemy[i].GetArmy());
				else
					UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata",enemy[i].GetUnitID()),"_Army"), enemy[i].GetArmy());
		// Called only after every result and army key has been written.
		player.InstanceData();
		gui.FadeOut();
		yield return new UnityEngine.WaitForSeconds(2);
		// Loading "Main" ends this scene and this manager with it.
		UnityEngine.Application.LoadLevel("Main");
	}
	
}
