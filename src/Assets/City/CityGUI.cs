/*
 * Draws the city scene's immediate-mode GUI every frame and holds the display state that other
 * components set through the public Show/Hide/Set methods. OnGUI always draws the top bar with the
 * date, ring count and army count. When isEvent is false it enables the joystick, polls the
 * nearest NPC and draws the to-do strip and menu buttons that start CityManager events. When
 * isEvent is true it disables the joystick and draws info text, choices, text or talk boxes, a
 * face image, Next buttons and an edit field, and it sends each press back through
 * CityManager.RunEvent. Start must run before OnGUI because it caches the camera, managers,
 * player, talk target, font and font size.
 */
using UnityEngine;

[System.Serializable]
	
public class CityGUI : MonoBehaviour {
	
	/// <summary>
	/// Found on the "Managers" object in Start. The menu buttons call StartEvent on it, and the
	/// event-mode buttons call RunEvent.
	/// </summary>
	private CityManager @event;
	/// <summary>
	/// When true, OnGUI returns at once, so nothing is drawn and the joystick and background states
	/// stay as the last frame left them.
	/// </summary>
	public bool ScreenShotMode=false;
	/// <summary>
	/// TutorealMode swaps the exit button for an inactive style. TutorealMode2 does the same for
	/// the item button.
	/// </summary>
	public bool TutorealMode=false;
	public bool TutorealMode2=false;
	private PlayerManager playermanager;
	private PlayerControll_City player;
	public GUISkin Skin;
	/// <summary>
	/// Chooses between the normal-mode branch and the event-mode branch in OnGUI.
	/// </summary>
	public bool isEvent=false;
	
	/// <summary>
	/// Screen size is cached once in Start, so all OnGUI layout uses the size from that moment.
	/// ResizeToFullScreen reads the screen size again itself.
	/// </summary>
	private float sw;
	private float sh;
	
	//安定用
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
	
	//メッセージ用
	private GUIStyle InfoStyle;
	private Rect InfoRect;
	private string InfoStr;
	
	private GUIStyle LogStyle;
	private Rect Logrect;
	/// <summary>
	/// LogStr is the newest entry and LogStr1 to LogStr9 are older ones. SetLog shifts them by one.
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
	
	
	//やることメッセージ用
	private Rect Todorect;
	
	//背景用
	public GUITexture BackGround;
	/// <summary>
	/// Source size of the background art. It is passed to ResizeToFullScreen to work out the scale.
	/// </summary>
	private float BGWidth=800;
	private float BGHeight=480;
	/// <summary>
	/// BG is indexed by the id given to ShowBackGround, and FG by FaceID.
	/// </summary>
	public Texture2D[] BG = new Texture2D[10];
	private bool isBGVisible=false;
	
	//前景用
	public Texture2D[] FG = new Texture2D[30];
	private int FaceID;
	private Rect facerect;
	private bool isFGVisible=false;
	
	//選択肢用
	public float SEWidth=512;
	public float SEHeight=64;
	private Rect selectrect;
	private string selectStr0;
	private string selectStr1;
	private string selectStr2;
	private string selectStr3;
	private string selectStr4;
	
	/// <summary>
	/// Number of choice buttons drawn in event mode, from 0 to 4 as set by ShowSelection. Any
	/// nonzero value also suppresses the text-box Next button.
	/// </summary>
	private int selectnum=0;

	
	//テキスト用
	private Rect textrect;
	private string textStr;
	private bool isTextVisible=false;
	
	//トーク用
	private GUIStyle TalkStyle;
	private Rect talkrect;
	private string talkStr;
	private bool isTalkVisible=false;
	
	//Next用
	private Rect nextrect;
	private GUIStyle NextStyle;
	private bool isNextVisible=false;
	
	//メインメニューボタン
	private Rect mainrect1;
	private Rect mainrect2;
	private Rect mainrect3;
	private Rect mainrect4;
	private GUIStyle mainstyle1;
	private GUIStyle mainstyle2;
	private GUIStyle mainstyle3;
	private GUIStyle mainstyle4;

	//セットボタン
	private Rect setrect;
	private GUIStyle setstyle;

	//ログボタン
	private Rect logbtnrect;
	private GUIStyle logbtnstyle;
	private bool isFullLog=false;
	
	public GameObject[] NPC;
	
	//エディットフォーム
	private string EditedText="Enter Text";
	private bool isEditTextVisible=false;
	private Rect edittextrect;
	private GUIStyle edittextstyle;
	
	//カメラを動かす用
	private CameraControll cam;
	/// <summary>
	/// Set through SetTalk. While true, the talk button is drawn and the talk tutorial flag is
	/// checked every frame.
	/// </summary>
	public bool isTalk;
	
    //Target用
    GameObject TalkTarget;
    public Font font;
    public int fontsize;

	
	public void  Start (){
		cam = (CameraControll)Camera.main.GetComponent(typeof(CameraControll));
		NPC = GameObject.FindGameObjectsWithTag("CityNPC");
		@event = (CityManager)GameObject.Find("Managers").GetComponent(typeof(CityManager));
		playermanager	= (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		player      = (PlayerControll_City)GameObject.Find("Player_City").GetComponent(typeof(PlayerControll_City));
		sw = Screen.width;
		sh = Screen.height;
		
		TalkTarget = GameObject.FindGameObjectWithTag("TalkTarget");
		font = playermanager.GetGUIFont();
		// PlayerPrefs.GetInt returns 0 when the key is absent. A GUIStyle fontSize of 0 means the
		// font's default size.
		fontsize=PlayerPrefs.GetInt("fontsize");
		
	}
	
	public void OnGUI (){
		// Returning here skips every draw call, including the per-frame BackGround toggle and the
		// joystick enable or disable.
		if(ScreenShotMode==true)return;
		
		GUI.skin = Skin;
		// The top bar is one tenth of the screen height. Later icon rects use that same height as
		// their square size.
		toprect = new Rect(0,0,
			               sw,sh/10);
		GUI.DrawTexture(toprect,TopBar);  
		TopUIStyle = GUI.skin.GetStyle("TopUI");
		TopUIStyle.font=font;
		TopUIStyle.fontSize=fontsize;
		
		// The time icon sits two bar-heights in from the right edge. For example, with sw=800 and
		// sh=480 the bar is 48 and the icon is at x=704. The date rect that follows starts at the
		// right edge with zero width, so where the text lands depends on the TopUI style's
		// alignment.
		badiconrect    = new Rect(sw - sh/10*2, 0, sh/10, sh/10);
		GUI.DrawTexture(badiconrect,TimeIcn);   
		daterect = new Rect(sw,0, 
			                0,sh/10);
		
        // Language 2 gets " ." appended to the date, while any other value gets a full-width
        // space.
        if(playermanager.GetLanguage()==2)
		    DateStr = playermanager.GetDateString() + " ."; 
        else
            DateStr = playermanager.GetDateString() + "　"; 

        
		GUI.Box(daterect,DateStr,TopUIStyle);
		
		TopUIStyle = GUI.skin.GetStyle("TopUILeft");
		TopUIStyle.font=font;
		TopUIStyle.fontSize=fontsize;
		
		ringiconrect   = new Rect(0,0, 
			                      sh/10,sh/10);
		GUI.DrawTexture(ringiconrect,Ring);  
		ringrect = new Rect(sh/10, 0,
		                    0,sh/10);
		// Adding string.Empty turns the numeric ring count into the box text.
		GUI.Box(ringrect,playermanager.GetRing()+string.Empty,TopUIStyle);
		
		// The icon sits left of centre and its count one bar-height after it. For 800x480 that is
		// x=304 for the icon and x=352 for the count.
		badiconrect    = new Rect(sw/2 - sh/10*2, 0, 
			                          sh/10,sh/10);
		GUI.DrawTexture(badiconrect,Bad);   
		badrect = new Rect(sw/2 - sh/10, 0, 
		                    0,sh/10);
        // Shows the army value stored in PlayerPrefs over the player's maximum.
        GUI.Box(badrect,PlayerPrefs.GetInt("i_unitdata0_Army")+ "/" + playermanager.GetMaxArmyStatus(),TopUIStyle);
		
		
		//背景描画
        if(isBGVisible == true)
		{
			BackGround.enabled= true;
		}else{
			BackGround.enabled = false;
		}
		
		//通常モード時
		if(isEvent == false)
        {
			player.EnableJoyStick();
			
			// Runs a full tag search and distance scan each GUI call, so the nearest NPC receives
			// "GetTalk" repeatedly while in normal mode.
			GetTalk();
			
			LogStyle = GUI.skin.GetStyle("todo");
			LogStyle.font=font;
			LogStyle.fontSize=fontsize;
			// The to-do strip sits below the top bar, leaving a gap of sh/15.
			Todorect = new Rect(0,sh/10 + sh/15, 
					            sw,sh/15);
			GUI.Box(Todorect,playermanager.GetToDo(),LogStyle);
			
			//メインメニューボタン
			mainrect1 = new Rect(sw/2 - (sw/8*2), sh - (sw/8) - (sw/100), 
			                     sw/8,sw/8);
			mainrect2 = new Rect(sw/2 - (sw/8/2), sh - (sw/8) - (sw/100), 
			                     sw/8,sw/8);
			mainrect3 = new Rect(sw/2 + (sw/8*0), sh - (sw/8) - (sw/100), 
			                     sw/8,sw/8);
			mainrect4 = new Rect(sw/2 + (sw/8*1), sh - (sw/8) - (sw/100), 
			                     sw/8,sw/8);
			
			// Buttons only act while the player is neither moving nor touching the stick.
			// Otherwise the "Off" styles are drawn and their handlers are empty.
			if(player.isMoving ==false && player.isStickTouched == false){
                if(TutorealMode2==true){
					mainstyle1 = GUI.skin.GetStyle("ItemOffBtn");
					mainstyle1.font=font;
					mainstyle1.fontSize=fontsize;
					if(GUI.Button(mainrect1,"",mainstyle1)){
					}
				}else{
					mainstyle1 = GUI.skin.GetStyle("ItemBtn");
					mainstyle1.font=font;
					mainstyle1.fontSize=fontsize;
					if(GUI.Button(mainrect1,"",mainstyle1)){
						@event.StartEvent((int)CityEventID.Status);
					}
				}
				
				if(isTalk==true)
				{
					//初お呼ばれイベント
					if(@event.GetFlag(13) !=1){
						@event.StartEvent((int)CityEventID.TalkTutoreal);
					}
					
					mainstyle1 = GUI.skin.GetStyle("TalkBtn");
					mainstyle1.font=font;
					mainstyle1.fontSize=fontsize;
					if(GUI.Button(mainrect2,"",mainstyle1)){
						Talk();
					}
				}
								
                if (TutorealMode == true)
                {
                    mainstyle4 = GUI.skin.GetStyle("ExitOffBtn");
                    mainstyle4.font = font;
                    mainstyle4.fontSize = fontsize;
                    if (GUI.Button(mainrect4, "", mainstyle4))
                    {
                    }
                }
                else
				{
                    mainstyle4 = GUI.skin.GetStyle("ExitBtn");
                    mainstyle4.font = font;
                    mainstyle4.fontSize = fontsize;
                    if (GUI.Button(mainrect4, "", mainstyle4))
                    {
                        @event.StartEvent((int)CityEventID.Out);
                    }
                }
            }else{
				
				mainstyle1 = GUI.skin.GetStyle("ItemOffBtn");
				mainstyle1.font=font;
				mainstyle1.fontSize=fontsize;
				if(GUI.Button(mainrect1,"",mainstyle1)){
				}	
				
				if(isTalk==true)
				{
					if(@event.GetFlag(13) !=1){
						@event.StartEvent((int)CityEventID.TalkTutoreal);
					}
					
					mainstyle1 = GUI.skin.GetStyle("TalkOffBtn");
					mainstyle1.font=font;
					mainstyle1.fontSize=fontsize;
					if(GUI.Button(mainrect2,"",mainstyle1)){
					}
				}
				
				mainstyle4 = GUI.skin.GetStyle("ExitOffBtn");
				mainstyle4.font=font;
				mainstyle4.fontSize=fontsize;
				if(GUI.Button(mainrect4,"",mainstyle4)){
				}
			}
           
		}else if (isEvent == true)//イベント時
		{
			player.DisableJoyStick();
            
			InfoStyle = GUI.skin.GetStyle("InfoStyle");
			InfoStyle.font=font;
			InfoStyle.fontSize=fontsize;
			// The info text box covers the whole screen, and the InfoStyle decides where the text
			// sits.
			InfoRect = new Rect(0,0,
						                 sw , sh);
			GUI.Box(InfoRect,InfoStr,InfoStyle);
			
			// A never-set InfoStr is null, which differs from string.Empty, so the Next button
			// shows then too. Only HideInfo's empty string hides it.
			if(InfoStr!=string.Empty && @event.isMovie==false){
				//Nextボタン表示
				NextStyle = GUI.skin.GetStyle("NextBtn");
				NextStyle.font=font;
				NextStyle.fontSize=fontsize;
				nextrect = new Rect(sw - sh/6,sh-sh/6, sh/6,sh/6);
				if(GUI.Button(nextrect,"",NextStyle)){
					@event.RunEvent(0);
				}
			}

			// Button i is centred at width sw/1.2 with y = sh/2/n*(i+1). For sh=480 and n=2 that
			// gives y=120 and 240, and for n=4 it gives 60, 120, 180 and 240. Each press passes
			// its index to RunEvent.
			for(int i=0;i<selectnum;i+=1){
				InfoStyle = GUI.skin.GetStyle("Button");
				InfoStyle.font=font;
				InfoStyle.fontSize=fontsize;
				selectrect = new Rect(sw/2-(sw/1.2f/2),
					                  sh/2/selectnum + sh/2/selectnum*i,
						                    sw/1.2f,sh/10);
				if(GUI.Button (selectrect, GetSelectStr(i),InfoStyle))
				{
					@event.RunEvent(i);
				}
			}
			
			//安全用に切り下げ
			int h = (int)(((sh/4))/8);
			
			//テキストボックス描画
			if(isTextVisible ==true)
			{
				// An empty box frames the bottom quarter first, then the label is drawn inset by h
				// inside it.
				textrect = new Rect(0,
				    		sh/4*3,
					                sw,
									sh/4);

				GUI.Box(textrect,"");
				NextStyle = GUI.skin.GetStyle("Label");
				NextStyle.font=font;
				NextStyle.fontSize=fontsize;
				textrect = new Rect(h,
				                             sh/4*3+h,
					                            sw-h,
												sh/4-h);
				GUI.Label(textrect,textStr);
			}
			
			//とーくボックス描画
			if(isTalkVisible ==true)
			{
				TalkStyle = GUI.skin.GetStyle("TalkText");
				TalkStyle.font=font;
				TalkStyle.fontSize=fontsize;
				
				// The talk text starts after a square of side sh/4 on the left, which leaves room
				// for the face image.
				talkrect = new Rect(sh/4 + h,
				                             sh/4*3 + h,
				                            sw - sh/4 - h,
												    sh/4 - h);
				GUI.Box(talkrect,talkStr,TalkStyle);
			}
			
			
			//前景描画（立ち絵）
			if(isFGVisible==true){
				// h/2 uses integer division. For h=15 that is 7, so the face is a 106 px square at
				// (7, 367) when sh=480.
				facerect = new Rect(h/2,sh/4*3+h/2,
				                           (sh/4)-(h/2*2),	(sh/4)-(h/2*2));
				GUI.DrawTexture(facerect,FG[FaceID],ScaleMode.ScaleToFit,true,0);
			}
			
			//NEXT描画
			if(selectnum == 0 && isNextVisible == true){
				NextStyle = GUI.skin.GetStyle("NextBtn");
				NextStyle.font=font;
				NextStyle.fontSize=fontsize;
				nextrect = new Rect(sw - sh/6, sh/4*3 - sh/6, sh/6,sh/6);
				if(GUI.Button(nextrect,"",NextStyle)){
					@event.RunEvent(0);
				}
			}
			
			
			//EditTextField表示
			if(isEditTextVisible == true)
			{
				edittextstyle = GUI.skin.GetStyle("textfield");
				edittextstyle.font=font;
				edittextstyle.fontSize=fontsize;
				edittextrect = new Rect(sw/2-sw/4,
					                     sh/3,
						                 	sw/2, sh/10);
				// Whatever is typed is written back to EditedText every frame. GetEditedText then
				// returns it.
				EditedText = GUI.TextField(edittextrect,EditedText, 10,edittextstyle);				
			}
		}
	}
	
	//カメラ動かす
	public void  SetCamTalk (){
		// Looks up the TalkTarget by tag again rather than using the cached one, and moves the
		// camera to the player's TalkPos.
		cam.LookTarget = GameObject.FindGameObjectWithTag("TalkTarget").transform;
		cam.PosTarget = player.TalkPos;
	}
	
	public void  SetCameraLook (Transform trans){
		cam.LookTarget=trans;
	}
	
	public void  SetCameraPos (Transform trans){
		cam.PosTarget=trans;
	}
	
	public void  ResetCameraLook (){
		cam.LookTarget=cam.DefaultLook;
	}
	
	public void  ResetCameraPos (){
		cam.PosTarget=cam.DefaultPos;
	}
	
	
	public void  ResetCamera (){
		cam.LookTarget=cam.DefaultLook;
		cam.PosTarget=cam.DefaultPos;
	}
	
	public void  FadeOut (){
		// Uses SendMessage by method name on the main camera, so any component there with fadeOut
		// or fadeIn handles it.
		Camera.mainCamera.SendMessage("fadeOut");
	}
	public void  FadeIn (){
		Camera.mainCamera.SendMessage("fadeIn");
	}
	
	/// <summary>
	/// Preloads the field's text before it is shown.
	/// </summary>
	public void  ShowEditText( string str)
	{
		EditedText = str;
		isEditTextVisible = true;
	}
	
	public void  HideEditText()
	{
		isEditTextVisible = false;
	}

	public string GetEditedText()
	{
		return EditedText;
	}
	
	
	public void  SetTutorealMode(bool mode)
	{
		TutorealMode = mode;
	}
	
	public void  SetTutorealMode2(bool mode)
	{
		TutorealMode2 = mode;
	}
	
	
	//選択肢メッセージ
	public void  ShowSelection( string sel1)
	{
		selectnum=1;
		SetSelectStr(0,sel1);
	}
	
	//選択肢メッセージ
	public void  ShowSelection( string sel1, string sel2)
	{
		selectnum=2;
		SetSelectStr(0,sel1);
		SetSelectStr(1,sel2);
	}
	
	//選択肢メッセージ
	public void  ShowSelection( string sel1,  string sel2,  string sel3)
	{
		selectnum=3;
		SetSelectStr(0,sel1);
		SetSelectStr(1,sel2);
		SetSelectStr(2,sel3);
	}
	
	//選択肢メッセージ
	public void  ShowSelection( string sel1,  string sel2,  string sel3,  string sel4)
	{
		selectnum=4;
		SetSelectStr(0,sel1);
		SetSelectStr(1,sel2);
		SetSelectStr(2,sel3);
		SetSelectStr(3,sel4);
	}
		
	public void  HideSelection (){
		selectnum = 0;
	}
	
	
	/// <summary>
	/// Ids 0 to 4 map to the five slots, and any other id returns null.
	/// </summary>
	public string  GetSelectStr ( int id){
		string Str = null;
		if(id == 0){
			Str = selectStr0;
		}else if(1 == id){
			Str = selectStr1;
		}else if(2 == id){
			Str = selectStr2;
		}else if(3 == id){
			Str = selectStr3;
		}else if(4 == id){
			Str = selectStr4;
		}
		return Str;
	}
	public void  SetSelectStr ( int id,   string str){
		if(id == 0){
			selectStr0 = str;
		}else if(1 == id){
			selectStr1 = str;
		}else if(2 == id){
			selectStr2 = str;
		}else if(3 == id){
			selectStr3 = str;
		}else if(4 == id){
			selectStr4 = str;
		}
	}
	
	
	//メッセージ
	public void  ShowInfo( string str){
		InfoStr = str;
	}
	
	public void  HideInfo (){
		InfoStr = string.Empty;
	}
	

	//ログ
	public void  SetLog( string str){
		this.LogStr9 = LogStr8;
		this.LogStr8 = LogStr7;
		this.LogStr7 = LogStr6;
		this.LogStr6 = LogStr5;
		this.LogStr5 = LogStr4;
		this.LogStr4 = LogStr3;
		this.LogStr3 = LogStr2;
		this.LogStr2 = LogStr1;
		this.LogStr1 = LogStr;
		this.LogStr = str;
	}
	public string GetLog()
	{
		return this.LogStr;
	}
	/// <summary>
	/// Returns the entries newest first, joined by newlines. Unset entries are null and concatenate
	/// as empty, which gives blank lines.
	/// </summary>
	public string GetFullLog(){
		string str = null;
		str = this.LogStr +
		"\n" + this.LogStr1 +
		"\n" + this.LogStr2 +
		"\n" + this.LogStr3 +
		"\n" + this.LogStr4 +
		"\n" + this.LogStr5 +
		"\n" + this.LogStr6 +
		"\n" + this.LogStr7 +
		"\n" + this.LogStr8 +
		"\n" + this.LogStr9;
		return str;
	}
	
	//テキスト
	public 	void  ShowText ( string str){
		// Clears talkStr but leaves isTalkVisible as it was, so an open talk box stays drawn with
		// empty text.
		HideFace();
		talkStr = string.Empty;
		textStr = str;
		isTextVisible = true;
	}
	public 	void  HideText (){
		HideFace();
		isTalkVisible = false;
		isTextVisible = false;
	}
	
	//トーク	
	public 	void  ShowTalk ( int id, string str){
		ShowFace(id);
		textStr = string.Empty;
		// Always adds an empty name bracket line above the text.
		talkStr = "【" + string.Empty + "】\n" + str;
		isTalkVisible = true;
		isTextVisible = true;
	}
	
	public 	void  ShowTalkWithName ( int id,string name, string str){
		ShowFace(id);
		textStr = string.Empty;
		// An empty name drops the bracket line, so only the text is shown.
		if(name ==string.Empty)
			talkStr = str;
		else
			talkStr = "【" + name + "】\n" + str;
		isTalkVisible = true;
		isTextVisible = true;
	}
	public	void  HideTalk (){
		HideFace();
		isTalkVisible = false;
		isTextVisible = false;
	}
	
	//ネクスト
	public 	void  ShowNext (){
		isNextVisible = true;
	}
	public 	void  HideNext (){
		isNextVisible = false;
	}
	
	//背景描画
	public void  ShowBackGround( int id){
		isBGVisible = true;
		// The id indexes BG directly. The texture is then rescaled to the current screen.
		BackGround.texture = BG[id];
		ResizeToFullScreen(BackGround,BGWidth,BGHeight);
	}
	public void  HideBackGround (){
		isBGVisible = false;
	}
	
	//前景描画
	public void  ShowFace( int id){
		FaceID = id;
		isFGVisible = true;
	}
	
	public void  HideFace (){
		isFGVisible = false;
	}
	
	//画像リサイズ
	public void  ResizeToFullScreen (GUITexture Target,float srcWidth,float srcHeight){
		float sw = Screen.width;
		float sh = Screen.height;
		
		Debug.Log("Resize : ScreenWidth="+ sw +" ScreenHeight="+ sh);
		
		float rateW = sw / srcWidth;
		float rateH = sh / srcHeight;
		
		Debug.Log("Resize : WidthScale="+ rateW +" HeightScale="+ rateH);
		
		Rect inset = Target.pixelInset;
		// Scales by the larger ratio so the image covers the screen, then centres it with a
		// negative half-size inset. For example, 1280x720 against 800x480 gives ratios 1.6 and
		// 1.5, so the image becomes 1280x768 at (-640, -384) and is cropped vertically.
		if (rateW >= rateH)
		{
			inset.width  = srcWidth * rateW;
			inset.height = srcHeight * rateW;
			inset.x = -inset.width / 2;
			inset.y = -inset.height / 2;
			Target.pixelInset = inset;
			Debug.Log("Resize : Width="+ Target.pixelInset.width +" Height="+ Target.pixelInset.height);
		} else
		{
			inset.width  = srcWidth * rateH;
			inset.height = srcHeight * rateH;
			inset.x = -inset.width / 2;
			inset.y = -inset.height / 2;
			Target.pixelInset = inset;
			Debug.Log("Resize : Width="+ Target.pixelInset.width +" Height="+ Target.pixelInset.height);
		}
	}
	
	
	
	public void  SetTalk ( bool talkable){
		isTalk = talkable;
	}
	
	//とくべつNPC用
	public void  GetTalk (){
		// Only NPCs closer than 100 units can win. If none are that close, sel stays 0 and the
		// first NPC still gets the message. An empty NPC array throws on NPC[0].
		float dist =0;
		float minDist=100;
		int sel=0;
		NPC = GameObject.FindGameObjectsWithTag("CityNPC");
		for (int i = 0; i < NPC.Length; i+= 1) {
			dist = Vector3.Distance(NPC[i].transform.position,TalkTarget.transform.position);
			if(minDist > dist) { //以下大小を比較して最小の物を見つける
				minDist=dist;
				sel=i;
			}
		}
		NPC[sel].SendMessage("GetTalk");
	}
	
	//とくべつNPC用
	public void  Talk (){
		float dist =0;
		float minDist=100;
		int sel=0;
		for (int i = 0; i < NPC.Length; i+= 1) {
			dist = Vector3.Distance(NPC[i].transform.position,TalkTarget.transform.position);
			if(minDist > dist) { //以下大小を比較して最小の物を見つける
				minDist=dist;
				sel=i;
			}
		}
		NPC[sel].SendMessage("Talk");
	}
	
	
	/// <summary>
	/// Broadcasts to every cached NPC, and each receiver decides from the id whether it applies.
	/// </summary>
	public void  NotTalkByID ( int id){
		for (int i = 0; i < NPC.Length; i+= 1) {
			NPC[i].SendMessage("IsNotTalking",id);
		}
	}
	public void  TalkByID ( int id){
		for (int i = 0; i < NPC.Length; i+= 1) {
			NPC[i].SendMessage("IsTalking",id);
		}
	}
}
