/*
 * Keeps one unit's state on a Unity component: its identity, faction, rank, troop counts, name
 * affixes, targeting choices, friendship and alive flag. Start looks up the manager components on
 * the "Managers" object and the UnitDefs on this object. The name, faction, max army and army
 * setters, and AddArmy, rebuild the billboard text, so SetUnitBillBoard has to run before any of
 * them. The base queries scan BaseManager's static arrays by owner ID.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UnitData : MonoBehaviour {
	//外部から参照するMonoBehavior
	private UnitManager unitmanager;
	private FactionManager factionmanager;
	private BaseManager basemanager;
	private UnitDefs unitdefs;

	//ステータスに関する変数
	private bool isVisible = true;
	private TextMesh UnitBillBoard;

	//ユニットのアイデンティティ
	private int UnitID;
	private string UnitName;
	private int MaxArmy;
	private int Army;
	private FactionType Faction;
	private RankType rank;
	private string PreName;
	private string AftName;

	//行動に関する変数
	private AlgoType Algo;
	private TargetType Target;
	private int TargetUnit;
	private int TargetBase;
	private Vector3 TargetPos;
	/// <summary>
	/// Starts at -1, and GetNowDefend returns that until SetNowDefend is called.
	/// </summary>
	private int NowDefending = -1;

	//友好度に関する変数
	private int friendship;

	private int isAlive;
	public int Action;	// 行動
	public int MapFace;	// 向き

	// Use this for initialization
	public virtual void Start(){
		// GameObject.Find returns null if no object is named "Managers", and GetComponent then
		// throws.
		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		basemanager = (BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
		factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
		unitdefs = (UnitDefs)GetComponent (typeof(UnitDefs));
	}


	public virtual void SetUnitBillBoard(TextMesh board){
		UnitBillBoard = board;
	}

	//ユニットのステータスに変更があったら呼び出す
	public virtual void SetUnitText(){
		// The faction enum, cast to int, is used as an index into the static factiondata array, so
		// enum values must line up with array positions.
		String faction = FactionManager.factiondata[(int)Faction].GetFactionName ();
		// This line dereferences UnitBillBoard and throws if it is still null. A null PreName or
		// AftName joins as an empty string.
		UnitBillBoard.text = "＜"+faction+"＞\n"
			+ GetPreName()+GetUnitName()+GetAftName()+"（"+GetArmy()+"）";
	}
	//ユニット生死
	public virtual void SetIsAlive(int tf){
		isAlive = tf;
	}
	public virtual int GetIsAlive(){
		return isAlive;
	}
	//ユニットID
	public virtual void SetUnitID(int id){
		UnitID = id;
	}
	public virtual int GetUnitID(){
		return UnitID;
	}
	//陣営間の友好度
	public virtual void SetFriendShip(int fs){
		friendship = fs;
	}
	public virtual void AddFriendShip(int fs){
		friendship += fs;
		// Only the top is clamped: 95 plus 10 gives 100, but the total can go below zero.
		if (friendship > 100) friendship = 100;
	}
	public virtual int GetFriendShip(){
		return friendship;
	}
	//防衛対象
	public virtual void SetNowDefend(int id){
		NowDefending = id;
	}
	public virtual int GetNowDefend(){
		return NowDefending;
	}
	//ユニットの名前
	public virtual void SetUnitName(string name){
		UnitName = name;
		SetUnitText();
	}
	public virtual String GetUnitName(){
		return UnitName;
	}
	//ユニットの陣営
	public virtual void SetUnitFaction(FactionType faction){
		Faction = faction;
		SetUnitText();
	}
	public virtual FactionType GetUnitFaction(){
		return Faction;
	}
	//ユニットのランク
	public virtual void SetUnitRank(RankType rnk){
		rank=rnk;
	}
	public virtual RankType GetUnitRank(){
		return rank;
	}
	//ユニットの最大兵力
	public virtual void SetMaxArmy(int maxarmy){
		MaxArmy = maxarmy;
		SetUnitText ();
	}
	public virtual int GetMaxArmy(){
		return MaxArmy;
	}
	//ユニットの兵力
	public virtual void SetArmy(int army){
		Army = army;
		SetUnitText ();
	}
	public virtual void AddArmy(int addarmy){
		Army += addarmy;
		// The checks run in order. With MaxArmy 50, Army 48 plus 5 gives 50. Unit ID 0 at 3 minus
		// 10 gives 2, and any other unit gives 0.
		if (Army > MaxArmy)Army = MaxArmy;
		else if(Army < 2&&UnitID==0)Army = 2;
		else if (0 > Army)Army = 0;
		SetUnitText ();
	}
	public virtual int GetArmy (){
		return Army;
	}
	//名前（軍師とか）の設定
	public virtual void SetPreName(string name){
		PreName = name;
	}
	public virtual String GetPreName (){
		return PreName;
	}
	public virtual void SetAftName(string name){
		AftName = name;
	}
	public virtual String GetAftName (){
		return AftName;
	}
	//アルゴリズムの設定
	public virtual void SetAlgo(AlgoType algotype){
		Algo = algotype;
	}
	public virtual AlgoType GetAlgo (){
		return Algo;
	}
	//ターゲットの設定
	public virtual void SetTargetType(TargetType target){
		Target = target;
	}
	public virtual TargetType GetTargetType (){
		return Target;
	}
	public virtual void SetTargetUnit(int target){
		TargetUnit = target;
	}
	public virtual int GetTargetUnit(){
		return TargetUnit;
	}
	public virtual void SetTargetBase(int target){
		TargetBase = target;
	}
	public virtual int GetTargetBase(){
		return TargetBase;
	}
	public virtual void SetTargetPos(Vector3 target){
		TargetPos = target;
	}
	public virtual Vector3 GetTargetPos(){
		return TargetPos;
	}
	public virtual void SetIsVisible(Boolean vis){
		isVisible = vis;
	}
	public virtual Boolean GetIsVisible(){
		return isVisible;
	}
	//ユニットが所有する拠点数を取得する
	public virtual int GetBaseNum(){
		int count = 0;
		for(int i = 0; i < BaseManager.@base.Length; i++){
			// The loop runs to the length of @base but indexes basedata, so basedata must be at
			// least that long.
			if(BaseManager.basedata[i].GetBaseOwner()==UnitID){
				count++;
			}
		}
		return count;
	}
	//ユニットが所有する拠点のうち最後のもののIDを取得する
	public virtual int GetUnitsBase(){
		int count = 0;
		for(int i = 0; i < BaseManager.@base.Length; i++){
			if(BaseManager.basedata[i].GetBaseOwner()==UnitID){
				// Each match overwrites count, so the highest owned index wins. With no owned base
				// the result is 0, the same as owning only base 0.
				count=i;
			}
		}
		return count;
	}
}
