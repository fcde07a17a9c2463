/*
 * Holds faction name tables for ids 0 to 8: names in four languages plus prefix and suffix tables.
 * The constructor fixes the count, and Start allocates and fills every array. Until Start has run,
 * each getter meets a null array.
 */
using UnityEngine;

public class FactionDefs : MonoBehaviour {
	// 軍数
	private int MaxFaction;	// 軍最大数
	private string[] FactionName;	// 軍名
	private string[] E_FactionName;	// 軍名
	private string[] TC_FactionName;	// 軍名
	private string[] SC_FactionName;	// 軍名
	private string[] PreName;		// 軍前名
	private string[] AftName;		// 軍後名
	// 初期化
	public FactionDefs(){MaxFaction=9;}
	// 開始時処理
	public virtual void Start() {
		// 軍数
		FactionName = new string[MaxFaction];
		E_FactionName = new string[MaxFaction];
		TC_FactionName = new string[MaxFaction];
		SC_FactionName = new string[MaxFaction];
		PreName = new string[MaxFaction];
		AftName = new string[MaxFaction];
		// Each line fills one faction id across all six arrays. Every prefix and suffix is set to
		// an empty string.
		FactionName[0]="傭兵"; E_FactionName[0]="Mercenary"; TC_FactionName[0]="僱傭兵"; SC_FactionName[0]="雇佣兵"; PreName[0]=string.Empty; AftName[0]=string.Empty;
		FactionName[1]="ダルダニア帝国"; E_FactionName[1]="Dardanian Empire"; TC_FactionName[1]="特洛伊帝國"; SC_FactionName[1]="达达尼安帝国"; PreName[1]=string.Empty; AftName[1]=string.Empty;
		FactionName[2]="フリジア王国"; E_FactionName[2]="Kingdom of Freesian"; TC_FactionName[2]="弗西恩王國"; SC_FactionName[2]="弗里斯安王国"; PreName[2]=string.Empty; AftName[2]=string.Empty;
		FactionName[3]="エルシオン共和国"; E_FactionName[3]="Republic of Elysion"; TC_FactionName[3]="伊莉絲共和國"; SC_FactionName[3]="艾力绅共和国"; PreName[3]=string.Empty; AftName[3]=string.Empty;
		FactionName[4]="神聖クレタ皇国"; E_FactionName[4]="Holy Empire of Crete"; TC_FactionName[4]="克里特神聖帝國"; SC_FactionName[4]="克里特神圣帝国"; PreName[4]=string.Empty; AftName[4]=string.Empty;
		// Id 5 has empty TC and SC names, so these lookups return an empty string, not a name.
		FactionName[5]="プレイヤー国"; E_FactionName[5]="PC"; TC_FactionName[5]=string.Empty; SC_FactionName[5]=string.Empty; PreName[5]=string.Empty; AftName[5]=string.Empty;
		FactionName[6]="盗賊"; E_FactionName[6]="Bandits"; TC_FactionName[6]="強盜"; SC_FactionName[6]="强盗"; PreName[6]=string.Empty; AftName[6]=string.Empty;
		// Ids 0 and 7 share their Japanese, TC and SC names and differ only in the English name.
		FactionName[7]="傭兵"; E_FactionName[7]="Mercenaries"; TC_FactionName[7]="僱傭兵"; SC_FactionName[7]="雇佣兵"; PreName[7]=string.Empty; AftName[7]=string.Empty;
		FactionName[8]="脱走兵"; E_FactionName[8]="Deserters"; TC_FactionName[8]="逃兵"; SC_FactionName[8]="逃兵"; PreName[8]=string.Empty; AftName[8]=string.Empty;
	}
	/// <summary>
	/// Valid ids run from 0 to this value minus 1, so 9 gives 0 to 8.
	/// </summary>
	public virtual int GetMaxFaction() {return MaxFaction;}
	/// <summary>
	/// Each getter indexes its array directly, so an id outside 0 to 8 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public virtual string GetFactionName(int id) {return FactionName[id];}
	public virtual string GetEngFactionName(int id) {return E_FactionName[id];}
	public virtual string GetTCFactionName(int id) {return TC_FactionName[id];}
	public virtual string GetSCFactionName(int id) {return SC_FactionName[id];}
	public virtual string GetPreName(int id) {return PreName[id];}
	public virtual string GetAftName(int id) {return AftName[id];}
	
	// -------------------------処理--------------------------
	public virtual void Main() {
	}
}
