/*
 * Runs a fixed turret. Each frame, unless the battle has ended or the GUI is in an event or
 * paused, it finds the nearest living soldier on the other side within serchrange, turns toward it
 * and fires an arrow prefab after a FireRate delay. The field attacktime drives this cycle: -1
 * means idle, a first sighting schedules a shot, and firing resets it to -1 so the next frame
 * starts a new cycle. Start also launches a coroutine that destroys the turret after LifeTime
 * seconds when LifeTime is not zero.
 */
using UnityEngine;
using System.Collections;

//タレットコントロールスクリプト
public class TurretAlgo : MonoBehaviour {
	//タレットの寿命を決める
	public int LifeTime=0;

	public int OwnerID=0;

	//矢の発射間隔
	public float FireRate=0.5f;

	public float rotateSpeed=70f;
	public float gravity = 20f;

	GameObject ArrowPrefab;
	GameObject arrow;
	
	public int serchrange=3;

	//マネージャー取得
	PlayerBattleManager battlemanager;
	PlayerManager playermanager;
	BattleGUI gui;
	//兵士データの呼び出し
	SoldierDefs soldierdefs;
	//自身のキャラクターコントローラー
	CharacterController character;

	Vector3	TargetPos;

	public bool Running=true;

	int e=-1,
		fr;

	float attacktime=-1;

	// Use this for initialization
	public virtual IEnumerator Start () {
		ArrowPrefab = ((GameObject)(Resources.Load("arrowshot_ammo")));

		//プレイヤーマネージャー呼び出し
		battlemanager = ((PlayerBattleManager)(GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager))));
		gui = ((BattleGUI)(GameObject.Find("Managers").GetComponent(typeof(BattleGUI))));
		
		//兵士データの初期化
		soldierdefs = ((SoldierDefs)gameObject.GetComponent(typeof(SoldierDefs)));
		
		//キャラクターコントローラー呼び出し
		character=((CharacterController)(gameObject.GetComponent(typeof(CharacterController))));

		//移動できないように設定
		character.detectCollisions=false;
		
		// WaitAndDo reads LifeTime when it starts, so SetLifeTime must be called before Start runs
		// for the lifetime to apply.
		yield return StartCoroutine(WaitAndDo());
	}

	public virtual void SetOwner( int id ){
		OwnerID = id;
	}

	public virtual void SetLifeTime( int time ){
		LifeTime = time;
	}

	//設定した秒数後にタレットを破棄するスクリプト
	public virtual IEnumerator WaitAndDo (  )
	{
		if( 0 != LifeTime ){
			//指定した秒数後に破棄する
			yield return new WaitForSeconds( LifeTime );
			// LifeTime is checked again after the wait, so setting it to 0 during the wait keeps
			// the turret alive.
			if( 0 != LifeTime )
			Destroy (this.gameObject);
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// This runs before the pause guard, so Running is cleared even while the GUI is paused.
		if( battlemanager.GetEnd() ) Running = false;
		if( gui.isEvent || gui.isPause || !Running ) return;
		
		//範囲内の一番近い敵ユニットを検知
		e = FindNearEnemy(serchrange);

		if( -1 != e )AttackEnemy();
		else attacktime = -1;
	}

	//攻撃
	public virtual void AttackEnemy(){
		if( -1 == attacktime ){
			// TargetPos is captured only at the start of a cycle, so the turret turns toward where
			// the target stood then, not where it moves to.
			TargetPos=PlayerBattleManager.soldier[e].transform.position;
			FaceTarget();
			ReadyAttack();
		}
		else if( attacktime < Time.time ){
			FaceTarget();
			Attack();
		}
		else FaceTarget();
	}

	public virtual void ReadyAttack(){
		attacktime = Time.time + FireRate;
	}

	public virtual void Attack(){
		Vector3 arrowPos=character.transform.position;
		Quaternion arrowRot=character.transform.rotation;
		// The arrow spawns 0.15 above the turret's position with its rotation, and OwnerID is
		// handed to the arrow through a SendMessage call to SetOwner.
		arrowPos.y+=0.15f;
        arrow = ((GameObject)(Instantiate(ArrowPrefab, arrowPos, arrowRot)));
		arrow.SendMessage("SetOwner",OwnerID);
         attacktime = -1;
	}

	//ターゲットにタレットを向ける
	public virtual void FaceTarget(){
		Vector3	targetPos;
		float yRot,
			  rotAmt,
			  clampAmt;
		
		targetPos = transform.InverseTransformPoint( TargetPos );
		// 57.29578 converts radians to degrees, and Atan2 of the local x and z gives the signed
		// yaw to the target; a target straight to the right gives 90.
		yRot = Mathf.Atan2( targetPos.x, targetPos.z ) * 57.29578f;
		rotAmt = rotateSpeed * Time.deltaTime;
		// This limits each frame's turn to rotateSpeed times deltaTime; 70 at 0.02 seconds is 1.4
		// degrees.
		clampAmt = Mathf.Clamp( yRot, -rotAmt, rotAmt );
		transform.Rotate( 0, clampAmt, 0 );
	}
	
	//着地しているかどうかを常に判定
	public virtual void DropUnit(){
		// While the turret is not grounded, it moves down by gravity times deltaTime on each call;
		// below y -10 it is put back at y 1.
		if( !character.isGrounded ){
			Vector3	dropspeed=new Vector3();
           dropspeed.y -= gravity * Time.deltaTime;
           character.Move(dropspeed);
		}
		if( transform.position.y < -10 ){
			Vector3 pos;
			pos = transform.position;
			pos.y = 1;
			transform.position = pos;
		}
	}

	//一番近い敵を検知するスクリプト
	public virtual int FindNearEnemy( int range ){
		// The minimum starts at 1000, so only soldiers closer than both 1000 and range qualify,
		// and -1 is returned when none do.
		float MinVectol=1000,
		      vectol=1000;
		int   point = -1;
		int i;
		//エリアにいる全部の敵と判定する
		for( i=0; i<PlayerBattleManager.soldier.Length; ++i ){
			if( null != PlayerBattleManager.soldier[i] ){
				// Sides are compared with the soldier at OwnerID, so OwnerID must be a valid index
				// into soldierdata.
				if( PlayerBattleManager.soldierdata[i].GetIsFriend() != PlayerBattleManager.soldierdata[OwnerID].GetIsFriend() ){
				
					// Index 0 is not checked for death, so soldier 0 stays a target even when
					// GetIsDead is true.
					if( i != 0 && PlayerBattleManager.soldieralgo[i].GetIsDead() )continue;
					//敵味方識別をして敵なら距離を算出する
					vectol = Vector3.Distance( gameObject.transform.position , PlayerBattleManager.soldier[i].transform.position );
					// range is an int compared with a float distance; with serchrange 3, only
					// soldiers under 3 units away count.
					if( vectol < MinVectol && vectol < range ){
						MinVectol = vectol;
						point = i;
					}
				}
			}
		}
		return point;
	}

	public virtual float GetTargetDistance(){
		// This is valid only while e holds an index, meaning after an Update that found a target.
		return Vector3.Distance( gameObject.transform.position , PlayerBattleManager.soldier[e].transform.position );
	}

	public virtual void Main () {}
}
