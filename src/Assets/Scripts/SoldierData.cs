/*
 * Holds one soldier's own state, such as stats, faction, group, target and master IDs, charge
 * state and side flags, which other scripts set and read through setter and getter pairs. HP
 * changed through AddHP is clamped to the range 0 to MaxHP, while SetHP and SetMaxHP store values
 * unchecked. SetSoldierText builds the billboard label from the battle manager's unit lists, so
 * the billboard, side, group and master must already be set when it is called.
 */
using UnityEngine;

//兵士ベーススクリプト
public class SoldierData : MonoBehaviour {

	public Transform	AttackPos;
	public float 		AttackRange=0.5f,
						ChargeRange=0.1f;
	
	/// <summary>
	/// Start fetches this, and SetSoldierText fetches it again itself, so the label can be set even
	/// before Start runs.
	/// </summary>
	PlayerBattleManager battlemanager;
	//ゲームスタート時に自分の兵士IDのデータを取得していく
	SoldierDefs soldierdefs;
	
	TextMesh SoldierBillBoard;

	/// <summary>
	/// MaxHP and HP stay at 100 until they are set.
	/// </summary>
	int SoldierID,
		MaxHP=100,
		HP=100,
		Atk,
		Def,
		Score,
		FarDef;

	string SoldierName;

	FactionType Faction;

	int GroupID;

	string PreName,
		   AftName;

	bool Charged;
	int ChargeID;

	BattleAlgoType Algo;

	/// <summary>
	/// Master defaults to 0, not -1, and SetSoldierText shows the unit name only when Master has
	/// been set to -1.
	/// </summary>
	int		Target,
			Master;

	Vector3 TargetPos;

	bool isFriend,
		 isArcher,
		 isMedea;

	
	// Use this for initialization
	public virtual void Start () {
		battlemanager = ((PlayerBattleManager)(GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager))));
		soldierdefs = ((SoldierDefs)gameObject.GetComponent(typeof(SoldierDefs)));
	}

	public virtual void SetSoldierBillBoard( TextMesh board ){
		SoldierBillBoard=board;
	}
	public virtual void SetIsMedea(){
		isMedea=true;
	}
	public virtual bool GetIsMedea(){
		return isMedea;
	}
	public virtual void SetSoldierText(){
		battlemanager = ((PlayerBattleManager)(GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager))));
		string	namestring=null;
		if( GetIsFriend() ){
			// GroupID indexes the friend or enemy collection, so it must be in range there;
			// soldiers whose Master is not -1 get an empty label on the friendly side and a fixed
			// label on the enemy side.
			if( -1 == Master ) namestring = battlemanager.friend[GroupID].GetUnitName();
			else namestring = "";
		}
		else {
			if( -1 == Master ) namestring = battlemanager.enemy[GroupID].GetUnitName();
			else namestring = "敵";
		}
		SoldierBillBoard.text = namestring;
	}
	//兵士番号設定
	public virtual void SetSoldierID( int id ){
		SoldierID = id;
	}

	//兵士番号取得
	public virtual int GetSoldierID(){
		return SoldierID;
	}

	public virtual void SetScore( int score ){
		Score = score;
	}
	public virtual int GetScore(){
		return Score;
	}
	//兵士名前設定
	public virtual void SetSoldierName( string name ){
		SoldierName = name;
	}

	//兵士名前取得
	public virtual string GetSoldierName(){
		return SoldierName;
	}
	
	//兵士陣営設定
	public virtual void SetSoldierFaction( FactionType faction ){
		Faction = faction;
	}

	//兵士陣営取得
	public virtual FactionType GetSoldierFaction(){
		return Faction;
	}
	
	//HP上限設定
	public virtual void SetMaxHP( int maxhp ){
		MaxHP = maxhp;
	}
	//現在HP設定
	public virtual void SetHP( int hp ){
		HP = hp;
	}
	
	//HP加算
	public virtual void AddHP( int addhp ){
		// Example: with HP 30 and MaxHP 100, AddHP(-50) gives -20, which is clamped to 0, and
		// AddHP(90) gives 120, which is clamped to 100.
		HP += addhp;
		//HP上限処理
		if( HP > MaxHP ) HP = MaxHP;
		else if( 0 > HP ) HP=0;
	}
	
	//HP上限取得
	public virtual int GetMaxHP(){
		return MaxHP;
	}
	//現在HP取得
	public virtual int GetHP(){
		return HP;
	}
	
	//Atk設定
	public virtual void SetAtk( int atk ){
		Atk = atk;
	}
	
	//Atk取得
	public virtual int GetAtk(){
		return Atk;
	}
	
	//Def設定
	public virtual void SetDef( int def ){
		Def = def;
	}
	
	//Def取得
	public virtual int GetDef(){
		return Def;
	}
	//FarDef設定
	public virtual void SetFarDef( int def ){
		FarDef = def;
	}
	
	//FarDef取得
	public virtual int GetFarDef(){
		return FarDef;
	}

	//名前変更前設定
	public virtual void SetPreName( string name ){
		PreName = name;
	}
	//名前変更前取得
	public virtual string GetPreName(){
		return PreName;
	}
	//名前変更後設定
	public virtual void SetAftName( string name ){
		AftName = name;
	}
	//名前変更後取得
	public virtual string GetAftName(){
		return AftName;
	}

	//アルゴリズムの種類設定
	public virtual void SetAlgo( BattleAlgoType algotype ){
		Algo = algotype;
	}
	//アルゴリズムの種類取得
	public virtual BattleAlgoType GetAlgo(){
		return Algo;
	}

	//ターゲットIDを設定
	public virtual void SetTarget( int target ){
		Target = target;
	}
	//ターゲットIDを取得
	public virtual int GetTarget(){
		return Target;
	}

	//マスターIDを設定
	public virtual void SetMaster( int master ){
		Master = master;
	}
	//マスターIDを取得
	public virtual int GetMaster(){
		return Master;
	}
	
	//ターゲットアドレスを設定
	public virtual void SetTargetPos( Vector3 target ){
		TargetPos = target;
	}
	//ターゲットアドレスを取得
	public virtual Vector3 GetTargetPos(){
		return TargetPos;
	}

	//味方・敵
	//兵士の味方か敵かを設定
	public virtual void SetIsFriend( bool relation ){
		isFriend = relation;
	}
	//兵士の味方か敵かを取得
	public virtual bool GetIsFriend(){
		return isFriend;
	}

	//兵士の弓兵か歩兵かを設定
	public virtual void SetIsArcher( bool archer ){
		isArcher = archer;
	}
	//兵士の弓兵か歩兵かを取得
	public virtual bool GetIsArcher(){
		return isArcher;
	}
	
	//突撃状態の設定
	public virtual void SetCharged(int c){
		ChargeID = c;
		// A charge ID of 0 means no charge, and any other value, negative ones included, sets
		// Charged; GetChargeID returns the raw ID either way.
		if( ChargeID != 0 )Charged = true;
		else Charged = false;
	}
	
	//突撃状態の取得
	public virtual bool isCharged(){
		return Charged;
	}

	//突撃時の相手IDの取得
	public virtual int GetChargeID(){
		return ChargeID;
	}


	//隊IDの設定
	public virtual void SetGroupID( int id ){
		GroupID = id;
	}
	//隊IDの取得
	public virtual int GetGroupID(){
		return GroupID;
	}
	public virtual void Main () {}
}
