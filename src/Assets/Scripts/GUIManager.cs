/*
 * Draws the game's interface every OnGUI pass and offers Show/Hide setters that event code calls
 * to change what is drawn. The public isEvent flag picks one of two modes. Field mode shows the
 * status bar, the log and to-do line, and context buttons chosen from the distance between unit 0
 * and battles, other units and bases. Event mode disables the joystick and draws info, choice,
 * dialogue, face, text-entry and map overlays. Buttons hand control back to EventManager through
 * StartEvent or RunEvent, FixedUpdate pans the map overlay, and the rest forwards camera targets
 * and fades.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Manager components are looked up once in Start; OnGUI uses them without null checks.
	/// </summary>
	private EventManager @event;

	private UnitManager unitmanager;

	private BaseManager basemanager;

	private BattleManager battlemanager;

	private PlayerManager playermanager;

	private FactionManager factionmanager;

	private PlayerControll player;

	public GUISkin Skin;

	/// <summary>
	/// Screen width and height, cached in Start. Every layout rectangle is a fraction of these, so
	/// a resolution change after Start is not followed.
	/// </summary>
	private float sw;

	private float sh;

	/// <summary>
	/// Selects the OnGUI mode: false draws the field HUD and enables the joystick, true draws the
	/// event overlays and disables it.
	/// </summary>
	public bool isEvent;

	private Rect toprect;

	public Texture2D TopBar;

	private GUIStyle TopUIStyle;

	private Rect daterect;

	private string DateStr;

	private Rect ringrect;

	private Rect ringiconrect;

	public Texture2D Ring;

	private Rect famerect;

	private Rect fameiconrect;

	public Texture2D Fame;

	private Rect badrect;

	private Rect badiconrect;

	public Texture2D Bad;

	public Texture2D TimeIcn;

	private GUIStyle InfoStyle;

	private Rect InfoRect;

	private string InfoStr;

	private GUIStyle LogStyle;

	private Rect Logrect;

	/// <summary>
	/// Newest log line. LogStr1 to LogStr9 hold the nine lines before it, shifted down by SetLog so
	/// the history keeps ten lines.
	/// </summary>
	private string LogStr;

	private string LogStr1;

	private string LogStr2;

	private string LogStr3;

	private string LogStr4;

	private string LogStr5;

	private string LogStr6;

	private string LogStr7;

	private string LogStr8;

	private string LogStr9;

	private Rect Todorect;

	public GUITexture BackGround;

	private float BGWidth;

	private float BGHeight;

	public Texture2D[] BG;

	/// <summary>
	/// Copied onto BackGround.enabled on every OnGUI pass, so only this flag needs to change.
	/// </summary>
	private bool isBGVisible;

	public Texture2D[] FG;

	/// <summary>
	/// Index into FG for the face drawn beside dialogue. ShowTalk passes the unit id here, so unit
	/// ids and FG slots must line up.
	/// </summary>
	private int FaceID;

	private Rect facerect;

	private bool isFGVisible;

	private Rect selectrect;

	private string selectStr0;

	private string selectStr1;

	private string selectStr2;

	private string selectStr3;

	private string selectStr4;

	/// <summary>
	/// Number of choice buttons drawn in event mode, 0 to 4. A nonzero value also suppresses the
	/// dialogue next button.
	/// </summary>
	private int selectnum;

	private Rect textrect;

	private string textStr;

	private bool isTextVisible;

	private GUIStyle TalkStyle;

	private Rect talkrect;

	private string talkStr;

	private bool isTalkVisible;

	private Rect nextrect;

	private GUIStyle NextStyle;

	private bool isNextVisible;

	private Rect mainrect1;

	private Rect mainrect2;

	private Rect mainrect3;

	private Rect mainrect4;

	private GUIStyle mainstyle1;

	private GUIStyle mainstyle2;

	private GUIStyle mainstyle3;

	private GUIStyle mainstyle4;

	private Rect setrect;

	private GUIStyle setstyle;

	private Rect logbtnrect;

	private GUIStyle logbtnstyle;

	private bool isFullLog;

	private bool isMap;

	/// <summary>
	/// Pan offset of the map overlay in pixels. It is changed only in FixedUpdate, which clamps it.
	/// </summary>
	private int MapX;

	private int MapY;

	private Rect MapRect;

	private GUIStyle MapStyle;

	private Rect TipRect;

	private Rect TipTextRect;

	private GUIStyle TipStyle;

	public Texture2D EmpireTip;

	public Texture2D KingdomTip;

	public Texture2D RepublicTip;

	public Texture2D HolyTip;

	public Texture2D SelfTip;

	public Texture2D EmpireTip_s;

	public Texture2D KingdomTip_s;

	public Texture2D RepublicTip_s;

	public Texture2D HolyTip_s;

	public Texture2D MyCastleTip;

	/// <summary>
	/// Text-field contents. ShowEditText seeds the value and GetEditedText returns what was typed.
	/// </summary>
	private string EditedText;

	private bool isEditTextVisible;

	private Rect edittextrect;

	private GUIStyle edittextstyle;

	private CameraControll cam;

	public Font font;

	public int fontsize;

	/// <summary>
	/// Defaults set at construction: 10 background slots, 30 face slots, and an 800x480 source size
	/// that ResizeToFullScreen scales from. Serialized Inspector values replace the public arrays.
	/// </summary>
	public GUIManager()
	{
		BGWidth = 800;
		BGHeight = 480;
		BG = new Texture2D[10];
		FG = new Texture2D[30];
		EditedText = "Enter Text";
	}

	public void Start()
	{
		// Lookups go by object name, so the scene must contain objects named Managers and Player
		// with these components, plus a main camera with CameraControll.
		cam = (CameraControll)Camera.main.GetComponent(typeof(CameraControll));
		@event = (EventManager)GameObject.Find("Managers").GetComponent(typeof(EventManager));
		unitmanager = (UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		basemanager = (BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
		battlemanager = (BattleManager)GameObject.Find("Managers").GetComponent(typeof(BattleManager));
		playermanager = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		factionmanager = (FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
		player = (PlayerControll)GameObject.Find("Player").GetComponent(typeof(PlayerControll));
		sw = Screen.width;
		sh = Screen.height;
		font = playermanager.GetGUIFont();
		// PlayerPrefs returns 0 when the key is absent, and a GUIStyle fontSize of 0 means the
		// font's own size.
		fontsize = PlayerPrefs.GetInt("fontsize");
	}

	public void OnGUI()
	{
		// Each style below is fetched from the skin and given the shared font and size right
		// before use, because the skin's style objects are shared between all draws.
		GUI.skin = Skin;
		// The top strip is one tenth of the screen height: 800x48 at 800x480, with 48x48 icons.
		toprect = new Rect(0, 0, sw, sh / 10);
		GUI.DrawTexture(toprect, TopBar, ScaleMode.StretchToFill, true, 0);
		TopUIStyle = GUI.skin.GetStyle("TopUI");
		TopUIStyle.font = font;
		TopUIStyle.fontSize = fontsize;
		// The time icon sits two icon widths in from the right edge (x = 800 - 96 = 704 at
		// 800x480). The date box after it has zero width at x = sw, so the TopUI style decides
		// where the text lands.
		badiconrect = new Rect(sw - sh / 10 * 2, 0, sh / 10, sh / 10);
		GUI.DrawTexture(badiconrect, TimeIcn, ScaleMode.StretchToFill, true, 0);
		daterect = new Rect(sw, 0, 0, sh / 10);
		// Language 2 gets " ." appended to the date; every other language gets a full-width space.
		if (playermanager.GetLanguage() == 2)
		{
			DateStr = playermanager.GetDateString() + " .";
		}
		else
		{
			DateStr = playermanager.GetDateString() + "　";
		}
		GUI.Box(daterect, DateStr, TopUIStyle);
		// A second style serves the ring count and army labels. The badiconrect variable is reused
		// for the Bad icon at the screen centre.
		TopUIStyle = GUI.skin.GetStyle("TopUILeft");
		TopUIStyle.font = font;
		TopUIStyle.fontSize = fontsize;
		ringiconrect = new Rect(0, 0, sh / 10, sh / 10);
		GUI.DrawTexture(ringiconrect, Ring, ScaleMode.StretchToFill, true, 0);
		ringrect = new Rect(sh / 10, 0, 0, sh / 10);
		GUI.Box(ringrect, playermanager.GetRing() + string.Empty, TopUIStyle);
		badiconrect = new Rect(sw / 2 - sh / 10 * 2, 0, sh / 10, sh / 10);
		GUI.DrawTexture(badiconrect, Bad, ScaleMode.StretchToFill, true, 0);
		badrect = new Rect(sw / 2 - sh / 10, 0, 0, sh / 10);
		// Army is shown as current/maximum for unit 0, the unit that all proximity checks below
		// measure from.
		GUI.Box(badrect, UnitManager.unitdata[0].GetArmy() + "/" + UnitManager.unitdata[0].GetMaxArmy(), TopUIStyle);
		if (isBGVisible)
		{
			BackGround.enabled = true;
		}
		else
		{
			BackGround.enabled = false;
		}
		if (!isEvent)
		{
			// Called on every pass, so the joystick returns as soon as isEvent drops to false.
			player.EnableJoyStick();
			LogStyle = GUI.skin.GetStyle("todo");
			LogStyle.font = font;
			LogStyle.fontSize = fontsize;
			Todorect = new Rect(0, sh / 10 + sh / 15, sw, sh / 15);
			GUI.Box(Todorect, playermanager.GetToDo(), LogStyle);
			LogStyle = GUI.skin.GetStyle("Log");
			LogStyle.font = font;
			LogStyle.fontSize = fontsize;
			// The collapsed log shows only the newest line in an sh/15 strip. The full log shows
			// all ten lines in half the screen height.
			if (!isFullLog)
			{
				Logrect = new Rect(0, sh / 10, sw, sh / 15);
				GUI.Box(Logrect, GetLog(), LogStyle);
			}
			else
			{
				Logrect = new Rect(0, sh / 10, sw, sh / 2);
				GUI.Box(Logrect, GetFullLog(), LogStyle);
			}
			// Proximity flags that decide which context button and tutorial apply during this
			// pass.
			bool nearBattle = false;
			bool nearSiege = false;
			bool canTalk = false;
			bool canEnter = false;
			int i = 0;
			for (int length = BattleManager.battle.Length; i < length; i++)
			{
				if (BattleManager.battle[i] == null)
				{
					continue;
				}
				// !(1f <= d) means a distance strictly below 1. A nearby non-siege battle allows
				// talking, and a nearby siege allows entering. Null battle slots are skipped, but
				// battledata is indexed with the same i.
				if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BattleManager.battle[i].transform.position)) && !BattleManager.battledata[i].GetIsSiege())
				{
					canTalk = true;
					nearBattle = true;
				}
				else if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BattleManager.battle[i].transform.position)) && BattleManager.battledata[i].GetIsSiege())
				{
					canEnter = true;
					nearSiege = true;
				}
			}
			int j = 1;
			// The loop starts at 1 to skip unit 0 itself. Another unit allows talking only if it
			// is within 1, GetIsAlive is nonzero, and it is not in Battle, Recover or Defending.
			for (int length = UnitManager.unit.Length; j < length; j++)
			{
				if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, UnitManager.unit[j].transform.position)) && UnitManager.unitdata[j].GetAlgo() != AlgoType.Battle && UnitManager.unitdata[j].GetAlgo() != AlgoType.Recover && UnitManager.unitdata[j].GetAlgo() != AlgoType.Defending && UnitManager.unitdata[j].GetIsAlive() != 0)
				{
					canTalk = true;
				}
			}
			int k = 0;
			// IB entries use a tighter 0.5 radius and may be null; base entries use 1 and are not
			// null-checked.
			for (int length = BaseManager.IB.Length; k < length; k++)
			{
				if (!(BaseManager.IB[k] == null) && !(0.5f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.IB[k].transform.position)))
				{
					canEnter = true;
				}
			}
			int l = 0;
			for (int length = BaseManager.@base.Length; l < length; l++)
			{
				if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[l].transform.position)))
				{
					canEnter = true;
				}
			}
			// Four square buttons sw/8 wide, raised sw/100 off the bottom. At 800x480: size 100, y
			// = 372, talk and enter share the centre slot at x = 350, item is at 200 and map at
			// 500. Enter takes precedence, so only one of talk or enter is drawn.
			mainrect1 = new Rect(sw / 2 - sw / 8 / 2, sh - sw / 8 - sw / 100, sw / 8, sw / 8);
			mainrect2 = new Rect(sw / 2 - sw / 8 / 2, sh - sw / 8 - sw / 100, sw / 8, sw / 8);
			mainrect3 = new Rect(sw / 2 - sw / 8 * 2, sh - sw / 8 - sw / 100, sw / 8, sw / 8);
			mainrect4 = new Rect(sw / 2 + sw / 8 * 1, sh - sw / 8 - sw / 100, sw / 8, sw / 8);
			// While the player moves or touches the stick, the same layout is drawn with Off
			// styles whose buttons do nothing. The tutorial triggers still run.
			if (!player.isMoving && !player.isStickTouched)
			{
				if (canEnter)
				{
					// Because this is an else-if chain, only the first condition that matches is
					// tried on each pass. A branch whose base test then fails still blocks the
					// branches after it.
					if (@event.GetFlag(0) == 7)
					{
						@event.StartEvent((int)EventID.EnterTutorealSub);
					}
					else if (@event.GetFlag(0) >= 20 && @event.GetFlag(4) == 1 && @event.GetFlag(6) != 1)
					{
						// Finds a base within 1 unit, keeping the highest index if several
						// qualify. If none qualifies it stays -1 and no tutorial starts.
						int nearBase = -1;
						int n = 0;
						for (int length = BaseManager.@base.Length; n < length; n++)
						{
							if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[n].transform.position)))
							{
								nearBase = n;
							}
						}
						// Matches the nearby base against the index that unit 0's faction returns
						// from GetConquest.
						if (nearBase >= 0 && nearBase == FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetConquest())
						{
							@event.StartEvent((int)EventID.ConquestSubTutoreal);
						}
					}
					else if (@event.GetFlag(0) >= 20 && @event.GetFlag(5) == 1 && @event.GetFlag(7) != 1)
					{
						int nearBase = -1;
						int n = 0;
						for (int length = BaseManager.@base.Length; n < length; n++)
						{
							if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[n].transform.position)))
							{
								nearBase = n;
							}
						}
						if (nearBase >= 0 && nearBase == FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetDefend())
						{
							@event.StartEvent((int)EventID.DefendSubTutoreal);
						}
					}
					else if (@event.GetFlag(0) >= 24 && @event.GetFlag(8) != 1)
					{
						int nearBase = -1;
						int n = 0;
						for (int length = BaseManager.@base.Length; n < length; n++)
						{
							if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[n].transform.position)))
							{
								nearBase = n;
							}
						}
						// Owner 0 is the same owner id for which the map draws MyCastleTip.
						if (nearBase >= 0 && BaseManager.basedata[nearBase].GetBaseOwner() == 0)
						{
							@event.StartEvent((int)EventID.FiefSubTutoreal);
						}
					}
					else if (@event.GetFlag(0) >= 29 && @event.GetFlag(20) != 1)
					{
						@event.StartEvent((int)EventID.KingTutoreal);
					}
					else if (@event.GetFlag(16) != 1 && nearSiege)
					{
						@event.StartEvent((int)EventID.JoinSiegeTutoreal);
					}
					mainstyle2 = GUI.skin.GetStyle("EnterBtn");
					mainstyle2.font = font;
					mainstyle2.fontSize = fontsize;
					// The button label is empty, so its look comes entirely from the style.
					if (GUI.Button(mainrect2, string.Empty, mainstyle2))
					{
						@event.StartEvent((int)EventID.EnterEvent);
					}
				}
				else if (canTalk)
				{
					// The battle tutorial applies only when a non-siege battle is near; otherwise
					// the unit tutorial is offered.
					if (@event.GetFlag(14) != 1 && nearBattle)
					{
						@event.StartEvent((int)EventID.JoinBattleTutoreal);
					}
					else if (@event.GetFlag(15) != 1)
					{
						@event.StartEvent((int)EventID.UnitTutoreal);
					}
					mainstyle1 = GUI.skin.GetStyle("TalkBtn");
					mainstyle1.font = font;
					mainstyle1.fontSize = fontsize;
					if (GUI.Button(mainrect1, string.Empty, mainstyle1))
					{
						@event.StartEvent((int)EventID.TalkEvent);
					}
				}
				// Status and map buttons are drawn in field mode whatever is nearby.
				mainstyle3 = GUI.skin.GetStyle("ItemBtn");
				mainstyle3.font = font;
				mainstyle3.fontSize = fontsize;
				if (GUI.Button(mainrect3, string.Empty, mainstyle3))
				{
					@event.StartEvent((int)EventID.StatusEvent);
				}
				mainstyle4 = GUI.skin.GetStyle("MapBtn");
				mainstyle4.font = font;
				mainstyle4.fontSize = fontsize;
				if (GUI.Button(mainrect4, string.Empty, mainstyle4))
				{
					@event.StartEvent((int)EventID.MapEvent);
				}
			}
			else
			{
				// Same tutorial chain as the idle branch above, so tutorials can start while the
				// player is still moving.
				if (canEnter)
				{
					if (@event.GetFlag(0) == 7)
					{
						@event.StartEvent((int)EventID.EnterTutorealSub);
					}
					else if (@event.GetFlag(0) >= 20 && @event.GetFlag(4) == 1 && @event.GetFlag(6) != 1)
					{
						int nearBase = -1;
						int n = 0;
						for (int length = BaseManager.@base.Length; n < length; n++)
						{
							if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[n].transform.position)))
							{
								nearBase = n;
							}
						}
						if (nearBase >= 0 && nearBase == FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetConquest())
						{
							@event.StartEvent((int)EventID.ConquestSubTutoreal);
						}
					}
					else if (@event.GetFlag(0) >= 20 && @event.GetFlag(5) == 1 && @event.GetFlag(7) != 1)
					{
						int nearBase = -1;
						int n = 0;
						for (int length = BaseManager.@base.Length; n < length; n++)
						{
							if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[n].transform.position)))
							{
								nearBase = n;
							}
						}
						if (nearBase >= 0 && nearBase == FactionManager.factiondata[(int)UnitManager.unitdata[0].GetUnitFaction()].GetDefend())
						{
							@event.StartEvent((int)EventID.DefendSubTutoreal);
						}
					}
					else if (@event.GetFlag(0) >= 24 && @event.GetFlag(8) != 1)
					{
						int nearBase = -1;
						int n = 0;
						for (int length = BaseManager.@base.Length; n < length; n++)
						{
							if (!(1f <= Vector3.Distance(UnitManager.unit[0].transform.position, BaseManager.@base[n].transform.position)))
							{
								nearBase = n;
							}
						}
						if (nearBase >= 0 && BaseManager.basedata[nearBase].GetBaseOwner() == 0)
						{
							@event.StartEvent((int)EventID.FiefSubTutoreal);
						}
					}
					else if (@event.GetFlag(0) >= 29 && @event.GetFlag(20) != 1)
					{
						@event.StartEvent((int)EventID.KingTutoreal);
					}
					else if (@event.GetFlag(16) != 1 && nearSiege)
					{
						@event.StartEvent((int)EventID.JoinSiegeTutoreal);
					}
					mainstyle2 = GUI.skin.GetStyle("EnterOffBtn");
					mainstyle2.font = font;
					mainstyle2.fontSize = fontsize;
					// Disabled variant: the click is consumed with no action.
					if (GUI.Button(mainrect2, string.Empty, mainstyle2))
					{
					}
				}
				else if (canTalk)
				{
					if (@event.GetFlag(14) != 1 && nearBattle)
					{
						@event.StartEvent((int)EventID.JoinBattleTutoreal);
					}
					else if (@event.GetFlag(15) != 1)
					{
						@event.StartEvent((int)EventID.UnitTutoreal);
					}
					mainstyle1 = GUI.skin.GetStyle("TalkOffBtn");
					mainstyle1.font = font;
					mainstyle1.fontSize = fontsize;
					if (GUI.Button(mainrect1, string.Empty, mainstyle1))
					{
					}
				}
				mainstyle3 = GUI.skin.GetStyle("ItemOffBtn");
				mainstyle3.font = font;
				mainstyle3.fontSize = fontsize;
				if (GUI.Button(mainrect3, string.Empty, mainstyle3))
				{
				}
				mainstyle4 = GUI.skin.GetStyle("MapOffBtn");
				mainstyle4.font = font;
				mainstyle4.fontSize = fontsize;
				if (GUI.Button(mainrect4, string.Empty, mainstyle4))
				{
				}
			}
			// Settings button, a square just below the top bar at the right edge.
			setrect = new Rect(sw - sh / 10, sh / 10, sh / 10, sh / 10);
			setstyle = GUI.skin.GetStyle("SetBtn");
			setstyle.font = font;
			setstyle.fontSize = fontsize;
			if (GUI.Button(setrect, string.Empty, setstyle))
			{
				@event.StartEvent((int)EventID.SetEvent);
			}
		}
		else
		{
			// Event mode starts here.
			player.DisableJoyStick();
			InfoStyle = GUI.skin.GetStyle("InfoStyle");
			InfoStyle.font = font;
			InfoStyle.fontSize = fontsize;
			InfoRect = new Rect(0, 0, sw, sh);
			// Full-screen info box. HideInfo empties InfoStr, which also removes the next button;
			// that button advances the event with RunEvent(0).
			GUI.Box(InfoRect, InfoStr, InfoStyle);
			if (InfoStr != string.Empty)
			{
				NextStyle = GUI.skin.GetStyle("NextBtn");
				NextStyle.font = font;
				NextStyle.fontSize = fontsize;
				nextrect = new Rect(sw - sh / 6, sh - sh / 6, sh / 6, sh / 6);
				if (GUI.Button(nextrect, string.Empty, NextStyle))
				{
					@event.RunEvent(0);
				}
			}
			// Choice buttons stack down the upper half at y = (sh/2/selectnum)·(i+1). At sh = 480,
			// two choices sit at 120 and 240, and four at 60, 120, 180 and 240. Each is sw/1.2
			// wide and centred, and the clicked index goes to RunEvent.
			for (int i = 0; i < selectnum; i++)
			{
				InfoStyle = GUI.skin.GetStyle("Button");
				InfoStyle.font = font;
				InfoStyle.fontSize = fontsize;
				selectrect = new Rect(sw / 2 - sw / 1.2f / 2, sh / 2 / selectnum + sh / 2 / selectnum * i, sw / 1.2f, sh / 10);
				if (GUI.Button(selectrect, GetSelectStr(i), InfoStyle))
				{
					@event.RunEvent(i);
				}
			}
			// Padding for the bottom-quarter dialogue area, truncated to int: sh = 480 gives 15.
			int margin = (int)(sh / 4 / 8);
			if (isTextVisible)
			{
				// A plain background box is drawn first, then the label is inset by margin on the
				// top and left.
				textrect = new Rect(0, sh / 4 * 3, sw, sh / 4);
				GUI.Box(textrect, string.Empty);
				NextStyle = GUI.skin.GetStyle("Label");
				NextStyle.font = font;
				NextStyle.fontSize = fontsize;
				textrect = new Rect(margin, sh / 4 * 3 + margin, sw - margin, sh / 4 - margin);
				GUI.Label(textrect, textStr, NextStyle);
			}
			if (isTalkVisible)
			{
				TalkStyle = GUI.skin.GetStyle("TalkText");
				TalkStyle.font = font;
				TalkStyle.fontSize = fontsize;
				// Talk text starts to the right of the face square, which takes the first sh/4 of
				// the width.
				talkrect = new Rect(sh / 4 + margin, sh / 4 * 3 + margin, sw - sh / 4 - margin, sh / 4 - margin);
				GUI.Box(talkrect, talkStr, TalkStyle);
			}
			if (isFGVisible)
			{
				// Face square with half-margin padding. margin/2 is integer division, so with
				// margin 15 the side is 120 - 14 = 106.
				facerect = new Rect(margin / 2, sh / 4 * 3 + margin / 2, sh / 4 - margin / 2 * 2, sh / 4 - margin / 2 * 2);
				GUI.DrawTexture(facerect, FG[FaceID], ScaleMode.ScaleToFit, true, 0);
			}
			// Next button just above the dialogue box, drawn only when no choices are shown.
			if (selectnum == 0 && isNextVisible)
			{
				NextStyle = GUI.skin.GetStyle("NextBtn");
				NextStyle.font = font;
				NextStyle.fontSize = fontsize;
				nextrect = new Rect(sw - sh / 6, sh / 4 * 3 - sh / 6, sh / 6, sh / 6);
				if (GUI.Button(nextrect, string.Empty, NextStyle))
				{
					@event.RunEvent(0);
				}
			}
			if (isEditTextVisible)
			{
				edittextstyle = GUI.skin.GetStyle("textfield");
				edittextstyle.font = font;
				edittextstyle.fontSize = fontsize;
				edittextrect = new Rect(sw / 2 - sw / 4, sh / 3, sw / 2, sh / 10);
				// TextField caps the input at 10 characters.
				EditedText = GUI.TextField(edittextrect, EditedText, 10, edittextstyle);
			}
			if (isMap)
			{
				// The map panel is a 1.5·sw square. At MapX = MapY = 0 its top-left sits sw/4
				// above and left of the screen origin.
				MapRect = new Rect(MapX - sw / 2 / 2, MapY - sw / 2 / 2, sw + sw / 2, sw + sw / 2);
				MapStyle = GUI.skin.GetStyle("MapStyle");
				MapStyle.font = font;
				MapStyle.fontSize = fontsize;
				GUI.Box(MapRect, string.Empty, MapStyle);
				TipStyle = GUI.skin.GetStyle("TipStyle");
				TipStyle.font = font;
				TipStyle.fontSize = fontsize;
				// One world unit becomes sw/30 pixels, with x' = scale·x + MapX and y' = −scale·z
				// + sw + MapY, so world z grows up the screen. At sw = 800, a city at x = 15, z =
				// 15 gets its 40px icon at (380 + MapX, 420 + MapY).
				float scale = sw / 30;
				Texture2D image = null;
				int i = 0;
				int faction;
				for (int length = BaseManager.@base.Length; i < length; i++)
				{
					// Cities get sw/20 icons; other bases get sw/30.
					if (BaseManager.basedata[i].GetIsCity())
					{
						TipRect = new Rect(scale * BaseManager.@base[i].transform.position.x + MapX - sw / 20 / 2, -scale * BaseManager.@base[i].transform.position.z + sw + MapY + sw / 20 / 2, sw / 20, sw / 20);
					}
					else
					{
						TipRect = new Rect(scale * BaseManager.@base[i].transform.position.x + MapX - sw / 30 / 2, -scale * BaseManager.@base[i].transform.position.z + sw + MapY + sw / 30 / 2, sw / 30, sw / 30);
					}
					// Faction is read from the unit that owns the base, so owner ids index
					// unitdata.
					faction = (int)UnitManager.unitdata[BaseManager.basedata[i].GetBaseOwner()].GetUnitFaction();
					// Owner 0 gets MyCastleTip whatever its faction. Factions 1 to 4 pick the
					// large texture for cities and the _s texture otherwise.
					if (BaseManager.basedata[i].GetBaseOwner() == 0)
					{
						image = MyCastleTip;
					}
					else if (1 == faction && BaseManager.basedata[i].GetIsCity())
					{
						image = EmpireTip;
					}
					else if (2 == faction && BaseManager.basedata[i].GetIsCity())
					{
						image = KingdomTip;
					}
					else if (3 == faction && BaseManager.basedata[i].GetIsCity())
					{
						image = RepublicTip;
					}
					else if (4 == faction && BaseManager.basedata[i].GetIsCity())
					{
						image = HolyTip;
					}
					else if (1 == faction && !BaseManager.basedata[i].GetIsCity())
					{
						image = EmpireTip_s;
					}
					else if (2 == faction && !BaseManager.basedata[i].GetIsCity())
					{
						image = KingdomTip_s;
					}
					else if (3 == faction && !BaseManager.basedata[i].GetIsCity())
					{
						image = RepublicTip_s;
					}
					else if (4 == faction && !BaseManager.basedata[i].GetIsCity())
					{
						image = HolyTip_s;
					}
					GUI.DrawTexture(TipRect, image, ScaleMode.ScaleToFit, true, 0);
					// Name label is an sw/10 square above the icon; city names are wrapped in 【】.
					TipTextRect = new Rect(scale * BaseManager.@base[i].transform.position.x + MapX - sw / 10 / 2, -scale * BaseManager.@base[i].transform.position.z + sw + MapY - sw / 20, sw / 10, sw / 10);
					if (BaseManager.basedata[i].GetIsCity())
					{
						GUI.Box(TipTextRect, "【" + BaseManager.basedata[i].GetBaseName() + "】", TipStyle);
					}
					else
					{
						GUI.Box(TipTextRect, BaseManager.basedata[i].GetBaseName(), TipStyle);
					}
				}
				// Close button at the bottom-right; it advances the event like the other next
				// buttons.
				NextStyle = GUI.skin.GetStyle("NextBtn");
				NextStyle.font = font;
				NextStyle.fontSize = fontsize;
				nextrect = new Rect(sw - sh / 6, sh - sh / 6, sh / 6, sh / 6);
				if (GUI.Button(nextrect, string.Empty, NextStyle))
				{
					@event.RunEvent(0);
				}
				// Self marker at unit 0's position, sw/20 in size. The pivot is the centre of this
				// rect, and the rotation is the unit's yaw.
				TipRect = new Rect(scale * UnitManager.unit[0].transform.position.x + MapX - sw / 20 / 2, -scale * UnitManager.unit[0].transform.position.z + sw + MapY + sw / 20 / 2, sw / 20, sw / 20);
				float x = scale * UnitManager.unit[0].transform.position.x + MapX - sw / 20 / 2 + sw / 20 / 2;
				Vector2 pivotPoint = new Vector2(x, -scale * UnitManager.unit[0].transform.position.z + sw + MapY + sw / 20 / 2 + sw / 20 / 2);
				float angle = UnitManager.unit[0].transform.localEulerAngles.y;
				// RotateAroundPivot changes GUI.matrix. This is the last draw of the pass, so no
				// other element is rotated.
				GUIUtility.RotateAroundPivot(angle, pivotPoint);
				GUI.DrawTexture(TipRect, SelfTip, ScaleMode.ScaleToFit, true, 0);
			}
		}
	}

	/// <summary>
	/// Pans the map at the fixed-timestep rate while isMap is set.
	/// </summary>
	public void FixedUpdate()
	{
		if (isMap)
		{
			Touch[] touches = Input.touches;
			int i = 0;
			for (int length = touches.Length; i < length; i++)
			{
				// Every active touch adds its delta. y is subtracted because touch deltas grow
				// upward while GUI y grows downward.
				if (touches[i].phase != TouchPhase.Ended && touches[i].phase != TouchPhase.Canceled)
				{
					MapX = (int)(MapX + touches[i].deltaPosition.x);
					// MapX is clamped to [−sw/4, sw/4], which is −200 to 200 at 800 wide.
					MapX = (int)Mathf.Clamp(MapX, -sw + sw - sw / 2 / 2, 0 + sw / 2 / 2);
					MapY = (int)(MapY - touches[i].deltaPosition.y);
					// MapY is clamped to [sh − sw − sw/4, sw/4], which is −520 to 200 at 800x480.
					MapY = (int)Mathf.Clamp(MapY, -sw + sh - sw / 2 / 2, 0 + sw / 2 / 2);
				}
			}
			// Keys move the map 10 pixels per fixed step, with the same clamps. w raises MapY and
			// a raises MapX.
			int step = 10;
			if (Input.GetKey("s"))
			{
				MapY -= step;
				MapY = (int)Mathf.Clamp(MapY, -sw + sh - sw / 2 / 2, 0 + sw / 2 / 2);
			}
			if (Input.GetKey("w"))
			{
				MapY += step;
				MapY = (int)Mathf.Clamp(MapY, -sw + sh - sw / 2 / 2, 0 + sw / 2 / 2);
			}
			if (Input.GetKey("a"))
			{
				MapX += step;
				MapX = (int)Mathf.Clamp(MapX, -sw + sw - sw / 2 / 2, 0 + sw / 2 / 2);
			}
			if (Input.GetKey("d"))
			{
				MapX -= step;
				MapX = (int)Mathf.Clamp(MapX, -sw + sw - sw / 2 / 2, 0 + sw / 2 / 2);
			}
		}
	}

	/// <summary>
	/// Camera helpers write the targets that CameraControll follows; the Reset variants restore its
	/// defaults.
	/// </summary>
	public void SetCameraLook(Transform trans)
	{
		cam.LookTarget = trans;
	}

	public void SetCameraPos(Transform trans)
	{
		cam.PosTarget = trans;
	}

	public void ResetCameraLook()
	{
		cam.LookTarget = cam.DefaultLook;
	}

	public void ResetCameraPos()
	{
		cam.PosTarget = cam.DefaultPos;
	}

	public void ResetCamera()
	{
		cam.LookTarget = cam.DefaultLook;
		cam.PosTarget = cam.DefaultPos;
	}

	public void FadeOut()
	{
		// Sends fadeOut by name to components on the main camera. SendMessage's default options
		// report an error if no component has the method.
		Camera.mainCamera.SendMessage("fadeOut");
	}

	public void FadeIn()
	{
		Camera.mainCamera.SendMessage("fadeIn");
	}

	/// <summary>
	/// Seeds and shows the text field; GetEditedText returns the edited value once the event is
	/// done.
	/// </summary>
	public void ShowEditText(string str)
	{
		EditedText = str;
		isEditTextVisible = true;
	}

	public void HideEditText()
	{
		isEditTextVisible = false;
	}

	public string GetEditedText()
	{
		return EditedText;
	}

	public void ShowMap()
	{
		isMap = true;
	}

	public void HideMap()
	{
		isMap = false;
	}

	/// <summary>
	/// The overloads set one to four choices. selectStr4 can be set only through SetSelectStr.
	/// </summary>
	public void ShowSelection(string sel1)
	{
		selectnum = 1;
		SetSelectStr(0, sel1);
	}

	public void ShowSelection(string sel1, string sel2)
	{
		selectnum = 2;
		SetSelectStr(0, sel1);
		SetSelectStr(1, sel2);
	}

	public void ShowSelection(string sel1, string sel2, string sel3)
	{
		selectnum = 3;
		SetSelectStr(0, sel1);
		SetSelectStr(1, sel2);
		SetSelectStr(2, sel3);
	}

	public void ShowSelection(string sel1, string sel2, string sel3, string sel4)
	{
		selectnum = 4;
		SetSelectStr(0, sel1);
		SetSelectStr(1, sel2);
		SetSelectStr(2, sel3);
		SetSelectStr(3, sel4);
	}

	public void HideSelection()
	{
		selectnum = 0;
	}

	/// <summary>
	/// Maps ids 0 to 4 onto the five slots. Other ids return null here, and SetSelectStr ignores
	/// them.
	/// </summary>
	public string GetSelectStr(int id)
	{
		string result = null;
		if (id == 0)
		{
			result = selectStr0;
		}
		else if (1 == id)
		{
			result = selectStr1;
		}
		else if (2 == id)
		{
			result = selectStr2;
		}
		else if (3 == id)
		{
			result = selectStr3;
		}
		else if (4 == id)
		{
			result = selectStr4;
		}
		return result;
	}

	public void SetSelectStr(int id, string str)
	{
		if (id == 0)
		{
			selectStr0 = str;
		}
		else if (1 == id)
		{
			selectStr1 = str;
		}
		else if (2 == id)
		{
			selectStr2 = str;
		}
		else if (3 == id)
		{
			selectStr3 = str;
		}
		else if (4 == id)
		{
			selectStr4 = str;
		}
	}

	public void ShowInfo(string str)
	{
		InfoStr = str;
	}

	public void HideInfo()
	{
		InfoStr = string.Empty;
	}

	/// <summary>
	/// Pushes a line onto the ten-line history; the line held in LogStr9 drops off.
	/// </summary>
	public void SetLog(string str)
	{
		LogStr9 = LogStr8;
		LogStr8 = LogStr7;
		LogStr7 = LogStr6;
		LogStr6 = LogStr5;
		LogStr5 = LogStr4;
		LogStr4 = LogStr3;
		LogStr3 = LogStr2;
		LogStr2 = LogStr1;
		LogStr1 = LogStr;
		LogStr = str;
	}

	public string GetLog()
	{
		return LogStr;
	}

	/// <summary>
	/// Newest line first, one per line. Slots not yet set are null, which concatenation renders as
	/// empty lines.
	/// </summary>
	public string GetFullLog()
	{
		return LogStr + "\n" + LogStr1 + "\n" + LogStr2 + "\n" + LogStr3 + "\n" + LogStr4 + "\n" + LogStr5 + "\n" + LogStr6 + "\n" + LogStr7 + "\n" + LogStr8 + "\n" + LogStr9;
	}

	/// <summary>
	/// Narration: hides the face and clears the talk text, so only textStr carries content.
	/// </summary>
	public void ShowText(string str)
	{
		HideFace();
		talkStr = string.Empty;
		textStr = str;
		isTextVisible = true;
	}

	public void HideText()
	{
		isTextVisible = false;
	}

	/// <summary>
	/// The header is the unit's name in 【】 above the line, and id also selects the face texture.
	/// </summary>
	public void ShowTalk(int id, string str)
	{
		ShowFace(id);
		textStr = string.Empty;
		talkStr = "【" + UnitManager.unitdata[id].GetUnitName() + "】\n" + str;
		isTalkVisible = true;
		isTextVisible = true;
	}

	public void ShowTalkWithName(int id, string name, string str)
	{
		ShowFace(id);
		textStr = string.Empty;
		// An empty name gives the text with no header.
		if (name == string.Empty)
		{
			talkStr = str;
		}
		else
		{
			talkStr = "【" + name + "】\n" + str;
		}
		isTalkVisible = true;
		isTextVisible = true;
	}

	/// <summary>
	/// Hides the face, the talk box and the text area together.
	/// </summary>
	public void HideTalk()
	{
		HideFace();
		isTalkVisible = false;
		isTextVisible = false;
	}

	public void ShowNext()
	{
		isNextVisible = true;
	}

	public void HideNext()
	{
		isNextVisible = false;
	}

	/// <summary>
	/// id indexes BG; the texture is then scaled from BGWidth × BGHeight.
	/// </summary>
	public void ShowBackGround(int id)
	{
		isBGVisible = true;
		BackGround.texture = BG[id];
		ResizeToFullScreen(BackGround, BGWidth, BGHeight);
	}

	public void HideBackGround()
	{
		isBGVisible = false;
	}

	public void ShowFace(int id)
	{
		FaceID = id;
		isFGVisible = true;
	}

	public void HideFace()
	{
		isFGVisible = false;
	}

	/// <summary>
	/// Scales a GUITexture by the larger of the two screen ratios, so it covers the screen and
	/// crops the other axis. It is centred by setting the inset origin to minus half its size.
	/// Example: a 1600x720 screen with an 800x480 source gives ratios 2 and 1.5, so the inset
	/// becomes 1600x960 at (−800, −480).
	/// </summary>
	public void ResizeToFullScreen(GUITexture Target, float srcWidth, float srcHeight)
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		Debug.Log("Resize : ScreenWidth=" + screenWidth + " ScreenHeight=" + screenHeight);
		float widthScale = screenWidth / srcWidth;
		float heightScale = screenHeight / srcHeight;
		Debug.Log("Resize : WidthScale=" + widthScale + " HeightScale=" + heightScale);
		// This branch runs when the height ratio is larger, so the height ratio scales both sides.
		if (!(widthScale >= heightScale))
		{
			// Rect is a struct, so each field is changed on a copy and written back through
			// pixelInset.
			Rect inset = Target.pixelInset;
			inset.width = srcWidth * heightScale;
			Target.pixelInset = inset;
			inset = Target.pixelInset;
			inset.height = srcHeight * heightScale;
			Target.pixelInset = inset;
			float insetX = -Target.pixelInset.width / 2;
			inset = Target.pixelInset;
			inset.x = insetX;
			Target.pixelInset = inset;
			float insetY = -Target.pixelInset.height / 2;
			inset = Target.pixelInset;
			inset.y = insetY;
			Target.pixelInset = inset;
			Debug.Log("Resize : Width=" + Target.pixelInset.width + " Height=" + Target.pixelInset.height);
		}
		else
		{
			Rect inset = Target.pixelInset;
			inset.width = srcWidth * widthScale;
			Target.pixelInset = inset;
			inset = Target.pixelInset;
			inset.height = srcHeight * widthScale;
			Target.pixelInset = inset;
			float insetX = -Target.pixelInset.width / 2;
			inset = Target.pixelInset;
			inset.x = insetX;
			Target.pixelInset = inset;
			float insetY = -Target.pixelInset.height / 2;
			inset = Target.pixelInset;
			inset.y = insetY;
			Target.pixelInset = inset;
			Debug.Log("Resize : Width=" + Target.pixelInset.width + " Height=" + Target.pixelInset.height);
		}
	}
}
