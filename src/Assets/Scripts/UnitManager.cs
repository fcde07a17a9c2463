/*
 * Builds and keeps the roster of unit game objects. Start sizes every per-unit array from
 * UnitDefs.GetMaxUnit, then fills slot 0 from the scene object tagged Player and slots 1 onward
 * from unitPrefab, either with fresh defaults or by reading PlayerPrefs. Two PlayerPrefs key sets
 * exist: keys starting with s_ are written by SaveData and read by LoadData, and keys starting
 * with i_ are written by InstanceData and read by LoadGame. The unit, unitdata, unitrender and
 * textrender arrays are static and index-aligned, so index i means the same unit in all four and
 * other classes can reach them without a reference. Start must run before any other method here,
 * because every array is null until then.
 */
using UnityEngine;

public class UnitManager : MonoBehaviour {
	private FactionManager factionmanager;
	private PlayerManager player;
	public GameObject unitPrefab;
	/// <summary>
	/// Static, so every UnitManager shares these arrays and each Start call replaces them with new
	/// ones of length MaxUnit.
	/// </summary>
	public static GameObject[] unit;
	public static UnitData[] unitdata;
	public static SkinnedMeshRenderer[] unitrender;
	public static MeshRenderer[] textrender;
	UnitDefs unitdefs;
	public int dropHeight = 4;
	int MaxUnit;
	// 手番の管理
	public bool[] pendingunits;	// 行動待ちのユニット
	public bool[] doneunits;	// 行動済みのユニット
	/// <summary>
	/// Only index 2 is read in this class, by LightMap and pointerunittarget, where it is used as
	/// an index into unit.
	/// </summary>
	public int[] checkunit = new int[3];	// 選択中のユニット
	public int decisionlevel;	// 決定段階
	public int factionID;		// 手番の軍
	/// <summary>
	/// Finds the managers, allocates all per-unit arrays, picks one of three ways to fill them from
	/// the stored i_StartMain value, then adjusts the player unit and faction relations. The arrays
	/// must exist before NewGame, LoadData or LoadGame runs, since those write into them by index.
	/// </summary>
	public void Start()
	{
		factionmanager = GameObject.Find("Managers").GetComponent(typeof(FactionManager)) as FactionManager;
		player = GameObject.Find("Managers").GetComponent(typeof(PlayerManager)) as PlayerManager;
		unitdefs = GetComponent(typeof(UnitDefs)) as UnitDefs;
		MaxUnit = unitdefs.GetMaxUnit();
		pendingunits = new bool[MaxUnit];
		doneunits = new bool[MaxUnit];
		unit = new GameObject[MaxUnit];
		unitdata = new UnitData[MaxUnit];
		unitrender = new SkinnedMeshRenderer[MaxUnit];
		textrender = new MeshRenderer[MaxUnit];
		// A stored value that matches neither NewGame nor Continue falls through to LoadGame,
		// which reads the i_ keys.
		if((int)StartMain.NewGame==PlayerPrefs.GetInt("i_StartMain"))
			NewGame();
		else if((int)StartMain.Continue==PlayerPrefs.GetInt("i_StartMain"))
			LoadData();
		else
			LoadGame();
		// Runs after every fill path. NewGame sets the player's army to 1, so a new game always
		// reaches this point with army 1 and it is set to 2; a loaded army of 0 or 1 is also set
		// to 2.
		if(unitdata[0].GetArmy() < 2)
			unitdata[0].SetArmy(2);
		// None of the three fill paths sets the alive flag for slot 0, so the player's flag always
		// comes from UnitDefs entry 0, even after a load.
		unitdata[0].SetIsAlive(unitdefs.GetIsAlive(0));
		// When the player is a Lord or King and faction 0 is not at war with Empire, every ordered
		// pair of distinct factions is set to War. For example, with 3 factions the pairs (0,1),
		// (0,2), (1,0), (1,2), (2,0) and (2,1) are all set. The test reads faction 0's relation,
		// not the relation of the player's own faction.
		if(unitdata[0].GetUnitRank() == RankType.Lord || unitdata[0].GetUnitRank() == RankType.King){
			if(FactionManager.factiondata[0].GetRelation(FactionType.Empire) != RelationType.War){
				for(int j=0;j < FactionManager.faction.Length;++j){
					for(int i=0;i < FactionManager.faction.Length;++i){
						if(j != i)
							FactionManager.factiondata[j].SetRelation((FactionType)i, RelationType.War);
					}
				}
			}
		}
	}
	/// <summary>
	/// Fills every slot with starting values from UnitDefs. Slot 0 reuses the existing Player
	/// object, and each later slot gets a new unitPrefab instance at a random spot.
	/// </summary>
	public void NewGame()
	{
		// デフォルトで使用されるデータ
		unit[0] = GameObject.FindGameObjectWithTag("Player");			// プレイヤーユニット
		// If the prefab or the Player object lacks any component looked up here, the as-cast
		// yields null and the following call throws.
		unitdata[0] = unit[0].GetComponent(typeof(UnitData)) as UnitData;
		unitdata[0].SetUnitBillBoard(unit[0].GetComponentInChildren(typeof(TextMesh)) as TextMesh);
		unitdata[0].SetUnitID(0);
		unitdata[0].SetUnitName(unitdefs.GetUnitName(0));
		unitdata[0].SetUnitFaction(unitdefs.GetUnitFaction(0));
		unitdata[0].SetUnitRank((RankType)unitdefs.GetUnitRank(0) );
		// The faction enum is cast to int to index factiondata, so faction values must be valid
		// indexes into that array.
		unitdata[0].SetPreName(FactionManager.factiondata[(int)unitdata[0].GetUnitFaction()].GetPreName());
		unitdata[0].SetAftName(FactionManager.factiondata[(int)unitdata[0].GetUnitFaction()].GetAftName());
		// The player's maximum comes from PlayerManager, while the current army starts at 1 and is
		// later set to 2 in Start.
		unitdata[0].SetMaxArmy(player.GetMaxArmyStatus());
		unitdata[0].SetArmy(1);
		(unit[0].GetComponentInChildren(typeof(Billboard)) as Billboard).SetCamera(Camera.main);
		unitrender[0] = unit[0].GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		textrender[0] = (unit[0].GetComponentInChildren(typeof(TextMesh)) as TextMesh).GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		// デフォルトで使用されるNPCデータ
		for(int i = 1; i<MaxUnit; ++i){
			// Random.Range with int arguments excludes the upper bound, so x and z fall in 1 to
			// 29. y is dropHeight (4 by default), which puts the unit above the ground.
			Vector3 pos = new Vector3(
			                         Random.Range(1, 30), // ユニットが良い位置にオブジェクトに読み込まれないため
			                         dropHeight, 
			                         Random.Range(1, 30)  // ユニットが良い位置にオブジェクトに読み込まれないため
			                         );
			unit[i] = Instantiate(unitPrefab, pos, Quaternion.identity) as GameObject;
			unitdata[i] = unit[i].GetComponent(typeof(UnitData)) as UnitData;
			unitdata[i].SetUnitBillBoard(unit[i].GetComponentInChildren(typeof(TextMesh)) as TextMesh);
			unitdata[i].SetUnitID(i);
			unitdata[i].SetUnitName(unitdefs.GetUnitName(i));
			unitdata[i].SetUnitFaction(unitdefs.GetUnitFaction(i));
			unitdata[i].SetUnitRank((RankType)unitdefs.GetUnitRank(i));
			// Slots 1, 6, 11 and 16 get a fixed title instead of their faction's names. Language 0
			// puts the title after the name, languages 2 and 3 get no title, and any other
			// language value puts an English title with a trailing space before the name.
			if(1==i){
				if(player.GetLanguage()==0){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("皇帝");
				}else if(player.GetLanguage()==2){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else if(player.GetLanguage()==3){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else{
					unitdata[i].SetPreName("Emperor ");
					unitdata[i].SetAftName("");
				}
			}else if(6==i){
				if(player.GetLanguage()==0){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("女王");
				}else if(player.GetLanguage()==2){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else if(player.GetLanguage()==3){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else{
					unitdata[i].SetPreName("Queen ");
					unitdata[i].SetAftName("");
				}
			}else if(11==i){
				if(player.GetLanguage()==0){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("執政官");
				}else if(player.GetLanguage()==2){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else if(player.GetLanguage()==3){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else{
					unitdata[i].SetPreName("Consul ");
					unitdata[i].SetAftName("");
				}
			}else if(16==i){
				if(player.GetLanguage()==0){
					unitdata[i].SetPreName("聖");
					unitdata[i].SetAftName("皇女");
				}else if(player.GetLanguage()==2){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else if(player.GetLanguage()==3){
					unitdata[i].SetPreName("");
					unitdata[i].SetAftName("");
				}else{
					unitdata[i].SetPreName("Princess ");
					unitdata[i].SetAftName("");
				}
			}else{
				// Every other slot takes the prefix and suffix of its faction from FactionManager.
				unitdata[i].SetPreName(FactionManager.factiondata[(int)unitdata[i].GetUnitFaction()].GetPreName());
				unitdata[i].SetAftName(FactionManager.factiondata[(int)unitdata[i].GetUnitFaction()].GetAftName());
			}
			// NPCs start at full strength, because the maximum and current army are both set to
			// the UnitDefs value.
			unitdata[i].SetMaxArmy(unitdefs.GetArmy(i));
			unitdata[i].SetArmy(unitdefs.GetArmy(i));
			unitdata[i].SetIsAlive(unitdefs.GetIsAlive(i));
			// Friendship always starts at 0 in a new game.
			unitdata[i].SetFriendShip(0);
			(unit[i].GetComponentInChildren(typeof(Billboard)) as Billboard).SetCamera(Camera.main);
			unitrender[i] = unit[i].GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			// The renderer is taken from under the TextMesh, so textrender[i] shows or hides the
			// unit's name label, separately from the body renderer in unitrender[i].
			textrender[i] = (unit[i].GetComponentInChildren(typeof(TextMesh)) as TextMesh).GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		}
	}
	/// <summary>
	/// Restores every slot from the s_ keys written by SaveData. Slot 0 moves the existing Player
	/// object, and slots 1 onward are instantiated at their saved pose. PlayerPrefs returns 0, 0.0
	/// or an empty string for a missing key, so a slot that was never saved loads with those
	/// values.
	/// </summary>
	public void LoadData(){
		unit[0] = GameObject.FindGameObjectWithTag("Player");			// プレイヤーユニット
		Vector3 pos = new Vector3(
		                          PlayerPrefs.GetFloat("s_unitdata0_UnitPosX"),
		                          PlayerPrefs.GetFloat("s_unitdata0_UnitPosY"),
		                          PlayerPrefs.GetFloat("s_unitdata0_UnitPosZ"));
		Quaternion rot = new Quaternion(
		                                PlayerPrefs.GetFloat("s_unitdata0_UnitRotX"),
		                                PlayerPrefs.GetFloat("s_unitdata0_UnitRotY"),
		                                PlayerPrefs.GetFloat("s_unitdata0_UnitRotZ"),
		                                PlayerPrefs.GetFloat("s_unitdata0_UnitRotW"));
		// The Player object already exists in the scene, so it is repositioned instead of
		// instantiated.
		unit[0].transform.position = pos;
		unit[0].transform.rotation = rot;
		unitdata[0] = unit[0].GetComponent(typeof(UnitData)) as UnitData;
		unitdata[0].SetUnitBillBoard(unit[0].GetComponentInChildren(typeof(TextMesh)) as TextMesh);
		// The player's ID and name are read back from the save.
		unitdata[0].SetUnitID(PlayerPrefs.GetInt("s_unitdata0_UnitID"));
		unitdata[0].SetUnitName(PlayerPrefs.GetString("s_unitdata0_UnitName"));
		unitdata[0].SetUnitFaction((FactionType)PlayerPrefs.GetInt("s_unitdata0_UnitFaction"));
		unitdata[0].SetUnitRank((RankType)PlayerPrefs.GetInt("s_unitdata0_UnitRank"));
		unitdata[0].SetPreName(PlayerPrefs.GetString("s_unitdata0_PreName"));
		unitdata[0].SetAftName(PlayerPrefs.GetString("s_unitdata0_AftName"));
		unitdata[0].SetMaxArmy(PlayerPrefs.GetInt("s_unitdata0_MaxArmy"));
		unitdata[0].SetArmy(PlayerPrefs.GetInt("s_unitdata0_Army"));
		(unit[0].GetComponentInChildren(typeof(Billboard)) as Billboard).SetCamera(Camera.main);
		unitrender[0] = unit[0].GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		textrender[0] = (unit[0].GetComponentInChildren(typeof(TextMesh)) as TextMesh).GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		// 大国・各小国の君主
		for(int i=1; i<MaxUnit; ++i){
			// The loop reuses pos and rot from slot 0 and overwrites them for each slot.
			pos = new Vector3(
			                  PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitPosX"),
			                  PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitPosY"),
			                  PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitPosZ"));
			rot = new Quaternion(
			                     PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitRotX"),
			                     PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitRotY"),
			                     PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitRotZ"),
			                     PlayerPrefs.GetFloat("s_unitdata" + i + "_UnitRotW"));
			unit[i] = Instantiate(unitPrefab, pos, rot) as GameObject;
			unitdata[i] = unit[i].GetComponent(typeof(UnitData)) as UnitData;
			unitdata[i].SetUnitBillBoard(unit[i].GetComponentInChildren(typeof(TextMesh)) as TextMesh);
			unitdata[i].SetUnitID(PlayerPrefs.GetInt("s_unitdata" + i + "_UnitID"));
			// For NPCs only the ID is saved-driven; the name is looked up again in UnitDefs by
			// that ID, so a name change in UnitDefs shows up in loaded games.
			unitdata[i].SetUnitName(unitdefs.GetUnitName(unitdata[i].GetUnitID()));
			unitdata[i].SetUnitFaction((FactionType)PlayerPrefs.GetInt("s_unitdata" + i + "_UnitFaction"));
			unitdata[i].SetUnitRank((RankType)PlayerPrefs.GetInt("s_unitdata" + i + "_UnitRank"));
			unitdata[i].SetPreName(PlayerPrefs.GetString("s_unitdata" + i + "_PreName"));
			unitdata[i].SetAftName(PlayerPrefs.GetString("s_unitdata" + i + "_AftName"));
			unitdata[i].SetMaxArmy(PlayerPrefs.GetInt("s_unitdata" + i + "_MaxArmy"));
			unitdata[i].SetArmy(PlayerPrefs.GetInt("s_unitdata" + i + "_Army"));
			// Alive flag and friendship are restored only for NPC slots; Start sets the player's
			// alive flag from UnitDefs.
			unitdata[i].SetIsAlive(PlayerPrefs.GetInt("s_unitdata" + i + "_IsAlive"));
			unitdata[i].SetFriendShip(PlayerPrefs.GetInt("s_unitdata" + i + "_FriendShip"));
			(unit[i].GetComponentInChildren(typeof(Billboard)) as Billboard).SetCamera(Camera.main);
			unitrender[i] = unit[i].GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			textrender[i] = (unit[i].GetComponentInChildren(typeof(TextMesh)) as TextMesh).GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		}
	}
	/// <summary>
	/// Same steps as LoadData, but it reads the i_ keys that InstanceData writes.
	/// </summary>
	public void LoadGame()
	{
		unit[0] = GameObject.FindGameObjectWithTag("Player");			// プレイヤーユニット
		Vector3 pos = new Vector3(
		                          PlayerPrefs.GetFloat("i_unitdata0_UnitPosX"),
		                          PlayerPrefs.GetFloat("i_unitdata0_UnitPosY"),
		                          PlayerPrefs.GetFloat("i_unitdata0_UnitPosZ"));
		Quaternion rot = new Quaternion(
		                                PlayerPrefs.GetFloat("i_unitdata0_UnitRotX"),
		                                PlayerPrefs.GetFloat("i_unitdata0_UnitRotY"),
		                                PlayerPrefs.GetFloat("i_unitdata0_UnitRotZ"),
		                                PlayerPrefs.GetFloat("i_unitdata0_UnitRotW"));
		unit[0].transform.position = pos;
		unit[0].transform.rotation = rot;
		unitdata[0] = unit[0].GetComponent(typeof(UnitData)) as UnitData;
		unitdata[0].SetUnitBillBoard(unit[0].GetComponentInChildren(typeof(TextMesh)) as TextMesh);
		unitdata[0].SetUnitID(PlayerPrefs.GetInt("i_unitdata0_UnitID"));
		unitdata[0].SetUnitName(PlayerPrefs.GetString("i_unitdata0_UnitName"));
		unitdata[0].SetUnitFaction((FactionType)PlayerPrefs.GetInt("i_unitdata0_UnitFaction"));
		unitdata[0].SetUnitRank((RankType)PlayerPrefs.GetInt("i_unitdata0_UnitRank"));
		unitdata[0].SetPreName(PlayerPrefs.GetString("i_unitdata0_PreName"));
		unitdata[0].SetAftName(PlayerPrefs.GetString("i_unitdata0_AftName"));
		unitdata[0].SetMaxArmy(PlayerPrefs.GetInt("i_unitdata0_MaxArmy"));
		unitdata[0].SetArmy(PlayerPrefs.GetInt("i_unitdata0_Army"));
		(unit[0].GetComponentInChildren(typeof(Billboard)) as Billboard).SetCamera(Camera.main);
		unitrender[0] = unit[0].GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		textrender[0] = (unit[0].GetComponentInChildren(typeof(TextMesh)) as TextMesh).GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		// 大国・各小国の君主
		for(int i=1; i<MaxUnit; ++i){
			pos = new Vector3(
			                  PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitPosX"),
			                  PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitPosY"),
			                  PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitPosZ"));
			rot = new Quaternion(
			                     PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitRotX"),
			                     PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitRotY"),
			                     PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitRotZ"),
			                     PlayerPrefs.GetFloat("i_unitdata" + i + "_UnitRotW"));
			unit[i] = Instantiate(unitPrefab, pos, rot) as GameObject;
			unitdata[i] = unit[i].GetComponent(typeof(UnitData)) as UnitData;
			unitdata[i].SetUnitBillBoard(unit[i].GetComponentInChildren(typeof(TextMesh)) as TextMesh);
			unitdata[i].SetUnitID(PlayerPrefs.GetInt("i_unitdata" + i + "_UnitID"));
			unitdata[i].SetUnitName(unitdefs.GetUnitName(unitdata[i].GetUnitID()));
			unitdata[i].SetUnitFaction((FactionType)PlayerPrefs.GetInt("i_unitdata" + i + "_UnitFaction"));
			unitdata[i].SetUnitRank((RankType)PlayerPrefs.GetInt("i_unitdata" + i + "_UnitRank"));
			unitdata[i].SetPreName(PlayerPrefs.GetString("i_unitdata" + i + "_PreName"));
			unitdata[i].SetAftName(PlayerPrefs.GetString("i_unitdata" + i + "_AftName"));
			unitdata[i].SetMaxArmy(PlayerPrefs.GetInt("i_unitdata" + i + "_MaxArmy"));
			unitdata[i].SetArmy(PlayerPrefs.GetInt("i_unitdata" + i + "_Army"));
			unitdata[i].SetIsAlive(PlayerPrefs.GetInt("i_unitdata" + i + "_IsAlive"));
			unitdata[i].SetFriendShip(PlayerPrefs.GetInt("i_unitdata" + i + "_FriendShip"));
			(unit[i].GetComponentInChildren(typeof(Billboard)) as Billboard).SetCamera(Camera.main);
			unitrender[i] = unit[i].GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			textrender[i] = (unit[i].GetComponentInChildren(typeof(TextMesh)) as TextMesh).GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		}
	}
	/// <summary>
	/// Writes every slot, player included, to the i_ keys that LoadGame reads. It needs every unit
	/// and unitdata entry to be set, so it must run after Start.
	/// </summary>
	public void InstanceData()
	{
		for(int i=0; i<MaxUnit; ++i){
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitPosX", unit[i].transform.position.x);
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitPosY", unit[i].transform.position.y);
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitPosZ", unit[i].transform.position.z);
			// The rotation is stored as its four quaternion components in x, y, z, w order, the
			// same order the loaders pass to the Quaternion constructor.
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitRotX", unit[i].transform.rotation.x);
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitRotY", unit[i].transform.rotation.y);
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitRotZ", unit[i].transform.rotation.z);
			PlayerPrefs.SetFloat("i_unitdata" + i + "_UnitRotW", unit[i].transform.rotation.w);
			PlayerPrefs.SetInt("i_unitdata" + i + "_UnitID", unitdata[i].GetUnitID());
			PlayerPrefs.SetString("i_unitdata" + i + "_UnitName", unitdata[i].GetUnitName());
			PlayerPrefs.SetInt("i_unitdata" + i + "_UnitFaction", (int)unitdata[i].GetUnitFaction());
			PlayerPrefs.SetInt("i_unitdata" + i + "_UnitRank", (int)unitdata[i].GetUnitRank());
			PlayerPrefs.SetString("i_unitdata" + i + "_PreName", unitdata[i].GetPreName());
			PlayerPrefs.SetString("i_unitdata" + i + "_AftName", unitdata[i].GetAftName());
			PlayerPrefs.SetInt("i_unitdata" + i + "_MaxArmy", unitdata[i].GetMaxArmy());
			PlayerPrefs.SetInt("i_unitdata" + i + "_Army", unitdata[i].GetArmy());
			// The player's alive flag and friendship are written here too, although LoadGame reads
			// them back only for slots 1 onward.
			PlayerPrefs.SetInt("i_unitdata" + i + "_IsAlive", unitdata[i].GetIsAlive());
			PlayerPrefs.SetInt("i_unitdata" + i + "_FriendShip", unitdata[i].GetFriendShip());
		}
	}
	/// <summary>
	/// Writes every slot to the s_ keys that LoadData reads, field for field like InstanceData.
	/// </summary>
	public void SaveData()
	{
		for(int i=0; i<MaxUnit; ++i){
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitPosX", unit[i].transform.position.x);
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitPosY", unit[i].transform.position.y);
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitPosZ", unit[i].transform.position.z);
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitRotX", unit[i].transform.rotation.x);
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitRotY", unit[i].transform.rotation.y);
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitRotZ", unit[i].transform.rotation.z);
			PlayerPrefs.SetFloat("s_unitdata" + i + "_UnitRotW", unit[i].transform.rotation.w);
			PlayerPrefs.SetInt("s_unitdata" + i + "_UnitID", unitdata[i].GetUnitID());
			PlayerPrefs.SetString("s_unitdata" + i + "_UnitName", unitdata[i].GetUnitName());
			PlayerPrefs.SetInt("s_unitdata" + i + "_UnitFaction", (int)unitdata[i].GetUnitFaction());
			PlayerPrefs.SetInt("s_unitdata" + i + "_UnitRank", (int)unitdata[i].GetUnitRank());
			PlayerPrefs.SetString("s_unitdata" + i + "_PreName", unitdata[i].GetPreName());
			PlayerPrefs.SetString("s_unitdata" + i + "_AftName", unitdata[i].GetAftName());
			PlayerPrefs.SetInt("s_unitdata" + i + "_MaxArmy", unitdata[i].GetMaxArmy());
			PlayerPrefs.SetInt("s_unitdata" + i + "_Army", unitdata[i].GetArmy());
			PlayerPrefs.SetInt("s_unitdata" + i + "_IsAlive", unitdata[i].GetIsAlive());
			PlayerPrefs.SetInt("s_unitdata" + i + "_FriendShip", unitdata[i].GetFriendShip());
		}
	}
	
	/// <summary>
	/// Changes the body and name renderers only when the requested state differs from the stored
	/// flag, so repeated calls with the same value do nothing. The flag is updated last, so it
	/// always matches the renderers after a change.
	/// </summary>
	public void SetUnitVisibility( int id, bool visible )
	{
		if( unitdata[id].GetIsVisible()!=visible ){
			unitrender[id].enabled = visible;
			textrender[id].enabled = visible;
			unitdata[id].SetIsVisible(visible);
		}
	}
	public void Update()
	{
	}
	// 選択中のユニットの周囲（range以内）のユニット名を表示・非表示にする
	public void LightMap(int range, bool on)
	{
		// Compares each unit with the selected unit checkunit[2], including the selected unit
		// itself at distance 0. For example, with range 5, a unit 3 units away gets its label set
		// to on, and a unit 6 away is left as it was.
		for(int i = 0; i < MaxUnit; ++i)
			if(Vector3.Distance(unit[i].transform.position, unit[checkunit[2]].transform.position) <= range)
				textrender[i].enabled = on;
	}
	// 選択中のユニットを向き（0-5、60度ずつ）に向ける
	public void pointerunittarget(int range, int direction)
	{
		// Sets yaw to direction times 60 degrees, resetting pitch and roll; for example, direction
		// 3 gives 180 degrees. The range argument is not read.
		unit[checkunit[2]].transform.rotation = Quaternion.Euler(0, direction * 60, 0);
	}
}
