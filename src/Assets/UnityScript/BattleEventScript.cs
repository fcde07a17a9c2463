/*
 * Runs the scripted dialogue and tutorial sequences shown during a battle, one step per call.
 * StartEvent stores an event id in Current and starts Run as a coroutine at step 0. Each step is
 * chosen by Current plus the progress and selection arguments, and it shows text, a two-choice
 * prompt, a background or a camera focus through the BattleGUI component. The final text step of
 * each tutorial records a flag and moves the event manager's progress to 1000, and the 1000 branch
 * undoes camera or background changes and ends the event. Every message exists in four versions,
 * picked by PlayerManager.GetLanguage().
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleEventScript : MonoBehaviour
{
  /// <summary>
  /// The shared event manager on the Managers object. Run stores progress and flags on it, asks it
  /// to end the event, and for the retreat prompt calls SetRetreat and RunEvent on it.
  /// </summary>
  private BattleEventManager @event;
  private PlayerBattleManager battle;
  private PlayerManager player;
  private BattleGUI gui;
  /// <summary>
  /// The id of the active event, compared in Run against BattleEventID values cast to int. It keeps
  /// its value until the next StartEvent call, so each later Run call continues the same event.
  /// </summary>
  private int Current;
  /// <summary>
  /// A prefab that the attack and siege tutorials clone twice per focus step: one clone is the
  /// point the camera looks at and the other is where the camera sits.
  /// </summary>
  public GameObject Target;
  /// <summary>
  /// Scene transforms assigned in the inspector. They are used only by step 3 of the heal tutorial,
  /// which does not clone Target the way the other focus steps do.
  /// </summary>
  public Transform LookTarget;
  public Transform PosTarget;
  /// <summary>
  /// The loop counter for the castle search in the siege tutorial. It is a field rather than a
  /// local, so its value persists between calls.
  /// </summary>
  private int i;
  private int Target1;
  private int Target2;
  private int Target3;
  private int Target4;
  private int Target5;
  private int TalkTarget;
  private int BaseTarget;
  private bool isCity;

  public virtual void Start ()
  {
    // All four lookups search for an object named Managers. If none is active, GameObject.Find
    // returns null and these lines throw, so Run would then fail on its first call through gui,
    // player or battle.
    this.@event = (BattleEventManager) GameObject.Find("Managers").GetComponent(typeof(BattleEventManager));
    this.battle = (PlayerBattleManager) GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
    this.gui = (BattleGUI) GameObject.Find("Managers").GetComponent(typeof(BattleGUI));
    this.player = (PlayerManager) GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
  }

  /// <summary>
  /// Entry point for a new event. It always starts at progress 0 with selection 0, and the second
  /// argument only matters for the later prompt steps.
  /// </summary>
  public virtual void StartEvent ( int id  )
  {
    this.Current = id;
    // Run is an iterator, so its body runs only while Unity steps it as a coroutine. Calling Run
    // directly without starting it would show nothing, and the test event needs the coroutine for
    // its two-second wait.
    StartCoroutine_Auto(this.Run(0, 0));
  }

  /// <summary>
  /// Handles exactly one step of the current event per call, then returns. Step 0 comes from
  /// StartEvent. Later steps need a caller to pass the next progress value and, for prompts, the
  /// chosen option, where 0 is the first button given to ShowSelection and 1 is the second. A
  /// progress value with no branch for the current event does nothing.
  /// </summary>
  public virtual IEnumerator Run ( int progress , int selection  )
  {
    // A yes/no test event. Step 0 shows the prompt. Step 1 either fades out and loads the Battle
    // scene or shows a back message, and step 2 ends the event.
    if ((int)BattleEventID.test == this.Current) {
      if (progress == 0) {
        this.gui.ShowBackGround(0);
        this.gui.ShowSelection("戦う", "戦わない");
        this.gui.ShowText("戦いますか？");
      } else if (1 == progress && selection == 0) {
        this.gui.FadeOut();
        yield return new WaitForSeconds(2);
        Application.LoadLevel("Battle");
      } else if (1 == progress && 1 == selection) {
        this.gui.ShowText("戻る");
      } else if (2 == progress) {
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.AttackTutoreal == this.Current) {
      if (progress == 0) {
        // At the start of the tutorial, group 0 is switched to the Wait behaviour. This matches
        // step 9, which tells the player the troops are holding and must be ordered to attack.
        this.battle.ChangeGroupAlgo(0, BattleAlgoType.Wait, true);
        // Each message uses this language switch: 0 selects the Japanese line, 2 the traditional
        // Chinese line, 3 the simplified Chinese line, and any other value, 1 included, falls
        // through to English.
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "いよいよ戦闘です！\nご主人様！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "是時候作戰了！主人！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "战斗开始了！主人！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "It's almost time for battle,master!");
        }
      } else if (1 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様のため、私も精一杯戦います！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "我會為你努力奮戰的！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "为了主人，我也要奋力战斗！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "I'll fight as hard as I can for you!");
        }
      } else if (2 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "目指すは、敵軍団長の撃破です！\n軍団長さえ倒せば、戦いに勝利できます！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "戰鬥的目標是要擊敗敵方的首領，\n只要敵方首領被打敗，我們就會贏得勝利！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "目标，击溃敌军团长！\n打倒军团长，就能取得胜利！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "The goal is to defeat the opponent\'s leader!\nOnce defeated, you win the battle!");
        }
      } else if (3 == progress) {
        // The markers are placed from soldier[2]'s position. The look marker goes at height 0.1,
        // and the camera marker at height 0.3, offset by +0.5 on x and z. For example, a soldier
        // at (4, 0, 6) gives a look point of (4, 0.1, 6) and a camera point of (4.5, 0.3, 6.5). If
        // that slot holds no soldier, this line throws.
        Vector3 lookPos = PlayerBattleManager.soldier[2].transform.position;
        lookPos.y = 0.1f;
        Transform lookMarker = ((GameObject) Object.Instantiate(this.Target, lookPos, Quaternion.identity)).transform;
        Vector3 camPos = PlayerBattleManager.soldier[2].transform.position;
        camPos.y = 0.3f;
        camPos.x = camPos.x + 0.5f;
        camPos.z = camPos.z + 0.5f;
        Transform camMarker = ((GameObject) Object.Instantiate(this.Target, camPos, Quaternion.identity)).transform;
        // The camera stays on these markers through steps 4 and 5 and is handed back to normal
        // control at step 6.
        this.gui.SetCameraLook(lookMarker);
        this.gui.SetCameraPos(camMarker);
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("頭上に名前が表示されている\n武将が軍団長です");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("頭上顯示名字的角色就是軍隊的領袖了。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("头顶显示有名字的武将，\n他就是军团长。");
        } else {
          this.gui.ShowText("The character with the name shown above\nis the leader of the band");
        }
      } else if (4 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("軍団長を倒せば\n戦闘に勝利することができます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("打敗軍隊領袖，就可以贏得勝利了！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("打倒军团长，\n就能取得胜利！");
        } else {
          this.gui.ShowText("Defeat the leader,\nand you are the winner of the battle");
        }
      } else if (5 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("【盗賊】の撃破を目指しましょう");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("目標是擊敗【強盜】。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("目标：击溃【强盗】！");
        } else {
          this.gui.ShowText("The objective is to defeat the 【Bandits】");
        }
      } else if (6 == progress) {
        this.gui.ResetCameraLook();
        this.gui.ResetCameraPos();
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様、私達にご命令を！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "主人，請下達指令吧！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "主人，请下命令吧！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Master, please give us your command!");
        }
      } else if (7 == progress) {
        // Steps 7, 8 and 10 pass String.Empty as the name with a different first argument, unlike
        // the named companion lines that use 21.
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "命令を変更するには、【命令ボタン】を\n押してください");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "要更改指令，點擊【指令按鈕】。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "要改变命令，请点击【命令按钮】。");
        } else {
          this.gui.ShowTalkWithName(25, System.String.Empty, "To change your command,\npress the 【Command Button】");
        }
      } else if (8 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "【命令ボタン】を押すたびに、【集結】\n【待機】【突撃】と命令が切り替わります");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "點擊【指令按鈕】，切換【集合】、\n【堅守】和【進攻】等不同命令。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "每按一次【命令按钮】，命令会依次改变为\n【集结】【等待】【进攻】。");
        } else {
          this.gui.ShowTalkWithName(25, System.String.Empty, "Pressing the 【Command Button】changes\ncommand between 【Gather】【Hold】and 【Attack】");
        }
      } else if (9 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "私達はいま、【待機】しています！\nぜひ、【突撃】させてください！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "我們現處於【堅守】狀態，\n請下命令開始【進攻】吧！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "我们现在是在【等待】！\n让我们【进攻】吧！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "We are now 【Holding】,\nplease command us to 【Attack】!");
        }
      } else if (10 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "【命令ボタン】を押して\n命令を【突撃】に切り替えてください");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "點擊【指令按鈕】，把指令改為【進攻】。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(25, System.String.Empty, "点击【命令按钮】，\n将命令切换到【进攻】");
        } else {
          this.gui.ShowTalkWithName(25, System.String.Empty, "Press the 【Command Button】 to\nchange command to 【Attack】");
        }
      } else if (11 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("味方が突撃を開始したら、\nその後ろにいれば安全に進軍できます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("當你的軍團開始攻擊時，\n應該留在他們後方確保自己安全。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("我方开始进攻后，\n保持在他们身后，即可安全进军");
        } else {
          this.gui.ShowText("When your troops start attacking,\nstay behind them to be safe");
        }
        // Moves the stored progress to 1000, the value whose branch below ends this event.
        // Progress values 12 to 999 have no branch here, so the tutorial's last text step must set
        // this.
        this.@event.SetProgress(1000);
        // Records a flag through the manager as (0, 9). The other tutorials use their own pairs:
        // (1, 1), (2, 1), (0, 19), (3, 1), (17, 1) and (22, 1).
        this.@event.SetFlag(0, 9);
      } else if (1000 == progress) {
        // Cleanup step. The attack tutorial already reset the camera at step 6, so only EndEvent
        // is needed.
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.AttackTutoreal2 == this.Current) {
      if (progress == 0) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様、攻撃です！\n私達部下を盾に、敵を攻撃してください！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "主人，我們受到攻擊了！\n戰鬥時請把我們當作盾牌好好保護自己！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "主人，敌人攻击了！\n请把我们当您的盾牌，给敌人狠狠的一击吧！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Master, we are being attacked!\nPlease use us as your shield when you fight!");
        }
      } else if (1 == progress) {
        // The background shown here stays up through step 2 and is hidden at step 3, after its
        // text is queued.
        this.gui.ShowBackGround(2);
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "敵兵を攻撃するには【左スティック】を\n押し下げたままにしてください");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "要攻擊敵人，按住【左面箭咀】向下鍵。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "要攻击敌兵，请将【左摇杆】\n保持在按下状态");
        } else {
          this.gui.ShowTalkWithName(27, System.String.Empty, "To attack your enemy,\nkeep your 【Left Joystick】 pressed down");
        }
      } else if (2 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "【左スティック】を押し下げている間は\nずっと攻撃し続けることができます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "只要按住【左面箭咀】向下鍵，\n就會一直攻擊。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "【左摇杆】处于按下状态时，\n可保持连续的攻击。");
        } else {
          this.gui.ShowTalkWithName(27, System.String.Empty, "When your 【Left Joystick】 is pressed down\nyou will keep attacking");
        }
      } else if (3 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("部下の兵士達と協力して\n敵を撃破してください");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("跟你的軍隊互相配合，才能擊潰敵人。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("请与部下的士兵们合作，\n击溃敌人");
        } else {
          this.gui.ShowText("Cooperate with your troops and\ndefeat the enemy");
        }
        this.gui.HideBackGround();
        this.@event.SetProgress(1000);
        this.@event.SetFlag(1, 1);
      } else if (1000 == progress) {
        // Hiding the background again at 1000 means it is gone even if the event reaches this
        // branch without passing through step 3.
        this.gui.HideBackGround();
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.HealTutoreal == this.Current) {
      if (progress == 0) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様！　ダメージを受けてしまったら\n後方の安全な場所にさがってください！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "主人，你受了戰傷！\n請先退至後方休息一下吧！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "主人！　要是伤到了，\n一定要退到后方的安全处！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Master! When you are hurt\nplease fall behind us to a safe place!");
        }
      } else if (1 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("移動せずにじっとしていると\n減った体力を回復することができます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("只要你站著不動，就可以慢慢恢復血量了。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("留在原地不移动，\n即可恢复降低的体力");
        } else {
          this.gui.ShowText("You will be able to recover\nonce you stop moving");
        }
      } else if (2 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("受けたダメージが大きいときは\n味方の後方にさがって回復しましょう");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("當你受了重傷時，最好退至後方先行休息。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("受到的伤害较严重时，\n需要退到我军后方得到恢复");
        } else {
          this.gui.ShowText("When the damage you received is great\nfall behind your troops to recover");
        }
      } else if (3 == progress) {
        // Unlike the other focus steps, this uses the fixed inspector transforms, so both must be
        // assigned before this tutorial runs.
        this.gui.SetCameraLook(this.LookTarget);
        this.gui.SetCameraPos(this.PosTarget);
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("味方陣地まで戻れば\n戦闘から撤退することもできます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("要從戰鬥完全撤離，轉身退至最後方的帳篷就可以。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("返回到我方阵地，\n即可从战斗退出。");
        } else {
          this.gui.ShowText("To retreat from battle\ngo back to the ally position");
        }
        // Progress jumps to 1000 while the camera is still aimed at the targets. The 1000 branch
        // resets the camera before ending the event.
        this.@event.SetProgress(1000);
        this.@event.SetFlag(2, 1);
      } else if (1000 == progress) {
        // Both camera overrides are released before EndEvent. Skipping these calls would leave the
        // camera on LookTarget and PosTarget after the tutorial.
        this.gui.ResetCameraLook();
        this.gui.ResetCameraPos();
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.HorseTutoreal == this.Current) {
      if (progress == 0) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様！　騎士になったので\nご主人様は馬に乗ることができます！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "主人，成為騎士後，你現在可以騎馬出戰了！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "主人！　您已经是骑士了，\n主人可以骑马了！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Master! You have become a knight\nso you will be able to ride a horse!");
        }
      } else if (1 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(26, System.String.Empty, "馬の乗降には【騎乗ボタン】を\n押してください");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(26, System.String.Empty, "要上馬或者下馬，點擊【騎乘按鈕】。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(26, System.String.Empty, "上马下马，请点击【骑乘按钮】");
        } else {
          this.gui.ShowTalkWithName(26, System.String.Empty, "To mount or dismount a horse,\npress the 【Mount Button】");
        }
      } else if (2 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "馬に乗れば、戦場を素早く移動したり\n突撃攻撃を繰り出したりできます！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "騎著駿馬，你可以更迅速在戰場上\n移動和攻擊敵人。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "骑上马以后，可快速移动在战场，\n或反复进行攻击！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "When you are on hourseback, you can\ntravel and attack faster on the battlefield!");
        }
        // This tutorial has no camera or background changes, so the 1000 branch only needs to end
        // the event.
        this.@event.SetProgress(1000);
        this.@event.SetFlag(0, 19);
      } else if (1000 == progress) {
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.ChargeTutoreal == this.Current) {
      if (progress == 0) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様、馬に乗りましたね！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "主人，你現在上馬了！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "主人，您上马啦！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Master, you are now on horseback!");
        }
      } else if (1 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "突撃するには【左スティック】を\n押し上げ、移動し続けてください");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "要衝擊敵人，長按【左面箭咀】向上鍵，\n就可向前衝刺！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "要进攻，将【左摇杆】弹上来，并继续移动");
        } else {
          this.gui.ShowTalkWithName(27, System.String.Empty, "To charge at the opponent,\npress the 【Left Joystick】 up and keep moving");
        }
      } else if (2 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "しばらく移動し続けると\n突撃状態になります");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "只要你開始移動，就處於突擊狀態。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(27, System.String.Empty, "移动一段时间后，\n就会进入进攻状态");
        } else {
          this.gui.ShowTalkWithName(27, System.String.Empty, "Once you are moving,\nyou will start charging");
        }
      } else if (3 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("突撃状態では、接触した敵兵すべてに\nダメージを与えることができます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("進入突擊狀態後，\n所有接觸的敵軍都會受到傷害。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("进攻状态中，\n可给接触到的所有敌兵带来伤害");
        } else {
          this.gui.ShowText("When you are charging, every opponent\nyou come into contact will be damaged");
        }
        // Same ending pattern as the other tutorials: set the stored progress to 1000 and set this
        // tutorial's flag.
        this.@event.SetProgress(1000);
        this.@event.SetFlag(3, 1);
      } else if (1000 == progress) {
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.SiegeTutoreal == this.Current) {
      if (progress == 0) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "そういえば、初の攻城戦ですね！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "這是你的第一場攻城戰！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "对了，这是您的第一次攻城战啊！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Hey, this is your first battle at a castle!");
        }
      } else if (1 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "城門を破り、この城を占領しましょう！");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "一起攻破城門，佔領城堡吧！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "攻破城门，占领这个城堡吧！");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Let\'s go ahead and occupy this place!");
        }
      } else if (2 == progress) {
        // Finds the castle's slot by scanning every soldier index whose soldieralgo entry is
        // non-null and has isCastle set. The last match wins: castles at indices 3 and 7 give 7.
        // If none match, index 0 is used. The scan assumes soldieralgo is at least as long as
        // soldier.
        int castleIndex = 0;
        this.i = 0;
        for (; this.i < PlayerBattleManager.soldier.Length; this.i++) {
          if (PlayerBattleManager.soldieralgo[this.i] != null && PlayerBattleManager.soldieralgo[this.i].isCastle) {
            castleIndex = this.i;
          }
        }
        // Same marker layout as the attack tutorial: the look point is at y 0.1, and the camera
        // point is at y 0.3 and 0.5 further along x and z than the chosen slot's position.
        Vector3 lookPos = PlayerBattleManager.soldier[castleIndex].transform.position;
        lookPos.y = 0.1f;
        Transform lookMarker = ((GameObject) Object.Instantiate(this.Target, lookPos, Quaternion.identity)).transform;
        Vector3 camPos = PlayerBattleManager.soldier[castleIndex].transform.position;
        camPos.y = 0.3f;
        camPos.x = camPos.x + 0.5f;
        camPos.z = camPos.z + 0.5f;
        Transform camMarker = ((GameObject) Object.Instantiate(this.Target, camPos, Quaternion.identity)).transform;
        this.gui.SetCameraLook(lookMarker);
        this.gui.SetCameraPos(camMarker);
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("攻城戦では、軍団長を全滅させ\n城門前の旗を破壊できれば勝利です");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("目標是擊敗所有敵方首領和摧毀城門外的旗幟。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("攻城战，全歼军团长并\n破坏城门前的军旗就能胜利");
        } else {
          this.gui.ShowText("The objective is to defeat \nall enemy leaders and destroy the flag");
        }
      } else if (3 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("旗の守りは厳重なため\nまずは軍団長を全滅させましょう");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("旗幟非常耐久，不易摧毀，\n所以還是先打敗敵軍首領吧。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("军旗很结实，\n还是先把军团长全部歼灭掉吧");
        } else {
          this.gui.ShowText("The flag is very resistent to attack\nso defeat enemy leaders first");
        }
        // The camera stays on the castle markers through step 3. The 1000 branch releases it.
        this.@event.SetProgress(1000);
        this.@event.SetFlag(17, 1);
      } else if (1000 == progress) {
        // Resets both camera overrides set at step 2 before ending the event.
        this.gui.ResetCameraLook();
        this.gui.ResetCameraPos();
        this.@event.EndEvent();
      }
    } else if ((int)BattleEventID.UltTutoreal == this.Current) {
      if (progress == 0) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(21, "ミディア", "ご主人様、【必殺技】をお持ちですね\n使えば形勢逆転できるかもしれません");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(21, "米狄亞", "主人，你擁有【必殺技】，\n好好使用可以力挽狂瀾，扭轉形勢！");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(21, "美狄亚", "主人，您不是有【绝技】嘛。\n把它使出来，也许就能逆转形势。");
        } else {
          this.gui.ShowTalkWithName(21, "Medea", "Master, you have 【Special Attacks】\nWith them we can turn the tide of the battle!");
        }
      } else if (1 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(28, System.String.Empty, "【必殺技ボタン】を押すことで\n【必殺技】を使えます");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(28, System.String.Empty, "要使用【必殺技】，點擊【必殺技按鈕】。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(28, System.String.Empty, "点击【绝技按钮】，\n即可使出【绝技】");
        } else {
          this.gui.ShowTalkWithName(28, System.String.Empty, "To use 【Special Attacks】,\npress the 【Special Attacks Button】");
        }
      } else if (2 == progress) {
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowTalkWithName(28, System.String.Empty, "【必殺技】を使いきってしまったら\nまた街で購入しなおしましょう");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowTalkWithName(28, System.String.Empty, "當你用完了【必殺技】，\n可以在任何都城購買。");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowTalkWithName(28, System.String.Empty, "如果【绝技】用完了，\n别忘了在镇里重新购买");
        } else {
          this.gui.ShowTalkWithName(28, System.String.Empty, "Once you:ve used your 【Special Attacks】,\nyou can buy them again in any city");
        }
        // Ends this tutorial the same way as the others, with flag pair (22, 1).
        this.@event.SetProgress(1000);
        this.@event.SetFlag(22, 1);
      } else if (1000 == progress) {
        this.@event.EndEvent();
      }
    }

    // This is a separate if rather than another else-if in the chain above, so it is checked after
    // any tutorial branch. It acts only when Current is the retreat event.
    if ((int)BattleEventID.TryRun == this.Current) {
      if (progress == 0) {
        // Before asking, the prompt clears any background and tells the manager a retreat is being
        // considered.
        this.gui.HideBackGround();
        this.@event.SetRetreat(true);
        if (this.player.GetLanguage() == 0) {
          // The first option passed is the confirming one, so selection 0 means retreat and
          // selection 1 means stay, in every language.
          this.gui.ShowSelection("する", "しない");
          this.gui.ShowText("撤退しますか？");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowSelection("是", "否");
          this.gui.ShowText("從戰鬥中撤退？");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowSelection("是", "不");
          this.gui.ShowText("是否撤退？");
        } else {
          this.gui.ShowSelection("Yes", "No");
          this.gui.ShowText("Retreat from battle?");
        }
      } else if (1 == progress && selection == 0) {
        // Confirming hides the next indicator and shows the retreating text without touching
        // progress. The battle manager then runs RunFromBattle and afterwards EndBattle as a
        // coroutine on its own component, so that coroutine does not depend on this script.
        this.gui.HideNext();
        if (this.player.GetLanguage() == 0) {
          this.gui.ShowText("撤退しています…");
        } else if (this.player.GetLanguage() == 2) {
          this.gui.ShowText("撤退中…");
        } else if (this.player.GetLanguage() == 3) {
          this.gui.ShowText("正在撤退…");
        } else {
          this.gui.ShowText("Retreating…");
        }
        this.battle.RunFromBattle();
        this.battle.StartCoroutine_Auto(this.battle.EndBattle());
      } else if (1 == progress && 1 == selection) {
        // Declining stores 1000, the value whose branch ends the event, and then calls the
        // manager's RunEvent with 0.
        this.@event.SetProgress(1000);
        this.@event.RunEvent(0);
      } else if (1000 == progress) {
        this.@event.EndEvent();
      }
    }
  }

  public virtual void Main ()
  {
  }
}
