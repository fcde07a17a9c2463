/*
 * Start fills parallel arrays with one slot per unit id. Id 0 is the player; ids 1-20 come in four
 * blocks of five, each a king followed by four lords of rising strength. The getters read one slot
 * by id.
 */
using UnityEngine;

//ユニットデータを一括管理するスクリプト
public class UnitDefs : MonoBehaviour {
	
	int MaxUnit=21;		// ユニット最大数（0:プレイヤー、各国5人：国王＋領主4人）
	
	string[]		UnitName;		// ユニット名
	FactionType[]	UnitFaction;	// 所属軍
	int[]			UnitRank;		// 階級
	int[]			Army;			// 兵数
	int[]			IsAlive;		// 生存（1:生存）
	int[]			HP;
	int[]			Atk;
	int[]			Def;
	
	// 開始時処理
	public virtual void Start () {
		UnitName    = new string[MaxUnit];
		UnitFaction = new FactionType[MaxUnit];
		UnitRank    = new int[MaxUnit];
		Army        = new int[MaxUnit];
		IsAlive     = new int[MaxUnit];
		HP          = new int[MaxUnit];
		Atk         = new int[MaxUnit];
		Def         = new int[MaxUnit];
		
		//プレイヤー（流れ者）
		UnitName[0]    = "Alto";
		UnitFaction[0] = FactionType.Mercenary;
		UnitRank[0]    = (int)RankType.Mercenary;
		Army[0]        = 2;
		IsAlive[0]     = 1;
		HP[0]  = 100;
		Atk[0] = 100;
		Def[0] = 100;
		
		//各国：国王１人と領主４人
		string[] names = {
			"Dardanos", "Ilos", "Assarakos", "Kapys", "Anchises",
			"Freya", "Sigrun", "Hilda", "Brynja", "Solveig",
			"Elyon", "Marcus", "Lucius", "Gaius", "Tiberius",
			"Ariadne", "Minos", "Deukalion", "Idomeneus", "Phaistos" };
		for(int i = 1; i < MaxUnit; i++){
			// Unit 8 gives n = 2 and faction (7 / 5) + 1 = 2, so it is a Lord with army 100 + 40 =
			// 140 and 110 for HP, Atk and Def; unit 6 opens the same block as its King.
			int n = (i - 1) % 5;
			UnitName[i]    = names[i - 1];
			UnitFaction[i] = (FactionType)((i - 1) / 5 + 1);
			IsAlive[i]     = 1;
			if(n == 0){
				UnitRank[i] = (int)RankType.King;
				Army[i]     = 300;
				HP[i]  = 150;
				Atk[i] = 150;
				Def[i] = 150;
			}else{
				UnitRank[i] = (int)RankType.Lord;
				Army[i]     = 100 + n * 20;
				HP[i]  = 90 + n * 10;
				Atk[i] = 90 + n * 10;
				Def[i] = 90 + n * 10;
			}
		}
	}
	
	public virtual int GetMaxUnit() {return MaxUnit;}
	/// <summary>
	/// The getters do no range check: an id outside 0-20 throws IndexOutOfRangeException, and any
	/// call before Start finds the arrays null.
	/// </summary>
	public virtual string GetUnitName(int id) {return UnitName[id];}
	public virtual FactionType GetUnitFaction(int id) {return UnitFaction[id];}
	public virtual int GetUnitRank(int id) {return UnitRank[id];}
	public virtual int GetArmy(int id) {return Army[id];}
	public virtual int GetIsAlive(int id) {return IsAlive[id];}
	public virtual int GetHP(int id) {return HP[id];}
	public virtual int GetAtk(int id) {return Atk[id];}
	public virtual int GetDef(int id) {return Def[id];}
}
