using System;
using System.Text;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PlayerManager : MonoBehaviour
{
	private string PlayerName = null;
	public bool isCity = false;
	public bool isBattle = false;
	/// <summary>
	/// Awake copies this into Application.targetFrameRate once, so only the value set before Awake
	/// has any effect.
	/// </summary>
	public int fps = 20;
	/// <summary>
	/// Scales Time.deltaTime in Update, so it sets how fast in-game hours pass. At 0.5, one hour
	/// passes per 2 real seconds of movement.
	/// </summary>
	public float GameSpeed = 0.5f;
	/// <summary>
	/// Assigned only outside city and battle scenes, and Update reads it only under the same
	/// condition, so it stays null in those scenes without being used.
	/// </summary>
	private PlayerControll player = null;
	public int fame = 0;
	// ユニット一覧
	public UnitData[] Player { get { return UnitManager.unitdata; } }
	/// <summary>
	/// Upper bound enforced only by AddFame. SetFame and the load paths store any value as given.
	/// </summary>
	private int MaxFame = 9999;
	private int bad = 0;
	private int MaxBad = 9999;
	private int ring = 0;
	/// <summary>
	/// Upper bound for ring, enforced only by AddRing.
	/// </summary>
	private int MaxRing = 9999999;
	/// <summary>
	/// SetPay caps this at 1000 and sets no lower bound.
	/// </summary>
	private int payment = 0;
	private int inCity = 0;
	/// <summary>
	/// NewGame leaves the calendar fields untouched, so a new game starts from these initializers
	/// (year 646, month 1, day 1, hour 12). Both load paths overwrite them.
	/// </summary>
	private int year = 646;
	private int month = 1;
	private int day = 1;
	private int hour = 12;
	/// <summary>
	/// -1 marks "no quest" and is restored by EndQuest. GetQuestInfo gives quest text only for 0 to
	/// 3 and uses its fallback branch for any other value.
	/// </summary>
	public int quest = -1;
	/// <summary>
	/// How this is read depends on quest. It is a faction index for quest 0, a base index for
	/// quests 1 and 2, and a unit index for quest 3, and it is spliced into PlayerPrefs key names
	/// in GetQuestInfo.
	/// </summary>
	public int questtarget = 0;
	public int questreward = 0;
	/// <summary>
	/// Cap for questprogress in AddQuestProgress. GetQuestInfo also shows it as the goal for quest
	/// 0.
	/// </summary>
	public int questorder = 0;
	public int questprogress = 0;
	/// <summary>
	/// Stays null until NewGame sets it to empty or a load path reads a saved string.
	/// </summary>
	private string ToDo = null;
	public int MaxQuest = 4;
	public int MaxQuestForMercenary = 1;
	/// <summary>
	/// Stores a ProgressType as its int value, so a saved value maps back only while the enum's
	/// numbering stays the same.
	/// </summary>
	private int Progress = 0;
	private int attack = 0;
	private int neardefence = 0;
	private int fardefence = 0;
	private int charge = 0;
	private int speed = 0;
	private int travel = 0;
	private int hp = 0;
	private int maxarmy = 10;
	private int heal = 1;
	private int m_attack = 0;
	private int m_defence = 0;
	private int m_hp = 0;
	public int midia = 0;
	/// <summary>
	/// Ability id. GetUltName has names for 1 through 8.
	/// </summary>
	private int Ult = 0;
	/// <summary>
	/// Charge count. AddUltNum clamps it to 0..5, but SetUltNum and the load paths store any value.
	/// GetUltName treats 0 or less as having no ability.
	/// </summary>
	private int UltNum = 0;
	private string Called = null;
	public int Language = 0; //0:JAPAN,1:ENGLISH,2:TRADITIONAL,3:SIMPLE
	/// <summary>
	/// Read from "i_playerdata_font" in Start and returned by GetFont. It is not written by either
	/// save method.
	/// </summary>
	private int FontSize = 0;
	private Font font = null;
	private Material fontmaterial = null;
	public int difficulty = 0;
	/// <summary>
	/// Accumulates scaled seconds in Update and is reset to 0 each time an hour is added.
	/// </summary>
	private float sec = 0;

	public virtual void Awake()
	{
		Application.targetFrameRate = fps;
	}

	public virtual int GetDifficulty()
	{
		return difficulty;
	}

	public virtual void Start()
	{
		// Frees assets that nothing references any more, once per scene start. RefreshTime repeats
		// this on a timer when it runs.
		Resources.UnloadUnusedAssets();
		// Both values are read fresh each time this component starts. A missing key gives 0.
		FontSize = PlayerPrefs.GetInt("i_playerdata_font");
		difficulty = PlayerPrefs.GetInt("difficulty");
		// Start-mode dispatch: a value that matches neither NewGame nor Continue, including a
		// missing key, falls through to LoadGame and the "i_" keys.
		if ((int)StartMain.NewGame == PlayerPrefs.GetInt("i_StartMain"))
		{
			NewGame();
		}
		else if ((int)StartMain.Continue == PlayerPrefs.GetInt("i_StartMain"))
		{
			LoadData();
		}
		else
		{
			LoadGame();
		}
		// The font is chosen after loading because the load paths set Language. Language 1 and any
		// value outside 0 to 3 reach the last branch, which loads the same resource as language 0.
		if (GetLanguage() == 0)
		{
			font = (Font)Resources.Load("jpneng");
		}
		else if (GetLanguage() == 2)
		{
			font = (Font)Resources.Load("traditional");
		}
		else if (GetLanguage() == 3)
		{
			font = (Font)Resources.Load("simple");
		}
		else
		{
			font = (Font)Resources.Load("jpneng");
		}
		// If the named font resource is missing, Resources.Load returns null and this line throws,
		// so the rest of Start does not run.
		fontmaterial = font.material;
		// City and battle scenes skip the Player lookup. Update returns early in the same scenes,
		// so the null player field is never read there.
		if (isCity || isBattle)
		{
			return;
		}
		// Outside city and battle scenes this needs an active object named "Player" that carries a
		// PlayerControll. Otherwise Find or the cast fails, and Update would later fail on player.
		player = (PlayerControll)GameObject.Find("Player").GetComponent(typeof(PlayerControll));
	}

	public virtual Font GetGUIFont()
	{
		return font;
	}

	public virtual Material GetFontMaterial()
	{
		return fontmaterial;
	}

	/// <summary>
	/// Does anything only when started as a coroutine. After a 1-second delay it unloads unused
	/// assets every 10 seconds until the coroutine is stopped or the object goes away.
	/// </summary>
	public virtual System.Collections.IEnumerator RefreshTime()
	{
		yield return new WaitForSeconds(1);
		float waittime = 10;
		while (true)
		{
			yield return new WaitForSeconds(waittime);
			Resources.UnloadUnusedAssets();
		}
	}

	public virtual void Update()
	{
		if (isCity || isBattle)
		{
			return;
		}
		// Time passes only while the player is moving, so standing still freezes the calendar.
		if (!player.isMoving)
		{
			return;
		}
		// Example with GameSpeed 0.5 at 20 fps (deltaTime 0.05): each frame adds 0.025, so 40
		// frames, or 2 seconds, make one hour.
		sec = sec + GameSpeed * Time.deltaTime;
		// This means sec >= 1. sec is reset to 0 instead of reduced by 1, so any overshoot is
		// dropped and at most one hour is added per frame even after a long frame.
		if (!(sec < 1))
		{
			sec = 0;
			AddHour();
		}
	}

	public virtual int GetFont()
	{
		return FontSize;
	}

	public virtual void SetProgress(ProgressType id)
	{
		Progress = (int)id;
	}

	public virtual int GetProgress()
	{
		return Progress;
	}

	public virtual void SetMidia(int id)
	{
		midia = id;
	}

	public virtual int GetMidia()
	{
		return midia;
	}

	public virtual void SetLanguage(int id)
	{
		Language = id;
	}

	public virtual int GetLanguage()
	{
		return Language;
	}

	/// <summary>
	/// Builds the ability label from Ult and UltNum in the current language. With UltNum above 0,
	/// the branch for the Ult id picks a name, then a separator and the count are appended.
	/// Otherwise a per-language text for having no ability is returned. Example: Ult 3, UltNum 2,
	/// Language 1 gives "Phalanx", the separator and "2".
	/// </summary>
	public virtual string GetUltName()
	{
		string returnvalue = null;
		if (GetUltNum() > 0)
		{
			if (GetUlt() == 1)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30a2\u30ed\u30fc\u30ec\u30a4\u30f3";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u842c\u7bad\u9f4a\u767c";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u7bad\u96e8";
				}
				else
				{
					returnvalue = "Arrow Rain";
				}
			}
			else if (GetUlt() == 2)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30a2\u30ed\u30fc\u30b7\u30e7\u30c3\u30c8";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u767e\u6b65\u7a7f\u694a";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u5c04\u7bad";
				}
				else
				{
					returnvalue = "Arrow Shot";
				}
			}
			else if (GetUlt() == 3)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30d5\u30a1\u30e9\u30f3\u30af\u30b9";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u69cd\u514f\u65b9\u9663";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u65b9\u9635";
				}
				else
				{
					returnvalue = "Phalanx";
				}
			}
			else if (GetUlt() == 4)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30d0\u30ec\u30eb\u30de\u30a4\u30f3";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u96f7\u971c\u70b8\u5f48";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u5730\u96f7\u9635";
				}
				else
				{
					returnvalue = "Barrell Mines";
				}
			}
			else if (GetUlt() == 5)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30d5\u30a1\u30a4\u30a2\u30ad\u30e3\u30ce\u30f3";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u9739\u9787\u706b\u70ae";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u706b\u529b\u52a0\u519c\u70ae";
				}
				else
				{
					returnvalue = "Fire Cannons";
				}
			}
			else if (GetUlt() == 7)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30de\u30a4\u30c6\u30a3\u30ac\u30fc\u30c9";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u706b\u7130\u4e4b\u7246";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u52a0\u5f3a\u5b88\u536b";
				}
				else
				{
					returnvalue = "Mighty Guard";
				}
			}
			else if (GetUlt() == 6)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30d2\u30fc\u30eb\u30a6\u30a3\u30f3\u30c9";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u7652\u766b\u4e4b\u98a8";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u6cbb\u6108\u4e4b\u98ce";
				}
				else
				{
					returnvalue = "Heal Wind";
				}
			}
			else if (GetUlt() == 8)
			{
				if (GetLanguage() == 0)
				{
					returnvalue = "\u30bb\u30f3\u30c1\u30cd\u30eb";
				}
				else if (GetLanguage() == 2)
				{
					returnvalue = "\u7121\u6575\u7832\u53f0";
				}
				else if (GetLanguage() == 3)
				{
					returnvalue = "\u8bbe\u7f6e\u54e8\u4f4d";
				}
				else
				{
					returnvalue = "Sentinel";
				}
			}
			// Runs for every Ult id. An id outside 1 to 8 matches no branch, so the separator and
			// count are appended to a name that was never set.
			returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(returnvalue, "  \u00d7  "), GetUltNum());
		}
		else if (GetLanguage() == 0)
		{
			returnvalue = "\u306a\u3057";
		}
		else if (GetLanguage() == 2)
		{
			returnvalue = "\u6c92\u6709";
		}
		else if (GetLanguage() == 3)
		{
			returnvalue = "\u65e0";
		}
		else
		{
			returnvalue = "None";
		}
		return returnvalue;
	}

	public virtual void SetUlt(int id)
	{
		Ult = id;
	}

	public virtual int GetUlt()
	{
		return Ult;
	}

	public virtual void SetUltNum(int id)
	{
		UltNum = id;
	}

	/// <summary>
	/// Adds a signed amount and clamps to 0..5. Example: 4 + 3 = 7 becomes 5, and 1 - 3 = -2
	/// becomes 0.
	/// </summary>
	public virtual void AddUltNum(int id)
	{
		UltNum = UltNum + id;
		if (UltNum > 5)
		{
			UltNum = 5;
		}
		if (UltNum < 0)
		{
			UltNum = 0;
		}
	}

	public virtual int GetUltNum()
	{
		return UltNum;
	}

	public virtual void NewGame()
	{
		ToDo = string.Empty;
		SetLanguage(PlayerPrefs.GetInt("language"));
	}

	public virtual void SetToDo(string str)
	{
		ToDo = str;
	}

	public virtual string GetToDo()
	{
		return ToDo;
	}

	/// <summary>
	/// Restores every persisted field from the "s_" keys through the setters. Missing keys come
	/// back as 0 or an empty string, so a field with a non-zero initializer, such as maxarmy,
	/// becomes 0. Only payment is capped on the way in, through SetPay. The other setters store
	/// values as they are.
	/// </summary>
	public virtual void LoadData()
	{
		SetFame(PlayerPrefs.GetInt("s_playerdata_fame"));
		SetBad(PlayerPrefs.GetInt("s_playerdata_bad"));
		SetPay(PlayerPrefs.GetInt("s_playerdata_pay"));
		SetRing(PlayerPrefs.GetInt("s_playerdata_ring"));
		SetYear(PlayerPrefs.GetInt("s_playerdata_year"));
		SetMonth(PlayerPrefs.GetInt("s_playerdata_month"));
		SetDay(PlayerPrefs.GetInt("s_playerdata_day"));
		SetHour(PlayerPrefs.GetInt("s_playerdata_hour"));
		SetInCity(PlayerPrefs.GetInt("s_playerdata_incity"));
		// SetQuest restores the quest without resetting progress, and the next line restores the
		// saved progress.
		SetQuest(PlayerPrefs.GetInt("s_playerdata_quest"), PlayerPrefs.GetInt("s_playerdata_questtarget"), PlayerPrefs.GetInt("s_playerdata_questreward"), PlayerPrefs.GetInt("s_playerdata_questorder"));
		SetQuestProgress(PlayerPrefs.GetInt("s_playerdata_questprogress"));
		SetAttack(PlayerPrefs.GetInt("s_playerdata_attack"));
		SetNearDefence(PlayerPrefs.GetInt("s_playerdata_neardefence"));
		SetFarDefence(PlayerPrefs.GetInt("s_playerdata_fardefence"));
		SetCharge(PlayerPrefs.GetInt("s_playerdata_charge"));
		SetSpeed(PlayerPrefs.GetInt("s_playerdata_speed"));
		SetTravel(PlayerPrefs.GetInt("s_playerdata_travel"));
		SetHP(PlayerPrefs.GetInt("s_playerdata_hp"));
		SetMaxArmy(PlayerPrefs.GetInt("s_playerdata_maxarmy"));
		SetHeal(PlayerPrefs.GetInt("s_playerdata_heal"));
		SetProgress((ProgressType)PlayerPrefs.GetInt("s_playerdata_progress"));
		SetMAttack(PlayerPrefs.GetInt("s_playerdata_m_attack"));
		SetMDefence(PlayerPrefs.GetInt("s_playerdata_m_defence"));
		SetMHP(PlayerPrefs.GetInt("s_playerdata_m_hp"));
		SetCalled(PlayerPrefs.GetString("s_playerdata_called"));
		SetToDo(PlayerPrefs.GetString("s_playerdata_todo"));
		SetUlt(PlayerPrefs.GetInt("s_playerdata_ult"));
		SetUltNum(PlayerPrefs.GetInt("s_playerdata_ultnum"));
		SetMidia(PlayerPrefs.GetInt("s_playerdata_midia"));
		SetLanguage(PlayerPrefs.GetInt("s_playerdata_language"));
	}

	/// <summary>
	/// Same field set as LoadData, read from the "i_" keys. Start calls it for any start mode other
	/// than NewGame and Continue.
	/// </summary>
	public virtual void LoadGame()
	{
		SetFame(PlayerPrefs.GetInt("i_playerdata_fame"));
		SetBad(PlayerPrefs.GetInt("i_playerdata_bad"));
		SetPay(PlayerPrefs.GetInt("i_playerdata_pay"));
		SetRing(PlayerPrefs.GetInt("i_playerdata_ring"));
		SetYear(PlayerPrefs.GetInt("i_playerdata_year"));
		SetMonth(PlayerPrefs.GetInt("i_playerdata_month"));
		SetDay(PlayerPrefs.GetInt("i_playerdata_day"));
		SetHour(PlayerPrefs.GetInt("i_playerdata_hour"));
		SetInCity(PlayerPrefs.GetInt("i_playerdata_incity"));
		SetQuest(PlayerPrefs.GetInt("i_playerdata_quest"), PlayerPrefs.GetInt("i_playerdata_questtarget"), PlayerPrefs.GetInt("i_playerdata_questreward"), PlayerPrefs.GetInt("i_playerdata_questorder"));
		SetQuestProgress(PlayerPrefs.GetInt("i_playerdata_questprogress"));
		SetAttack(PlayerPrefs.GetInt("i_playerdata_attack"));
		SetNearDefence(PlayerPrefs.GetInt("i_playerdata_neardefence"));
		SetFarDefence(PlayerPrefs.GetInt("i_playerdata_fardefence"));
		SetCharge(PlayerPrefs.GetInt("i_playerdata_charge"));
		SetSpeed(PlayerPrefs.GetInt("i_playerdata_speed"));
		SetTravel(PlayerPrefs.GetInt("i_playerdata_travel"));
		SetHP(PlayerPrefs.GetInt("i_playerdata_hp"));
		SetMaxArmy(PlayerPrefs.GetInt("i_playerdata_maxarmy"));
		SetHeal(PlayerPrefs.GetInt("i_playerdata_heal"));
		SetProgress((ProgressType)PlayerPrefs.GetInt("i_playerdata_progress"));
		SetMAttack(PlayerPrefs.GetInt("i_playerdata_m_attack"));
		SetMDefence(PlayerPrefs.GetInt("i_playerdata_m_defence"));
		SetMHP(PlayerPrefs.GetInt("i_playerdata_m_hp"));
		SetCalled(PlayerPrefs.GetString("i_playerdata_called"));
		SetToDo(PlayerPrefs.GetString("i_playerdata_todo"));
		SetUlt(PlayerPrefs.GetInt("i_playerdata_ult"));
		SetUltNum(PlayerPrefs.GetInt("i_playerdata_ultnum"));
		SetMidia(PlayerPrefs.GetInt("i_playerdata_midia"));
		SetLanguage(PlayerPrefs.GetInt("i_playerdata_language"));
	}

	/// <summary>
	/// Writes the live state to the "i_" keys that LoadGame reads back, in the same set of fields.
	/// PlayerName, difficulty and FontSize are not included.
	/// </summary>
	public virtual void InstanceData()
	{
		PlayerPrefs.SetInt("i_playerdata_fame", GetFame());
		PlayerPrefs.SetInt("i_playerdata_bad", GetBad());
		PlayerPrefs.SetInt("i_playerdata_pay", GetPay());
		PlayerPrefs.SetInt("i_playerdata_ring", GetRing());
		PlayerPrefs.SetInt("i_playerdata_year", GetYear());
		PlayerPrefs.SetInt("i_playerdata_month", GetMonth());
		PlayerPrefs.SetInt("i_playerdata_day", GetDay());
		PlayerPrefs.SetInt("i_playerdata_hour", GetHour());
		PlayerPrefs.SetInt("i_playerdata_incity", GetInCity());
		PlayerPrefs.SetInt("i_playerdata_quest", GetQuest());
		PlayerPrefs.SetInt("i_playerdata_questtarget", GetQuestTarget());
		PlayerPrefs.SetInt("i_playerdata_questreward", GetQuestReward());
		PlayerPrefs.SetInt("i_playerdata_questorder", GetQuestOrder());
		PlayerPrefs.SetInt("i_playerdata_questprogress", GetQuestProgress());
		PlayerPrefs.SetInt("i_playerdata_attack", GetAttack());
		PlayerPrefs.SetInt("i_playerdata_neardefence", GetNearDefence());
		PlayerPrefs.SetInt("i_playerdata_fardefence", GetFarDefence());
		PlayerPrefs.SetInt("i_playerdata_charge", GetCharge());
		PlayerPrefs.SetInt("i_playerdata_speed", GetSpeed());
		PlayerPrefs.SetInt("i_playerdata_travel", GetTravel());
		PlayerPrefs.SetInt("i_playerdata_hp", GetHP());
		PlayerPrefs.SetInt("i_playerdata_maxarmy", GetMaxArmy());
		PlayerPrefs.SetInt("i_playerdata_heal", GetHeal());
		PlayerPrefs.SetInt("i_playerdata_progress", GetProgress());
		PlayerPrefs.SetInt("i_playerdata_m_attack", GetMAttack());
		PlayerPrefs.SetInt("i_playerdata_m_defence", GetMDefence());
		PlayerPrefs.SetInt("i_playerdata_m_hp", GetMHP());
		PlayerPrefs.SetString("i_playerdata_called", GetCalled());
		PlayerPrefs.SetString("i_playerdata_todo", GetToDo());
		PlayerPrefs.SetInt("i_playerdata_ult", GetUlt());
		PlayerPrefs.SetInt("i_playerdata_ultnum", GetUltNum());
		PlayerPrefs.SetInt("i_playerdata_midia", GetMidia());
		PlayerPrefs.SetInt("i_playerdata_language", GetLanguage());
	}

	/// <summary>
	/// Mirrors InstanceData into the "s_" keys that LoadData reads back.
	/// </summary>
	public virtual void SaveData()
	{
		PlayerPrefs.SetInt("s_playerdata_fame", GetFame());
		PlayerPrefs.SetInt("s_playerdata_bad", GetBad());
		PlayerPrefs.SetInt("s_playerdata_pay", GetPay());
		PlayerPrefs.SetInt("s_playerdata_ring", GetRing());
		PlayerPrefs.SetInt("s_playerdata_year", GetYear());
		PlayerPrefs.SetInt("s_playerdata_month", GetMonth());
		PlayerPrefs.SetInt("s_playerdata_day", GetDay());
		PlayerPrefs.SetInt("s_playerdata_hour", GetHour());
		PlayerPrefs.SetInt("s_playerdata_incity", GetInCity());
		PlayerPrefs.SetInt("s_playerdata_quest", GetQuest());
		PlayerPrefs.SetInt("s_playerdata_questtarget", GetQuestTarget());
		PlayerPrefs.SetInt("s_playerdata_questreward", GetQuestReward());
		PlayerPrefs.SetInt("s_playerdata_questorder", GetQuestOrder());
		PlayerPrefs.SetInt("s_playerdata_questprogress", GetQuestProgress());
		PlayerPrefs.SetInt("s_playerdata_attack", GetAttack());
		PlayerPrefs.SetInt("s_playerdata_neardefence", GetNearDefence());
		PlayerPrefs.SetInt("s_playerdata_fardefence", GetFarDefence());
		PlayerPrefs.SetInt("s_playerdata_charge", GetCharge());
		PlayerPrefs.SetInt("s_playerdata_speed", GetSpeed());
		PlayerPrefs.SetInt("s_playerdata_travel", GetTravel());
		PlayerPrefs.SetInt("s_playerdata_hp", GetHP());
		PlayerPrefs.SetInt("s_playerdata_maxarmy", GetMaxArmy());
		PlayerPrefs.SetInt("s_playerdata_heal", GetHeal());
		PlayerPrefs.SetInt("s_playerdata_progress", GetProgress());
		PlayerPrefs.SetInt("s_playerdata_m_attack", GetMAttack());
		PlayerPrefs.SetInt("s_playerdata_m_defence", GetMDefence());
		PlayerPrefs.SetInt("s_playerdata_m_hp", GetMHP());
		PlayerPrefs.SetString("s_playerdata_called", GetCalled());
		PlayerPrefs.SetString("s_playerdata_todo", GetToDo());
		PlayerPrefs.SetInt("s_playerdata_ult", GetUlt());
		PlayerPrefs.SetInt("s_playerdata_ultnum", GetUltNum());
		PlayerPrefs.SetInt("s_playerdata_midia", GetMidia());
		PlayerPrefs.SetInt("s_playerdata_language", GetLanguage());
	}

	public virtual void SetName(string str)
	{
		PlayerName = str;
	}

	public virtual string GetName()
	{
		return PlayerName;
	}

	public virtual void SetCalled(string str)
	{
		Called = str;
	}

	public virtual string GetCalled()
	{
		return Called;
	}

	/// <summary>
	/// Caps at 1000 with no lower bound: 1500 becomes 1000, and -20 stays -20.
	/// </summary>
	public virtual void SetPay(int pay)
	{
		payment = pay;
		if (1000 < payment)
		{
			payment = 1000;
		}
	}

	public virtual int GetPay()
	{
		return payment;
	}

	/// <summary>
	/// Stores the value without clamping, unlike AddFame. Used by both load paths.
	/// </summary>
	public virtual void SetFame(int num)
	{
		fame = num;
	}

	/// <summary>
	/// Adds a signed amount and clamps to 0..MaxFame. Example: 9990 + 20 gives 9999, and 5 - 10
	/// gives 0.
	/// </summary>
	public virtual void AddFame(int @add)
	{
		fame = fame + @add;
		if (fame > MaxFame)
		{
			fame = MaxFame;
		}
		else if (fame < 0)
		{
			fame = 0;
		}
	}

	public virtual int GetFame()
	{
		return fame;
	}

	public virtual void SetBad(int num)
	{
		bad = num;
	}

	/// <summary>
	/// Same clamping as AddFame, using MaxBad.
	/// </summary>
	public virtual void AddBad(int @add)
	{
		bad = bad + @add;
		if (bad > MaxBad)
		{
			bad = MaxBad;
		}
		else if (bad < 0)
		{
			bad = 0;
		}
	}

	public virtual int GetBad()
	{
		return bad;
	}

	public virtual void SetRing(int num)
	{
		ring = num;
	}

	/// <summary>
	/// Same clamping, using MaxRing. Example: 100 - 250 gives 0.
	/// </summary>
	public virtual void AddRing(int @add)
	{
		ring = ring + @add;
		if (ring > MaxRing)
		{
			ring = MaxRing;
		}
		else if (ring < 0)
		{
			ring = 0;
		}
	}

	public virtual int GetRing()
	{
		return ring;
	}

	public virtual void SetYear(int num)
	{
		year = num;
	}

	public virtual void SetMonth(int num)
	{
		month = num;
	}

	public virtual void SetDay(int num)
	{
		day = num;
	}

	public virtual void SetHour(int num)
	{
		hour = num;
	}

	/// <summary>
	/// Advances one hour on a calendar of 24 hours, 30-day months and 12 months. Example: hour 23,
	/// day 30, month 12, year 646 rolls to hour 0, day 1, month 1, year 647. The Set methods do no
	/// range checks, so loaded values outside these ranges roll over only once they pass the limits
	/// checked here.
	/// </summary>
	public virtual void AddHour()
	{
		hour++;
		if (hour > 23)
		{
			hour = 0;
			day++;
			if (day > 30)
			{
				day = 1;
				month++;
				if (month > 12)
				{
					month = 1;
					year++;
				}
			}
		}
	}

	public virtual int GetYear()
	{
		return year;
	}

	public virtual int GetMonth()
	{
		return month;
	}

	public virtual int GetDay()
	{
		return day;
	}

	public virtual int GetHour()
	{
		return hour;
	}

	/// <summary>
	/// Returns the hours left in the current day as text, not a date. Hour 12 gives "12" and hour 0
	/// gives "24".
	/// </summary>
	public virtual string GetDateString()
	{
		return RuntimeServices.op_Addition(string.Empty, 24 - hour);
	}

	public virtual void SetInCity(int id)
	{
		inCity = id;
	}

	public virtual int GetInCity()
	{
		return inCity;
	}

	/// <summary>
	/// Starts a quest: it stores the four values, resets progress to 0 and writes those five fields
	/// to the "i_" keys at once. LoadGame then sees the new quest even if InstanceData is not
	/// called afterwards.
	/// </summary>
	public virtual void NewQuest(int id, int target, int reward, int order)
	{
		quest = id;
		questtarget = target;
		questreward = reward;
		questorder = order;
		SetQuestProgress(0);
		PlayerPrefs.SetInt("i_playerdata_quest", GetQuest());
		PlayerPrefs.SetInt("i_playerdata_questtarget", GetQuestTarget());
		PlayerPrefs.SetInt("i_playerdata_questreward", GetQuestReward());
		PlayerPrefs.SetInt("i_playerdata_questorder", GetQuestOrder());
		PlayerPrefs.SetInt("i_playerdata_questprogress", GetQuestProgress());
	}

	/// <summary>
	/// Stores the quest values only, with no progress reset and no PlayerPrefs write. The load
	/// paths use it before restoring progress separately.
	/// </summary>
	public virtual void SetQuest(int id, int target, int reward, int order)
	{
		quest = id;
		questtarget = target;
		questreward = reward;
		questorder = order;
	}

	public virtual void SetQuestProgress(int prog)
	{
		questprogress = prog;
	}

	/// <summary>
	/// Adds progress, caps it at questorder and writes only the progress key to the "i_" slot.
	/// There is no lower bound. Example: order 5 and progress 4, plus 3, gives 5.
	/// </summary>
	public virtual void AddQuestProgress(int prog)
	{
		questprogress = questprogress + prog;
		if (questprogress > GetQuestOrder())
		{
			questprogress = GetQuestOrder();
		}
		PlayerPrefs.SetInt("i_playerdata_questprogress", GetQuestProgress());
	}

	public virtual int GetQuest()
	{
		return quest;
	}

	public virtual int GetQuestTarget()
	{
		return questtarget;
	}

	public virtual int GetQuestReward()
	{
		return questreward;
	}

	public virtual int GetQuestOrder()
	{
		return questorder;
	}

	public virtual int GetQuestProgress()
	{
		return questprogress;
	}

	/// <summary>
	/// Chooses a goal text from fame and the "i_unitdata0_UnitRank" preference, so it reflects the
	/// last value written to that key rather than live unit data. Ranks 2, 3 and 4 switch text at
	/// fame 100, 500 and 1000. Rank 5 needs fame of at least 1000. Any other combination, such as
	/// rank 1 or rank 5 with fame below 1000, returns null.
	/// </summary>
	public virtual string GetTargetInfo()
	{
		string returnvalue = null;
		if (GetFame() >= 1000 && 5 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u3059\u3079\u3066\u306e\u62e0\u70b9\u3092\u5236\u5727\u3057\u3001\u4e16\u754c\u3092\u7d71\u4e00\u3059\u308b";
			}
			else
			{
				returnvalue = "\u3059\u3079\u3066\u306e\u62e0\u70b9\u3092\u5236\u5727\u3057\u3001\u4e16\u754c\u3092\u7d71\u4e00\u3059\u308b";
			}
		}
		else if (GetFame() >= 1000 && 4 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u90fd\u5e02\u306e\u885b\u5175\u306b\u8a71\u3057\u304b\u3051\u3001\u652f\u914d\u8005\u3068\u306a\u308b";
			}
			else
			{
				returnvalue = "\u90fd\u5e02\u306e\u885b\u5175\u306b\u8a71\u3057\u304b\u3051\u3001\u652f\u914d\u8005\u3068\u306a\u308b";
			}
		}
		else if (GetFame() < 1000 && 4 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u652f\u914d\u8005\u3068\u306a\u308b\u305f\u3081\u3001\u540d\u58f0\u3092\uff11\uff10\uff10\uff10\u307e\u3067\u9ad8\u3081\u308b";
			}
			else
			{
				returnvalue = "\u652f\u914d\u8005\u3068\u306a\u308b\u305f\u3081\u3001\u540d\u58f0\u3092\uff11\uff10\uff10\uff10\u307e\u3067\u9ad8\u3081\u308b";
			}
		}
		else if (GetFame() >= 500 && 3 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u90fd\u5e02\u306e\u885b\u5175\u306b\u8a71\u3057\u304b\u3051\u3001\u9818\u4e3b\u3068\u306a\u308b";
			}
			else
			{
				returnvalue = "\u90fd\u5e02\u306e\u885b\u5175\u306b\u8a71\u3057\u304b\u3051\u3001\u9818\u4e3b\u3068\u306a\u308b";
			}
		}
		else if (GetFame() < 500 && 3 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u9818\u4e3b\u3068\u306a\u308b\u305f\u3081\u3001\u540d\u58f0\u3092\uff15\uff10\uff10\u307e\u3067\u9ad8\u3081\u308b";
			}
			else
			{
				returnvalue = "\u9818\u4e3b\u3068\u306a\u308b\u305f\u3081\u3001\u540d\u58f0\u3092\uff15\uff10\uff10\u307e\u3067\u9ad8\u3081\u308b";
			}
		}
		else if (GetFame() >= 100 && 2 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u597d\u304d\u306a\u90fd\u5e02\u306e\u885b\u5175\u306b\u8a71\u3057\u304b\u3051\u3001\u9a0e\u58eb\u3068\u306a\u308b";
			}
			else
			{
				returnvalue = "\u597d\u304d\u306a\u90fd\u5e02\u306e\u885b\u5175\u306b\u8a71\u3057\u304b\u3051\u3001\u9a0e\u58eb\u3068\u306a\u308b";
			}
		}
		else if (GetFame() < 100 && 2 == PlayerPrefs.GetInt("i_unitdata0_UnitRank"))
		{
			if (GetLanguage() == 0)
			{
				returnvalue = "\u9a0e\u58eb\u3068\u306a\u308b\u305f\u3081\u3001\u540d\u58f0\u3092\uff11\uff10\uff10\u307e\u3067\u9ad8\u3081\u308b";
			}
			else
			{
				returnvalue = "\u9a0e\u58eb\u3068\u306a\u308b\u305f\u3081\u3001\u540d\u58f0\u3092\uff11\uff10\uff10\u307e\u3067\u9ad8\u3081\u308b";
			}
		}
		return returnvalue;
	}

	/// <summary>
	/// Builds the quest line by reading a name from PlayerPrefs under a key built from questtarget.
	/// For quest 0 and target 3 the key is "i_factiondata3_FactionName". A missing key gives an
	/// empty name, so only the fixed text remains.
	/// </summary>
	public virtual string GetQuestInfo()
	{
		string returnvalue = null;
		// Quest 0 is the only type that shows progress, as questprogress and questorder joined by
		// a slash inside brackets.
		if (0 == quest)
		{
			if (GetLanguage() == 0)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_factiondata", questtarget), "_FactionName")), "\u306e\u5175\u3092\u6483\u7834\u3059\u308b\uff08"), questprogress), "/"), questorder), "\uff09");
			}
			else if (GetLanguage() == 2)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u64ca\u6557", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_factiondata", questtarget), "_FactionName"))), "\u7684\u8ecd\u968a\uff08"), questprogress), "/"), questorder), "\uff09");
			}
			else if (GetLanguage() == 3)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u51fb\u6e83", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_factiondata", questtarget), "_FactionName"))), "\u5175\uff08"), questprogress), "/"), questorder), "\uff09");
			}
			else
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Defeat some ", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_factiondata", questtarget), "_FactionName"))), "\uff08"), questprogress), "/"), questorder), "\uff09");
			}
		}
		else if (1 == quest)
		{
			// Quests 1 and 2 take the name from the "i_basedata" keys, and quest 3 from the
			// "i_unitdata" keys, using questtarget as the index.
			if (GetLanguage() == 0)
			{
				returnvalue = RuntimeServices.op_Addition(PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName")), "\u3092\u5473\u65b9\u3068\u5171\u306b\u653b\u7565\u3059\u308b");
			}
			else if (GetLanguage() == 2)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u8207\u4f60\u7684\u76df\u53cb\u653b\u9677", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName"))), string.Empty);
			}
			else if (GetLanguage() == 3)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u4e0e\u6211\u65b9\u5171\u540c\u653b\u6253", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName"))), string.Empty);
			}
			else
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Conquer ", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName"))), " with your allies"), string.Empty);
			}
		}
		else if (2 == quest)
		{
			if (GetLanguage() == 0)
			{
				returnvalue = RuntimeServices.op_Addition(PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName")), "\u3092\u5473\u65b9\u3068\u5171\u306b\u9632\u885b\u3059\u308b");
			}
			else if (GetLanguage() == 2)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u8207\u4f60\u7684\u76df\u53cb\u5b88\u885b", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName"))), string.Empty);
			}
			else if (GetLanguage() == 3)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u4e0e\u6211\u65b9\u5171\u540c " + "\u9632\u5fa1", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName"))), string.Empty);
			}
			else
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Defend ", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_basedata", questtarget), "_BaseName"))), " with your allies"), string.Empty);
			}
		}
		else if (3 == quest)
		{
			if (GetLanguage() == 0)
			{
				returnvalue = RuntimeServices.op_Addition(PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata", questtarget), "_UnitName")), "\u306b\u4e0e\u3048\u308b\u57ce\u306e\u5927\u81e3\u3068\u8a71\u3092\u3059\u308b");
			}
			else if (GetLanguage() == 2)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u8207\u57ce\u5821\u5927\u81e3\u8aaa\u4f60\u60f3\u518a\u5c01", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata", questtarget), "_UnitName"))), string.Empty);
			}
			else if (GetLanguage() == 3)
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("\u4e0e\u8d50\u7ed9", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata", questtarget), "_UnitName"))), "\u7684\u57ce\u5821\u5927\u81e3\u8c08\u8bdd");
			}
			else
			{
				returnvalue = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Talk to the Minister of the castle you want to grant ", PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("i_unitdata", questtarget), "_UnitName"))), string.Empty);
			}
		}
		else if (GetLanguage() == 0)
		{
			returnvalue = "\u73fe\u5728\u30af\u30a8\u30b9\u30c8\u3092\u53d7\u3051\u3066\u3044\u307e\u305b\u3093";
		}
		else if (GetLanguage() == 2)
		{
			returnvalue = "\u4f60\u9084\u6c92\u6709\u63a5\u53d7\u4efb\u4f55\u4efb\u52d9";
		}
		else if (GetLanguage() == 3)
		{
			returnvalue = "\u76ee\u524d\u6ca1\u6709\u53d7\u6258\u4efb\u52a1";
		}
		else
		{
			returnvalue = "You have not accepted any quests";
		}
		return returnvalue;
	}

	/// <summary>
	/// Resets only the quest id in memory. Target, reward, order and progress keep their old values
	/// until the next NewQuest, and the saved "i_" quest key keeps its value until InstanceData
	/// runs.
	/// </summary>
	public virtual void EndQuest()
	{
		quest = -1;
	}

	public virtual void SetAttack(int num)
	{
		attack = num;
	}

	public virtual int GetAttack()
	{
		return attack;
	}

	public virtual void SetNearDefence(int num)
	{
		neardefence = num;
	}

	public virtual int GetNearDefence()
	{
		return neardefence;
	}

	public virtual void SetFarDefence(int num)
	{
		fardefence = num;
	}

	public virtual int GetFarDefence()
	{
		return fardefence;
	}

	public virtual void SetCharge(int num)
	{
		charge = num;
	}

	public virtual int GetCharge()
	{
		return charge;
	}

	public virtual void SetSpeed(int num)
	{
		speed = num;
	}

	public virtual int GetSpeed()
	{
		return speed;
	}

	public virtual void SetTravel(int num)
	{
		travel = num;
	}

	public virtual int GetTravel()
	{
		return travel;
	}

	public virtual void SetHP(int num)
	{
		hp = num;
	}

	public virtual int GetHP()
	{
		return hp;
	}

	public virtual void SetMaxArmy(int num)
	{
		maxarmy = num;
	}

	public virtual int GetMaxArmy()
	{
		return maxarmy;
	}

	public virtual void SetHeal(int num)
	{
		heal = num;
	}

	public virtual int GetHeal()
	{
		return heal;
	}

	public virtual void SetMAttack(int num)
	{
		m_attack = num;
	}

	public virtual int GetMAttack()
	{
		return m_attack;
	}

	public virtual void SetMDefence(int num)
	{
		m_defence = num;
	}

	public virtual int GetMDefence()
	{
		return m_defence;
	}

	public virtual void SetMHP(int num)
	{
		m_hp = num;
	}

	public virtual int GetMHP()
	{
		return m_hp;
	}

	/// <summary>
	/// Returns 100 + level, so level 25 gives 125 and level 0 gives the base 100.
	/// </summary>
	public virtual int GetNormalStatus(int level)
	{
		return 100 + level * 1;
	}

	/// <summary>
	/// Same base 100 plus the stored hp level. Example: hp 30 gives 130.
	/// </summary>
	public virtual int GetHPStatus()
	{
		return 100 + GetHP() * 1;
	}

	/// <summary>
	/// Base 100 plus the m_hp level, built the same way as GetHPStatus.
	/// </summary>
	public virtual int GetMidiaHPStatus()
	{
		return 100 + GetMHP() * 1;
	}

	/// <summary>
	/// Unlike the HP versions, this and GetHealStatus return the stored value with no base added.
	/// </summary>
	public virtual int GetMaxArmyStatus()
	{
		return GetMaxArmy();
	}

	public virtual int GetHealStatus()
	{
		return GetHeal();
	}

	/// <summary>
	/// Cost is level × 10 with a floor of 1. Level 7 costs 70, and level 0 or any negative level
	/// costs 1.
	/// </summary>
	public virtual int GetNeedMoney(int level)
	{
		int cost = level * 10;
		if (1 > cost)
		{
			cost = 1;
		}
		return cost;
	}

}
