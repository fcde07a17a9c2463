/*
 * Holds one faction's state: its type, its names, its conquest and defend targets, a dead flag and
 * its relation to each of seven faction types. FactionManager creates one of these per faction and
 * fills it through the setters. The counting methods scan the static unit and base arrays of
 * UnitManager and BaseManager to answer ownership questions.
 */
using UnityEngine;


public class FactionData : MonoBehaviour {
	private FactionManager factionmanager;		// @GM参照
	private BaseManager basemanager;			// @GM参照
	private UnitManager unitmanager;			// @GM参照
	private FactionDefs factiondefs;			// @GM参照
	public FactionType Type;		// 軍タイプ
	public string FactionName;	// 軍名
	private string PreName;		// 軍前名
	private string AftName;		// 軍後名
	/// <summary>
	/// Base index this faction is attacking, or -1 when there is none; FactionManager matches it
	/// against other factions' isDefend.
	/// </summary>
	public int isConquest;
	/// <summary>
	/// Base index this faction is defending, or -1; FactionManager resets it to -1 once no
	/// faction's isConquest equals it.
	/// </summary>
	public int isDefend;
	/// <summary>
	/// Treated as dead when equal to 1.
	/// </summary>
	private int isDead;
	
	/// <summary>
	/// One slot per FactionType, reached only through SetRelation and GetRelation.
	/// </summary>
	private RelationType Relation0;
	private RelationType Relation1;
	private RelationType Relation2;
	private RelationType Relation3;
	private RelationType Relation4;
	private RelationType Relation5;
	private RelationType Relation6;

	public FactionData(){isConquest=-1; isDefend=-1;}
	// 開始時処理
	public virtual void Start() {
		factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
		basemanager = (BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		factiondefs = (FactionDefs)GameObject.Find("Managers").GetComponent(typeof(FactionDefs));
	}
	
	// 軍人tごの初期化処理
	public virtual void SetFactionType(FactionType id) {Type=id;}
	public virtual FactionType GetFactionType() {return Type;}
	public virtual void SetConquest(int id) {isConquest=id;}
	public virtual int GetConquest() {return isConquest;}
	public virtual void SetDefend(int id) {isDefend=id;}
	public virtual int GetDefend() {return isDefend;}
	public virtual void SetIsDead(int id) {isDead=id;}
	public virtual int GetIsDead() {return isDead;}
	public virtual void SetFactionName(string name) {FactionName=name;}
	public virtual string GetFactionName() {return FactionName;}
	public virtual void SetPreName(string name) {PreName=name;}
	public virtual string GetPreName() {return PreName;}
	public virtual void SetAftName(string name) {AftName=name;}
	public virtual string GetAftName() {return AftName;}
	/// <summary>
	/// A base counts when the unit that owns it belongs to this faction, so ownership is resolved
	/// through the owner's unit index.
	/// </summary>
	public virtual int GetBaseNum() {
		int FactionBaseNum=0;
		for(int i=0; i<BaseManager.@base.Length; i++)if(UnitManager.unitdata[BaseManager.basedata[i].GetBaseOwner()].GetUnitFaction()==GetFactionType())FactionBaseNum++;
		return FactionBaseNum;
	}
	
	// 軍間関係処理
	public virtual void SetRelation(FactionType id , RelationType relation) {
		if(FactionType.Mercenary==id) Relation0=relation;
		else if(FactionType.Empire==id) Relation1=relation;
		else if(FactionType.Kingdom==id) Relation2=relation;
		else if(FactionType.Republic==id) Relation3=relation;
		else if(FactionType.Holy==id) Relation4=relation;
		else if(FactionType.Player==id) Relation5=relation;
		else if(FactionType.Burgler==id) Relation6=relation;
	}
	/// <summary>
	/// A type other than the seven listed leaves the result at Self; SetRelation ignores such types
	/// the same way.
	/// </summary>
	public virtual RelationType GetRelation(FactionType id) {
		RelationType Relation=RelationType.Self;
		if(FactionType.Mercenary==id) Relation=Relation0;
		else if(FactionType.Empire==id) Relation=Relation1;
		else if(FactionType.Kingdom==id) Relation=Relation2;
		else if(FactionType.Republic==id) Relation=Relation3;
		else if(FactionType.Holy==id) Relation=Relation4;
		else if(FactionType.Player==id) Relation=Relation5;
		else if(FactionType.Burgler==id) Relation=Relation6;
		return Relation;
	}
	// 勢力が王を持つ状態であるかどうか
	public virtual int GetKing() {
		int king=0;
		for(int i=0; i<UnitManager.unitdata.Length; i++) if(UnitManager.unitdata[i].GetUnitRank()==RankType.King && UnitManager.unitdata[i].GetUnitFaction()==GetFactionType()) king=i;
		return king;
	}

	// -------------------------処理--------------------------
	public virtual void Main() {
	}
}
