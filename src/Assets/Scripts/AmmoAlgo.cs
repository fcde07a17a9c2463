/*
 * Moves a projectile each frame, forward along its own facing at Speed and straight down in world
 * space at FallSpeed. It hits the nearest opposing soldier within HitRange; a soldier is looked up
 * by one index across PlayerBattleManager's soldier, soldierdata and soldieralgo arrays. A hit
 * sends ByCanon or ByArrow, then Attacked with the shooter's ID, and destroys the projectile.
 * Reaching y 0 while falling, or LifeTime passing, also destroys it.
 */
using UnityEngine;
using System.Collections;

//矢・砲弾コントロールスクリプト
public class AmmoAlgo : MonoBehaviour {
	//前へ飛ぶ速さ（矢）
	public float Speed=4f;
	//落ちる速さ（0なら落ちない：矢の雨、砲弾は0以外）
	public float FallSpeed=0f;
	//当たり判定の距離
	public float HitRange=0.3f;
	//何にも当たらなかった時に消えるまでの秒数
	public float LifeTime=2f;
	//砲弾ならtrue（当たった兵士を吹き飛ばす）
	public bool isCanon;

	//撃った兵士のIDと、その陣営
	int OwnerID=-1;
	bool isFriend;

	// Use this for initialization
	public virtual IEnumerator Start () {
		yield return new WaitForSeconds( LifeTime );
		Destroy (this.gameObject);
	}

	public virtual void SetOwner( int id ){
		OwnerID = id;
		isFriend = PlayerBattleManager.soldierdata[id].GetIsFriend();
	}

	// Update is called once per frame
	public virtual void Update () {
		// Nothing moves or hits until SetOwner runs, though the LifeTime countdown started in
		// Start is already running.
		if( -1 == OwnerID ) return;
		//飛ぶ・落ちる
		transform.Translate( Vector3.forward * Speed * Time.deltaTime );
		transform.Translate( Vector3.down * FallSpeed * Time.deltaTime, Space.World );

		//当たった敵兵にダメージを与えて消える
		int e = FindHitEnemy();
		if( -1 != e ){
			if( isCanon ) PlayerBattleManager.soldier[e].SendMessage("ByCanon");
			else PlayerBattleManager.soldier[e].SendMessage("ByArrow");
			PlayerBattleManager.soldier[e].SendMessage("Attacked", OwnerID);
			Destroy (this.gameObject);
		}
		//地面に落ちたら消える
		else if( 0 != FallSpeed && transform.position.y <= 0 ) Destroy (this.gameObject);
	}

	//当たり判定の距離にいる一番近い敵兵を探す
	public virtual int FindHitEnemy(){
		// Starting at HitRange with a strict less-than, only closer soldiers count, and a tie
		// keeps the lower index. Soldier 0 is never passed over as dead.
		float MinVectol=HitRange,
		      vectol;
		int   point = -1;
		for( int i=0; i<PlayerBattleManager.soldier.Length; ++i ){
			if( null == PlayerBattleManager.soldier[i] ) continue;
			if( PlayerBattleManager.soldierdata[i].GetIsFriend() == isFriend ) continue;
			if( i != 0 && PlayerBattleManager.soldieralgo[i].GetIsDead() ) continue;
			vectol = Vector3.Distance( transform.position , PlayerBattleManager.soldier[i].transform.position );
			if( vectol < MinVectol ){
				MinVectol = vectol;
				point = i;
			}
		}
		return point;
	}

	public virtual void Main () {}
}
