/*
 * Holds the battle state of one unit group: its identity values, troop count, troops on the field,
 * archer counts and a BattleAlgoType setting. Most members are plain setters and getters. AddArmy
 * keeps the count at zero or above. GetReady reads totals from the PlayerBattleManager on the
 * Managers object to work out how many more troops the group may send now.
 */
using UnityEngine;

[System.Serializable]
public class PlayerBattleGroup : MonoBehaviour {

	private PlayerBattleManager battlemanager;
	private int BattleGroupID;
	private int UnitID;
	private int Army;
	private string UnitName;
	private int FactionID;
	private int MasterID;
	private int Rank;
	private int Ready;
	private int ArmyInBattle;
	private int ArcherInBattle;
	private int ArcherNum;
	private BattleAlgoType GroupAlgo = BattleAlgoType.Attack;
	
	public virtual void Start () {
		battlemanager = GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager)) as PlayerBattleManager;
	}
	
	//初期セット
	public virtual void SetUnitID (int id) {
		UnitID = id;
	}
	public virtual int GetUnitID () {
		return UnitID;
	}
	//ランクのセット
	public virtual void SetRank (int id) {
		Rank = id;
	}
	
	public virtual int GetRank () {
		return Rank;
	}
	
	//ファクションのセット
	public virtual void SetFactionID (int id) {
		FactionID = id;
	}
	
	public virtual int GetFactionID () {
		return FactionID;
	}
	
	//君主IDのセット：n軍氏
	public virtual void SetMasterID (int id) {
		MasterID = id;
	}
	
	public virtual int GetMasterID () {
		return MasterID;
	}
	
	public virtual void SetBattleGroupID (int id) {
		BattleGroupID = id;
	}
	
	public virtual int GetBattleGroupID () {
		return BattleGroupID;
	}
	
	public virtual void SetGroupAlgo (BattleAlgoType type) {
		GroupAlgo = type;
	}
	
	public virtual BattleAlgoType GetGroupAlgo () {
		return GroupAlgo;
	}
	
	//部隊数のセット
	public virtual void SetArmy (int num) {
		Army = num;
	}
	
	/// <summary>
	/// A negative addarmy removes troops, and the count is held at zero.
	/// </summary>
	public virtual void AddArmy (int addarmy) {
		Army = (Army + addarmy);
		if((0 > Army)){
			Army = 0;	
		}
	}
	
	//部隊数のゲット
	public virtual int GetArmy () {
		return Army;
	}	
	
	//部隊名のセット
	public virtual void SetUnitName (string name) {
		UnitName = name;
	}
	
	//部隊名のゲット
	public virtual string GetUnitName () {
		return UnitName;
	}
	
	public virtual int GetReady () {
		// Looked up again on every call, so this works even if Start has not run yet.
		battlemanager = (GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager))as PlayerBattleManager);
		float max = battlemanager.GetMaxSoldier();
		float own = GetArmy();
		float sum = ((battlemanager.GetFriendSum() + battlemanager.GetEnemySum()));
		// The battlefield cap is shared in proportion to this group's troops among all friend and
		// enemy troops, then clamped. For example, max 100, Army 30 and a sum of 60 give 50. That
		// stays under the three-fifths cap of 60, then becomes 20 if 10 troops are already in
		// battle.
		Ready = ((int)((max * own) / sum));
		if((1 > Ready)){
			Ready = 1;
		}
		if((Ready > max / 5 * 3)){
			Ready = (int)(max / 5 * 3);	
		}
		// This clamp runs after the minimum of 1, so the result is 0 once every troop is in
		// battle.
		if((Ready > (GetArmy() - GetArmyInBattle()))){
			Ready = (GetArmy() - GetArmyInBattle());	
		}
		
		
		return Ready;
	}
	
	/// <summary>
	/// num may be negative to take troops off the field, and the total is not clamped here.
	/// </summary>
	public virtual void AddArmyInBattle (int num) {
		ArmyInBattle = (GetArmyInBattle() + num);
	}
	
	public virtual int GetArmyInBattle () {
		return ArmyInBattle;
	}
	
	public virtual void AddArcherInBattle (int num) {
		ArcherInBattle = (GetArcherInBattle() + num);
	}
	
	public virtual int GetArcherInBattle () {
		return ArcherInBattle;
	}
	
	public virtual void SetArcherNum (int num) {
		ArcherNum = num;
	}
	
	public virtual int GetArcherNum () {
		return ArcherNum;
	}
	
	public virtual void Main () {}
	
}
