/*
 * Tracks the strategy map's battles, up to MaxBattle at a time, as spawned prefab objects and
 * their BattleData components, held in static arrays indexed by battle slot. StartBattle claims
 * the first free slot for a field battle or a siege, and JoinBattle adds a unit to the side that
 * matches its faction. Update runs one round of every battle each time the in-game hour changes,
 * and ends any battle whose lead attacker and lead defender now share a faction. When the player
 * enters a battle, the roster and battle type go into PlayerPrefs, the screen fades, main data is
 * saved and the "Battle" scene loads. Start must run before the other methods, because it resolves
 * the managers and allocates the arrays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleManager : MonoBehaviour {
	/// <summary>
	/// Instantiated once per battle. The prefab needs a BattleData component plus a child TextMesh
	/// and a child Billboard, since StartBattle casts and uses those lookups without checking them.
	/// </summary>
	public GameObject BattlePrefab;
	public int MaxBattle;
	[System.NonSerialized]
	public static GameObject[] battle;
	[System.NonSerialized]
	public static BattleData[] battledata;
	private UnitManager unitmanager;
	private FactionManager factionmanager;
	private EventManager eventmanager;
	private GUIManager gui;
	private BaseManager basemanager;
	private PlayerManager playermanager;
	private DataManager datamanager;
	/// <summary>
	/// Holds the last hour that Update saw. It starts at 0, so if the clock is not at hour 0 on the
	/// first frame, a battle round runs at once.
	/// </summary>
	private int prehour;
	/// <summary>
	/// This is only a default, and the serialized inspector value replaces it after construction.
	/// </summary>
	public BattleManager() {
		MaxBattle = 30;
	}
	public virtual void Start() {
		// Every manager is looked up on one object named "Managers". If that object is missing,
		// Find returns null and these lines throw.
		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		eventmanager = (EventManager)GameObject.Find("Managers").GetComponent(typeof(EventManager));
		factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
		basemanager = (BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
		playermanager = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		datamanager = (DataManager)GameObject.Find("Managers").GetComponent(typeof(DataManager));
		gui = (GUIManager)GameObject.Find("Managers").GetComponent(typeof(GUIManager));
		// Capacity is fixed here from MaxBattle, so changing MaxBattle after Start does not resize
		// the arrays.
		battle = new GameObject[MaxBattle];
		battledata = new BattleData[MaxBattle];
	}
	/// <summary>
	/// Attacker is always a unit index. Defender is a unit index for a field battle but a base
	/// index when isSiege is true. If every slot is taken, nothing is created and nothing is
	/// logged.
	/// </summary>
	public virtual void StartBattle(int Attacker, int Defender, bool isSiege) {
		for (int i = 0;
		i < battle.Length; i++) {
			if (battle[i] == null) {
				Vector3 position = new Vector3();
				if (!isSiege) {
					// Language 0, 2 and 3 each pick a specific message text, and any other value
					// falls through to English.
					if (playermanager.GetLanguage() == 0) {
						gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + "が") + UnitManager.unitdata[Defender].GetUnitName()) + "を攻撃しました！");
					}
					else {
						if (playermanager.GetLanguage() == 2) {
							gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + "開始攻擊") + UnitManager.unitdata[Defender].GetUnitName()) + "了！");
						}
						else {
							if (playermanager.GetLanguage() == 3) {
								gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + "攻打了") + UnitManager.unitdata[Defender].GetUnitName()) + "！");
							}
							else {
								gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + " attacked ") + UnitManager.unitdata[Defender].GetUnitName()) + "!");
							}
						}
					}
					// The battle object is placed at the defender's position, and both units
					// switch to battle behaviour.
					position = UnitManager.unit[Defender].transform.position;
					UnitManager.unitdata[Attacker].SetAlgo(AlgoType.Battle);
					UnitManager.unitdata[Defender].SetAlgo(AlgoType.Battle);
					Debug.Log((("battle" + i) + " Start!"));
					battle[i] = (GameObject)Instantiate(BattlePrefab, position, Quaternion.identity);
					battledata[i] = (BattleData)battle[i].GetComponent(typeof(BattleData));
					// The billboard text mesh is set before SetBattleText, which runs last and
					// relies on the IDs set in between.
					battledata[i].SetBattleBillBoard((TextMesh)battle[i].GetComponentInChildren(typeof(TextMesh)));
					battledata[i].SetBattleID(i);
					battledata[i].SetAttackerFactionID((int)UnitManager.unitdata[Attacker].GetUnitFaction());
					battledata[i].SetDefenderFactionID((int)UnitManager.unitdata[Defender].GetUnitFaction());
					battledata[i].SetAttackerID(Attacker);
					battledata[i].SetDefenderID(Defender);
					((Billboard)battle[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
					battledata[i].SetIsSiege(false);
					battledata[i].SetBattleText();
				}
				else {
					if (playermanager.GetLanguage() == 0) {
						gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + "が") + BaseManager.basedata[Defender].GetBaseName()) + "を攻撃しました");
					}
					else {
						if (playermanager.GetLanguage() == 2) {
							gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + "開始攻擊") + BaseManager.basedata[Defender].GetBaseName()) + "了！");
						}
						else {
							if (playermanager.GetLanguage() == 3) {
								gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + "攻打了") + BaseManager.basedata[Defender].GetBaseName()) + "！");
							}
							else {
								gui.SetLog(((UnitManager.unitdata[Attacker].GetUnitName() + " attacked ") + BaseManager.basedata[Defender].GetBaseName()) + "!");
							}
						}
					}
					// In a siege only the attacker's behaviour changes, because the defender is a
					// base rather than a unit.
					position = BaseManager.@base[Defender].transform.position;
					UnitManager.unitdata[Attacker].SetAlgo(AlgoType.Battle);
					Debug.Log((("siege " + i) + " Start!"));
					battle[i] = (GameObject)Instantiate(BattlePrefab, position, Quaternion.identity);
					battledata[i] = (BattleData)battle[i].GetComponent(typeof(BattleData));
					battledata[i].SetBattleBillBoard((TextMesh)battle[i].GetComponentInChildren(typeof(TextMesh)));
					battledata[i].SetBattleID(i);
					battledata[i].SetAttackerFactionID((int)UnitManager.unitdata[Attacker].GetUnitFaction());
					// The defending faction comes from the faction of the unit that GetBaseOwner
					// returns for the base.
					battledata[i].SetDefenderFactionID((int)UnitManager.unitdata[BaseManager.basedata[Defender].GetBaseOwner()].GetUnitFaction());
					battledata[i].SetAttackerID(Attacker);
					battledata[i].SetDefenderID(Defender);
					((Billboard)battle[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
					battledata[i].SetIsSiege(true);
					battledata[i].SetBattleText();
				}
				// The break stops the loop so that only one slot is claimed per call.
				break;
			}
		}
	}
	/// <summary>
	/// Sets friend and enemy keys 0 to 4 to -1, which are the same ten keys that the join methods
	/// write.
	/// </summary>
	public virtual void ResetBattleMember() {
		for (int i = 0;
		i < 5; i++) {
			PlayerPrefs.SetInt(("i_BattleFriend" + i), -1);
			PlayerPrefs.SetInt(("i_BattleEnemy" + i), -1);
		}
	}
	public virtual void SetBattleFriend(int friendid, int unitid) {
		PlayerPrefs.SetInt("i_BattleFriend" + friendid, unitid);
	}
	public virtual void SetBattleEnemy(int enemyid, int unitid) {
		PlayerPrefs.SetInt("i_BattleEnemy" + enemyid, unitid);
	}
	public virtual void SetIBID(int id) {
		PlayerPrefs.SetInt("i_BattleIBID", id);
	}
	/// <summary>
	/// Must be started as a coroutine. It saves the type, fades the screen, waits 2 seconds, and
	/// calls InstanceMainData before the scene loads.
	/// </summary>
	public virtual IEnumerator StartPlayerBattle(BattleType type) {
		PlayerPrefs.SetInt("i_BattleType", (int)type);
		gui.FadeOut();
		yield return new WaitForSeconds(2);
		datamanager.InstanceMainData();
		Application.LoadLevel("Battle");
	}
	/// <summary>
	/// A side of 1 joins the attackers, and any other value joins the defenders. Friend slot 0 is
	/// always set to unit 0, and the player's side fills friend slots 1 to 4 from its members 0 to
	/// 3. The opposing side fills enemy slots 0 to 4 from its members 0 to 4.
	/// </summary>
	public virtual IEnumerator PlayerJoinBattle(int btl, int side) {
		if ((1 == side)) {
			PlayerPrefs.SetInt("i_BattleFriend0", 0);
			PlayerPrefs.SetInt("i_BattleFriend1", battledata[btl].GetAttackerID(0));
			PlayerPrefs.SetInt("i_BattleFriend2", battledata[btl].GetAttackerID(1));
			PlayerPrefs.SetInt("i_BattleFriend3", battledata[btl].GetAttackerID(2));
			PlayerPrefs.SetInt("i_BattleFriend4", battledata[btl].GetAttackerID(3));
			PlayerPrefs.SetInt("i_BattleEnemy0", battledata[btl].GetDefenderID(0));
			PlayerPrefs.SetInt("i_BattleEnemy1", battledata[btl].GetDefenderID(1));
			PlayerPrefs.SetInt("i_BattleEnemy2", battledata[btl].GetDefenderID(2));
			PlayerPrefs.SetInt("i_BattleEnemy3", battledata[btl].GetDefenderID(3));
			PlayerPrefs.SetInt("i_BattleEnemy4", battledata[btl].GetDefenderID(4));
		}
		else {
			PlayerPrefs.SetInt("i_BattleFriend0", 0);
			PlayerPrefs.SetInt("i_BattleFriend1", battledata[btl].GetDefenderID(0));
			PlayerPrefs.SetInt("i_BattleFriend2", battledata[btl].GetDefenderID(1));
			PlayerPrefs.SetInt("i_BattleFriend3", battledata[btl].GetDefenderID(2));
			PlayerPrefs.SetInt("i_BattleFriend4", battledata[btl].GetDefenderID(3));
			PlayerPrefs.SetInt("i_BattleEnemy0", battledata[btl].GetAttackerID(0));
			PlayerPrefs.SetInt("i_BattleEnemy1", battledata[btl].GetAttackerID(1));
			PlayerPrefs.SetInt("i_BattleEnemy2", battledata[btl].GetAttackerID(2));
			PlayerPrefs.SetInt("i_BattleEnemy3", battledata[btl].GetAttackerID(3));
			PlayerPrefs.SetInt("i_BattleEnemy4", battledata[btl].GetAttackerID(4));
		}
		PlayerPrefs.SetInt("i_BattleType", (int)BattleType.Field);
		gui.FadeOut();
		yield return new WaitForSeconds(2);
		datamanager.InstanceMainData();
		Application.LoadLevel("Battle");
	}
	/// <summary>
	/// Same layout as PlayerJoinBattle, but the battle type is chosen per branch. In a siege,
	/// defender entry 0 holds the base index. In the attacking branch, defender entries 0 and 1 are
	/// written to enemy slots 1 and 0, in that order.
	/// </summary>
	public virtual IEnumerator PlayerJoinSiege(int btl, int side) {
		if ((1 == side)) {
			PlayerPrefs.SetInt("i_BattleFriend0", 0);
			PlayerPrefs.SetInt("i_BattleFriend1", battledata[btl].GetAttackerID(0));
			PlayerPrefs.SetInt("i_BattleFriend2", battledata[btl].GetAttackerID(1));
			PlayerPrefs.SetInt("i_BattleFriend3", battledata[btl].GetAttackerID(2));
			PlayerPrefs.SetInt("i_BattleFriend4", battledata[btl].GetAttackerID(3));
			PlayerPrefs.SetInt("i_BattleEnemy1", battledata[btl].GetDefenderID(0));
			PlayerPrefs.SetInt("i_BattleEnemy0", battledata[btl].GetDefenderID(1));
			PlayerPrefs.SetInt("i_BattleEnemy2", battledata[btl].GetDefenderID(2));
			PlayerPrefs.SetInt("i_BattleEnemy3", battledata[btl].GetDefenderID(3));
			PlayerPrefs.SetInt("i_BattleEnemy4", battledata[btl].GetDefenderID(4));
			PlayerPrefs.SetInt("i_BattleType", (int)BattleType.AttackSiege);
		}
		else {
			PlayerPrefs.SetInt("i_BattleFriend0", 0);
			PlayerPrefs.SetInt("i_BattleFriend1", battledata[btl].GetDefenderID(0));
			PlayerPrefs.SetInt("i_BattleFriend2", battledata[btl].GetDefenderID(1));
			PlayerPrefs.SetInt("i_BattleFriend3", battledata[btl].GetDefenderID(2));
			PlayerPrefs.SetInt("i_BattleFriend4", battledata[btl].GetDefenderID(3));
			PlayerPrefs.SetInt("i_BattleEnemy0", battledata[btl].GetAttackerID(0));
			PlayerPrefs.SetInt("i_BattleEnemy1", battledata[btl].GetAttackerID(1));
			PlayerPrefs.SetInt("i_BattleEnemy2", battledata[btl].GetAttackerID(2));
			PlayerPrefs.SetInt("i_BattleEnemy3", battledata[btl].GetAttackerID(3));
			PlayerPrefs.SetInt("i_BattleEnemy4", battledata[btl].GetAttackerID(4));
			PlayerPrefs.SetInt("i_BattleType", (int)BattleType.DefendSiege);
		}
		gui.FadeOut();
		yield return new WaitForSeconds(2);
		datamanager.InstanceMainData();
		Application.LoadLevel("Battle");
	}
	/// <summary>
	/// Checks six entries per side in every live slot. Because the loop never breaks, the highest
	/// matching slot wins: a unit found in slots 2 and 7 returns 7. It returns -1 when there is no
	/// match.
	/// </summary>
	public virtual int FindBattleByUnit(int id) {
		int battlenum = -1;
		for (int i = 0;
		i < battle.Length; i++) {
			if ((battle[i] != null)) {
				for (int j = 0;
				j < 6; j++) {
					if (id == battledata[i].GetAttackerID(j)) {
						battlenum = i;
					}
					if (id == battledata[i].GetDefenderID(j)) {
						// In a siege, defender entry 0 is a base index, so it is skipped.
						// Otherwise a unit whose index equals that base index would match by
						// mistake.
						if ((0 == j) && battledata[i].GetIsSiege()) {
							continue;
						}
						battlenum = i;
					}
				}
			}
		}
		return battlenum;
	}
	/// <summary>
	/// Matches only sieges whose defender entry 0 equals the base index. As with FindBattleByUnit,
	/// the last match wins and -1 means none.
	/// </summary>
	public virtual int FindBattleByBase(int id) {
		int battlenum = -1;
		for (int i = 0;
		i < battle.Length; i++) {
			if (((battle[i] != null) && (id == battledata[i].GetDefenderID(0)))) {
				if (battledata[i].GetIsSiege()) {
					battlenum = i;
				}
			}
		}
		return battlenum;
	}
	/// <summary>
	/// The battle parameter hides the static array of the same name. The attacker faction is
	/// checked first, so if both sides share the unit's faction, the unit joins the attackers.
	/// </summary>
	public virtual bool JoinBattle(int battle, int id) {
		bool result = false;
		if (((int)UnitManager.unitdata[id].GetUnitFaction() == battledata[battle].GetAttackerFactionID())) {
			result = battledata[battle].SetAttackerID(id);
		}
		else {
			if (((int)UnitManager.unitdata[id].GetUnitFaction() == battledata[battle].GetDefenderFactionID())) {
				result = battledata[battle].SetDefenderID(id);
			}
		}
		// The unit switches to battle behaviour only if the setter accepted it, but the log line
		// below is written either way.
		if (result) {
			UnitManager.unitdata[id].SetAlgo(AlgoType.Battle);
		}
		if (playermanager.GetLanguage() == 0) {
			gui.SetLog((UnitManager.unitdata[id].GetUnitName() + "が戦闘に参戦しました！"));
		}
		else {
			if (playermanager.GetLanguage() == 2) {
				gui.SetLog((UnitManager.unitdata[id].GetUnitName() + "加入戰鬥了！"));
			}
			else {
				if (playermanager.GetLanguage() == 3) {
					gui.SetLog((UnitManager.unitdata[id].GetUnitName() + "加入了战斗！"));
				}
				else {
					gui.SetLog((UnitManager.unitdata[id].GetUnitName() + " has joined a battle!"));
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Only returns the unit to Idle and does not touch any BattleData entry.
	/// </summary>
	public virtual void ExitBattle(int id) {
		UnitManager.unitdata[id].SetAlgo(AlgoType.Idle);
	}
	/// <summary>
	/// id is a base index when isSiege is true and a unit index otherwise. Quest progress goes up
	/// by 1 only when the active quest is Defend and its target is this base.
	/// </summary>
	public virtual void WinBattle(int id, bool isSiege) {
		if (isSiege) {
			if (playermanager.GetQuest() == (int)QuestType.Defend && playermanager.GetQuestTarget() == id) playermanager.AddQuestProgress(1);
			if (playermanager.GetLanguage() == 0) {
				gui.SetLog((BaseManager.basedata[id].GetBaseName() + "は防衛に成功しました！"));
			}
			else {
				if (playermanager.GetLanguage() == 2) {
					gui.SetLog((BaseManager.basedata[id].GetBaseName() + "成功防衛了！"));
				}
				else {
					if (playermanager.GetLanguage() == 3) {
						gui.SetLog((BaseManager.basedata[id].GetBaseName() + "的防御成功了！"));
					}
					else {
						gui.SetLog((BaseManager.basedata[id].GetBaseName() + " was succesfully defended!"));
					}
				}
			}
		}
		else {
			UnitManager.unitdata[id].SetAlgo(AlgoType.Winner);
			if (playermanager.GetLanguage() == 0) {
				gui.SetLog((UnitManager.unitdata[id].GetUnitName() + "が戦闘に勝利しました！"));
			}
			else {
				if (playermanager.GetLanguage() == 2) {
					gui.SetLog((UnitManager.unitdata[id].GetUnitName() + "戰鬥勝利了！"));
				}
				else {
					if (playermanager.GetLanguage() == 3) {
						gui.SetLog((UnitManager.unitdata[id].GetUnitName() + "战斗胜利啦！"));
					}
					else {
						gui.SetLog((UnitManager.unitdata[id].GetUnitName() + " has won the battle!"));
					}
				}
			}
		}
	}
	/// <summary>
	/// The faction and the base are passed through event ID slots 1 and 2, and those must be set
	/// before StartEvent reads them.
	/// </summary>
	public virtual void WinSiege(int facid, int baseid) {
		eventmanager.SetID(1, facid);
		eventmanager.SetID(2, baseid);
		eventmanager.StartEvent((int)EventID.WinSiege);
	}
	/// <summary>
	/// After the destruction takes effect, the slot compares as null, so StartBattle can reuse it.
	/// </summary>
	public virtual void EndBattle(int id) {
		Destroy(battle[id]);
	}
	public virtual void EndBattleByPlayer(int id) {
		battledata[id].EndBattleByPlayer();
	}
	public virtual void PlayerIsAttacked(int id) {
		eventmanager.SetID(1, id);
		eventmanager.StartEvent((int)EventID.Attacked);
	}
	/// <summary>
	/// Battle rounds run only on an hour change, but every frame refreshes the battle text and
	/// checks the factions.
	/// </summary>
	public virtual void Update() {
		if (playermanager.GetHour() != prehour) {
			prehour = playermanager.GetHour();
			for (int i2 = 0;
			i2 < battle.Length; i2++) {
				if ((battledata[i2] != null)) {
					battledata[i2].RunBattle();
				}
			}
		}
		for (int i = 0;
		i < battle.Length; i++) {
			if ((battledata[i] != null)) {
				battledata[i].SetBattleText();
				// Entries whose lead attacker or lead defender is -1 skip the faction check.
				if ((-1 == battledata[i].GetAttackerID(0)) || (-1 == battledata[i].GetDefenderID(0))) continue;
				if (battledata[i].GetIsSiege()) {
					// A siege ends when the attacker's faction matches the faction of the base
					// owner's unit. For example, if both are faction 2 because one of them changed
					// faction, EndBattleByPlayer is called.
					if (UnitManager.unitdata[battledata[i].GetAttackerID(0)].GetUnitFaction() == UnitManager.unitdata[BaseManager.basedata[battledata[i].GetDefenderID(0)].GetBaseOwner()].GetUnitFaction()) {
						EndBattleByPlayer(i);
					}
				}
				else {
					if (UnitManager.unitdata[battledata[i].GetAttackerID(0)].GetUnitFaction() == UnitManager.unitdata[battledata[i].GetDefenderID(0)].GetUnitFaction()) {
						EndBattleByPlayer(i);
					}
				}
			}
		}
	}
	public virtual void Main() {
	}
}
