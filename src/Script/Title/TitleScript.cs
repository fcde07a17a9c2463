/*
 * Runs the title-screen menus as a step machine. StartEvent records which title event is active
 * and starts the Run coroutine at step 0. Later steps come in through the public Run with a
 * progress number and a selection, which each branch matches against the positions of the options
 * shown in the step before. Each call finds the branch for the active event and progress, puts
 * text and options on the TitleGUI, and then writes PlayerPrefs, loads a scene, quits, or hands
 * control back to the TitleManager through RunEvent, SetProgress or EndEvent. Labels follow a
 * language code: 1, 2 and 3 get single-language text, and any other code gets Japanese paired with
 * English.
 */
using System.Collections;
using UnityEngine;

public class TitleScript : MonoBehaviour {

    /// <summary>
    /// The TitleManager on the "Managers" object. Run reads the language code from it and calls it
    /// to continue, reposition or end the current event.
    /// </summary>
    private TitleManager @event;

    /// <summary>
    /// Display side on the same object; all text, option lists, backgrounds and the fade go through
    /// it.
    /// </summary>
    private TitleGUI gui;

    /// <summary>
    /// Id of the active title event, compared against TitleEventID values at the top of every Run
    /// call; only StartEvent assigns it.
    /// </summary>
    private int Current;

    private int i;

    /// <summary>
    /// Both components come from the object named "Managers". If that object is missing, Find
    /// returns null and the GetComponent call throws; if a component is missing, Run later fails on
    /// the null field. Run depends on this having run first.
    /// </summary>
    void Start() {
        @event = GameObject.Find("Managers").GetComponent<TitleManager>();
        gui = GameObject.Find("Managers").GetComponent<TitleGUI>();
    }

    /// <summary>
    /// Sets the active event before starting the coroutine, so Run(0, 0) takes that event's first
    /// step. A later call changes Current for later Run calls only, because Run reads Current
    /// before its first yield.
    /// </summary>
    public void StartEvent(int id) {
        Current = id;
        StartCoroutine(Run(0, 0));
    }

    /// <summary>
    /// This is an iterator, so none of the body runs until a coroutine or enumerator advances it;
    /// calling it and dropping the result does nothing. Exactly three branches yield, each waiting
    /// before a scene load or quit; all others finish on the first advance. A progress value that
    /// matches no branch does nothing.
    /// </summary>
    public IEnumerator Run(int progress, int selection) {
        // Continue: step 0 shows a background and hands back; step 1 either resumes the saved game
        // or ends the event.
        if ((int)TitleEventID.Continue == Current) {
            if (progress == 0) {
                gui.HideNext();
                // Language code 2 gets background 3 and every other code gets 2; the final New
                // Game step makes the same choice.
                if (@event.GetLang() == 2) {
                    gui.ShowBackGround(3);
                } else {
                    gui.ShowBackGround(2);
                }
                @event.RunEvent(0);
            } else if (1 == progress) if (1 == PlayerPrefs.GetInt("Saved")) {
                // The flag is 1 on this path and 0 on the New Game path before its scene load.
                PlayerPrefs.SetInt("i_StartMain", 1);
                // The flag is written before the one-second wait, so it is already stored when the
                // scene loads.
                yield return new WaitForSeconds(1);
                Application.LoadLevel("Main");
            } else {
                @event.EndEvent();
            }
        } else if ((int)TitleEventID.NewGame == Current) {
            if (progress == 0) {
                // Loading text by language code; codes other than 1, 2 and 3, including 0, get the
                // bilingual Japanese/English line.
                if (@event.GetLang() == 2) {
                    gui.ShowText("開始遊戲…");
                } else if (@event.GetLang() == 3) {
                    gui.ShowText("已经开始游戏…");
                } else if (@event.GetLang() == 1) {
                    gui.ShowText("Starting Game…");
                } else {
                    gui.ShowText("ゲームを開始しています…\nStarting Game…");
                }
                gui.HideNext();
                @event.RunEvent(0);
            } else if (1 == progress) {
                // Codes 1, 2 and 3 are stored as the "language" preference and progress is set to
                // 4, the difficulty prompt. So the Japanese/English question is asked only for
                // other codes.
                gui.ShowNext();
                if (@event.GetLang() == 2) {
                    PlayerPrefs.SetInt("language", 2);
                    @event.SetProgress(4);
                    @event.RunEvent(0);
                } else if (@event.GetLang() == 3) {
                    PlayerPrefs.SetInt("language", 3);
                    @event.SetProgress(4);
                    @event.RunEvent(0);
                } else if (@event.GetLang() == 1) {
                    PlayerPrefs.SetInt("language", 1);
                    @event.SetProgress(4);
                    @event.RunEvent(0);
                } else {
                    // Index 0 is Japanese and 1 is English, matching how step 2 reads selection.
                    gui.ShowSelection("日本語/Japanese", "英語/English");
                    gui.ShowText("言語を選択してください\nSelect your language");
                }
            } else if (2 == progress) {
                // Index 0 stores language 0 and any other index stores 1. The value is written
                // before the Yes/No confirmation, so it stays stored even if the player answers
                // No.
                if (selection == 0) {
                    PlayerPrefs.SetInt("language", 0);
                    gui.ShowText("日本語でいいですか？\n You selected Japanese");
                } else {
                    PlayerPrefs.SetInt("language", 1);
                    gui.ShowText("英語でいいですか？\n You selected English");
                }
                gui.ShowSelection("はい/Yes", "いいえ/No");
            } else if (3 == progress) {
                // Yes (index 0) calls RunEvent with progress as it stands. No first stores
                // progress 1, the language step.
                if (selection == 0) {
                } else {
                    @event.SetProgress(1);
                }
                @event.RunEvent(0);
            } else if (4 == progress) {
                // From here text follows the stored "language" preference rather than GetLang: 0
                // is Japanese, 2 and 3 are the two Chinese sets, and every other value, 1
                // included, is English.
                if (0 == PlayerPrefs.GetInt("language")) {
                    gui.ShowSelection("ふつう", "難しい", "とても難しい");
                    gui.ShowText("難易度を選んでください");
                } else if (2 == PlayerPrefs.GetInt("language")) {
                    gui.ShowSelection("正常", "困難", "地獄");
                    gui.ShowText("選擇難度");
                } else if (3 == PlayerPrefs.GetInt("language")) {
                    gui.ShowSelection("一般", "难", "很难");
                    gui.ShowText("请选择难度");
                } else {
                    gui.ShowSelection("Normal", "Hard", "Very Hard");
                    gui.ShowText("Select the difficulty");
                }
            } else if (5 == progress) {
                // Index 0 writes difficulty 0 and 1 writes 1; any other index writes 2. As with
                // language, the value is stored before the player confirms.
                if (selection == 0) {
                    PlayerPrefs.SetInt("difficulty", 0);
                    if (0 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("はい", "いいえ");
                        gui.ShowText("「ふつう」でいいですか？");
                    } else if (2 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("是", "否");
                        gui.ShowText("你選擇了「正常」");
                    } else if (3 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("是", "不");
                        gui.ShowText("「一般」，可以吗？");
                    } else {
                        gui.ShowSelection("Yes", "No");
                        gui.ShowText("You selected Normal");
                    }
                } else if (1 == selection) {
                    PlayerPrefs.SetInt("difficulty", 1);
                    if (0 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("はい", "いいえ");
                        gui.ShowText("「難しい」でいいですか？");
                    } else if (2 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("是", "否");
                        gui.ShowText("你選擇了「困難」");
                    } else if (3 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("是", "不");
                        gui.ShowText("「难」，可以吗？");
                    } else {
                        gui.ShowSelection("Yes", "No");
                        gui.ShowText("You selected Hard");
                    }
                } else {
                    PlayerPrefs.SetInt("difficulty", 2);
                    if (0 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("はい", "いいえ");
                        gui.ShowText("「とても難しい」でいいですか？");
                    } else if (2 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("是", "否");
                        gui.ShowText("你選擇了「地獄」");
                    } else if (3 == PlayerPrefs.GetInt("language")) {
                        gui.ShowSelection("是", "不");
                        gui.ShowText("「很难」，可以吗？");
                    } else {
                        gui.ShowSelection("Yes", "No");
                        gui.ShowText("You selected Very Hard");
                    }
                }
            } else if (6 == progress) {
                // No stores progress 4, the difficulty prompt, before handing back; Yes continues
                // from the current progress.
                if (selection == 0) {
                } else {
                    @event.SetProgress(4);
                }
                @event.RunEvent(0);
            } else if (7 == progress) {
                // Last New Game step: clears the prompt, picks the background as Continue does,
                // writes "i_StartMain" 0, and loads "Opening" after one second.
                gui.HideNext();
                gui.HideText();
                if (@event.GetLang() == 2) {
                    gui.ShowBackGround(3);
                } else {
                    gui.ShowBackGround(2);
                }
                PlayerPrefs.SetInt("i_StartMain", 0);
                yield return new WaitForSeconds(1);
                Application.LoadLevel("Opening");
            }
        } else if ((int)TitleEventID.Option == Current) {
            // These nested ifs have no braces. The language chain under "progress == 0" ends in a
            // plain else, so the next "else if" binds to the progress test. This shape, an outer
            // test on progress or a stored value with an inner chain on language or selection,
            // repeats through the block.
            if (progress == 0) if (@event.GetLang() == 2) {
                gui.ShowSelection("震動和音效", "遊戲設定", "畫面", "離開");
                gui.ShowText("點擊設定更改");
            } else if (@event.GetLang() == 3) {
                gui.ShowSelection("振动和音效", "游戏设置", "清晰度", "放弃");
                gui.ShowText("请选择要改变的设置");
            } else if (@event.GetLang() == 1) {
                gui.ShowSelection("Vibration & Sound", "Game", "Graphics", "Finish");
                gui.ShowText("Select settings to change");
            } else {
                gui.ShowSelection("振動と音/Vibration & Sound", "ゲーム設定/Game", "グラフィック/Graphics", "やめる/Finish");
                gui.ShowText("変更する設定を選んでください\nSelect settings to change");
            } else if (1 == progress) if (selection == 0) {
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("震動", "音效", "離開");
                    gui.ShowText("點擊設定更改");
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("振动", "音效", "放弃");
                    gui.ShowText("请选择要改变的设置");
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("Vibration", "Sound", "Finish");
                    gui.ShowText("Select settings to change");
                } else {
                    gui.ShowSelection("バイブレーション/Vibration", "サウンド/Sound", "やめる/Finish");
                    gui.ShowText("変更する設定を選んでください\nSelect settings to change");
                }
                @event.SetProgress(10);
            } else if (1 == selection) {
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("最大戰鬥規模", "難度", "離開");
                    gui.ShowText("點擊設定更改");
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("战斗规模", "難易度", "放弃");
                    gui.ShowText("请选择要改变的设置");
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("Max battle size", "Difficulty", "Finish");
                    gui.ShowText("Select settings to change");
                } else {
                    gui.ShowSelection("戦闘規模/Max battle size", "難易度/Difficulty", "やめる/Finish");
                    gui.ShowText("変更する設定を選んでください\nSelect settings to change");
                }
                @event.SetProgress(30);
            } else if (2 == selection) {
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("低解析度", "離開");
                    gui.ShowText("點擊設定更改");
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("界面轻量化", "放弃");
                    gui.ShowText("请选择要改变的设置");
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("Low resolution Field", "Finish");
                    gui.ShowText("Select settings to change");
                } else {
                    gui.ShowSelection("フィールド軽量化/Simple Field", "やめる/Finish");
                    gui.ShowText("変更する設定を選んでください\nSelect settings to change");
                }
                @event.SetProgress(20);
            } else {
                @event.SetProgress(1000);
                @event.RunEvent(0);
            } else if (10 == progress) if (selection == 0) {
                @event.SetProgress(100);
                @event.RunEvent(0);
            } else if (1 == selection) {
                @event.SetProgress(300);
                @event.RunEvent(0);
            } else {
                @event.SetProgress(1000);
                @event.RunEvent(0);
            } else if (20 == progress) if (selection == 0) {
                @event.SetProgress(400);
                @event.RunEvent(0);
            } else {
                @event.SetProgress(1000);
                @event.RunEvent(0);
            } else if (30 == progress) if (selection == 0) {
                @event.SetProgress(200);
                @event.RunEvent(0);
            } else if (1 == selection) {
                @event.SetProgress(500);
                @event.RunEvent(0);
            } else {
                @event.SetProgress(1000);
                @event.RunEvent(0);
            } else if (100 == progress) {
                string vib = null;
                // "vibration" is read inverted: 1 is shown as off, and any other value, including
                // the unset default 0, as on. The inner language chain ends in else, so the next
                // "else if" belongs to the vibration test.
                if (PlayerPrefs.GetInt("vibration") == 1) if (@event.GetLang() == 2) {
                    vib = "否";
                } else if (@event.GetLang() == 3) {
                    vib = "不";
                } else if (@event.GetLang() == 1) {
                    vib = "Off";
                } else {
                    vib = "オフ/Off";
                } else if (@event.GetLang() == 2) {
                    vib = "是";
                } else if (@event.GetLang() == 3) {
                    vib = "是";
                } else if (@event.GetLang() == 1) {
                    vib = "On";
                } else {
                    vib = "オン/On";
                }
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("是", "否");
                    gui.ShowText("震動設定\n現在 : " + vib);
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("是", "不");
                    gui.ShowText("使用振动功能\n目前 : " + vib);
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("On", "Off");
                    gui.ShowText("Vibration settings\nCurrent : " + vib);
                } else {
                    gui.ShowSelection("オン/On", "オフ/Off");
                    gui.ShowText("振動機能の利用\nVibration settings\n現在/Current : " + vib);
                }
            } else if (101 == progress) {
                // On (index 0) writes 0 and Off writes 1, matching the inverted reading in step
                // 100. Progress is then reset to 0, the top-menu step.
                if (selection == 0) {
                    if (@event.GetLang() == 2) {
                        gui.ShowText("震動功能開");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("将启用振动功能");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("Vibration is now On");
                    } else {
                        gui.ShowText("振動機能を利用します\nVibration is now On");
                    }
                    PlayerPrefs.SetInt("vibration", 0);
                } else {
                    if (@event.GetLang() == 2) {
                        gui.ShowText("震動功能關");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("将禁用振动功能");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("Vibration is now Off");
                    } else {
                        gui.ShowText("振動機能を利用しません\nVibration is now Off");
                    }
                    PlayerPrefs.SetInt("vibration", 1);
                }
                @event.SetProgress(0);
            } else if (200 == progress) {
                string btl = null;
                // Shows the raw stored int, so a never-set key displays 0. The option labels use
                // full-width digits, and step 201 maps their indexes to 30, 40, 50 and 60.
                btl = "" + PlayerPrefs.GetInt("battlesize");
                gui.ShowSelection("３０", "４０", "５０", "６０");
                if (@event.GetLang() == 2) {
                    gui.ShowText("規模越大，速度越慢\n現在 : " + btl);
                } else if (@event.GetLang() == 3) {
                    gui.ShowText("越大，处理负担越重\n目前 : " + btl);
                } else if (@event.GetLang() == 1) {
                    gui.ShowText("The larger size, the slower it gets\nCurrent size : " + btl);
                } else {
                    gui.ShowText("多いほど処理が重くなります\nThe larger size, the slower it gets\n現在の規模/Current size : " + btl);
                }
            } else if (201 == progress) {
                // Indexes 0 to 3 map to 30 to 60 in steps of 10, for example index 2 stores 50.
                // Any index outside that range stores nothing but still resets progress to 0.
                if (selection == 0) {
                    PlayerPrefs.SetInt("battlesize", 30);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了 3 0");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已设置到30");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You chose ３０");
                    } else {
                        gui.ShowText("30に設定しました\nYou chose 30");
                    }
                } else if (1 == selection) {
                    PlayerPrefs.SetInt("battlesize", 40);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了 4 0");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已设置到40");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You chose 4０");
                    } else {
                        gui.ShowText("40に設定しました\nYou chose 40");
                    }
                } else if (2 == selection) {
                    PlayerPrefs.SetInt("battlesize", 50);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了 5 0");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已设置到50");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You chose 50");
                    } else {
                        gui.ShowText("50に設定しました\nYou chose 50");
                    }
                } else if (3 == selection) {
                    PlayerPrefs.SetInt("battlesize", 60);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了 6 0");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已设置到60");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You chose 60");
                    } else {
                        gui.ShowText("60に設定しました\nYou chose 60");
                    }
                }
                @event.SetProgress(0);
            } else if (300 == progress) {
                string snd = null;
                // Same inverted encoding as vibration: "sound" 1 is off and any other value is on.
                if (PlayerPrefs.GetInt("sound") == 1) if (@event.GetLang() == 2) {
                    snd = "否";
                } else if (@event.GetLang() == 3) {
                    snd = "不";
                } else if (@event.GetLang() == 1) {
                    snd = "Off";
                } else {
                    snd = "オフ/Off";
                } else if (@event.GetLang() == 2) {
                    snd = "是";
                } else if (@event.GetLang() == 3) {
                    snd = "是";
                } else if (@event.GetLang() == 1) {
                    snd = "On";
                } else {
                    snd = "オン/On";
                }
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("是", "否");
                    gui.ShowText("音效設定\n現在 : " + snd);
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("是", "不");
                    gui.ShowText("使用音效\n目前 : " + snd);
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("On", "Off");
                    gui.ShowText("Sound settings\nCurrent : " + snd);
                } else {
                    gui.ShowSelection("オン/On", "オフ/Off");
                    gui.ShowText("サウンドの利用\nSound settings\n現在/Current : " + snd);
                }
            } else if (301 == progress) {
                // On (index 0) writes 0 and Off writes 1, matching the reading in step 300.
                if (selection == 0) {
                    PlayerPrefs.SetInt("sound", 0);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("音效開");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("将启用音效功能");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("Sound is now On");
                    } else {
                        gui.ShowText("サウンド機能を利用します\nSound is now On");
                    }
                } else {
                    PlayerPrefs.SetInt("sound", 1);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("音效關");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("将禁用音效功能");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("Sound is now Off");
                    } else {
                        gui.ShowText("サウンド機能を利用しません\nSound is now Off");
                    }
                }
                @event.SetProgress(0);
            } else if (400 == progress) {
                string fld = null;
                // "field" uses the opposite encoding to vibration and sound: only 0 reads as off
                // and any other value as on. Step 401 writes 1 for On and 0 for Off.
                if (PlayerPrefs.GetInt("field") == 0) if (@event.GetLang() == 2) {
                    fld = "否";
                } else if (@event.GetLang() == 3) {
                    fld = "不";
                } else if (@event.GetLang() == 1) {
                    fld = "Off";
                } else {
                    fld = "オフ/Off";
                } else if (@event.GetLang() == 2) {
                    fld = "是";
                } else if (@event.GetLang() == 3) {
                    fld = "是";
                } else if (@event.GetLang() == 1) {
                    fld = "On";
                } else {
                    fld = "オン/On";
                }
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("是", "否");
                    gui.ShowText("使用低解析度\n現在 : " + fld);
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("是", "不");
                    gui.ShowText("使用轻量化界面\n目前 : " + fld);
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("On", "Off");
                    gui.ShowText("Use Simple Field\nCurrent : " + fld);
                } else {
                    gui.ShowSelection("オン/On", "オフ/Off");
                    gui.ShowText("軽量フィールドの利用\nUse Simple Field\n現在/Current : " + fld);
                }
            } else if (401 == progress) {
                if (selection == 0) {
                    PlayerPrefs.SetInt("field", 1);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("低解析度設置開");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("将启用轻量化界面");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("Simple Field is now On");
                    } else {
                        gui.ShowText("軽量フィールドを利用します\nSimple Field is now On");
                    }
                } else {
                    PlayerPrefs.SetInt("field", 0);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("低解析度設置關");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("将禁用轻量化界面");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("Simple Field is now Off");
                    } else {
                        gui.ShowText("軽量フィールドを利用しません\nSimple Field is now Off");
                    }
                }
                @event.SetProgress(0);
            } else if (500 == progress) {
                string diff = null;
                // Stored difficulty 0 is shown as Normal and 1 as Hard; any other value, 2 or not,
                // is shown as Very Hard. Each trailing "else" follows an inner chain that ends in
                // else, so it binds to the difficulty test before it.
                if (PlayerPrefs.GetInt("difficulty") == 0) if (@event.GetLang() == 2) {
                    diff = "正常";
                } else if (@event.GetLang() == 3) {
                    diff = "一般";
                } else if (@event.GetLang() == 1) {
                    diff = "Normal";
                } else {
                    diff = "ふつう/Normal";
                } else if (PlayerPrefs.GetInt("difficulty") == 1) if (@event.GetLang() == 2) {
                    diff = "困難";
                } else if (@event.GetLang() == 3) {
                    diff = "难";
                } else if (@event.GetLang() == 1) {
                    diff = "Hard";
                } else {
                    diff = "難しい/Hard";
                } else if (@event.GetLang() == 2) {
                    diff = "地獄";
                } else if (@event.GetLang() == 3) {
                    diff = "很难";
                } else if (@event.GetLang() == 1) {
                    diff = "Very Hard";
                } else {
                    diff = "とても難しい/Very Hard";
                }
                if (@event.GetLang() == 2) {
                    gui.ShowSelection("正常", "困難", "地獄");
                    gui.ShowText("選擇難度\n現在 : " + diff);
                } else if (@event.GetLang() == 3) {
                    gui.ShowSelection("一般", "难", "很难");
                    gui.ShowText("请选择难度\n目前 : " + diff);
                } else if (@event.GetLang() == 1) {
                    gui.ShowSelection("Normal", "Hard", "Very Hard");
                    gui.ShowText("Select the difficulty\nCurrent : " + diff);
                } else {
                    gui.ShowSelection("ふつう/Normal", "難しい/Hard", "とても難しい/Very Hard");
                    gui.ShowText("難易度を選んでください\nSelect the difficulty\n現在/Current : " + diff);
                }
            } else if (501 == progress) {
                // Same mapping as New Game step 5: index 0 stores 0, index 1 stores 1, and any
                // other index stores 2, then progress returns to the top menu.
                if (selection == 0) {
                    PlayerPrefs.SetInt("difficulty", 0);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了「正常」。");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已经设置到「一般」");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You selected Normal");
                    } else {
                        gui.ShowText("「ふつう」に設定しました\nYou selected Normal");
                    }
                } else if (1 == selection) {
                    PlayerPrefs.SetInt("difficulty", 1);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了「困難」。");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已经设置到「难」");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You selected Hard");
                    } else {
                        gui.ShowText("「難しい」に設定しました\nYou selected Hard");
                    }
                } else {
                    PlayerPrefs.SetInt("difficulty", 2);
                    if (@event.GetLang() == 2) {
                        gui.ShowText("你選擇了「地獄」。");
                    } else if (@event.GetLang() == 3) {
                        gui.ShowText("已经设置到「很难」");
                    } else if (@event.GetLang() == 1) {
                        gui.ShowText("You selected Very Hard");
                    } else {
                        gui.ShowText("「とても難しい」に設定しました\nYou selected Very Hard");
                    }
                }
                @event.SetProgress(0);
            } else if (1000 == progress) @event.EndEvent();
        } else if ((int)TitleEventID.Exit == Current) {
            if (progress == 0) {
                gui.HideNext();
                gui.FadeOut();
                yield return new WaitForSeconds(2);
                Application.Quit();
            }
        } else if ((int)TitleEventID.TwitterPost == Current) {
            if (progress == 0) {
                gui.ShowSelection("はい/Yes", "いいえ/No");
                gui.ShowText("Twitter?");
            } else if (1 == progress && selection == 0) {
                // BroadcastMessage calls PostTwitter on components of this GameObject and its
                // children; with default options it logs an error if none has that method.
                BroadcastMessage("PostTwitter");
                gui.ShowText("投稿しました！");
            } else if (1 == progress && 1 == selection) @event.EndEvent(); else if (2 == progress) @event.EndEvent();
        } else if ((int)TitleEventID.DebugMode == Current) if (progress == 0) {
            gui.ShowSelection("Yes", "No");
            gui.ShowText("Turn on Debug Mode?");
        } else if (1 == progress && selection == 0) {
            PlayerPrefs.SetInt("debugmode", 1);
            gui.ShowText("Debug Mode On");
        } else if (1 == progress && 1 == selection) {
            PlayerPrefs.SetInt("debugmode", 0);
            gui.ShowText("Debug Mode Off");
        } else if (2 == progress) @event.EndEvent();
    }
}
