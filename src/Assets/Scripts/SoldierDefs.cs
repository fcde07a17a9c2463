/*
 * Builds a fixed table of ten soldier types in Start, with name, HP, Atk, Def and Score held in
 * parallel arrays indexed by type ID, and returns values through one getter per field. Each odd ID
 * from 3 to 9 repeats the stats of the entry before it, except that its Def is half its HP. The
 * getters index the arrays directly, so any ID outside 0 to 9 throws, and a call made before Start
 * runs finds the arrays still null.
 */
using UnityEngine;

//武将データを一括管理するスクリプト
public class SoldierDefs : MonoBehaviour {
	
	/// <summary>
	/// This sets the length of every array, so adding a type means raising it; otherwise assigning
	/// index 10 throws.
	/// </summary>
	int		SoldierTypeNum=10;

	string[] SoldierName;
	int[]	 HP;
	int[]	 Atk;
	int[]	 Def;
	int[]	 Score;

	// Use this for initialization
	public virtual void Start () {
		SoldierName = new string[SoldierTypeNum];
		HP     = new int[SoldierTypeNum];
		Atk    = new int[SoldierTypeNum];
		Def    = new int[SoldierTypeNum];
		Score  = new int[SoldierTypeNum];
		
		//盗賊
		SoldierName[0] = "盗賊";
		HP[0]     = 50;
		Atk[0]    = 50;
		Def[0]    = 50;
		Score[0]  = 10;
		
		//脱走兵
		SoldierName[1] = "脱走兵";
		HP[1]     = 90;
		Atk[1]    = 90;
		Def[1]    = 90;
		Score[1]  = 100;
		
		//傭兵
		SoldierName[2] = "傭兵";
		HP[2]     = 60;
		Atk[2]    = 60;
		Def[2]    = 60;
		Score[2]  = 50;
		
		//弓兵
		SoldierName[3] = "弓兵";
		HP[3]     = 60;
		Atk[3]    = 60;
		Def[3]    = 30;
		Score[3]  = 50;
		
		//軽装歩兵
		SoldierName[4] = "軽装歩兵";
		HP[4]     = 100;
		Atk[4]    = 100;
		Def[4]    = 100;
		Score[4]  = 150;
		
		//軽装弓兵
		SoldierName[5] = "軽装弓兵";
		HP[5]     = 100;
		Atk[5]    = 100;
		Def[5]    = 50;
		Score[5]  = 150;
		
		//重装歩兵
		SoldierName[6] = "重装歩兵";
		HP[6]     = 120;
		Atk[6]    = 120;
		Def[6]    = 120;
		Score[6]  = 200;
		
		//重装弓兵
		SoldierName[7] = "重装弓兵";
		HP[7]     = 120;
		Atk[7]    = 120;
		Def[7]    = 60;
		Score[7]  = 200;
		
		//近衛歩兵
		SoldierName[8] = "近衛歩兵";
		HP[8]     = 140;
		Atk[8]    = 140;
		Def[8]    = 140;
		Score[8]  = 300;
		
		//近衛弓兵
		SoldierName[9] = "近衛弓兵";
		HP[9]     = 140;
		Atk[9]    = 140;
		Def[9]    = 70;
		Score[9]  = 300;
	}
	//兵士名の取得
	public virtual string GetSoldierName( int id ){
		// Nothing checks the range here; the caller must pass a type ID from 0 to 9.
		return SoldierName[id];
	}
	//兵士のHPの取得
	public virtual int GetHP( int id ){
		return HP[id];
	}
	//兵士のAtkの取得
	public virtual int GetAtk( int id ){
		return Atk[id];
	}
	//兵士のDefの取得
	public virtual int GetDef( int id ){
		return Def[id];
	}
	//兵士のScoreの取得
	public virtual int GetScore( int id ){
		return Score[id];
	}
	
	public virtual void Main () {}
}
