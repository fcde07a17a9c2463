using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleGUI : MonoBehaviour
{
	
	/// <summary>
	/// Looked up once in Start on the "Managers" and "BattlePlayer_Walk" objects. ChangeMode later
	/// replaces player with the controller on the newly spawned object.
	/// </summary>
	private BattleEventManager  @event;
	private PlayerBattleManager battle;
	private PlayerManager       playermanager;
	private PlayerControll_Battle player;
	
	public GUISkin Skin;
	
	/// <summary>
	/// Screen size as read in Start. Every layout rectangle in OnGUI is derived from these two
	/// values, so they keep their Start values for the life of the component.
	/// </summary>
	private float sw, sh;

	/// <summary>
	/// Chooses which branch OnGUI draws: the HUD with command buttons, or the event dialog layer
	/// with the joystick disabled.
	/// </summary>
	public bool isEvent = false;
	public GameObject PlayerHorse;
	public GameObject PlayerWalk;
	public GameObject OrderPrefab;
	public GameObject ChangePrefab;
	public GameObject Special;
	
	/// <summary>
	/// 上のときひんざー。
	/// </summary>
	private Rect toprect;
	public Texture2D TopBar;
	
	private Rect hpbackrect;
	public Texture2D HpBack;
	private Rect hpbarrect;
	public Texture2D HpBar;
	public Texture2D HpBarRed;
	public Texture2D HpBarBlue;
	private bool isHPFlash = false;
	private int prehp = 0;
	/// <summary>
	/// The displayed HP. OnGUI moves it one point per call toward the soldier's real HP, so the bar
	/// animates instead of jumping.
	/// </summary>
	private int nowhp = 0;
	private int tgthp = 0;
	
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

	// Info用
	private GUIStyle InfoStyle;
	private Rect InfoRect;
	private string InfoStr;

	private GUIStyle LogStyle;
	private Rect Logrect;
	/// <summary>
	/// Newest log line; LogStr1 to LogStr9 hold the older lines in order. SetLog shifts them.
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
	
	public Texture2D Score;
	
	public Texture2D ScoreShine;

	/// <summary>
	/// Digit textures indexed by digit value 0 to 9. snum replaces num while isFlash is set.
	/// </summary>
	public Texture2D[] num;
	public Texture2D[] snum;
	private bool  isFlash = false;
	/// <summary>
	/// prescore is the battle.point value Flash saw last. nowscore is the displayed score, which
	/// counts up toward the real score.
	/// </summary>
	private int   prescore = 0;
	private int   nowscore = 0;
	private int   tgtscore = 0;
	/// <summary>
	/// イベント用背景
	/// </summary>
	public GUITexture BackGround;
	private float BGWidth = 800;
	private float BGHeight = 480;
	/// <summary>
	/// Indexed by the id passed to ShowBackGround. PauseGame passes 3 or 4 depending on language.
	/// </summary>
	public Texture2D[] BG = new Texture2D[10];
	private bool isBGVisible = false;
	
	public Texture2D[] FG = new Texture2D[30];
	/// <summary>
	/// Index into FG of the face drawn beside a talk box.
	/// </summary>
	private int    FaceID = 0;
	private Rect   facerect;
	private bool   isFGVisible = false;
	
	private Rect selectrect;
	private string selectStr0;
	private string selectStr1;
	private string selectStr2;
	private string selectStr3;
	private string selectStr4;
	/// <summary>
	/// Number of choice buttons shown, from 0 to 4. While it is 0 the Next button may appear
	/// instead.
	/// </summary>
	private int selectnum = 0;
	
	private Rect textrect;
	private string textStr;
	private bool isTextVisible = false;
	
	private GUIStyle TalkStyle;
	private Rect     talkrect;
	private string   talkStr;
	private bool     isTalkVisible = false;

	private Rect nextrect;
	private GUIStyle NextStyle;
	private bool isNextVisible = false;


	// メインUI
	private Rect mainrect1;
	private Rect mainrect2;
	private Rect mainrect3;
	private Rect mainrect4;

	private GUIStyle mainstyle1;
	private GUIStyle mainstyle2;
	private GUIStyle mainstyle3;
	private GUIStyle mainstyle4;

	// pause
	private Rect setrect;
	private GUIStyle setstyle;
	
	private Rect logbtnrect;
	private GUIStyle logbtnstyle;
	
	private bool isFullLog = false;
	
	private bool isMap = false;
	
	/// <summary>
	/// Map pan offsets, accumulated from touch drags in FixedUpdate while isMap is set.
	/// </summary>
	private int MapX;
	private int MapY;
	
	// map
	private Rect MapRect;
	private GUIStyle MapStyle;
	
	private Rect TipRect;
	private Rect TipTextRect;
	private GUIStyle TipStyle;

	public Texture2D MiniMap;
	public Texture2D PlayerTip;
	public Texture2D RedTip;
	public Texture2D BlueTip;
	public Texture2D EmpireTip;
	public Texture2D KingdomTip;
	public Texture2D RepublicTip;
	public Texture2D HolyTip;
	public Texture2D SelfTip;
	
	
	// Editのテキスト
	private string EditedText = "Enter Text";
	private bool isEditTextVisible = false;
	
	private Rect edittextrect;
	private GUIStyle edittextstyle;
	
	CameraControll cam;
	
	/// <summary>
	/// Lookups use GameObject.Find by name, so those objects must exist when the scene starts.
	/// PlayerPrefs.GetInt returns 0 if "fontsize" was never saved. The final yield waits on Flash,
	/// which loops forever, so Start itself never finishes.
	/// </summary>
	public virtual IEnumerator Start()
	{
		cam = (CameraControll)Camera.main.GetComponent(typeof(CameraControll));
		battle 		= (PlayerBattleManager)GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
		@event        = (BattleEventManager)GameObject.Find("Managers").GetComponent(typeof(BattleEventManager));
		playermanager 	= (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		player 	    = (PlayerControll_Battle)GameObject.Find("BattlePlayer_Walk").GetComponent(typeof(PlayerControll_Battle));
		
		walkPlayer = GameObject.Find("BattlePlayer_Walk");
		
		sw = Screen.width;
		sh = Screen.height;
		
		font = playermanager.GetGUIFont();
		fontsize = PlayerPrefs.GetInt("fontsize");
		
		yield return StartCoroutine(Flash());
	}
	
	/// <summary>
	/// Lowers the current player's Chargingnum by num and clamps it at zero. For example, 3 with
	/// num 5 gives 0, and a negative num raises it. Nothing happens while no player controller is
	/// bound.
	/// </summary>
	public virtual void AddCharge(int num)
	{
		if(null != player)
		{
			player.Chargingnum = player.Chargingnum - num;
			if(player.Chargingnum < 0) player.Chargingnum = 0;
		}
	}
	
	private int i;
	private bool OnHorse = false;
	
	private GameObject horsePlayer;
	private GameObject walkPlayer;
	
	private int currentalgo = 0;
	public bool isPause = false;
	public Font font;
	public int fontsize;
	
	private int     targetnum;
	private float   currentnum;
	/// <summary>
	/// Restarts the special cooldown. Flash adds 0.05 to currentnum every 0.05 s, about 1 per
	/// second, and the special button is live only while currentnum exceeds targetnum. So
	/// difficulty 0 re-enables it on the next tick, difficulty 1 after about 10 s, and higher
	/// difficulties after about 20 s.
	/// </summary>
	public virtual void ResetSpecial()
	{
		currentnum = 0;
		if(0 == playermanager.GetDifficulty()) targetnum = 0;
		else if(1 == playermanager.GetDifficulty()) targetnum = 10;
		else targetnum = 20;
	}
	
	/// <summary>
	/// WaitForSeconds runs on scaled time, so while PauseGame holds timeScale at 0 the cooldown and
	/// the flash check stop. isFlash stays true for one 0.05 s tick after battle.point changes,
	/// then drops back.
	/// </summary>
	public virtual IEnumerator Flash()
	{
	    while(true)
		{
			currentnum += 0.05f;
			
			yield return new WaitForSeconds(0.05f);
			if(prescore != battle.point)
			{
				prescore = battle.point;
				isFlash = true;
			}
			else isFlash = false;
		}
	}
	
	public virtual bool IsOnHorse()
	{
		return OnHorse;
	}
	
	/// <summary>
	/// Spawns the other form at the current object's position and rotation. It rebinds the
	/// controller, informs the battle manager, and only then destroys the old object, whose
	/// transform was needed for the spawn. SetMaterial is called only when mounting. OnHorse
	/// records which object is live.
	/// </summary>
	public virtual void ChangeMode()
	{
		if(OnHorse)
		{
			walkPlayer = (GameObject)Instantiate(PlayerWalk, horsePlayer.transform.position, horsePlayer.transform.rotation);
			player = (PlayerControll_Battle)walkPlayer.GetComponent(typeof(PlayerControll_Battle));
			
			battle.ResetPlayer(walkPlayer);
			
			Destroy(horsePlayer);
			OnHorse = false;
		}
		else
		{
			horsePlayer = (GameObject)Instantiate(PlayerHorse, walkPlayer.transform.position, walkPlayer.transform.rotation);
			player = (PlayerControll_Battle)horsePlayer.GetComponent(typeof(PlayerControll_Battle));
			
			battle.ResetPlayer(horsePlayer);
			battle.SetMaterial();
			
			Destroy(walkPlayer);
			OnHorse = true;
		}
	}
	
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, so the per-call HP and
	/// score stepping below advances per call, not per frame.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		
		// wid1 is a fifth of the screen width. It sets the minimap size and the right-hand counter
		// column. wid2 is that column's left edge, and wid3, two fifteenths of the height, is the
		// minimap's top.
		float wid1 = sw/5;
		float wid2 = sw-wid1;
		float wid3 = sh/15*2;
		
		hpbackrect = new Rect(sw/3,sh/15,sw/3,sh/15);
		GUI.DrawTexture(hpbackrect, HpBack, ScaleMode.StretchToFill);
		
		// Index 0 of soldierdata and soldier is treated as the player here and in the minimap
		// loop.
		int nextHP = PlayerBattleManager.soldierdata[0].GetHP();
		// modeHP 1 means the shown HP is rising, so the bar draws blue. 2 means it is falling and
		// draws red. 0 means it has settled on the normal texture.
		int modeHP = 0;
		if(nowhp < nextHP)
		{
			modeHP = 1;
			nowhp++;
		}
		else if(nowhp > nextHP)
		{
			modeHP = 2;
			nowhp--;
		}
		
		// The bar width is a share of the third-of-screen backing. For example, sw 1200, nowhp 50
		// and max HP 100 give 400 * 50 / 100 = 200 px.
		float wid4 = sw/3*nowhp/PlayerBattleManager.soldierdata[0].GetMaxHP();
		
		hpbarrect = new Rect(sw/3,sh/15,wid4,sh/15);
		if(1 == modeHP)
		{
			GUI.DrawTexture(hpbarrect, HpBarBlue, ScaleMode.StretchToFill);
		}
		else if(2 == modeHP)
		{
			GUI.DrawTexture(hpbarrect, HpBarRed,  ScaleMode.StretchToFill);
		}
		else
		{
			GUI.DrawTexture(hpbarrect, HpBar,     ScaleMode.StretchToFill);
		}
		
		/// <summary>
		/// スコア表示
		/// </summary>
		TopUIStyle = GUI.skin.GetStyle("BattleStyleLeft");
		TopUIStyle.font = font;
		TopUIStyle.fontSize = fontsize;
		
		int width = 30;
		int targetscore = battle.point;
		// Clamped to five digits, matching the five digit slots drawn below. The step shrinks near
		// the target and never overshoots. From 0 to 100 it goes in steps of 11 up to 88, one step
		// of 6 to 94, then single steps to 100. The display only counts upward.
		if(targetscore > 99999) targetscore = 99999;
		if(nowscore < targetscore)
		{
			if(targetscore - nowscore > 20) nowscore += 11;
			else if(targetscore - nowscore > 10) nowscore += 6;
			else nowscore += 1;
		}
		int tempscore = nowscore;
		int  s10000 = 0;
		int  s1000  = 0;
		int  s100   = 0;
		int  s10    = 0;
		int  s1     = 0;
		
		// Splits the value into five decimal digits, 12345 giving 1, 2, 3, 4, 5. Each digit is
		// drawn as a fixed 30 by 60 px texture, not scaled to the screen.
		if(isFlash)
		{
			s10000 = tempscore / 10000;
			tempscore -= s10000 * 10000;
			daterect = new Rect(0,sh/15,width,width*2);
			GUI.DrawTexture(daterect, snum[s10000],ScaleMode.StretchToFill);
	
			s1000 = tempscore / 1000;
			tempscore -= s1000 * 1000;
			daterect = new Rect(width,sh/15,width,width*2);
			GUI.DrawTexture(daterect, snum[s1000],ScaleMode.StretchToFill);
			
			s100 = tempscore / 100;
			tempscore -= s100 * 100;
			daterect = new Rect(width*2,sh/15,width,width*2);
			GUI.DrawTexture(daterect, snum[s100],ScaleMode.StretchToFill);
			
			s10 = tempscore / 10;
			tempscore -= s10 * 10;
			daterect = new Rect(width*3,sh/15,width,width*2);
			GUI.DrawTexture(daterect, snum[s10],ScaleMode.StretchToFill);
			
			s1 = tempscore;
			daterect = new Rect(width*4,sh/15,width,width*2);
			GUI.DrawTexture(daterect, snum[s1],ScaleMode.StretchToFill);
		}
		else
		{
			s10000 = tempscore / 10000;
			tempscore -= s10000 * 10000;
			daterect = new Rect(0,sh/15,width,width*2);
			GUI.DrawTexture(daterect, num[s10000],ScaleMode.StretchToFill);
	
			s1000 = tempscore / 1000;
			tempscore -= s1000 * 1000;
			daterect = new Rect(width,sh/15,width,width*2);
			GUI.DrawTexture(daterect, num[s1000],ScaleMode.StretchToFill);
			
			s100 = tempscore / 100;
			tempscore -= s100 * 100;
			daterect = new Rect(width*2,sh/15,width,width*2);
			GUI.DrawTexture(daterect, num[s100],ScaleMode.StretchToFill);
			
			s10 = tempscore / 10;
			tempscore -= s10 * 10;
			daterect = new Rect(width*3,sh/15,width,width*2);
			GUI.DrawTexture(daterect, num[s10],ScaleMode.StretchToFill);
			
			s1 = tempscore;
			daterect = new Rect(width*4,sh/15,width,width*2);
			GUI.DrawTexture(daterect, num[s1],ScaleMode.StretchToFill);
		}
		
		/// <summary>
		/// 敵数と味方数表示
		/// </summary>
		TopUIStyle = GUI.skin.GetStyle("BattleStyleCenterR");
		TopUIStyle.font = font;
		TopUIStyle.fontSize = fontsize;
		
		// Enemy count goes in the top-right column. The friend count goes directly below the
		// minimap, at wid3 + wid1.
		badrect     = new Rect(sw-wid1,sh/15,wid1,sh/15);
		GUI.Box(badrect, "" + battle.enemysum, TopUIStyle);
		
		TopUIStyle = GUI.skin.GetStyle("BattleStyleCenterB");
		TopUIStyle.font = font;
		TopUIStyle.fontSize = fontsize;
		badrect     = new Rect(sw-wid1,wid3+wid1,wid1,sh/15);
		GUI.Box(badrect, "" + battle.friendsum, TopUIStyle);
		
		LogStyle = GUI.skin.GetStyle("Log");
		LogStyle.font = font;
		LogStyle.fontSize = fontsize;
		// Collapsed, the log shows only the newest line. Expanded, it shows all ten lines in the
		// top half of the screen.
		if(!isFullLog)
		{
			Logrect = new Rect(0,0,sw,sh/15);

			GUI.Box(Logrect, GetLog(), LogStyle);
		}
		else
		{
			Logrect = new Rect(0,0,sw,sh/2);

			GUI.Box(Logrect, GetFullLog(), LogStyle);
		}
		
		MapRect = new Rect(wid2,wid3,wid1,wid1);
		GUI.DrawTexture(MapRect, MiniMap, ScaleMode.ScaleToFit);

			
		// World x and z scale by wid1/20 per unit. x is measured leftward from the right screen
		// edge, and z downward from the minimap top, so coordinates 0 to 20 span the minimap. Tips
		// are half that unit, with a minimum of 1 px.
		float tipsize = wid1/20;
		float tipuisize = tipsize/2;
		if(tipuisize < 1) tipuisize = 1;
		
		Texture2D TipTexture = null;
		for(int i=0;i<PlayerBattleManager.soldier.Length;i++)
		{		
			// Empty soldier slots are skipped, so destroyed units simply vanish from the map.
			if(null == PlayerBattleManager.soldier[i])
				continue;

			TipRect = new Rect(sw- tipsize*PlayerBattleManager.soldier[i].transform.position.x,
			                   tipsize*PlayerBattleManager.soldier[i].transform.position.z+wid3,
			                   tipuisize,tipuisize);
			bool isFriend = PlayerBattleManager.soldierdata[i].GetIsFriend();
			
			if(i == 0) TipTexture = PlayerTip;
			else
			if(isFriend)       TipTexture = BlueTip;
			else if(!isFriend) TipTexture = RedTip;

			GUI.DrawTexture(TipRect, TipTexture, ScaleMode.ScaleToFit);
		}

		if(!isEvent)
		{
			// Called on every GUI pass while not in an event, re-enabling the stick after an event
			// ends.
			player.EnableJoyStick();
			
			/// <summary>
			/// ポーズボタン
			/// </summary>
			setrect  = new Rect(sw-sh/10,0,sh/10,sh/10);
			setstyle = GUI.skin.GetStyle("stopbtn");
			setstyle.font = font;
			setstyle.fontSize = fontsize;
			
			if(GUI.Button(setrect, "", setstyle))
				PauseGame();
			
			// Buttons sit along the bottom edge, each one eighth of the screen width square.
			mainrect1 = new Rect(sw/2-sw/8*2, sh-sw/8-sw/100,sw/8,sw/8);
			mainrect2 = new Rect(sw/2-sw/8/2, sh-sw/8-sw/100,sw/8,sw/8);
			mainrect3 = new Rect(sw/2+sw/8*0, sh-sw/8-sw/100,sw/8,sw/8);
			mainrect4 = new Rect(sw/2+sw/8*1, sh-sw/8-sw/100,sw/8,sw/8);
			
			// Buttons work only while the player stands still, the stick is untouched and the game
			// isn't paused. Otherwise the same slots draw disabled styles whose clicks do nothing.
			if(!player.isMoving && !player.isStickTouched && !isPause)
			{
				mainstyle1 = GUI.skin.GetStyle("OrderOnBtn");
				mainstyle1.font = font;
				mainstyle1.fontSize = fontsize;
				
				mainstyle2 = GUI.skin.GetStyle("EnterBtn");
				mainstyle2.font = font;
				mainstyle2.fontSize = fontsize;
				
				mainstyle3 = GUI.skin.GetStyle("ItemBtn");
				mainstyle3.font = font;
				mainstyle3.fontSize = fontsize;
				
				if(GUI.Button(mainrect1, "", mainstyle1))
				{
					Instantiate(OrderPrefab, PlayerBattleManager.soldier[0].transform.position, Quaternion.identity);
					
					// Each press advances currentalgo through 0 (Guard, gather), 1 (Wait, hold)
					// and 2 (Attack), then back to 0. It logs a message chosen by language code 0,
					// 2 or 3, or English for any other code.
					if(0 == currentalgo)
					{
						if(0 == playermanager.GetLanguage()) SetLog("軍団に集結を命じた！");
						else if(2 == playermanager.GetLanguage()) SetLog("你命令軍隊集合");
						else if(3 == playermanager.GetLanguage()) SetLog("下令军团集结！");
						else SetLog("You ordered your troops to Gather");
						battle.ChangeGroupAlgo(PlayerBattleManager.soldierdata[0].GetGroupID(),
						                       BattleAlgoType.Guard, true);
						currentalgo = 1;
					}
					else if(1 == currentalgo)
					{
						if(0 == playermanager.GetLanguage()) SetLog("軍団に待機を命じた！");
						else if(2 == playermanager.GetLanguage()) SetLog("你命令軍隊堅守");
						else if(3 == playermanager.GetLanguage()) SetLog("下令军团待命！");
						else SetLog("You ordered your troops to Hold");
						battle.ChangeGroupAlgo(PlayerBattleManager.soldierdata[0].GetGroupID(),
						                       BattleAlgoType.Wait, true);
						currentalgo = 2;
					}
					else if(2 == currentalgo)
					{
						if(0 == playermanager.GetLanguage()) SetLog("軍団に突撃を命じた！");
						else if(2 == playermanager.GetLanguage()) SetLog("你命令軍隊進攻");
						else if(3 == playermanager.GetLanguage()) SetLog("下令军团进攻！");
						else SetLog("You ordered your troops to Attack");
						battle.ChangeGroupAlgo(PlayerBattleManager.soldierdata[0].GetGroupID(),
						                       BattleAlgoType.Attack, true);
						currentalgo = 0;
					}
				}
				
				// The special button appears only while charges remain, and the label shows the
				// remaining count.
				if(0 < playermanager.GetUltNum())
				{
					mainstyle1 = GUI.skin.GetStyle("ulton");
					mainstyle1.font = font;
					mainstyle1.fontSize = fontsize;
					// Shifts the count label up by sw/80 inside the button.
					float uiposy = -sw/80;
					Vector2 contOffset = mainstyle1.contentOffset;
					contOffset.y = uiposy;
					mainstyle1.contentOffset = contOffset;
					
					if(currentnum > targetnum)
					{
						if(GUI.Button(mainrect2, "" + playermanager.GetUltNum(), mainstyle1))
						{			
							// 撃つ必殺技を選択
							ResetSpecial();
							// The prefab is loaded by ult number only while Special is empty, so
							// the first load is reused by later presses.
							if(null == Special)
							{
							if(1 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("ArrowRain");
							else if(2 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("ArrowShot");
							else if(3 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("ChargeShot");
							else if(4 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("Mine");
							else if(5 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("Canon");
							else if(6 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("HealWind");
							else if(7 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("Guard");
							else if(8 == playermanager.GetUlt()) Special = (GameObject)Resources.Load("turret");
							}
							GameObject specialobj;
							// Ult 8 spawns with the player's rotation and stays unparented. All
							// other ults spawn unrotated and are parented to the player so they
							// move with it.
							if(8 == playermanager.GetUlt())
								specialobj = (GameObject)Instantiate(Special,PlayerBattleManager.soldier[0].transform.position, PlayerBattleManager.soldier[0].transform.rotation);
							else specialobj = (GameObject)Instantiate(Special,PlayerBattleManager.soldier[0].transform.position, Quaternion.identity);
							if(8 != playermanager.GetUlt())
								specialobj.transform.parent = PlayerBattleManager.soldier[0].transform;
							// 発射
							playermanager.AddUltNum(-1);
						}
					}
					else
					{
						mainstyle1 = GUI.skin.GetStyle("ultoff");
						mainstyle1.font = font;
						mainstyle1.fontSize = fontsize;
						uiposy = -sw/80;
						contOffset = mainstyle1.contentOffset;
						contOffset.y = uiposy;
						mainstyle1.contentOffset = contOffset;
						
						if(GUI.Button(mainrect2, "" + playermanager.GetUltNum(), mainstyle1))
						{
						}
					}
				}
				
				// The mount button is live only at progress 1. Pressing it spawns the change
				// effect and then swaps the player form.
				if(1 == playermanager.GetProgress())
				{
					mainstyle4 = GUI.skin.GetStyle("HorseOnBtn");
					mainstyle4.font = font;
					mainstyle4.fontSize = fontsize;
					if(GUI.Button(mainrect4, "", mainstyle4))
					{
						Instantiate(ChangePrefab, PlayerBattleManager.soldier[0].transform.position, Quaternion.identity);
						ChangeMode();
					}
				}
				else
				{
					mainstyle4 = GUI.skin.GetStyle("HorseOffBtn");
					mainstyle4.font = font;
					mainstyle4.fontSize = fontsize;
					if(GUI.Button(mainrect4, "", mainstyle4))
					{
					}
				}
			}
			else
			{
				mainstyle1 = GUI.skin.GetStyle("OrderOffBtn");
				mainstyle1.font = font;
				mainstyle1.fontSize = fontsize;
				if(GUI.Button(mainrect1, "", mainstyle1))
				{
				}
				
				if(0 < playermanager.GetUltNum())
				{
					mainstyle1 = GUI.skin.GetStyle("ultoff");
					mainstyle1.font = font;
					mainstyle1.fontSize = fontsize;
					float uiposy = -sw/80;
					Vector2 contOffset = mainstyle1.contentOffset;
					contOffset.y = uiposy;
					mainstyle1.contentOffset = contOffset;
				
					if(GUI.Button(mainrect2, "" + playermanager.GetUltNum(), mainstyle1))
					{
					}
				}
				
				mainstyle2 = GUI.skin.GetStyle("EnterOffBtn");
				mainstyle2.font = font;
				mainstyle2.fontSize = fontsize;
				mainstyle3 = GUI.skin.GetStyle("ItemOffBtn");
				mainstyle3.font = font;
				mainstyle3.fontSize = fontsize;
				
				mainstyle4 = GUI.skin.GetStyle("HorseOffBtn");
				mainstyle4.font = font;
				mainstyle4.fontSize = fontsize;
				if(GUI.Button(mainrect4, "", mainstyle4))
				{
				}
			}
		}
		else
		{
			player.DisableJoyStick();
			
			// The pause/event background GUITexture is shown or hidden to match isBGVisible on
			// every pass.
			if(isBGVisible) BackGround.enabled = true;
			else            BackGround.enabled = false;

			for(int i=0;i<selectnum;i++)
			{
				InfoStyle = GUI.skin.GetStyle("Button");
				InfoStyle.font = font;
				InfoStyle.fontSize = fontsize;
				// Buttons are spaced evenly down the upper half, at y = sh/2/n * (i+1). With sh
				// 600 and two choices they sit at 150 and 300. Each is sw/1.2 wide and centered.
				selectrect = new Rect(sw/2-sw/1.2f/2,sh/2/selectnum+sh/2/selectnum*i,sw/1.2f,sh/10);
				if(GUI.Button(selectrect, GetSelectStr(i), InfoStyle))
					@event.RunEvent(i);
			}
			
			// Margin of one thirty-second of the screen height, for example 20 px at a height of
			// 640, used to inset the bottom dialog box.
			int wari = (int)(sh/4/8);
					
			if(isTextVisible)
			{
				textrect = new Rect(0, sh/4*3, sw, sh/4);
				GUI.Box(textrect, "");
				NextStyle = GUI.skin.GetStyle("Label");
				NextStyle.font = font;
				NextStyle.fontSize = fontsize;
				textrect = new Rect(wari, sh/4*3+wari, sw-wari, sh/4-wari);
				GUI.Label(textrect, textStr);
			}
			if(isTalkVisible)
			{
				TalkStyle = GUI.skin.GetStyle("TalkText");
				TalkStyle.font = font;
				TalkStyle.fontSize = fontsize;
				// The talk box starts one face-width (sh/4) in from the left, leaving room for the
				// portrait square drawn below.
				talkrect  = new Rect(sh/4+wari, sh/4*3+wari, sw-sh/4-wari, sh/4-wari);
				GUI.Box(talkrect, talkStr, TalkStyle);
			}
			if(isFGVisible)
			{
				facerect = new Rect(wari/2, sh/4*3+wari/2, sh/4-wari/2*2, sh/4-wari/2*2);
				GUI.DrawTexture(facerect, FG[FaceID], ScaleMode.ScaleToFit);
			}
			InfoStyle = GUI.skin.GetStyle("InfoStyle");
			InfoStyle.font = font;
			InfoStyle.fontSize = fontsize;
			InfoRect = new Rect(0, 0, sw, sh);
			// Covers the whole screen with the info style on every pass. HideInfo empties the
			// string instead of skipping the box.
			GUI.Box(InfoRect, InfoStr, InfoStyle);
			
			// Next is offered only when no choices are shown, and it always advances the event
			// with choice 0.
			if(0 == selectnum && isNextVisible)
			{
				NextStyle = GUI.skin.GetStyle("NextBtn");
				NextStyle.font = font;
				NextStyle.fontSize = fontsize;
				nextrect = new Rect(sw-sh/6, sh/4*3-sh/6, sh/6, sh/6);
				if(GUI.Button(nextrect, "", NextStyle))
					@event.RunEvent(0);
			}
			
			if(isEditTextVisible)
			{
				edittextstyle = GUI.skin.GetStyle("textfield");
				edittextstyle.font = font;
				edittextstyle.fontSize = fontsize;
				edittextrect  = new Rect(sw/2-sw/4,sh/3,sw/2,sh/10);
				EditedText    = GUI.TextField(edittextrect, EditedText, 10, edittextstyle);
			}
		}
	}
	
	/// <summary>
	/// Each active touch adds its drag to the pan, so two fingers move it twice as fast. Y is
	/// subtracted because touch y points up while GUI y points down. With sw 800 and sh 480, MapX
	/// stays within -200 to 200 and MapY within -520 to 200.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(isMap)
		{
			for(i=0;i<Input.touches.Length;i++)
			{	
				if(Input.touches[i].phase != TouchPhase.Ended && Input.touches[i].phase != TouchPhase.Canceled)
				{
					MapX = (int)(MapX + Input.touches[i].deltaPosition.x);
					MapX = (int) Mathf.Clamp(MapX, -sw + sw-sw/2/2, 0+sw/2/2);
					MapY = (int)(MapY - Input.touches[i].deltaPosition.y);
					MapY = (int) Mathf.Clamp(MapY, -sw +sh-sw/2/2, 0+sw/2/2);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses timeScale as the pause state. Pausing also freezes Flash and shows background 4 for
	/// language 2 or background 3 otherwise; resuming hides it.
	/// </summary>
	public virtual void PauseGame()
	{
		if(0 == Time.timeScale)
		{
			isPause = false;
			Time.timeScale = 1;	
			BackGround.enabled = false;
			HideBackGround();
		}
		else
		{
			isPause = true;
			Time.timeScale = 0;
			if(2 == playermanager.GetLanguage()) ShowBackGround(4);
			else ShowBackGround(3);
			BackGround.enabled = true;
		}
	}
	
	/// <summary>
	/// These set the CameraControll targets; the Reset variants restore that component's defaults.
	/// </summary>
	public virtual void SetCameraLook(Transform trans)
	{
		cam.LookTarget = trans;
	}
	
	public virtual void SetCameraPos(Transform trans)
	{
		cam.PosTarget = trans;
	}

	public virtual void ResetCameraLook()
	{
		cam.LookTarget = cam.DefaultLook;
	}

	public virtual void ResetCameraPos()
	{
		cam.PosTarget = cam.DefaultPos;
	}
	
	public virtual void ResetCamera()
	{
		cam.LookTarget = cam.DefaultLook;
		cam.PosTarget = cam.DefaultPos;
	}

	/// <summary>
	/// Relies on SendMessage, so the main camera needs a component that handles "fadeOut" and
	/// "fadeIn".
	/// </summary>
	public virtual void FadeOut()
	{
		Camera.mainCamera.SendMessage("fadeOut");
	}
	
	public virtual void FadeIn()
	{
		Camera.mainCamera.SendMessage("fadeIn");
	}
	
	public virtual void ShowEditText(string str)
	{
		EditedText = str;
		isEditTextVisible = true;
	}

	public virtual void HideEditText()
	{
		isEditTextVisible = false;
	}
	
	public virtual string GetEditedText()
	{
		return EditedText;
	}
	
	public virtual void ShowMap()
	{
		isMap = true;
	}
	
	public virtual void HideMap(){
		isMap = false;
	}
	
	/// <summary>
	/// Each overload sets the choice count first, then fills slots from 0. OnGUI draws exactly
	/// selectnum buttons, so stale strings in higher slots stay hidden.
	/// </summary>
	public virtual void ShowSelection(string sel1)
	{
		selectnum = 1;
		SetSelectStr(0,sel1);
	}
	
	public virtual void ShowSelection(string sel1, string sel2)
	{
		selectnum = 2;
		SetSelectStr(0,sel1);
		SetSelectStr(1,sel2);
	}
	
	public virtual void ShowSelection(string sel1, string sel2, string sel3)
	{
		selectnum = 3;
		SetSelectStr(0,sel1);
		SetSelectStr(1,sel2);
		SetSelectStr(2,sel3);
	}
	
	public virtual void ShowSelection(string sel1, string sel2, string sel3, string sel4)
	{
		selectnum = 4;
		SetSelectStr(0,sel1);
		SetSelectStr(1,sel2);
		SetSelectStr(2,sel3);
		SetSelectStr(3,sel4);
	}
	
	public virtual void HideSelection()
	{
		selectnum = 0;
	}
	
	/// <summary>
	/// Returns null for any id outside 0 to 4.
	/// </summary>
	public virtual string GetSelectStr(int id)
	{
		string tempstr = null;
		
		if(id == 0) tempstr = selectStr0;
		else if(id == 1) tempstr = selectStr1;
		else if(id == 2) tempstr = selectStr2;
		else if(id == 3) tempstr = selectStr3;
		else if(id == 4) tempstr = selectStr4;
	
		return tempstr;
	}
	
	public virtual void SetSelectStr(int id, string str)
	{
		if(id == 0) selectStr0 = str;
		else if(id == 1) selectStr1 = str;
		else if(id == 2) selectStr2 = str;
		else if(id == 3) selectStr3 = str;
		else if(id == 4) selectStr4 = str;
	}
	
	
	public virtual void ShowInfo(string str)
	{
		InfoStr = str;
	}

	public virtual void HideInfo()
	{
		InfoStr = string.Empty;
	}
	
	/// <summary>
	/// Pushes the new line in front. The line in LogStr9 falls off, so the log keeps the latest
	/// ten.
	/// </summary>
	public virtual void SetLog(string str)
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
	public virtual string GetLog()
	{
		return LogStr;
	}
	
	/// <summary>
	/// Joins the lines newest first. Slots never written are null and concatenate as empty, so a
	/// short history shows blank lines.
	/// </summary>
	public virtual string GetFullLog(){
		string str = null;
		str   = LogStr + "\n"
				+LogStr1 + "\n"
				+LogStr2 + "\n"
				+LogStr3 + "\n"
				+LogStr4 + "\n"
				+LogStr5 + "\n"
				+LogStr6 + "\n"
				+LogStr7 + "\n"
				+LogStr8 + "\n"
				+LogStr9;
		
		return str;
	}
	
	/// <summary>
	/// Plain narration: hides the face and clears any talk text so only this string shows.
	/// </summary>
	public virtual void ShowText(string str)
	{
		HideFace();
		talkStr = string.Empty;
		textStr = str;
		isTextVisible = true;
	}

	public virtual void HideText()
	{
		isTextVisible = false;
	}
	
	/// <summary>
	/// Prefixes an empty name header. It also sets isTextVisible, whose cleared textStr still draws
	/// the bottom box behind the talk.
	/// </summary>
	public virtual void ShowTalk(int id, string str)
	{
		ShowFace(id);
		textStr = string.Empty;
		talkStr = "【】\n" + str;
		isTalkVisible = true;
		isTextVisible = true;
	}
	
	/// <summary>
	/// An empty name drops the header line entirely.
	/// </summary>
	public virtual void ShowTalkWithName(int id, string name, string str)
	{
		ShowFace(id);
		textStr = string.Empty;
		if(name == string.Empty) talkStr = str;
		else talkStr = "【" + name + "】\n" + str;
		isTalkVisible = true;
		isTextVisible = true;
	}

	/// <summary>
	/// Hides both the talk box and the bottom box together with the face.
	/// </summary>
	public virtual void HideTalk()
	{
		HideFace();
		isTalkVisible = false;
		isTextVisible = false;
	}
	
	public virtual void ShowNext()
	{
		isNextVisible = true;
	}
	
	public virtual void HideNext()
	{
		isNextVisible = false;
	}
	
	/// <summary>
	/// Swaps the texture and refits it to the screen each time. id must be within the BG array.
	/// </summary>
	public virtual void ShowBackGround(int id)
	{
		isBGVisible = true;
		BackGround.texture = BG[id];
		ResizeToFullScreen(BackGround, BGWidth, BGHeight);
    }
	
	public virtual void HideBackGround()
	{
		isBGVisible = false;
	}
	
	public virtual void ShowFace(int id)
	{
		FaceID = id;
		isFGVisible = true;
	}
	
	public virtual void HideFace()
	{
		isFGVisible = false;
	}
	
	/// <summary>
	/// Covers the screen while keeping the source aspect ratio, using the larger scale factor and
	/// centering the inset on the GUITexture's position. These sw and sh read the current screen,
	/// not the cached fields. For example, 1280x720 with an 800x480 source gives scales 1.6 and
	/// 1.5. That makes the image 1280x768 at (-640, -384), with 48 px cropped vertically.
	/// </summary>
	public virtual void ResizeToFullScreen(GUITexture Target, float srcWidth, float srcHeight)
	{
	    float sw = Screen.width;
	    float sh = Screen.height;
	    Debug.Log("Resize : ScreenWidth=" + sw + " ScreenHeight=" + sh);
	    
	    float wScale = sw / srcWidth;
	    float hScale = sh / srcHeight;
	    Debug.Log("Resize : WidthScale=" + wScale + " HeightScale=" + hScale);
	    
	    Rect inset = Target.pixelInset;
	    if (wScale < hScale)
	    {
	        inset.width = srcWidth * hScale;
	        inset.height = srcHeight * hScale;
	        inset.x = -inset.width / 2;
	        inset.y = -inset.height / 2;
	        Target.pixelInset = inset;
	        Debug.Log("Resize : Width=" + Target.pixelInset.width + " Height=" + Target.pixelInset.height);
	    } else {
	        inset.width = srcWidth * wScale;
	        inset.height = srcHeight * wScale;
	        inset.x = -inset.width / 2;
	        inset.y = -inset.height / 2;
	        Target.pixelInset = inset;
	        Debug.Log("Resize : Width=" + Target.pixelInset.width + " Height=" + Target.pixelInset.height);
	    }
	}
	
}
