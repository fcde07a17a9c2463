/*
 * Creates one faction object per slot from a prefab and keeps them in static arrays shared with
 * other managers, then drives hourly faction events. Start picks one of three setups from the
 * i_StartMain preference: a fresh game, the s_-prefixed save slot or the i_-prefixed suspend slot.
 * SaveData and InstanceData write the same fields back under those prefixes. Update acts at most
 * once per in-game hour, using Updated to remember the hour already handled, and passes work to
 * EventManager by filling its ID slots 1 to 3 before calling StartEvent.
 */
using UnityEngine;

public class FactionManager : MonoBehaviour {
	public GameObject factionPrefab;
	private EventManager eventmanager;		// @GM参照
	private GUIManager gui;					// @GM参照
	private BaseManager basemanager;		// @GM参照
	private UnitManager unitmanager;		// @GM参照
	[System.NonSerialized]
	public static GameObject[] faction;
	[System.NonSerialized]
	public static FactionData[] factiondata;
	private PlayerManager player;			// @GM参照
	private FactionDefs factiondefs;		// @GM参照
	private int MaxFaction;	// 軍最大数
	public int[] factionturn;	// 手番
	//---更新日時
	private int Updated;

	public FactionManager(){}
	// 開始時処理
	public virtual void Start() {
 		eventmanager = (EventManager)GameObject.Find("Managers").GetComponent(typeof(EventManager));
 		gui = (GUIManager)GameObject.Find("Managers").GetComponent(typeof(GUIManager));
 		basemanager = (BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
 		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
 		// FactionDefs is taken from this component's own GameObject, while the other managers are
 		// found by name.
 		factiondefs = (FactionDefs)gameObject.GetComponent(typeof(FactionDefs));
		// Every faction array below is sized from this count, and all faction loops stop at it.
		MaxFaction=factiondefs.GetMaxFaction();
		faction = new GameObject[MaxFaction];
		factiondata = new FactionData[MaxFaction];
		factionturn = new int[MaxFaction];
		player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		// A stored value that matches neither NewGame nor Continue falls through to LoadGame.
		if((int)StartMain.NewGame==PlayerPrefs.GetInt("i_StartMain"))NewGame();
		else if((int)StartMain.Continue==PlayerPrefs.GetInt("i_StartMain"))LoadData();
		else LoadGame();
	}

	// 新規
	public virtual void NewGame() {
		for(int i=0;i<MaxFaction;i++){
			faction[i] = (GameObject)Instantiate(factionPrefab);
 			factiondata[i] = (FactionData)faction[i].GetComponent(typeof(FactionData));
			factiondata[i].SetFactionType((FactionType)i);
			// Languages 0, 2 and 3 have their own name tables; any other value falls back to
			// English.
			if(player.GetLanguage()==0) factiondata[i].SetFactionName(factiondefs.GetFactionName(i));
			else if(player.GetLanguage()==2) factiondata[i].SetFactionName(factiondefs.GetTCFactionName(i));
			else if(player.GetLanguage()==3) factiondata[i].SetFactionName(factiondefs.GetSCFactionName(i));
			else factiondata[i].SetFactionName(factiondefs.GetEngFactionName(i));
			factiondata[i].SetPreName(factiondefs.GetPreName(i));
			factiondata[i].SetAftName(factiondefs.GetAftName(i));

			// Index 6 goes to War against every other faction, and every other faction goes to War
			// against index 6; all other pairs, including each faction with itself, are Peace. For
			// i=2, j=6 the first branch writes Peace and the second overwrites it with War.
			for(int j=0;j<MaxFaction;j++){
				if(6==i && i!=j) factiondata[i].SetRelation((FactionType)j, RelationType.War);
				else factiondata[i].SetRelation((FactionType)j, RelationType.Peace);
				if(6==j && i!=j) factiondata[i].SetRelation((FactionType)j, RelationType.War);
			}
		}
	}
	// セーブデータロード
	public virtual void LoadData() {
		// Reads the s_ keys that SaveData writes; the faction name comes from FactionDefs for the
		// current language, not from the stored FactionName key.
		Updated = PlayerPrefs.GetInt("s_faction_Updated");
		for(int i=0;i<MaxFaction;i++){
			faction[i] = (GameObject)Instantiate(factionPrefab);
 			factiondata[i] = (FactionData)faction[i].GetComponent(typeof(FactionData));
			factiondata[i].SetFactionType((FactionType)PlayerPrefs.GetInt("s_factiondata"+i+"_FactionType"));
			factiondata[i].SetConquest(PlayerPrefs.GetInt("s_factiondata"+i+"_Conquest"));
			factiondata[i].SetDefend(PlayerPrefs.GetInt("s_factiondata"+i+"_Defend"));
			factiondata[i].SetIsDead(PlayerPrefs.GetInt("s_factiondata"+i+"_IsDead"));
			if(player.GetLanguage()==0) factiondata[i].SetFactionName(factiondefs.GetFactionName(i));
			else if(player.GetLanguage()==2) factiondata[i].SetFactionName(factiondefs.GetTCFactionName(i));
			else if(player.GetLanguage()==3) factiondata[i].SetFactionName(factiondefs.GetSCFactionName(i));
			else factiondata[i].SetFactionName(factiondefs.GetEngFactionName(i));
			factiondata[i].SetPreName(PlayerPrefs.GetString("s_factiondata"+i+"_PreName"));
			factiondata[i].SetAftName(PlayerPrefs.GetString("s_factiondata"+i+"_AftName"));
			for(int j=0;j<MaxFaction;j++)factiondata[i].SetRelation((FactionType)j, (RelationType)PlayerPrefs.GetInt("s_factiondata"+i+"_FactionRelation"+j));
		}
	}
	// ゲーム再開
	public virtual void LoadGame() {
		// Same as LoadData, but reads the i_ keys that InstanceData writes.
		Updated = PlayerPrefs.GetInt("i_faction_Updated");
		for(int i=0;i<MaxFaction;i++){
			faction[i] = (GameObject)Instantiate(factionPrefab);
 			factiondata[i] = (FactionData)faction[i].GetComponent(typeof(FactionData));
			factiondata[i].SetFactionType((FactionType)PlayerPrefs.GetInt("i_factiondata"+i+"_FactionType"));
			factiondata[i].SetConquest(PlayerPrefs.GetInt("i_factiondata"+i+"_Conquest"));
			factiondata[i].SetDefend(PlayerPrefs.GetInt("i_factiondata"+i+"_Defend"));
			factiondata[i].SetIsDead(PlayerPrefs.GetInt("i_factiondata"+i+"_IsDead"));
			if(player.GetLanguage()==0) factiondata[i].SetFactionName(factiondefs.GetFactionName(i));
			else if(player.GetLanguage()==2) factiondata[i].SetFactionName(factiondefs.GetTCFactionName(i));
			else if(player.GetLanguage()==3) factiondata[i].SetFactionName(factiondefs.GetSCFactionName(i));
			else factiondata[i].SetFactionName(factiondefs.GetEngFactionName(i));
			factiondata[i].SetPreName(PlayerPrefs.GetString("i_factiondata"+i+"_PreName"));
			factiondata[i].SetAftName(PlayerPrefs.GetString("i_factiondata"+i+"_AftName"));
			for(int j=0;j<MaxFaction;j++)factiondata[i].SetRelation((FactionType)j, (RelationType)PlayerPrefs.GetInt("i_factiondata"+i+"_FactionRelation"+j));
		}
	}
	// 中断データ作成
	public virtual void InstanceData() {
		PlayerPrefs.SetInt("i_faction_Updated" , Updated) ; 
		for(int i=0;i<MaxFaction;i++){
			PlayerPrefs.SetInt("i_factiondata"+i+"_FactionType" , (int)factiondata[i].GetFactionType()) ; 
			PlayerPrefs.SetInt("i_factiondata"+i+"_Conquest" , factiondata[i].GetConquest()) ; 
			PlayerPrefs.SetInt("i_factiondata"+i+"_Defend" , factiondata[i].GetDefend()) ; 
			PlayerPrefs.SetInt("i_factiondata"+i+"_IsDead" , factiondata[i].GetIsDead()) ; 
			PlayerPrefs.SetString("i_factiondata"+i+"_FactionName" , factiondata[i].GetFactionName()) ; 
			PlayerPrefs.SetString("i_factiondata"+i+"_PreName" , factiondata[i].GetPreName()) ; 
			PlayerPrefs.SetString("i_factiondata"+i+"_AftName" , factiondata[i].GetAftName()) ; 
			// Relations are stored as a full MaxFaction by MaxFaction grid, one key per ordered
			// pair.
			for(int j=0;j<MaxFaction;j++) PlayerPrefs.SetInt("i_factiondata"+i+"_FactionRelation"+j , (int)factiondata[i].GetRelation((FactionType)j)) ; 
		}
	}
	// セーブデータ作成
	public virtual void SaveData() {
		PlayerPrefs.SetInt("s_faction_Updated" , Updated) ; 
		for(int i=0;i<MaxFaction;i++){
			PlayerPrefs.SetInt("s_factiondata"+i+"_FactionType" , (int)factiondata[i].GetFactionType()) ; 
			PlayerPrefs.SetInt("s_factiondata"+i+"_Conquest" , factiondata[i].GetConquest()) ; 
			PlayerPrefs.SetInt("s_factiondata"+i+"_Defend" , factiondata[i].GetDefend()) ; 
			PlayerPrefs.SetInt("s_factiondata"+i+"_IsDead" , factiondata[i].GetIsDead()) ; 
			PlayerPrefs.SetString("s_factiondata"+i+"_FactionName" , factiondata[i].GetFactionName()) ; 
			PlayerPrefs.SetString("s_factiondata"+i+"_PreName" , factiondata[i].GetPreName()) ; 
			PlayerPrefs.SetString("s_factiondata"+i+"_AftName" , factiondata[i].GetAftName()) ; 
			for(int j=0;j<MaxFaction;j++) PlayerPrefs.SetInt("s_factiondata"+i+"_FactionRelation"+j , (int)factiondata[i].GetRelation((FactionType)j)) ; 
		}
	}

	// -------------------------更新処理--------------------------
	//----------------------------------
	//		インターフェース
	//----------------------------------
	public virtual void Update() { // 毎フレーム
		// Nothing advances while an event is showing, so the hour check waits until the event
		// ends.
		if(gui.isEvent) return;
		//----日付から処理
		if(11==player.GetHour() && player.GetHour()!=Updated) {
			//--->王召喚
			int Faction=Random.Range(0,10);		// 10の確率
			// Random.Range with ints excludes the upper bound, giving 0 to 9; the castle grant is
			// skipped only when the draw is 1 to 4 and that faction has no king, so draws 0 and 5
			// to 9 always go on.
			if(!(Faction>0 && Faction<5 && factiondata[Faction].GetKing()==0)){
				bool granted=false;
				for(int i=1;i<5;i++){
					if(factiondata[i].GetKing()==0 || 1==factiondata[i].GetIsDead()) continue;
					eventmanager.SetID(1,-1);
					eventmanager.SetID(2,-1);
					eventmanager.SetID(3,-1);
					int BaseNum=0;
					// Scans from base index 9 upward for non-city bases owned by this faction's
					// king unit, counting all of them and storing the first three in event IDs 1
					// to 3.
					for(int j=9;j<BaseManager.@base.Length;j++) if(factiondata[i].GetKing()==BaseManager.basedata[j].GetBaseOwner() && !BaseManager.basedata[j].GetIsCity()){
						BaseNum++;
						if(eventmanager.GetID(1)==-1)eventmanager.SetID(1, j);
						else if(eventmanager.GetID(2)==-1)eventmanager.SetID(2, j);
						else if(eventmanager.GetID(3)==-1)eventmanager.SetID(3, j);
					}
					Debug.Log("faction "+i+"  open "+BaseNum);
					if(BaseNum!=0){
						// The first Lord of faction i that holds no bases gets a castle: unit 0
						// gets the player event, and any other unit is written to ID 2, replacing
						// the second base found, before the NPC event starts.
						for(int j=0;j<UnitManager.unit.Length;j++) if(i==(int)UnitManager.unitdata[j].GetUnitFaction() && RankType.Lord==UnitManager.unitdata[j].GetUnitRank() && 0==UnitManager.unitdata[j].GetBaseNum()){
							if(0==j) eventmanager.StartEvent((int)EventID.PlayerGetCastle);
							else{
								eventmanager.SetID(2, j);
								eventmanager.StartEvent((int)EventID.NPCGetCastle);
							}
							granted=true;
							break;
						}
					}
					// At most one castle is handed out per hour 11.
					if(granted){
						break;
					}
				}
			}
			Updated=player.GetHour();
		}
		else if(player.GetHour()!=Updated && player.GetHour()!=0 && player.GetHour()!=11){
			// -1防衛軍確認
			for(int i=0; i<factiondata.Length; i++){
				int attacked=-1;
				for(int j=0;j<factiondata.Length;j++) if(factiondata[j].GetConquest()!=-1 && factiondata[j].GetConquest()==factiondata[i].GetDefend()) attacked=1;
				if(attacked==-1) factiondata[i].SetDefend(-1);
			}
			//--->攻撃軍にその他軍が接近するか　生存してる　戦争中である　-1攻撃軍防衛軍 ユニット行動状態より  ☆適当に王軍のみ出現させる
			int Faction=Random.Range(1,50);		// 10の確率から1~4軍を指定
			if(!(Faction<1 || Faction>4)){
				if(factiondata[Faction].GetKing()!=0 && 1!=factiondata[Faction].GetIsDead()){
					int conquestOwner;
					int attackedBase=-1;
					// Conquest values -1 and 99 are skipped; attackedBase ends as the last
					// conquest target whose owning unit belongs to the drawn faction.
					for(int i=1; i<5; i++) if(factiondata[i].GetConquest()!=-1 && factiondata[i].GetConquest()!=99){
						conquestOwner=(int)UnitManager.unitdata[BaseManager.basedata[factiondata[i].GetConquest()].GetBaseOwner()].GetUnitFaction();
						if(conquestOwner==Faction) attackedBase=factiondata[i].GetConquest();
					}
					// 攻撃拠点発生
					if(-1==factiondata[Faction].GetConquest() && -1==factiondata[Faction].GetDefend() && 0!=factiondata[Faction].GetKing() && attackedBase!=-1){
						eventmanager.SetID(1, Faction);
						eventmanager.SetID(2, attackedBase);
						eventmanager.StartEvent((int)EventID.StartDefend);
					}
					// 防衛拠点発生
					else{
						// Otherwise a base is drawn from all bases, and a city base ends the hour
						// with no event.
						int targetBase=Random.Range(0,BaseManager.@base.Length);		// 全体からランダム指定
						if(!BaseManager.basedata[targetBase].GetIsCity()){
							// The attacker must have no current target, be alive, not own the base
							// itself and be at War with the owner's faction; its king must not be
							// in Recover and must have at least half its maximum army by integer
							// division, so a maximum of 15 needs 7.
							int owner=BaseManager.basedata[targetBase].GetBaseOwner();
							int ownerFaction=(int)UnitManager.unitdata[owner].GetUnitFaction();
							// 不利状態で防衛にならないよう王軍は戦力値２分の１以上で防衛発生
							if(-1==factiondata[Faction].GetConquest() &&
								-1==factiondata[Faction].GetDefend() &&
								1!=factiondata[Faction].GetIsDead() &&
								Faction!=ownerFaction &&
								factiondata[Faction].GetRelation((FactionType)ownerFaction)==RelationType.War &&
								UnitManager.unitdata[factiondata[Faction].GetKing()].GetAlgo()!=AlgoType.Recover &&
								UnitManager.unitdata[factiondata[Faction].GetKing()].GetArmy()>=UnitManager.unitdata[factiondata[Faction].GetKing()].GetMaxArmy()/2
							){
								// IDs are the attacking faction, the target base and the defending
								// faction, in that order.
								eventmanager.SetID(1, Faction);
								eventmanager.SetID(2, targetBase);
								eventmanager.SetID(3, ownerFaction);
								eventmanager.StartEvent((int)EventID.StartConquest);
							}
						}
					}
				}
			}
			// Updated is set even when no event starts, so the draw happens only once per hour.
			Updated=player.GetHour();
		}
		else if(player.GetHour()==0) Updated=0;
	}
	//-------------------------処理--------------------------
	public virtual void Main() {
	}
}
