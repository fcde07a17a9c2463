/*
 * Draws a title menu and a scripted event overlay with Unity's immediate-mode GUI, driven by the
 * TitleManager found on the "Managers" object. Start caches the screen size, the camera controller
 * and the manager, picks a font from the manager's language flags and scales the title image. Each
 * OnGUI pass branches on isEvent. When it is false, OnGUI lays out the logo and menu buttons,
 * which call StartEvent. When it is true, OnGUI draws info text, choice buttons, a text or talk
 * box, a face and a next button from flags the Show/Hide methods set, and these buttons call
 * RunEvent.
 */
using UnityEngine;

[System.Serializable]
public class TitleGUI : MonoBehaviour {
	
	private TitleManager _event;
	
	public GUISkin Skin;
	/// <summary>
	/// Screen width and height are captured once in Start, and every layout rectangle is derived
	/// from them, so a later resolution change does not reach the layout.
	/// </summary>
	private float sw;
	private float sh;
	
	/// <summary>
	/// Selects which of the two OnGUI layouts is drawn, and is broadcast to children on every OnGUI
	/// call.
	/// </summary>
	public bool isEvent;   
    private GUIStyle InfoStyle;
    private Rect InfoRect;
    private string InfoStr;
    
    public Texture2D Logo;
    public Texture2D CHLogo;    
    public GUITexture BackGround;
    public GUITexture Title;
    float BGWidth = 800;
    float BGHeight = 480;
    /// <summary>
    /// Index 1 becomes the title image in Start, and ShowBackGround indexes by the caller's id, so
    /// an id outside the array throws.
    /// </summary>
    public Texture2D[] BG = new Texture2D[10];
    bool isBGVisible = false;
    public Texture2D[] FG = new Texture2D[30];
    /// <summary>
    /// Indexes FG on every OnGUI pass while isFGVisible is set.
    /// </summary>
    int FaceID;
    Rect facerect;
    bool isFGVisible = false;
    Rect selectrect;
    string selectStr0;
    string selectStr1;
    string selectStr2;
    string selectStr3;
    string selectStr4;
    /// <summary>
    /// Count of choice buttons (0 to 4, set by ShowSelection); only zero lets the next button
    /// appear.
    /// </summary>
    int selectnum = 0;
    Rect textrect;
    string textStr;
    bool isTextVisible = false;
    GUIStyle TalkStyle;
    Rect talkrect;
    string talkStr;
    bool isTalkVisible = false;
    Rect nextrect;
    GUIStyle NextStyle;
    bool isNextVisible = false;
    Rect mainrect1,mainrect2,mainrect3,mainrect4;
    GUIStyle mainstyle1,mainstyle2,mainstyle3,mainstyle4;
    CameraControll cam;
    
    public Font font;
    public int fontsize;
    
    WWW www;
    Texture2D bannertexture;
    
    public virtual void Start () {
		cam = (CameraControll)Camera.main.GetComponent(typeof(CameraControll));
		_event = (TitleManager)GameObject.Find("Managers").GetComponent(typeof(TitleManager));
		sw = Screen.width;
		sh = Screen.height;
		Title.texture = BG[1];
		ResizeToFullScreen(Title,BGWidth,BGHeight);
		// GetInt returns 0 for a missing key, so this writes the default of 40 on first run or
		// whenever 0 is stored.
		if(PlayerPrefs.GetInt("battlesize") == 0)
			PlayerPrefs.SetInt("battlesize",40);
		// Font size follows screen width, e.g. 960 px wide gives 32, and it is stored for other
		// readers of PlayerPrefs.
		fontsize = (int)(sw/30);
		PlayerPrefs.SetInt("fontsize",fontsize);
		// isEvvinia_CH is checked first, so it wins if both language flags are set.
		if(_event.isEvvinia_CH == true)
			font = (Font)Resources.Load("traditional");
		else if(_event.isEldaNia_CH == true)
			font = (Font)Resources.Load("simple");
		else
		    font = (Font)Resources.Load("jpneng");   
		// Rotation is limited to the two landscape orientations, matching the 800x480 background
		// layout.
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		iPhoneSettings.screenCanDarken = false;
	}
	
    public virtual void OnGUI () {
		GUI.skin = Skin;
        
		// The background GUITexture follows isBGVisible on every pass, so ShowBackGround and
		// HideBackGround only need to flip the flag.
		if(isBGVisible == true)
		BackGround.enabled = true; else BackGround.enabled = false;
		
		// BroadcastMessage reaches this GameObject and its children, and OnGUI can run several
		// times per frame, so receivers get repeated calls.
		BroadcastMessage("IsEvent",isEvent);
		if(isEvent == false)
        {
			int mainbuttonsize;
			// The menu block is 3/5 of the width and right-aligned. With sw=800 and sh=480,
			// mainbuttonsize=480 and the logo is 480x96 at x=320. Its y is 480-96-96=288, or
			// 480-96-120=264 for the CH logo. Integer division truncates each part.
			mainbuttonsize = (int)(sw*3/5);
			if(_event.isEvvinia_CH == true)
			{
				mainrect3 = new Rect(sw-mainbuttonsize,sh-mainbuttonsize/5*1-mainbuttonsize/4, mainbuttonsize, mainbuttonsize/5);
				GUI.DrawTexture(mainrect3, CHLogo);
			} else {
				mainrect3 = new Rect(sw-mainbuttonsize,sh-mainbuttonsize/5*1-mainbuttonsize/(5*1), mainbuttonsize, mainbuttonsize/5);
				GUI.DrawTexture(mainrect3, Logo);
			}
	        
	        // mainrect3 held the logo and is reused for a button once the logo is drawn. On
	        // Android, four 96 px buttons step by size/4: x=320,440,560,680, y=480-96-13=371
	        // (480/35 truncates to 13).
	        if(SystemInfo.operatingSystem.Contains("Android") == true)
	        {
		        mainrect2 = new Rect(sw-mainbuttonsize,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7),mainbuttonsize/5, mainbuttonsize/5);
		        mainrect1 = new Rect(sw-mainbuttonsize+mainbuttonsize/4*1,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7),mainbuttonsize/5, mainbuttonsize/5);
		        mainrect4 = new Rect(sw-mainbuttonsize+mainbuttonsize/4*2,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7), mainbuttonsize/5, mainbuttonsize/5);
		        mainrect3 = new Rect(sw-mainbuttonsize+mainbuttonsize/4*3,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7), mainbuttonsize/5, mainbuttonsize/5);
	        } else {
		        // Without Android, three buttons leave half-button gaps: x=368, 512, 656.
		        mainrect2 = new Rect(sw-mainbuttonsize+mainbuttonsize/5/2,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7),mainbuttonsize/5, mainbuttonsize/5);
		        mainrect1 = new Rect(sw-mainbuttonsize+mainbuttonsize/5/2*2+mainbuttonsize/5,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7),mainbuttonsize/5, mainbuttonsize/5);
		        mainrect3 = new Rect(sw-mainbuttonsize+mainbuttonsize/5/2*3+mainbuttonsize/5*2,sh-mainbuttonsize/5*1-mainbuttonsize/(5*7), mainbuttonsize/5, mainbuttonsize/5);
	        }
			        
			        if(_event.isEvvinia_CH == true)
			        {
			        	mainstyle1 = GUI.skin.GetStyle("ch_load");
				        mainstyle2 = GUI.skin.GetStyle("ch_new");
				        mainstyle3 = GUI.skin.GetStyle("option");
				        mainstyle4 = GUI.skin.GetStyle("ch_exit");
			        } else {
				        mainstyle1 = GUI.skin.GetStyle("continue");
				        mainstyle2 = GUI.skin.GetStyle("startgame");
				        mainstyle3 = GUI.skin.GetStyle("option");
				        mainstyle4 = GUI.skin.GetStyle("exit");
				    }
			        // Styles are given and content is empty, so each button's look comes entirely
			        // from the skin style.
			        if(GUI.Button(mainrect1,string.Empty,mainstyle1))
					    _event.StartEvent((int)TitleEventID.Continue);
					if(GUI.Button(mainrect2,string.Empty,mainstyle2))
					    _event.StartEvent((int)TitleEventID.NewGame);
					if(GUI.Button(mainrect3,string.Empty,mainstyle3))
					    _event.StartEvent((int)TitleEventID.Option);
					// The && short-circuits, so the exit button is drawn only on Android, and
					// mainrect4 is never read elsewhere.
					if(SystemInfo.operatingSystem.Contains("Android") == true && GUI.Button(mainrect4,string.Empty,mainstyle4))
					    _event.StartEvent((int)TitleEventID.Exit);
							
						int bannersize;
						if(_event.isEvvinia_CH == true)
						{
						// With sh=480, bannersize=80 gives a 100x80 button at (120,20). mainrect1
						// and mainstyle1 are recomputed on the next pass, so reusing them here is
						// harmless.
						bannersize = (int)(sh/6);
						mainrect1 = new Rect(bannersize/4*2+bannersize, bannersize/4, bannersize*5/4, bannersize);
						mainstyle1 = GUI.skin.GetStyle("moreapp");
						if(GUI.Button(mainrect1,string.Empty,mainstyle1))
							Application.OpenURL("http://mobile.evvinia.example/promo/index?device=android&lang=zh_HK&app_id=YOUR_APP_ID&platform=googleplay&publisher=evvinia");

						}

						if(_event.isDebugMode == true)
						{
							bannersize = (int)(sh/6);
							mainrect1 = new Rect(bannersize/4, bannersize/4*6, bannersize, bannersize);
							mainstyle1 = GUI.skin.GetStyle("evvinia");
							if(GUI.Button(mainrect1,string.Empty,mainstyle1))
							    _event.StartEvent((int)TitleEventID.DebugMode);
						}
        } else {
	        
	        // The info box covers the whole screen, and the other overlay parts are drawn after it
	        // and therefore on top.
	        InfoStyle = GUI.skin.GetStyle("InfoStyle");
	        InfoStyle.fontSize = fontsize;
	        InfoRect = new Rect(0,0,sw,sh);
	        GUI.Box(InfoRect, InfoStr, InfoStyle);
	        for(int i = 0 ; i < selectnum; i++)
	        {
	            // GetStyle returns the skin's own style object, so setting font and size here
	            // changes it for every other user of that style.
	            InfoStyle = GUI.skin.GetStyle("Button");       
	            InfoStyle.font = font;
	            InfoStyle.fontSize = fontsize;
	            // Choices are 1/1.2 of the width, centred, with y = sh/2/n*(i+1). With sh=480 and
	            // n=2, the buttons sit at y=120 and 240, each 48 px tall. The button's index goes
	            // to RunEvent.
	            selectrect = new Rect(sw/2-sw/1.2f/2,sh/2/selectnum+sh/2/selectnum*i,sw/1.2f,sh/10);
	            if(GUI.Button(selectrect, GetSelectStr(i),InfoStyle))
	                _event.RunEvent(i);
	        }
	        // The bottom quarter holds the dialogue area, with a small margin. With sh=480,
	        // butsize is 15.
	        int butsize = (int)(sh / 4 / 8);
	        if(isTextVisible == true)
	        {
	            textrect = new Rect(0,sh/4*3,sw,sh/4);
	            GUI.Box(textrect, string.Empty);
	            textrect = new Rect(butsize,sh/4*3+butsize,sw-butsize,sh/4-butsize);       
	            InfoStyle = GUI.skin.GetStyle("Label");
	            InfoStyle.font = font;
	            InfoStyle.fontSize = fontsize;
	            GUI.Label(textrect,textStr, InfoStyle);
	        }
	        if(isTalkVisible == true)
	        {
	            TalkStyle = GUI.skin.GetStyle("TalkText");
	            TalkStyle.font = font;
	            TalkStyle.fontSize = fontsize;
	            // The talk box starts right of a sh/4-wide square left free for the face.
	            talkrect = new Rect(sh/4+butsize,sh/4*3+butsize,sw-sh/4-butsize,sh/4-butsize);
	            GUI.Box(talkrect,talkStr, TalkStyle);
	        }
	        if(isFGVisible == true)
	        {
	            // butsize/2*2 truncates, e.g. 15/2*2=14, so the face square is sh/4-14 and inset
	            // by 7.
	            facerect = new Rect(butsize/2,sh/4*3+butsize/2, sh/4-butsize/2*2, sh/4-butsize/2*2);
	            GUI.DrawTexture(facerect,FG[FaceID],ScaleMode.ScaleToFit);
	        }
	        // Next is hidden while choices show, and pressing it runs event 0, the same index as
	        // the first choice.
	        if(selectnum == 0 && isNextVisible == true)
	        {
	            NextStyle = GUI.skin.GetStyle("NextBtn");
	            nextrect = new Rect(sw-sh/6,sh/4*3-sh/6,sh/6,sh/6);
	            if(GUI.Button(nextrect,string.Empty,NextStyle))
	                _event.RunEvent(0);
	        }
        }
    }
    
    /// <summary>
    /// These set the follow targets on CameraControll, and the Reset variants restore its default
    /// transforms.
    /// </summary>
    public virtual void SetCameraLook(Transform trans){
		cam.LookTarget = trans;
	}
	
	public virtual void SetCameraPos(Transform trans){
		cam.PosTarget = trans;
	}
	
	public virtual void ResetCameraLook(){
		cam.LookTarget = cam.DefaultLook;
	}
	
	public virtual void ResetCameraPos(){
		cam.PosTarget = cam.DefaultPos;
	}
	
	public virtual void ResetCamera(){
		cam.LookTarget = cam.DefaultLook;
		cam.PosTarget = cam.DefaultPos;
	}
	
	public virtual void FadeOut(){
		// SendMessage requires a receiver by default, so the main camera needs a fadeOut or fadeIn
		// method, otherwise Unity logs an error.
		Camera.mainCamera.SendMessage("fadeOut");
	}
	
	public virtual void FadeIn(){
		Camera.mainCamera.SendMessage("fadeIn");
	}
    
    public virtual void ShowSelection (string sel1) {
        // Each overload sets the count first, and HideSelection only zeroes it, leaving old
        // strings in place.
        selectnum = 1;
        SetSelectStr(0,sel1);
    }
    
    public virtual void ShowSelection (string sel1, string sel2) {
        selectnum = 2;
        SetSelectStr(0,sel1);
        SetSelectStr(1,sel2);

    }
    
    public virtual void ShowSelection (string sel1, string sel2, string sel3) 
    {
        selectnum = 3;
        SetSelectStr(0,sel1);
        SetSelectStr(1,sel2);
        SetSelectStr(2,sel3);

    }
    
    public virtual void ShowSelection (string sel1, string sel2, string sel3, string sel4) 
    {
        selectnum = 4;
        SetSelectStr(0,sel1);
        SetSelectStr(1,sel2);
        SetSelectStr(2,sel3);
        SetSelectStr(3,sel4);

    }
    
    public virtual void HideSelection () {
        selectnum = 0;
    }
    
    public virtual string GetSelectStr (int id) {
        // Ids 0 to 4 map to the five fields, and any other id returns null.
        string str = null;
        if(id == 0)
            str = selectStr0;
        else if(1 == id)
            str = selectStr1;
        else if(2 == id)
            str = selectStr2;
        else if(3 == id)
            str = selectStr3;
        else if(4 == id)
            str = selectStr4;
            
        return str;
    }
    
    public virtual void SetSelectStr (int id,string str) {
        if(id == 0)
            selectStr0 = str;
        else if(1 == id)
            selectStr1 = str;
        else if(2 == id)
            selectStr2 = str;
        else if(3 == id)
            selectStr3 = str;
        else if(4 == id)
            selectStr4 = str;
    }
    
    public virtual void ShowInfo (string str) {
        InfoStr = str;
    }
    
    public virtual void HideInfo () {
        InfoStr = string.Empty;
    }
    
    public virtual void ShowText (string str) { 
        // The text line replaces talk text and the face, but isTalkVisible is left as it was.
        HideFace();
        
        talkStr = string.Empty;
        textStr = str;
        isTextVisible = true;
    }
    
    public virtual void HideText () {
        isTextVisible = false;

    }
    
    public virtual void ShowTalk (int id, string str) {
        ShowFace(id);
        
        textStr = string.Empty;
        // A fixed bracketed label line is used in place of a speaker name. Setting text visible
        // also draws the bottom frame behind the talk box.
        talkStr = "【" + "使用禁止" + "】\n" + str;
        isTalkVisible = true;
        isTextVisible = true;

    }
    
    public virtual void ShowTalkWithName (int id , string name , string str) {
        ShowFace(id);
        
        textStr = string.Empty;
        // An empty name drops the header line. A null name passes this test, and because
        // concatenating null adds nothing it yields "【】" followed by the text.
        if(name != string.Empty)
            talkStr = "【" + name + "】\n" + str;
        else
            talkStr = str;
        isTalkVisible = true;
        isTextVisible = true;
    }
    
    public virtual void HideTalk () {
        // Clears the face, talk and text together, the reverse of ShowTalk.
        HideFace();
        isTalkVisible = false;
        isTextVisible = false;

    }
    
    public virtual void ShowNext () {
        isNextVisible = true;
    }
    
    public virtual void HideNext () {
        isNextVisible = false;
    }
    
    public virtual void ShowBackGround (int id) {
        isBGVisible = true;
        // Swaps the texture, then rescales it for the current screen, and OnGUI enables it on its
        // next pass.
        BackGround.texture = BG[id];
        ResizeToFullScreen(BackGround,BGWidth,BGHeight);
    }
    
    public virtual void HideBackGround () {
        isBGVisible = false;
    }
    
    public virtual void ShowFace (int id) {
        FaceID = id;
        isFGVisible = true;
    }
    
    public virtual void HideFace () {
        isFGVisible = false;
    }

	/// <summary>
	/// Scales by the larger of the two ratios so the image covers the screen and the overflow is
	/// cropped. For 1280x720 with an 800x480 source, the scales are 1.6 and 1.5, giving 1280x768
	/// with the inset at (-640,-384), so 48 px are cut. The inset is relative to the GUITexture's
	/// position, which centres the image on that point.
	/// </summary>
	public virtual void ResizeToFullScreen (GUITexture Target, float srcWidth, float srcHeight)
    {
        float ScreenWidth = Screen.width;
        float ScreenHeight = Screen.height;
        
        Debug.Log("Resize : ScreenWidth=" + ScreenWidth + " ScreenHeight=" + ScreenHeight);
        
        float WidthScale = ScreenWidth / srcWidth;
        float HeightScale = ScreenHeight / srcHeight;
        
        Debug.Log("Resize : WidthScale=" + WidthScale + " HeightScale=" + HeightScale);
    
        Rect inset = Target.pixelInset;
        if (WidthScale >= HeightScale)
        {
            inset.width = srcWidth * WidthScale;
            inset.height = srcHeight * WidthScale;

            inset.x = -inset.width / 2;
            inset.y = -inset.height / 2;
            Target.pixelInset = inset;
			
            Debug.Log("Resize : Width=" + Target.pixelInset.width + " Height=" + Target.pixelInset.height);
        }
        else
        {
            inset.width = srcWidth * HeightScale;
            inset.height = srcHeight * HeightScale;
            
            inset.x = -inset.width / 2;
            inset.y = -inset.height / 2;
            Target.pixelInset = inset;
			
            Debug.Log("Resize : Width=" + Target.pixelInset.width + " Height=" + Target.pixelInset.height);
        }

    }
}
