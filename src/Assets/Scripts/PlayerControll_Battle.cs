/*
 * Drives the player's soldier in battle each frame: reads on-screen touch rectangles, or W/S/A/D
 * keys and joystick axes when button control is off, then moves and turns the CharacterController,
 * plays animations and switches the camera between default, attack and charge anchors. Holding
 * forward long enough while the GUI reports the player mounted starts a charge that runs Charge
 * against nearby enemies every frame; when it ends, CancelCharge clears their marks and fades the
 * effects. Attacks take two steps: ReadyAttack starts a swing and sets timetoAttack, and Attack
 * lands hits once that time passes while attack is still held. Start caches the managers and then
 * waits on WaitAndResupply, a slow heal loop that runs until Die sets isDead.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
public class PlayerControll_Battle : MonoBehaviour {
	public GameObject BloodPrefab;			// 出血時のパーティクル用
	public GameObject HealPrefab;			// 体力回復用プレハブ
	public Joystick moveJoystick;
	public Joystick rotateJoystick;
	public float walkSpeed = 4;
	public float chargeSpeed = 4;
	public float rotationSpeed = 3;
	public float gravity = 20;
	public bool isMoving;
	public bool isCharging;
	/// <summary>
	/// The charge state Update last acted on; comparing it with isCharging makes the start and stop
	/// logic run once per change, not every frame.
	/// </summary>
	public bool currentCharge;
	/// <summary>
	/// Threshold for sec: a charge begins only once the build-up from Count exceeds this value.
	/// </summary>
	private int TimeToCharge = 300;
	
	public Transform DefaultCamPos;			// 通常時のカメラポジション
	public Transform DefaultCamTgt;			// 通常時のカメラ方向
	public Transform AttackCamPos;			// 攻撃時のカメラポジション
	public Transform ChargeCamPos;			// 突撃時のカメラポジション

	public Transform 	EffectTarget;		// この位置に突撃エネルギー放出
	public GameObject 	ChargeEffectPrefab;	// 突撃オーラ用のプレハブのパーティクルシステム
	public GameObject	ChargeBoltPrefab;	// 突撃エネルギー用のプレハブのパーティクルシステム
	public GameObject 	ChargedPos1;
	public GameObject 	ChargedPos2;
	public GameObject 	ChargedPos3;
	public GameObject 	ChargedPos4;
	public GameObject 	ChargedPos5;
	/// <summary>
	/// Number of enemies pierced in the current charge; Charge passes it to SetCharged, and once it
	/// is above zero every later contact takes the knockback branch.
	/// </summary>
	public int Chargingnum;
	/// <summary>
	/// -1 means no swing is pending; otherwise it holds the Time.time at which the current swing
	/// ends and Attack may land.
	/// </summary>
	private float timetoAttack;
	private GameObject	ChargeEffect;				// エフェクト用オブジェクト格納変数
	// スクリプト・オブジェクト格納用
	private PlayerBattleManager 	battlemanager;
	private BattleGUI				gui;
	private SoldierData				soldierdata;
	private Transform 	thisTransform;						// このオブジェクトのtransformを格納するための変数
	private CharacterController	character;						// このオブジェクトのCharacterControllerを格納するための変数
	/// <summary>
	/// Charge build-up added by Count on each forward frame and cleared by ResetCount.
	/// </summary>
	private int sec;
	private int count;
	private CameraControll	cam;
	/// <summary>
	/// Selects the next mounted swing: 0 plays attack1, 1 plays attack2. It is reset to 0 whenever
	/// attack input is released, so each new press starts from attack1.
	/// </summary>
	private int atk;
	private bool isKnockBacked;						// ノックバック状態か判別する変数
	private bool isJoyStickEnabled = true;			// JoyStickの状態を取る変数、主に会話イベント中はfalse
	public bool isLeftStickTouched;					// 左スティックが触れているかどうかを判定する変数
	public bool isRightStickTouched;				// 右スティックが触れているかどうかを判定する変数
	public bool isStickTouched;						// どちらかのスティックが触れているかどうかを判定する変数
	private PlayerManager player;
	private bool byarrow;
	/// <summary>
	/// Set once any key is used; after that, releasing the keys zeroes the joystick axis, while
	/// before it the joystick values are left untouched.
	/// </summary>
	private bool PCMode;
	private bool isDead;
	private MeleeWeaponTrail trail;
	public  bool OnHorse;							// 騎乗フラグ
	private bool IsVibrate;							// バイブレーション設定
	public  bool isButtonControll;

	private float sw;				// スクリーン幅格納
	private float sh;				// スクリーン高さ格納
	private GUISkin Skin;			// スキン格納用
	private Rect grect1;			// スティック1の長方形格納用
	private Rect grect2;			// スティック2の長方形格納用
	private Rect grect3;			// スティック3の長方形格納用
	private Rect grect4;			// スティック4の長方形格納用
	
	/// <summary>
	/// Counts heal-loop ticks; on the 61st tick unused assets are unloaded and the counter
	/// restarts.
	/// </summary>
	private int reset;				// 一定数まで行ったらリセット
	private bool isdeadanim;		// 死亡モーションを再生済みか

	#region 初期化処理

	// Use this for initialization
	IEnumerator Start () {
		// コンフィグファイルの読み込み
		if(PlayerPrefs.GetInt("vibration") == 0)
			IsVibrate = true;
		else
			IsVibrate = false; 
		
		// Start needs a "Managers" object carrying PlayerBattleManager, PlayerManager and
		// BattleGUI; if Find returns null, these casts fail before the heal loop starts.
		cam = (CameraControll)Camera.main.GetComponent(typeof(CameraControll));
		battlemanager = (PlayerBattleManager)GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
		player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		gui = (BattleGUI)GameObject.Find("Managers").GetComponent(typeof(BattleGUI));
		soldierdata = (SoldierData)GetComponent(typeof(SoldierData));
		// The weapon trail is only fetched on foot, matching Update, which only touches trail when
		// OnHorse is false.
		if(!OnHorse)
			trail = (MeleeWeaponTrail)GetComponentInChildren(typeof(MeleeWeaponTrail));
		thisTransform = (Transform)GetComponent(typeof(Transform));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		// Any joysticks assigned in the inspector are replaced by the battle manager's pair.
		moveJoystick = battlemanager.LJoyStick;
		rotateJoystick = battlemanager.RJoyStick;
		
				cam.DefaultLook = DefaultCamTgt;
				cam.DefaultPos = DefaultCamPos;
				cam.LookTarget = DefaultCamTgt;
				cam.PosTarget = DefaultCamPos;
		
		Skin = gui.Skin;
		sw = Screen.width;
		sh = Screen.height;
		// ボタン操作時のGUI矩形をスクリーン幅から設定
		
		if(PlayerPrefs.GetInt("Controll") == 0)
		{
			// Only a stored Controll value of 0 turns on touch buttons and builds the rectangles;
			// otherwise isButtonControll keeps its inspector value.
			isButtonControll = true;
			// The rectangles use GUI coordinates (origin top-left) and scale with screen width;
			// with sw = 1000, grect1 starts at x = 500 - 500 + 20 = 20, is 200 wide and 125 tall,
			// with its top at sh - 260.
			grect1 = new Rect(sw/2 - sw/8*4 + (sw/50), sh - (sw/4) - (sw/100), sw/5   , (sw/4)/2);
			grect2 = new Rect(sw/2 - sw/8*4 + (sw/50), sh - (sw/5/2) - (sw/100), sw/5   ,  (sw/4)/2);
			grect3 = new Rect(sw/2        + sw/8*2,    sh - (sw/6) - (sw/30), sw/3/2,  sw/5);
			grect4 = new Rect(sw/2        + sw/8*3 + (sw/40),   sh - (sw/6) - (sw/30),    sw/5,  sw/5);
		}

		// Start does not finish until the heal loop ends, which happens only after death.
		yield return StartCoroutine(WaitAndResupply());
	}
	#endregion
	#region  ボタンコントロール用GUIを表示

	void OnGUI() {
        

	}
	#endregion
	
	#region 戦闘終了処理
	/// <summary>
	/// Stops both joysticks and disables this component, so Update no longer runs.
	/// </summary>
	void OnEndGame () {
		moveJoystick.Disable();
		rotateJoystick.Disable();
		this.enabled = false;
	}
	#endregion

	#region JoyStick無効化処理
	/// <summary>
	/// The flag stops Disable from being called twice in a row; EnableJoyStick below mirrors it.
	/// </summary>
	public void DisableJoyStick () {
		if(true == isJoyStickEnabled){			// JoyStickがOnであれば
			moveJoystick.Disable();				// 各JoyStickの持つ機能を無効にする
			rotateJoystick.Disable();
			isJoyStickEnabled = false;					// JoyStickのOn/OffのフラグをOffにする
		}	
	}
	#endregion
	
	#region JoyStick有効化処理
	public void EnableJoyStick () {
		if(!isJoyStickEnabled){					// JoyStickがOffであれば
			moveJoystick.Enable();				// 各JoyStickの持つ機能を有効にする
			rotateJoystick.Enable();
			isJoyStickEnabled = true;					// JoyStickのOn/OffのフラグをOnにする
		}
	}
	#endregion

	#region 自己修復用関数
	IEnumerator WaitAndResupply () {
		yield return new WaitForSeconds(1);
		// Worked out once, so later changes to the heal status do not apply; a heal status of 5
		// gives 2.0 - 0.5 = 1.5 seconds per tick.
		float waittime = 2.0f - player.GetHealStatus() * 0.1f;			// 回復ステータスに応じて待ち時間を短くする
		while(false == isDead){
			yield return new WaitForSeconds (waittime);					// waittime秒待つ
			reset++;
			if(reset > 60)
			{
				Resources.UnloadUnusedAssets();
				reset = 0;
			}
			// isMoving comes from Update, so healing pauses on any frame where the player walks,
			// charges or attacks.
			if(false == isMoving)										// もし停止中なら
			{
				if(PlayerBattleManager.soldierdata[0].GetHP() < PlayerBattleManager.soldierdata[0].GetMaxHP())
				{
					// The first tick of a stationary stretch only spawns the heal effect; later
					// ticks add 1 HP while it exists. Update destroys the effect on moving or full
					// HP, so the next stretch again begins with a spawn tick.
					if(battlemanager.HealEffect == null)
						battlemanager.HealEffect = (GameObject) Instantiate(HealPrefab, transform.position, Quaternion.identity);
					else
						PlayerBattleManager.soldierdata[0].AddHP( 1 );							// 1回復する
				}
			}
		}
	}

	#region 突撃タイマー
	void Count () {
		// For example, a normal speed status of 45 adds 2 per frame, so sec passes 300 after 151
		// frames; a status below 20 adds 0 and a charge never begins.
		sec+=player.GetNormalStatus(player.GetSpeed())/20;			// 時間延長処理	int/intは小数切捨て
	}
	void ResetCount () {
		count = 0;										// 時間カウントが停止したら初期化する
		sec = 0;
	}
	#endregion
	
	#region 主動作用(動作処理・操作系処理)
	void Update () {
		if(true == isdeadanim)										// 死亡モーション再生済みなら何もしない
			return;
		// Falling below y = -10 puts the player back at y = 10, keeping x and z.
		if(transform.position.y < -10)
		{
			Vector3 pos = transform.position;
			pos.y = 10;
			transform.position = pos;
		}
		// This runs before the event and pause check, so the heal effect is also removed while the
		// battle is stopped.
		if(true == isMoving || PlayerBattleManager.soldierdata[0].GetHP() >= PlayerBattleManager.soldierdata[0].GetMaxHP())
		{
			if(battlemanager.HealEffect != null)
				Destroy(battlemanager.HealEffect);
		}
		if(true == gui.isEvent || true == gui.isPause)				// イベント中であるか戦闘が停止しているならスルー
			return;
		// isCharging is cleared every frame and only set again if this frame's forward branch
		// calls Charge; the later comparison with currentCharge detects the change. Early returns
		// below skip that comparison and keep currentCharge as it was.
		isCharging = false;											// 動作処理時、突撃モードをOff
		if(true == isKnockBacked)									// ノックバック中なら操作を受け付けない
			return;
		// The die animation is started once; isdeadanim then makes every later Update return at
		// the top.
		if(true == isDead)
		{
			
			character.animation.CrossFade("die",0.5f );
			isdeadanim = true;
			return ;
		}
		#region トレイル発生(攻撃中だけ発生)
		if(!OnHorse)
		{
			// The trail is shown only inside the swing window set by ReadyAttack.
			if(Time.time < timetoAttack && timetoAttack != -1)		// 攻撃中の時間なら
				trail.Emit = true;									// トレイルを表示する
			else													// もし攻撃中の時間を過ぎたら
			{
				trail.Emit = false;									// トレイルを表示をオフにする
				if(null != trail._trailMesh)
					Destroy(trail._trailMesh);							// トレイル発生機屋さんを確保しているメモリを開放する
			}
		}
		#endregion

		#region 操作系
		if(true == isButtonControll)				// タッチパネルによるコントロール有効時
		{
			float attack = 0;
			float step = 0;
			// attack and step are kept apart, so one finger can hold move or attack while another
			// turns; when two touches hit the same pair of rectangles, the later touch wins.
			for(var i = 0; i < Input.touchCount; i++) {
				var ti = Input.GetTouch(i);
				
				// 矩形内に触れた場所を表示する
				Vector2 inputPoint = new Vector2();
				// Touch positions have a bottom-left origin, so y is flipped to match the top-left
				// rectangles.
				inputPoint.y = sh - ti.position.y;
				inputPoint.x = ti.position.x;
				
				// スティックによる移動
				if(ti.phase == TouchPhase.Stationary || ti.phase == TouchPhase.Began || ti.phase == TouchPhase.Moved || ti.phase == TouchPhase.Ended) {
					if(grect1.Contains(inputPoint)) {
						attack = 0.7f;
					}
					else if(grect2.Contains(inputPoint)) {
						attack = -0.7f;
					}
					else if(grect3.Contains(inputPoint)){
						step = -0.7f;
					}
					else if(grect4.Contains(inputPoint)){
						step = 0.7f;
					}
				}
			}
			// attack is +0.7 for forward (grect1), -0.7 for attack (grect2) or 0, and it doubles
			// as the local forward input.
			var km = thisTransform.TransformDirection(new Vector3(0, 0, attack));	// 前方
			
			if(attack == 0.7f){													// 移動中
				isMoving = true;
				isStickTouched = true;
				Count ();
				// Charging needs enough build-up and the GUI's mounted state, and moves at twice
				// walking speed.
				if(sec > TimeToCharge && gui.IsOnHorse() ){						// 速度が一定を超えたなら騎兵
					character.animation.CrossFade("run", 0.5f );
					isCharging = true;
					Charge ();
					km *= Time.deltaTime * walkSpeed * 2;
					character.Move(km);
				}else{															// 通常動作
					km *= Time.deltaTime * walkSpeed;
					character.Move(km);
					if(gui.IsOnHorse())
						character.animation.CrossFade("walk", 0.5f );
					else
						character.animation.CrossFade("run", 0.5f );
				}
			}else if(attack == -0.7f){													// 攻撃
				// While a swing is in progress the whole rest of Update is skipped this frame,
				// including turning, gravity and the charge check.
				if(Time.time < timetoAttack && timetoAttack != -1)	return;				// もし攻撃中の時間なら
				// Holding attack alternates: when the swing time passes, Attack lands hits and
				// timetoAttack becomes -1, so the next frame ReadyAttack starts a new swing.
				if(Time.time >= timetoAttack && timetoAttack != -1){
					Attack();															// 攻撃
					character.animation.CrossFade("idle_twohand", 0.5f );
					timetoAttack = -1;													// 攻撃しきったので攻撃可能状態にする
				}else if(timetoAttack == -1)
					ReadyAttack();														// 構える
				isMoving = true;
				isStickTouched = true;
			}else if(step == -0.7f || step == 0.7f){										// 旋回
				isMoving = false;
				isStickTouched = true;
			}else{																		// 待機
				isMoving = false;
				isStickTouched = false;
			}
			
			// もしスティックがどちらかでも動かされていたらスティックを動かしている判定にする
			
			if(attack == -0.7f || attack == 0.7f)
				isLeftStickTouched = true;
			else
				isLeftStickTouched  = false;
			if(step == -0.7f || step == 0.7f)
				isRightStickTouched = true;
			else
				isRightStickTouched = false;
			// スティックが触れていない場合は座標をリセットする
			
			if(!isLeftStickTouched)
				moveJoystick.ResetJoystick();
			if(!isRightStickTouched)
				rotateJoystick.ResetJoystick();
			
			// Letting go of attack drops a pending swing without hitting and restores the camera.
			if(attack != -0.7f)													// もし攻撃への移行でなかったなら
			{
				timetoAttack = -1;												// 攻撃タイマー停止
				atk = 0;														// 攻撃モーション番号
				if(AttackCamPos == cam.PosTarget)								// もし攻撃カメラ状態なら
					cam.PosTarget = cam.DefaultPos;								// ポジションを反映させる
			}
			var shinkocho = new Vector3();								//***真っ直ぐ進むタイプ
			// The turn rate is step × rotationSpeed degrees per second about world Y; with
			// rotationSpeed 3 that is 2.1 degrees per second.
			shinkocho.x = step * rotationSpeed;
			shinkocho *= Time.deltaTime;
			thisTransform.Rotate(0, shinkocho.x, 0, Space.World);
			// 待機モーション(攻撃モーションと重ならないようにif文で判定とる)
			if(!isMoving)
				if(gui.IsOnHorse())
					character.animation.CrossFade("idle");
				else
					character.animation.CrossFade("idle_twohand");
			// Any frame without forward input clears the build-up, so forward must be held without
			// a break to reach a charge.
			if(attack != 0.7f)
				ResetCount();
			// Starting a charge moves the camera to the charge anchor, spawns the aura at
			// EffectTarget and turns on the bolt emitter; ending it runs CancelCharge.
			if(currentCharge != isCharging){									
				currentCharge = isCharging;									// 表示されている情報と違っていたら処理を行う
				if(true == isCharging){									// 突撃中だったら入る
					cam.PosTarget = ChargeCamPos;							// カメラの方向を変更
					ChargeEffect = (GameObject) Instantiate(ChargeEffectPrefab,
					                                        EffectTarget.transform.position,
					                                        Quaternion.identity);		// ChargeEffectの呼び出し、どこに呼び出すかはEffectTargetのオブジェクトのTransform、プレハブの角度をそのまま呼び出す
					((ParticleEmitter)ChargeBoltPrefab.GetComponentInChildren(typeof (ParticleEmitter))).emit = true;												// 突撃エネルギーのエミッションをON
				}else{
					CancelCharge();
					ResetCount();												// カウントを初期化
				}	
			}
			if(ChargeEffect != null)											// ChargeEffectがnullでない（表示されている）状態だったら
				ChargeEffect.transform.position = EffectTarget.transform.position;	// 常にEffectTargetのオブジェクトを追跡する
			// 全ての行動が終わった後に確認する
			if(true != character.isGrounded){					// 地面についていないなら
				var gravitydown = new Vector3();				//***重力処理
				gravitydown.y -= gravity*Time.deltaTime;	// ☆どうやら一回当たり判定発生時に+方向へ重力以上の力が加わるために意図しない挙動が発生していたらしい
				character.Move(gravitydown);					// ☆下方向に向かって入力上だけでいいので速度は必要ない
			}
		}else{
		// PCによる操作でテストを行った時の検証
		// 左スティック(移動)
		if(Input.GetKey("w")){						// Ｗキーが押されていたら真っ直ぐ前に移動
			// Keys write straight into the joystick axis, so the code below handles keyboard and
			// stick input the same way.
			moveJoystick.position.y = +1;				// 通常値よりも大きく加算(突撃へ移行する為)
			PCMode = true;								// キーボード操作のスイッチをオンにする
		}
		else if(Input.GetKey("s")){					// Sキーが押されていたらバック
			moveJoystick.position.y = -1;
			PCMode = true;									// キーボード操作のスイッチをオンにする
		}
		else{										// 何も押されていなかった時の処理
			if(PCMode == true)							// 上記のキー処理がオンだった場合の処理
				moveJoystick.position.y = 0;			// 上記処理が押されていないことを確認出来たら停止する
		}
		// The local stick direction becomes a flattened, normalized world direction, so speed does
		// not depend on how far the stick is tilted.
		var shinko = thisTransform.TransformDirection(new Vector3(moveJoystick.position.x, 0, moveJoystick.position.y));			//***まっすぐ進むタイプ
		shinko.y = 0;												// まっすぐ進むタイプ
		shinko.Normalize();
		
		// 騎兵、歩兵各個の操作設定
		var position = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));
		// Any y of -0.7 or above is not attack input, so a pending swing is dropped as in the
		// touch branch.
		if(moveJoystick.position.y >= -0.7f)							// もし攻撃への移行でなかったなら
		{
			timetoAttack = -1;											// 攻撃タイマー停止
			atk = 0;													// 攻撃モーション番号
			if(AttackCamPos == cam.PosTarget)							// もし攻撃カメラ状態なら
				cam.PosTarget = cam.DefaultPos;							// ポジションを反映させる
		}
		if(position.y != 0)
			isLeftStickTouched = true;
		else
			isLeftStickTouched = false;
			// The vertical axis must lead; then y above 0.7 moves forward, below -0.7 attacks, and
			// anything in between idles.
			if(position.y > position.x){											// もしジョイスティックのY軸がX軸より大きく傾いていたら
				if(moveJoystick.position.y > 0.7f){									// 前進
					isMoving = true;
					Count();
					if(sec > TimeToCharge && gui.IsOnHorse()){							// 速度が一定を超えたなら騎兵
						character.animation.CrossFade("run", 0.5f );
						isCharging = true;
						Charge ();
						shinko *= Time.deltaTime * walkSpeed * 2;
						character.Move(shinko);
					}else{																// 通常動作
						shinko *= Time.deltaTime * walkSpeed;
						character.Move(shinko);
						if(gui.IsOnHorse())
							character.animation.CrossFade("walk", 0.5f );
						else
							character.animation.CrossFade("run", 0.5f );
					}
				}else if(moveJoystick.position.y < -0.7f){								// 攻撃
					ResetCount();
					// As in the touch branch, this return also skips turning, gravity and the
					// charge-state check for this frame.
					if(Time.time < timetoAttack && timetoAttack != -1)	return;			// もし攻撃中の時間なら
					if(Time.time >= timetoAttack && timetoAttack != -1){
						Attack();															// 攻撃
						character.animation.CrossFade("idle_twohand", 0.5f );
						timetoAttack = -1;													// 攻撃しきったので攻撃可能状態にする
					}else if(timetoAttack == -1)
						ReadyAttack();														// 構える
					isMoving = true;
				}else{																// 浅い傾きでは待機
					if(gui.IsOnHorse())
						character.animation.CrossFade("idle");
					else
						character.animation.CrossFade("idle_twohand");
					isMoving = false;
				}
			}else{																	// 待機
					if(gui.IsOnHorse())
						character.animation.CrossFade("idle");
					else
						character.animation.CrossFade("idle_twohand");
					isMoving = false;
			}

		// 右スティック(旋回)
        if(Input.GetKey("a")){						// Ａキーが押されていたら左旋回
            rotateJoystick.position.x = -1;
            PCMode = true;                                 // キーボード操作のスイッチをオンにする
        }
        else if(Input.GetKey("d")){					// Ｄキーが押されていたら右旋回
            rotateJoystick.position.x = +1;
            PCMode = true;                                  // キーボード操作のスイッチをオンにする
        }
        else{										// 何も押されていなかった時の処理
            if(PCMode == true)							// 上記のキー処理がオンだった場合の処理
                rotateJoystick.position.x = 0;			// 上記処理が押されていないことを確認出来たら停止する
        }
		var position2 = new Vector2(Mathf.Abs(rotateJoystick.position.x), Mathf.Abs(rotateJoystick.position.y));
		
		// もしスティックがどちらかでも動かされていたらスティックを動かしている判定にする
		if(position2.x != 0)
			isRightStickTouched  = true;
		else
			isRightStickTouched  = false;
		var shinkocho = rotateJoystick.position;											//***真っ直ぐ進むタイプ
		// isCharging was set earlier this frame, so turning is halved only on frames where the
		// charge actually ran.
		if(isCharging)
			shinkocho.x *= (rotationSpeed/2);
		else
			shinkocho.x *= rotationSpeed;
		shinkocho *= Time.deltaTime;
		thisTransform.Rotate(0, shinkocho.x, 0, Space.World);		// ☆Worldに変更し回転しながら直進していった時の操作しづらさを無くした
		// A y of exactly 0.7 neither calls Count above nor resets here, so the build-up simply
		// holds.
		if(Input.GetKey("w") || moveJoystick.position.y >= 0.7f){}
		else{
			ResetCount();
		}
		// スティックを押しているかどうか
		if(isLeftStickTouched == true || isRightStickTouched == true)
			isStickTouched = true;
		else
			isStickTouched = false;
		// 全ての行動が終わった後に確認する
		if(true != character.isGrounded){					// 地面についていないなら
			var gravitydown = new Vector3();				//***重力処理
			gravitydown.y -= gravity*Time.deltaTime;	// ☆どうやら一回当たり判定発生時に+方向へ重力以上の力が加わるために意図しない挙動が発生していたらしい
			character.Move(gravitydown);					// ☆下方向に向かって入力上だけでいいので速度は必要ない
		}
		if(currentCharge != isCharging){									
				currentCharge = isCharging;									// 表示されている情報と違っていたら処理を行う
				if(true == isCharging){									// 突撃中だったら入る
					cam.PosTarget = ChargeCamPos;							// カメラの方向を変更
					ChargeEffect = (GameObject) Instantiate(ChargeEffectPrefab,
					                                        EffectTarget.transform.position,
					                                        Quaternion.identity);		// ChargeEffectの呼び出し、どこに呼び出すかはEffectTargetのオブジェクトのTransform、プレハブの角度をそのまま呼び出す
					((ParticleEmitter)ChargeBoltPrefab.GetComponentInChildren(typeof (ParticleEmitter))).emit = true;												// 突撃エネルギーのエミッションをON
				}else{
					CancelCharge();
					ResetCount();												// カウントを初期化
				}	
		}
		if(ChargeEffect != null)											// ChargeEffectがnullでない（表示されている）状態だったら
				ChargeEffect.transform.position = EffectTarget.transform.position;	// 常にEffectTargetのオブジェクトを追跡する
		}

		#endregion
		
	}
	#endregion
	
	#region 突撃解除処理
	public void CancelCharge (){									// 解除を呼び出した時に判定を行いたいので独立にする
				int soldiernum;										// 部隊番号格納用
				// soldier and soldierdata are read with the same index, so the two tables must
				// stay in step.
				for(soldiernum=0;soldiernum < PlayerBattleManager.soldier.Length ;soldiernum++){		// 全部隊分+自身のデータが入っている為総数回ループ
					if(PlayerBattleManager.soldier[soldiernum] != null){											// 兵士のデータが存在しているなら
						// Only soldiers still within ChargeRange of AttackPos have their mark
						// cleared; marked soldiers farther away keep it.
						if(soldierdata.ChargeRange > Vector3.Distance(PlayerBattleManager.soldier[soldiernum].transform.position,soldierdata.AttackPos.transform.position)){
							PlayerBattleManager.soldierdata[soldiernum].SetCharged(0);												// Chargedを0
						}
					}
				}
				cam.PosTarget = cam.DefaultPos;						// 通常カメラにする
			Chargingnum = 0;
			StartCoroutine(EraseEffect()); 							// チャージ中のエフェクトを消す
	}
	#endregion
	
	#region ReadyAttack関数 攻撃の準備とタイミングの管理
	public void ReadyAttack (){
		if(AttackCamPos != cam.PosTarget)							// もし攻撃カメラでなかったら
					cam.PosTarget = AttackCamPos;					// 攻撃カメラにする
		if(gui.IsOnHorse()){		// 騎兵
			if(atk == 0){									
				character.animation.CrossFade("attack1", 0.5f );
				atk = 1;
			}else{
				character.animation.CrossFade("attack2", 0.5f );
				atk = 0;
			}
			// The swing ends after the length of the clip just started; if attack1 is 0.8 s long
			// and Time.time is 10, hits may land from 10.8 on.
			timetoAttack = Time.time + character.animation[atk == 1 ? "attack1" : "attack2"].length;			// 移動から次の行動までの｢時間｣管理
		}else{						// 歩兵
			character.animation.CrossFade("attack_sword_onehand", 0.5f );
			timetoAttack = Time.time + 1.2f;			// 移動から次の行動までの｢時間｣管理
		}
	}
	#endregion
	
	#region Vibration関数
	public void Vibration () {
		if(IsVibrate == true)
			iPhoneUtils.Vibrate();
	}
	#endregion
	
	#region Attack関数 攻撃処理
	public void Attack (){
		// Every enemy within AttackRange of AttackPos is hit, so one swing can hit several
		// soldiers.
		for(int i=0; i <PlayerBattleManager.soldier.Length; i++){				// 総数だけ代入(SoldierData系のスクリプト総数に比例している)
			if(null == PlayerBattleManager.soldierdata[i])
				continue;
			if(soldierdata.GetIsFriend() == PlayerBattleManager.soldierdata[i].GetIsFriend())	// もし当たり判定相手が自身と同じ勢力なら
				continue;
			if(PlayerBattleManager.soldieralgo[i].GetIsDead() == true)											// もし当たり判定相手が戦死しているなら
				continue;
			if(soldierdata.AttackRange > Vector3.Distance(PlayerBattleManager.soldier[i].transform.position,soldierdata.AttackPos.transform.position)){	// 手の位置で判定を行う為ゲームに書かれているSoldierData系スクリプト各位置をインスペクタに反映させる必要がある
				Vector3 BloodPos = PlayerBattleManager.soldier[i].transform.position;															// エフェクト出力位置をプレイヤー位置に取る
				BloodPos.y += 0.15f;																											// エフェクトが出る位置が地面に移っていたら見にくいので加算させる
				Instantiate(BloodPrefab, BloodPos, Quaternion.identity);																		// エフェクト出力
				PlayerBattleManager.soldieralgo[i].Attacked(0);																					// 攻撃処理
				Vibration();
			}
		}
	}
	#endregion
	
	#region KnockABack関数 ノックバック処理
	/// <summary>
	/// Runs on every charging frame, testing each living enemy in ChargeRange that is not yet
	/// marked.
	/// </summary>
	public void Charge(){
		// ☆☆☆突撃対象の特定処理(複数対応)☆☆☆
		for(int i=0; i <PlayerBattleManager.soldier.Length; i++){				// 総数だけ
			if(null == PlayerBattleManager.soldierdata[i])
				continue;
			if(soldierdata.GetIsFriend() == PlayerBattleManager.soldierdata[i].GetIsFriend())	// もし当たり判定相手が自身と同じ勢力なら
				continue;
			if(PlayerBattleManager.soldierdata[i].isCharged() == true)											// もし当たり判定相手が既にチャージされたなら
				continue;
			if(PlayerBattleManager.soldieralgo[i].GetIsDead() == true)											// もし当たり判定相手が戦死しているなら
				continue;
			if(soldierdata.ChargeRange > Vector3.Distance(PlayerBattleManager.soldier[i].transform.position,soldierdata.AttackPos.transform.position)){
				// With player charge 50 and enemy defence 30, charge = 4; the knockback threshold
				// is then 100 - 50 - 40 = 10, so rolls 0 to 9 (10 in 10000) knock the player back
				// and stop the loop.
				int charge = (player.GetCharge() - PlayerBattleManager.soldierdata[i].GetDef())/5;
				int roll = Random.Range (0,10000);										// 敵の防御を見て確率を五パーセントずつ下げる
				if(100-player.GetCharge()-(charge*10) > roll)									// 15０なら割合を30減らす -10だったら上昇、プラスの数字だったら減少
				{
					StartCoroutine(KnockBacked());
					break;
				}
				int gotocharge = Random.Range (0,100);
				int setchargeorpierce = Random.Range (0,3);
				// A pierce needs all four: no earlier pierce, a master other than -1, gotocharge ≤
				// charge and setchargeorpierce = 0. With charge 4 that is 5 in 100 times 1 in 3.
				if(Chargingnum > 0 || PlayerBattleManager.soldierdata[i].GetMaster() == -1 || gotocharge > charge || setchargeorpierce != 0){	// 突撃によるノックバック
					Vector3 BloodPos = PlayerBattleManager.soldier[i].transform.position;											// エフェクト出力位置をプレイヤー位置に取る
					BloodPos.y += 0.15f;																							// エフェクトが出る位置が地面に移っていたら見にくいので加算させる
					Instantiate(BloodPrefab, BloodPos, Quaternion.identity);														// エフェクト出力
					PlayerBattleManager.soldieralgo[i].ChargeAttacked();															// 突撃によるノックバック
					PlayerBattleManager.soldieralgo[i].StartCoroutine(PlayerBattleManager.soldieralgo[i].WaitCharged());
					Vibration();
				}
				else{																				// 貫通成功
					Chargingnum ++;
					// The mark makes later frames skip this enemy until CancelCharge clears it;
					// enemies knocked back are not marked by this method.
					PlayerBattleManager.soldierdata[i].SetCharged(Chargingnum);															//　一人以上突撃出来るように設定する
					Vibration();
				}
			}
		}
	}
	
	#region ByArrow関数 飛び道具によるダメージ
	public void ByArrow () {
		// The flag makes the next Attacked use ranged defence; Attacked clears it after applying
		// damage.
		byarrow = true;
	}
	#endregion
	
	#region Attacked関数 攻撃された時の処理
	public void Attacked(int id){
		if(true == gui.isEvent || true == gui.isPause)				// イベント中であるか戦闘が停止しているならスルー
			return;
		int damage = 0;													// ダメージ量格納
		// For example, attacker strength 100 against defence 40 gives (100 - 20) / 10 = 8 damage.
		if(!byarrow)													// 矢によるダメージでなければ
			damage = (PlayerBattleManager.soldierdata[id].GetAtk() - soldierdata.GetDef()/2)/10;		// 剣による計算式(１０で割っている　＝　ダメージ数を十分の一にする)
		else															// 矢によるダメージであれば
			damage = (PlayerBattleManager.soldierdata[id].GetAtk() - soldierdata.GetFarDef()/2)/10;		// 弓によるダメージの計算式
		if(damage < 1)													// もしダメージが１以下ならば
			damage = 1;													// ダメージを1にする(0だとHPが回復する為)
		int roll = Random.Range (0,10);						// 回避判定用の乱数(現状未使用)
		soldierdata.AddHP(-damage);										// プレイヤー自身の体力にダメージを加算する
		// Die runs only when GetHP reports exactly 0.
		if(soldierdata.GetHP() == 0)
			Die ();
		byarrow = false;
	}
	#endregion
	
	#region Die関数　死亡時の処理
	public void Die (){
		// Update plays the death animation on its next full pass, and the heal loop ends after its
		// current wait.
		isDead = true;
	}
	#endregion
	#endregion 
	#endregion 

	#region IEnumerator KnockBacked コルーチン突撃解除時の処理
	IEnumerator KnockBacked () {
		// The charge is cancelled before input is blocked; since Update returns early during
		// knockback, currentCharge stays true, so when input resumes CancelCharge runs once more.
		CancelCharge();
		ResetCount();												// カウントを初期化
		isKnockBacked = true;										// ノックバックを起こしていることを報告する
		character.animation.CrossFade("knockback");					// ノックバックモーション
		// Input stays blocked for exactly the length of the knockback clip.
		yield return new WaitForSeconds(character.animation["knockback"].length);// モーション時間
		isKnockBacked = false;										// ノックバック状態でないことを報告する
	}
	#endregion
	
	#region IEnumerator EraseEffect コルーチンエフェクトが消える処理
	IEnumerator EraseEffect () {
		GameObject effect = ChargeEffect;					// 待つ間に次の突撃で差し替わってもこのエフェクトを消す
		((ParticleEmitter)ChargeBoltPrefab.GetComponentInChildren(typeof (ParticleEmitter))).emit = false;
		if(effect != null)									// 突撃の最初のフレームでノックバックした時はまだ無い
			((ParticleEmitter)effect.GetComponentInChildren(typeof (ParticleEmitter))).emit = false;
		// Emission stops first and the aura is destroyed a second later, so its particles can fade
		// out.
		yield return new WaitForSeconds(1.0f);
		Destroy (effect);
	}
	#endregion
}
