/*
 * Builds and maintains the map's fixed bases (castles and cities) and a pool of small camps, and
 * saves and restores both through PlayerPrefs. Start picks the terrain, then builds the bases from
 * tagged spawn points (NewGame) or from one of two saved key sets. The "s_" keys are written by
 * SaveData and read by LoadData; the "i_" keys are written by InstanceData and read by LoadGame.
 * The object arrays and their component arrays are static, so other scripts reach them through the
 * class. Every frame Update culls and refills the camps through ControllIB and recomputes each
 * base's defending troops from the units. On each change of game hour it also grows or caps each
 * base's garrison.
 */
using UnityEngine;

[System.Serializable]
public class BaseManager : MonoBehaviour {

	private UnitManager unitmanager;
	private FactionManager factionmanager;
	private PlayerManager player;
	/// <summary>
	/// CastlePrefab is used for ModelType 0 and CityPrefab for any other type. IBPrefab is used for
	/// camps. Each prefab must carry the data component and have a TextMesh and a Billboard among
	/// its children, because the code casts and calls all three without null checks.
	/// </summary>
	public GameObject CastlePrefab;
	public GameObject CityPrefab;
	public GameObject IBPrefab;
	[System.NonSerialized]
	static public GameObject[] @base;
	/// <summary>
	/// Number of bases. It comes from the spawn point count on a new game, or from the saved count
	/// on load.
	/// </summary>
	private int MaxBase;
	[System.NonSerialized]
	static public BaseData[] basedata;
	/// <summary>
	/// Size of the camp pool. It is 30 for a new game and is replaced by the saved value on load.
	/// ControllIB decides a camp's type from its slot index.
	/// </summary>
	private int MaxIB = 30;
	[System.NonSerialized]
	static public GameObject[] IB;
	[System.NonSerialized]
	static public InstantBaseData[] IBdata;
	/// <summary>
	/// Last game hour that garrison growth handled. It starts at 0, so the first Update whose hour
	/// is not 0 runs a growth step.
	/// </summary>
	private int hourupdate;
	public virtual void Start(){
		// A "field" value of 0 loads the high terrain, and any other value loads the low one.
		if(PlayerPrefs.GetInt("field")==0){
			Instantiate(Resources.Load("Terrain_High"));
		}
		else{
			Instantiate(Resources.Load("Terrain_Low"));
		}
		// The player is looked up before the bases are built because NewGame reads its language.
		player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		// The saved start mode is compared with StartMain values. Any value other than NewGame or
		// Continue falls through to LoadGame.
		if((int)StartMain.NewGame==PlayerPrefs.GetInt("i_StartMain")){
			NewGame();
		}
		else if((int)StartMain.Continue==PlayerPrefs.GetInt("i_StartMain")){
			LoadData();
		}
		else{
			LoadGame();
		}
		GameObject[] spawnpoint;
		spawnpoint = GameObject.FindGameObjectsWithTag ("BaseSpawn");
		unitmanager=(UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		factionmanager=(FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
		// Removes the first MaxBase spawn markers. On the load paths this assumes the scene holds
		// at least MaxBase tagged markers, since MaxBase then comes from the save and not from the
		// scene.
		for(var i=0;i<MaxBase;++i){
			Destroy(spawnpoint[i]);
		}
	}
	public virtual void NewGame () {
		GameObject[] spawnpoint;
		spawnpoint = GameObject.FindGameObjectsWithTag ("BaseSpawn");
		// The base count equals the number of tagged spawn points. Their search order does not
		// matter because each base's slot comes from its id.
		MaxBase = spawnpoint.Length;
		BasePosition[] baseposition = new BasePosition[MaxBase];
		
		@base = new GameObject[MaxBase];
		basedata = new BaseData[MaxBase];
		
		IB = new GameObject[MaxIB];
		IBdata = new InstantBaseData[MaxIB];
		
		for(var i=0;i<MaxBase;++i){
			baseposition[i]=(BasePosition)spawnpoint[i].GetComponent(typeof(BasePosition));
			// The BasePosition id picks the array slot, so ids must be distinct and in
			// 0..MaxBase-1. Otherwise a slot is overwritten or left null, or the index throws.
			var baseid = baseposition[i].id;
			if(baseposition[i].ModelType == 0){
				@base[baseid] = (GameObject)Instantiate(CastlePrefab, spawnpoint[i].transform.position, spawnpoint[i].transform.rotation);
				
			}
			else{
				@base[baseid] = (GameObject)Instantiate(CityPrefab, spawnpoint[i].transform.position, spawnpoint[i].transform.rotation);

			}
			basedata[baseid] = (BaseData)@base[baseid].GetComponent(typeof(BaseData));
			basedata[baseid].SetBaseBillBoard((TextMesh)@base[baseid].GetComponentInChildren(typeof(TextMesh)));
			
			basedata[baseid].SetBaseID(baseid);
			basedata[baseid].SetBaseOwner(baseposition[i].OwnerID);
			// Language codes 0, 2 and 3 choose the matching localized name field. Any other code,
			// including 1, uses E_BaseName.
			if(player.GetLanguage()==0){
				basedata[baseid].SetBaseName(baseposition[i].BaseName);
			}
			else if(player.GetLanguage()==2){
				basedata[baseid].SetBaseName(baseposition[i].TC_BaseName);
			}
			else if(player.GetLanguage()==3){
				basedata[baseid].SetBaseName(baseposition[i].SC_BaseName);
			}
			else{
				basedata[baseid].SetBaseName(baseposition[i].E_BaseName);
			}
			// Every new base starts at 200 troops with a stored maximum of 1000. Update's hourly
			// cap can later pull the army down; for example, a castle taxed at 50 caps at 200.
			basedata[baseid].SetMaxArmy(1000);
			basedata[baseid].SetArmy(200);
			basedata[baseid].SetModelType(baseposition[i].ModelType);
			// Only ModelType 1 sets the city flag. Other nonzero types get the city prefab but not
			// the flag.
			if(1==baseposition[i].ModelType){
				basedata[baseid].SetIsCity(true);
			}
			((Billboard)@base[baseid].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
			Destroy(spawnpoint[i]);
		}
		// Only slot 0 gets a camp at the start: a bandit camp of 5 troops at a fixed spot. The
		// other slots stay null until ControllIB fills them on the first Update.
		IB[0] = (GameObject)Instantiate(IBPrefab, new Vector3(3.5f,5,-0.3f), Quaternion.identity);
		IBdata[0] = (InstantBaseData)IB[0].GetComponent(typeof(InstantBaseData));
		IBdata[0].SetBaseBillBoard((TextMesh)IB[0].GetComponentInChildren(typeof(TextMesh)));
		IBdata[0].SetBaseID(0);
		IBdata[0].SetIBType((int)IBType.Bandit);
		if(player.GetLanguage()==0){
			IBdata[0].SetBaseName("盗賊のねぐら");
		}
		else if(player.GetLanguage()==2){
			IBdata[0].SetBaseName("強盜巢穴");
		}
		else if(player.GetLanguage()==3){
			IBdata[0].SetBaseName("强盗的基地");
		}
		else{
			IBdata[0].SetBaseName("Bandits' Den");
		}
		IBdata[0].SetArmy(5);
		((Billboard)IB[0].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
	}
	/// <summary>
	/// Runs in two passes over the camp pool. The first pass removes weak, low or misplaced camps.
	/// The second pass spawns a new camp in every empty slot, with its type set by the slot index
	/// and its size set by the player's fame.
	/// </summary>
	public virtual void ControllIB(){
		var i = 0;
		{
			int j;
			while(i<MaxIB){
				if(null!=IB[i]){
					// A camp is removed if it has fewer than 5 troops, sits below a height of 1.8,
					// or lies within 1 unit of any base. Spawned camps hold at least 5 troops, so
					// the first rule never removes a fresh one.
					if(5>IBdata[i].GetArmy()){
						// Unity's Destroy takes effect at the end of the frame. The slot therefore
						// still tests non-null in the refill pass below, and it is refilled one
						// frame later.
						Destroy(IB[i]);
					}
					else if(!(1.8f<=IB[i].transform.position.y)){
						Destroy(IB[i]);
					}
					// Iterates over basedata.Length but indexes @base; both arrays were created
					// with MaxBase entries.
					for(j=0;j<basedata.Length;++j){
						if(!(1<=Vector3.Distance(IB[i].transform.position,@base[j].transform.position))){
							Destroy(IB[i]);
						}
					}
				}
				++i;
			}
		}
		{
			i=0;
			float x;
			float z;
			while(i<MaxIB){
				if(null==IB[i]){
					// The int overload of Random.Range excludes its maximum, so x and z are whole
					// numbers from 1 to 29. Each camp is placed at a height of 5.
					x = Random.Range(1,30);
					z = Random.Range(1,30);
					IB[i] = (GameObject)Instantiate(IBPrefab, new Vector3(x,5,z), Quaternion.identity);
					IBdata[i] = (InstantBaseData)IB[i].GetComponent(typeof(InstantBaseData));
					IBdata[i].SetBaseBillBoard((TextMesh)IB[i].GetComponentInChildren(typeof(TextMesh)));
					IBdata[i].SetBaseID(i);
					// With 30 slots, slots 0–9 are bandits, 10–20 are Runaway and 21–29 are
					// mercenaries.
					if(10>i){
						IBdata[i].SetIBType((int)IBType.Bandit);
						if(player.GetLanguage()==0){
							IBdata[i].SetBaseName("盗賊のねぐら");
						}
						else if(player.GetLanguage()==2){
							IBdata[i].SetBaseName("強盜巢穴");
						}
						else if(player.GetLanguage()==3){
							IBdata[i].SetBaseName("强盗的基地");
						}
						else{
							IBdata[i].SetBaseName("Bandits' Den");
						}
						// The thresholds are strict and the upper bound is exclusive. For example,
						// a fame of 95 gives 25..29 troops, and a fame of exactly 10 falls to the
						// last branch, which gives 5..9.
						if(player.GetFame()>100){
							IBdata[i].SetArmy(Random.Range(30,40));
						}
						else if(player.GetFame()>90){
							IBdata[i].SetArmy(Random.Range(25,30));
						}
						else if(player.GetFame()>60){
							IBdata[i].SetArmy(Random.Range(20,25));
						}
						else if(player.GetFame()>30){
							IBdata[i].SetArmy(Random.Range(15,20));
						}
						else if(player.GetFame()>10){
							IBdata[i].SetArmy(Random.Range(10,15));
						}
						else{
							IBdata[i].SetArmy(Random.Range(5,10));
						}
					}
					else if(20<i){
						IBdata[i].SetIBType((int)IBType.Mercenary);
						if(player.GetLanguage()==0){
							IBdata[i].SetBaseName("傭兵の野営地");
						}
						else if(player.GetLanguage()==2){
							IBdata[i].SetBaseName("僱傭兵基地");
						}
						else if(player.GetLanguage()==3){
							IBdata[i].SetBaseName("雇佣兵的野营地");
						}
						else{
							IBdata[i].SetBaseName("Mercenaries' Hideout");
						}
						// Mercenaries need more fame for the same size. A fame of 120 gives 15..19
						// here, against 30..39 for a bandit camp.
						if(player.GetFame()>250){
							IBdata[i].SetArmy(Random.Range(30,40));
						}
						else if(player.GetFame()>200){
							IBdata[i].SetArmy(Random.Range(25,30));
						}
						else if(player.GetFame()>150){
							IBdata[i].SetArmy(Random.Range(20,25));
						}
						else if(player.GetFame()>100){
							IBdata[i].SetArmy(Random.Range(15,20));
						}
						else if(player.GetFame()>50){
							IBdata[i].SetArmy(Random.Range(10,15));
						}
						else{
							IBdata[i].SetArmy(Random.Range(5,10));
						}
					}
					else{
						IBdata[i].SetIBType((int)IBType.Runaway);
						if(player.GetLanguage()==0){
							IBdata[i].SetBaseName("脱走兵の拠点");
						}
						else if(player.GetLanguage()==2){
							IBdata[i].SetBaseName("逃兵據點");
						}
						else if(player.GetLanguage()==3){
							IBdata[i].SetBaseName("逃兵的基地");
						}
						else{
							IBdata[i].SetBaseName("Deserters' Base");
						}
						// Runaway camps have the highest thresholds, so a fame of 120 gives only
						// 10..14 troops.
						if(player.GetFame()>500){
							IBdata[i].SetArmy(Random.Range(30,40));
						}
						else if(player.GetFame()>400){
							IBdata[i].SetArmy(Random.Range(25,30));
						}
						else if(player.GetFame()>300){
							IBdata[i].SetArmy(Random.Range(20,25));
						}
						else if(player.GetFame()>200){
							IBdata[i].SetArmy(Random.Range(15,20));
						}
						else if(player.GetFame()>100){
							IBdata[i].SetArmy(Random.Range(10,15));
						}
						else{
							IBdata[i].SetArmy(Random.Range(5,10));
						}
					}
					((Billboard)IB[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
				}
				++i;
			}
		}
	}
	/// <summary>
	/// Reads the "s_" keys written by SaveData. The counts are read first so that all four arrays
	/// can be sized before any object is created.
	/// </summary>
	public virtual void LoadData () {
		MaxBase = PlayerPrefs.GetInt("s_basedata_MaxBase");
		MaxIB = PlayerPrefs.GetInt("s_IBdata_MaxIB");
		@base = new GameObject[MaxBase];
		basedata = new BaseData[MaxBase];
		IB = new GameObject[MaxIB];
		IBdata = new InstantBaseData[MaxIB];
		Vector3 BasePos;
		Quaternion BaseRot;
		for(var i=0;i<MaxBase;++i){
			// Position and rotation are rebuilt from the separately stored components, and the
			// quaternion is used exactly as saved.
			BasePos = new Vector3(PlayerPrefs.GetFloat("s_basedata" + i + "_BasePosX"),PlayerPrefs.GetFloat("s_basedata" + i + "_BasePosY"),PlayerPrefs.GetFloat("s_basedata" + i + "_BasePosZ"));
			BaseRot = new Quaternion(PlayerPrefs.GetFloat("s_basedata" + i + "_BaseRotX"),PlayerPrefs.GetFloat("s_basedata" + i + "_BaseRotY"),PlayerPrefs.GetFloat("s_basedata" + i + "_BaseRotZ"),PlayerPrefs.GetFloat("s_basedata" + i + "_BaseRotW"));
			if(PlayerPrefs.GetInt("s_basedata" + i + "_ModelType")==0){
				@base[i] = (GameObject)Instantiate(CastlePrefab, BasePos , BaseRot);
			}
			else{
				@base[i] = (GameObject)Instantiate(CityPrefab, BasePos , BaseRot);
			}
			basedata[i] = (BaseData)@base[i].GetComponent(typeof(BaseData));
			basedata[i].SetBaseBillBoard((TextMesh)@base[i].GetComponentInChildren(typeof(TextMesh)));
			// The object goes into slot i, and its BaseID is restored from its own key. The slot
			// and the id agree only if the save was written from a layout where they matched.
			basedata[i].SetBaseID(PlayerPrefs.GetInt("s_basedata" + i + "_BaseID"));
			basedata[i].SetBaseOwner(PlayerPrefs.GetInt("s_basedata" + i + "_BaseOwner"));
			basedata[i].SetBaseName(PlayerPrefs.GetString("s_basedata" + i + "_BaseName"));
			basedata[i].SetMaxArmy(PlayerPrefs.GetInt("s_basedata" + i + "_MaxArmy"));
			basedata[i].SetArmy(PlayerPrefs.GetInt("s_basedata" + i + "_Army"));
			basedata[i].SetModelType(PlayerPrefs.GetInt("s_basedata" + i + "_ModelType"));
			basedata[i].SetTax(PlayerPrefs.GetInt("s_basedata" + i + "_Tax"));
			// The city flag is not saved; it is derived again from ModelType.
			if(1==basedata[i].GetModelType()){
				basedata[i].SetIsCity(true);
			}
			((Billboard)@base[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
		}
		// Slots skipped here stay null, and ControllIB refills them on the next Update.
		for(var i=0;i<MaxIB;++i){
			if(0==PlayerPrefs.GetInt("s_IBdata" + i + "_Army")) continue;	// 空き（兵0）で保存された枠
			BasePos = new Vector3(PlayerPrefs.GetFloat("s_IBdata" + i + "_BasePosX"),PlayerPrefs.GetFloat("s_IBdata" + i + "_BasePosY"),PlayerPrefs.GetFloat("s_IBdata" + i + "_BasePosZ"));
			BaseRot = new Quaternion(PlayerPrefs.GetFloat("s_IBdata" + i + "_BaseRotX"),PlayerPrefs.GetFloat("s_IBdata" + i + "_BaseRotY"),PlayerPrefs.GetFloat("s_IBdata" + i + "_BaseRotZ"),PlayerPrefs.GetFloat("s_IBdata" + i + "_BaseRotW"));
			IB[i] = (GameObject)Instantiate(IBPrefab, BasePos , BaseRot);
			IBdata[i] = (InstantBaseData)IB[i].GetComponent(typeof(InstantBaseData));
			IBdata[i].SetBaseBillBoard((TextMesh)IB[i].GetComponentInChildren(typeof(TextMesh)));
			IBdata[i].SetBaseID(PlayerPrefs.GetInt("s_IBdata" + i + "_BaseID"));
			IBdata[i].SetBaseName(PlayerPrefs.GetString("s_IBdata" + i + "_BaseName"));
			IBdata[i].SetArmy(PlayerPrefs.GetInt("s_IBdata" + i + "_Army"));
			IBdata[i].SetIBType(PlayerPrefs.GetInt("s_IBdata" + i + "_IBType"));
			((Billboard)IB[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
		}
		
	}
	/// <summary>
	/// Same steps as LoadData, but with the "i_" keys written by InstanceData.
	/// </summary>
	public virtual void LoadGame () {
		MaxBase = PlayerPrefs.GetInt("i_basedata_MaxBase");
		MaxIB = PlayerPrefs.GetInt("i_IBdata_MaxIB");
		@base = new GameObject[MaxBase];
		basedata = new BaseData[MaxBase];
		IB = new GameObject[MaxIB];
		IBdata = new InstantBaseData[MaxIB];
		Vector3 BasePos;
		Quaternion BaseRot;
		for(var i=0;i<MaxBase;++i){
			BasePos = new Vector3(PlayerPrefs.GetFloat("i_basedata" + i + "_BasePosX"),PlayerPrefs.GetFloat("i_basedata" + i + "_BasePosY"),PlayerPrefs.GetFloat("i_basedata" + i + "_BasePosZ"));
			BaseRot = new Quaternion(PlayerPrefs.GetFloat("i_basedata" + i + "_BaseRotX"),PlayerPrefs.GetFloat("i_basedata" + i + "_BaseRotY"),PlayerPrefs.GetFloat("i_basedata" + i + "_BaseRotZ"),PlayerPrefs.GetFloat("i_basedata" + i + "_BaseRotW"));
			if(PlayerPrefs.GetInt("i_basedata" + i + "_ModelType")==0){
				@base[i] = (GameObject)Instantiate(CastlePrefab, BasePos , BaseRot);
			}
			else{
				@base[i] = (GameObject)Instantiate(CityPrefab, BasePos , BaseRot);
			}
			basedata[i] = (BaseData)@base[i].GetComponent(typeof(BaseData));
			basedata[i].SetBaseBillBoard((TextMesh)@base[i].GetComponentInChildren(typeof(TextMesh)));
			basedata[i].SetBaseID(PlayerPrefs.GetInt("i_basedata" + i + "_BaseID"));
			basedata[i].SetBaseOwner(PlayerPrefs.GetInt("i_basedata" + i + "_BaseOwner"));
			basedata[i].SetBaseName(PlayerPrefs.GetString("i_basedata" + i + "_BaseName"));
			basedata[i].SetMaxArmy(PlayerPrefs.GetInt("i_basedata" + i + "_MaxArmy"));
			basedata[i].SetArmy(PlayerPrefs.GetInt("i_basedata" + i + "_Army"));
			basedata[i].SetModelType(PlayerPrefs.GetInt("i_basedata" + i + "_ModelType"));
			basedata[i].SetTax(PlayerPrefs.GetInt("i_basedata" + i + "_Tax"));
			if(1==basedata[i].GetModelType()){
				basedata[i].SetIsCity(true);
			}
			((Billboard)@base[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
		}
		for(var i=0;i<MaxIB;++i){
			if(0==PlayerPrefs.GetInt("i_IBdata" + i + "_Army")) continue;	// 空き（兵0）で保存された枠
			BasePos = new Vector3(PlayerPrefs.GetFloat("i_IBdata" + i + "_BasePosX"),PlayerPrefs.GetFloat("i_IBdata" + i + "_BasePosY"),PlayerPrefs.GetFloat("i_IBdata" + i + "_BasePosZ"));
			BaseRot = new Quaternion(PlayerPrefs.GetFloat("i_IBdata" + i + "_BaseRotX"),PlayerPrefs.GetFloat("i_IBdata" + i + "_BaseRotY"),PlayerPrefs.GetFloat("i_IBdata" + i + "_BaseRotZ"),PlayerPrefs.GetFloat("i_IBdata" + i + "_BaseRotW"));
			IB[i] = (GameObject)Instantiate(IBPrefab, BasePos , BaseRot);
			IBdata[i] = (InstantBaseData)IB[i].GetComponent(typeof(InstantBaseData));
			IBdata[i].SetBaseBillBoard((TextMesh)IB[i].GetComponentInChildren(typeof(TextMesh)));
			IBdata[i].SetBaseID(PlayerPrefs.GetInt("i_IBdata" + i + "_BaseID"));
			IBdata[i].SetBaseName(PlayerPrefs.GetString("i_IBdata" + i + "_BaseName"));
			IBdata[i].SetArmy(PlayerPrefs.GetInt("i_IBdata" + i + "_Army"));
			IBdata[i].SetIBType(PlayerPrefs.GetInt("i_IBdata" + i + "_IBType"));
			((Billboard)IB[i].GetComponentInChildren(typeof(Billboard))).SetCamera(Camera.main);
		}
	}
	/// <summary>
	/// Writes every base, and every occupied camp slot, under the "i_" keys that LoadGame reads.
	/// The key layout must stay in step with LoadGame.
	/// </summary>
	public virtual void InstanceData () {
		PlayerPrefs.SetInt("i_basedata_MaxBase",MaxBase);
		for(var i=0;i<MaxBase;++i){
			PlayerPrefs.SetFloat("i_basedata" + i + "_BasePosX",@base[i].transform.position.x);
			PlayerPrefs.SetFloat("i_basedata" + i + "_BasePosY",@base[i].transform.position.y);
			PlayerPrefs.SetFloat("i_basedata" + i + "_BasePosZ",@base[i].transform.position.z);
			PlayerPrefs.SetFloat("i_basedata" + i + "_BaseRotX",@base[i].transform.rotation.x);
			PlayerPrefs.SetFloat("i_basedata" + i + "_BaseRotY",@base[i].transform.rotation.y);
			PlayerPrefs.SetFloat("i_basedata" + i + "_BaseRotZ",@base[i].transform.rotation.z);
			PlayerPrefs.SetFloat("i_basedata" + i + "_BaseRotW",@base[i].transform.rotation.w);
			PlayerPrefs.SetInt("i_basedata" + i + "_BaseID",basedata[i].GetBaseID());
			PlayerPrefs.SetInt("i_basedata" + i + "_BaseOwner",basedata[i].GetBaseOwner());
			PlayerPrefs.SetString("i_basedata" + i + "_BaseName",basedata[i].GetBaseName());
			PlayerPrefs.SetInt("i_basedata" + i + "_MaxArmy",basedata[i].GetMaxArmy());
			PlayerPrefs.SetInt("i_basedata" + i + "_Army",basedata[i].GetArmy());
			PlayerPrefs.SetInt("i_basedata" + i + "_ModelType",basedata[i].GetModelType());
			PlayerPrefs.SetInt("i_basedata" + i + "_Tax",basedata[i].GetTax());
			
		}
		PlayerPrefs.SetInt("i_IBdata_MaxIB",MaxIB);
		for(var i=0;i<MaxIB;++i){
			// For an empty slot only Army is set to 0; older position and name keys for that slot
			// remain. The loader ignores them because it checks Army first.
			if(null!=IB[i]){
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BasePosX",IB[i].transform.position.x);
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BasePosY",IB[i].transform.position.y);
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BasePosZ",IB[i].transform.position.z);
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BaseRotX",IB[i].transform.rotation.x);
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BaseRotY",IB[i].transform.rotation.y);
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BaseRotZ",IB[i].transform.rotation.z);
				PlayerPrefs.SetFloat("i_IBdata" + i + "_BaseRotW",IB[i].transform.rotation.w);
				PlayerPrefs.SetInt("i_IBdata" + i + "_BaseID",IBdata[i].GetBaseID());
				PlayerPrefs.SetString("i_IBdata" + i + "_BaseName",IBdata[i].GetBaseName());
				PlayerPrefs.SetInt("i_IBdata" + i + "_Army",IBdata[i].GetArmy());
				PlayerPrefs.SetInt("i_IBdata" + i + "_IBType",IBdata[i].GetIBType());
			}
			else PlayerPrefs.SetInt("i_IBdata" + i + "_Army",0);
		}
		
	}
	/// <summary>
	/// Mirror of InstanceData using the "s_" keys read by LoadData. The two methods must keep the
	/// same field list.
	/// </summary>
	public virtual void SaveData () {
		PlayerPrefs.SetInt("s_basedata_MaxBase",MaxBase);
		for(var i=0;i<MaxBase;++i){
			PlayerPrefs.SetFloat("s_basedata" + i + "_BasePosX",@base[i].transform.position.x);
			PlayerPrefs.SetFloat("s_basedata" + i + "_BasePosY",@base[i].transform.position.y);
			PlayerPrefs.SetFloat("s_basedata" + i + "_BasePosZ",@base[i].transform.position.z);
			PlayerPrefs.SetFloat("s_basedata" + i + "_BaseRotX",@base[i].transform.rotation.x);
			PlayerPrefs.SetFloat("s_basedata" + i + "_BaseRotY",@base[i].transform.rotation.y);
			PlayerPrefs.SetFloat("s_basedata" + i + "_BaseRotZ",@base[i].transform.rotation.z);
			PlayerPrefs.SetFloat("s_basedata" + i + "_BaseRotW",@base[i].transform.rotation.w);
			PlayerPrefs.SetInt("s_basedata" + i + "_BaseID",basedata[i].GetBaseID());
			PlayerPrefs.SetInt("s_basedata" + i + "_BaseOwner",basedata[i].GetBaseOwner());
			PlayerPrefs.SetString("s_basedata" + i + "_BaseName",basedata[i].GetBaseName());
			PlayerPrefs.SetInt("s_basedata" + i + "_MaxArmy",basedata[i].GetMaxArmy());
			PlayerPrefs.SetInt("s_basedata" + i + "_Army",basedata[i].GetArmy());
			PlayerPrefs.SetInt("s_basedata" + i + "_ModelType",basedata[i].GetModelType());
			PlayerPrefs.SetInt("s_basedata" + i + "_Tax",basedata[i].GetTax());
		}
		PlayerPrefs.SetInt("s_IBdata_MaxIB",MaxIB);
		for(var i=0;i<MaxIB;++i){
			if(null!=IB[i]){
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BasePosX",IB[i].transform.position.x);
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BasePosY",IB[i].transform.position.y);
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BasePosZ",IB[i].transform.position.z);
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BaseRotX",IB[i].transform.rotation.x);
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BaseRotY",IB[i].transform.rotation.y);
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BaseRotZ",IB[i].transform.rotation.z);
				PlayerPrefs.SetFloat("s_IBdata" + i + "_BaseRotW",IB[i].transform.rotation.w);
				PlayerPrefs.SetInt("s_IBdata" + i + "_BaseID",IBdata[i].GetBaseID());
				PlayerPrefs.SetString("s_IBdata" + i + "_BaseName",IBdata[i].GetBaseName());
				PlayerPrefs.SetInt("s_IBdata" + i + "_Army",IBdata[i].GetArmy());
				PlayerPrefs.SetInt("s_IBdata" + i + "_IBType",IBdata[i].GetIBType());
			}
			else PlayerPrefs.SetInt("s_IBdata" + i + "_Army",0);
		}
	}
	/// <summary>
	/// Camps are culled and refilled first. Then each base's defence count is cleared and rebuilt
	/// from the units at the end of this method, so it is a fresh per-frame sum.
	/// </summary>
	public virtual void Update(){
		ControllIB();
		for(var i=0;i<@base.Length;++i){
			basedata[i].SetDefendArmy(0);
			basedata[i].SetBaseText();
			// Owner 0 keeps whatever tax it has. Every other owner is reset to 50 each frame, so
			// their castles always cap at 100 + 2 × 50 = 200.
			if(basedata[i].GetBaseOwner()!=0){
				basedata[i].SetTax(50);//reset each faction tax if they are not player
			}
		}
		// Runs once per change in the hour value, not once per elapsed hour. An hour jump of
		// several steps still adds only 1 troop per base.
		if(player.GetHour()!=hourupdate){
			for(var i=0;i<@base.Length;++i){
				hourupdate=player.GetHour();
				var tax=basedata[i].GetTax();
				// A castle's cap grows with tax: tax 0 gives 100, and tax 50 gives 200.
				var maxarmy=100+2*tax;
				if(basedata[i].GetIsCity()){
					// A city ignores tax. The owner id indexes UnitManager.unitdata, and that
					// unit's faction indexes factiondata. A faction with 3 bases gives 500 + 2 ×
					// 100 = 700, and a faction with 1 base gives 500.
					maxarmy=500+(FactionManager.factiondata[(int)UnitManager.unitdata[basedata[i].GetBaseOwner()].GetUnitFaction()].GetBaseNum()-1)*100;
				}
				// Below the cap the garrison gains 1 troop. Above it, for example after the cap
				// drops, the garrison is cut straight to the cap.
				if(basedata[i].GetArmy()<maxarmy){
					basedata[i].AddArmy(1);//each hourupdate generates +1
				}
				else if(basedata[i].GetArmy()>maxarmy){
					basedata[i].SetArmy(maxarmy);
				}
			}
		}
		// A unit whose GetNowDefend returns -1 defends nothing. Any other value is used as a base
		// slot, and the armies of all units defending that base are summed, so units of 30 and 20
		// give 50.
		for(var i=0;i<UnitManager.unit.Length;++i){
			if(-1!=UnitManager.unitdata[i].GetNowDefend()){
				basedata[UnitManager.unitdata[i].GetNowDefend()].AddDefendArmy(UnitManager.unitdata[i].GetArmy());
				basedata[UnitManager.unitdata[i].GetNowDefend()].SetBaseText();
			}
		}
	}
}
