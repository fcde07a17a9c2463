/*
 * Prepares the title screen's stored settings and steps through its scripted events. Start finds
 * TitleGUI and TitleScript on the "Managers" object, then writes debug, battle size, language,
 * fbmode and control preferences from the inspector flags. StartEvent resets progress, each
 * RunEvent advances it and runs that step's coroutine, and EndEvent hides the event UI.
 */
using UnityEngine;

[System.Serializable]
public class TitleManager : MonoBehaviour {
	
	private TitleGUI gui;
    private TitleScript script;

    /// <summary>
    /// StartEvent sets this to 0 and RunEvent increments it before running, so the first step run
    /// is 1.
    /// </summary>
    private int progress = 0;
    
    public bool isEvvinia_CH = false;
    public bool isEldaNia_EN = false;
    public bool isEldaNia_CH = false;
    public bool isDebugMode = false;
    public bool isNewControll = false;
    
    private int lang;
    
    public virtual void Start () {
        gui = (TitleGUI)GameObject.Find("Managers").GetComponent(typeof(TitleGUI));
        script = (TitleScript)GameObject.Find("Managers").GetComponent(typeof(TitleScript));
		PlayerPrefs.SetInt("debugmode",0);
		// GetInt returns 0 for a missing key, so a battle size that was never saved becomes 40.
		if(PlayerPrefs.GetInt("battlesize") == 0)
			PlayerPrefs.SetInt("battlesize",40);
		if(isEvvinia_CH == true)
		{
        	PlayerPrefs.SetInt("fbmode",1);
        	PlayerPrefs.SetInt("lang",2);
        	lang = 2;
    	} else if(isEldaNia_CH == true && isEldaNia_EN == true) {
    		if(Application.systemLanguage == SystemLanguage.Chinese)
    		{
	    		PlayerPrefs.SetInt("fbmode",0);
	    		PlayerPrefs.SetInt("lang",3);
	    		lang = 3;	    		
    		} else {
    			isEldaNia_CH = false;
    			PlayerPrefs.SetInt("fbmode",0);
    			PlayerPrefs.SetInt("lang",1);
    			lang = 1;
    		}
    	} else if(isEldaNia_CH == true) {
    		PlayerPrefs.SetInt("fbmode",0);
    		PlayerPrefs.SetInt("lang",3);
    		lang = 3;
    	} else if(isEldaNia_EN == true) {
    		PlayerPrefs.SetInt("fbmode",0);
    		PlayerPrefs.SetInt("lang",1);
    		lang = 1;
    	} else {
    		PlayerPrefs.SetInt("fbmode",2);
    		PlayerPrefs.SetInt("lang",-1);
    		lang = -1;
    	}
    		
    	if(isNewControll == true)
    		PlayerPrefs.SetInt("Controll",0);
    	else
    		PlayerPrefs.SetInt("Controll",1);
    }

    public virtual int GetLang () {
        return lang;
    }

    public virtual void StartEvent (int id) {
        gui.ShowNext();
        gui.isEvent = true;
        progress = 0;
        script.StartEvent(id);
    }
    
    public virtual void RunEvent (int selection) {    
        progress++;
        
        gui.HideInfo();
        gui.HideSelection();

        script.StartCoroutine_Auto(script.Run(progress,selection));
    }
    
    public virtual void SetProgress (int id) {
        // RunEvent increments before running, so SetProgress(5) followed by RunEvent runs step 5.
        progress = id - 1;
    }

    public virtual void EndEvent () {
        gui.HideBackGround();
        gui.HideSelection();
        gui.HideTalk();
        gui.HideText();
        gui.HideNext();
        gui.isEvent = false;
    }

    public virtual void Update () {
		// On Android, Escape is the back button, so pressing it quits.
		if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
		{
           Application.Quit();
		}
    }
}
