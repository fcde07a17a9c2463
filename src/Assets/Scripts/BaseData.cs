/*
 * Holds one base's state (owner, garrison, cap, defenders, tax, name, flags) and shows it on a
 * TextMesh billboard. The billboard must be assigned before SetBaseName, SetMaxArmy, SetArmy or
 * AddArmy, since each redraws the text.
 */
using UnityEngine;

[System.Serializable]
public class BaseData : MonoBehaviour {
	private UnitManager unitmanager = null;
	private FactionManager factionmanager = null;
	private TextMesh BaseBillBoard = null;
	private int BaseID = 0;
	private string BaseName = null;
	public int BaseOwner = 0;
	//拠点内兵士
	public int Army = 0;
	private int MaxArmy = 0;
	private int ModelType = 0;
	private bool isCity = false;
	//税金
	private int Tax = 50;
	//防衛兵
	private int DefendArmy = 0;

	public void Start () {
		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
	}
	public void SetBaseBillBoard(TextMesh board)
	{
		BaseBillBoard = board;
	}
	public void SetBaseText()
	{
		// BaseOwner indexes UnitManager.unitdata, and that unit's faction indexes
		// FactionManager.factiondata for the label.
		string faction = FactionManager.factiondata[(int)UnitManager.unitdata[BaseOwner].GetUnitFaction()].GetFactionName();
		// Defenders appear after a plus sign only when nonzero, e.g. "（30 + 5）".
		if(DefendArmy == 0) BaseBillBoard.text = "＜"+faction+"＞\n"+GetBaseName() +"（"+GetArmy() + "）";
		else BaseBillBoard.text = "＜"+faction+"＞\n"+GetBaseName() +"（"+GetArmy() + " + " + GetDefendArmy()+ "）";
	}
	public void SetTax(int num)
	{
		Tax = num;
	}
	public int GetTax()
	{
		return Tax;
	}
	/// <summary>
	/// Changing DefendArmy does not redraw the billboard, so call SetBaseText afterwards to show
	/// it.
	/// </summary>
	public void SetDefendArmy(int num)
	{
		DefendArmy = num;
	}
	public void AddDefendArmy(int num)
	{
		DefendArmy += num;
	}
	public int GetDefendArmy()
	{
		return DefendArmy;
	}
	public void SetBaseID(int id)
	{
		BaseID = id;
	}
	public int GetBaseID()
	{
		return BaseID;
	}

	public void SetBaseName(string name)
	{
		BaseName = name;
		SetBaseText();
	}
	public string GetBaseName()
	{
		return BaseName;
	}
	public void SetBaseOwner(int owner)
	{
		BaseOwner = owner;
	}

	public int GetBaseOwner()
	{
		return BaseOwner;
	}

	public void SetMaxArmy(int maxarmy)
	{
		MaxArmy = maxarmy;
		SetBaseText();
	}

	public int GetMaxArmy()
	{
		return MaxArmy;
	}
	public void SetArmy(int army)
	{
		Army = army;
		SetBaseText();
	}
	public void AddArmy(int addarmy)
	{
		// The result is clamped to 0..MaxArmy: with MaxArmy 100, 90 + 20 gives 100, and 10 - 20
		// gives 0.
		Army = Army + addarmy;
		if(Army>MaxArmy)Army =MaxArmy;
		else if(0>Army)Army =0;
		SetBaseText();
	}
	public int GetArmy()
	{
		return Army;
	}
	public void SetModelType(int id)
	{
		ModelType = id;
	}
	public int GetModelType()
	{
		return ModelType;
	}
	public void SetIsCity(bool id)
	{
		isCity = id;
	}
	public bool GetIsCity()
	{
		return isCity;
	}

	public void Main () {
	}
}
