/*
 * Keeps a fixed array of 50 integer flags and copies it to and from PlayerPrefs under s_ and i_
 * prefixed keys, choosing the load path in Start from i_StartMain.
 */
using UnityEngine;

public class FlagManager : MonoBehaviour {
	int MaxFlag;	// Flag最大数
	public int nowgame;
	public int[] Flag;			// Flag変数
	
	public FlagManager(){MaxFlag=50;}
	
	// 開始時処理
	public virtual void Start(){
		// 初期化処理
		Flag = new int[MaxFlag];
		if((int)StartMain.NewGame==PlayerPrefs.GetInt("i_StartMain"))NewGame();
		else if((int)StartMain.Continue==PlayerPrefs.GetInt("i_StartMain"))LoadData();
		else LoadGame();
		// nowgame is recorded after loading so that SetFlag knows which mode is active.
		nowgame=PlayerPrefs.GetInt("i_StartMain");
	}
	
	// 設定
	public virtual void SetFlag(int id , int num) {
		// The i_ key is always written first; in inGame mode the whole array is then reloaded from
		// i_ keys, so Flag[id] ends equal to num either way.
		PlayerPrefs.SetInt("i_flag" + id , num) ; 
		if((int)StartMain.inGame==nowgame)LoadGame();
		else Flag[id] = num;
	}
	// 取得
	public virtual int GetFlag(int id) {return Flag[id];}
	
	// 新規
	public virtual void NewGame() {
	}
	// セーブデータロード
	public virtual void LoadData() {
		Flag=new int[MaxFlag];
		for(int i=0;i<MaxFlag;i++)Flag[i]=PlayerPrefs.GetInt("s_flag" + i);
	}
	// ゲーム再開
	public virtual void LoadGame() {
		Flag=new int[MaxFlag];
		for(int i=0;i<MaxFlag;i++)Flag[i]=PlayerPrefs.GetInt("i_flag" + i);
	}
	// 中断データ作成
	public virtual void InstanceData() {
		for(int i=0;i<MaxFlag;i++)PlayerPrefs.SetInt("i_flag" + i , Flag[i]) ; 
	}
	// セーブデータ作成
	public virtual void SaveData() {
		for(int i=0;i<MaxFlag;i++)PlayerPrefs.SetInt("s_flag" + i , Flag[i]) ; 
	}
	
	// -------------------------処理--------------------------
	public virtual void Main() {
	}
}
