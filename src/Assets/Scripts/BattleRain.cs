/*
 * Spawns Ammo objects from above at random points around the first entry of
 * PlayerBattleManager.soldier for a limited time, then destroys its own GameObject. Start launches
 * a coroutine that waits half a second, makes one spawn attempt every Rate seconds while the
 * summed runtime stays below destroytime, and removes the object one second after stopping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleRain : MonoBehaviour {

	public float destroytime = 10f;
	
	public GameObject Ammo;
	
	public float Rate;
	public float Range;
	public float Height;
	public float Center;
	private bool run = false;
	private float runtime = 0;
	private int owner = 0;
	private PlayerBattleManager battlemanager;
	
	public virtual void Start () {
		battlemanager = GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager)) as PlayerBattleManager;
		StartCoroutine(CountDown());
	}
	
	public virtual IEnumerator CountDown () {
		yield return new WaitForSeconds(0.5f);
		run = true;
		while(run){
			if((runtime < destroytime)){
				GameObject Inst = null;
				var pos = PlayerBattleManager.soldier[0].transform.position;
				pos.x = (pos.x + Random.Range(- Range,Range));
				pos.z = (pos.z + Random.Range(- Range,Range));
				// pos still has the soldier's y here, so this is a flat distance; points within
				// Center are skipped, e.g. Center 2: offset (1,1) is about 1.41 away and spawns
				// nothing.
				if(!(Center >= Vector3.Distance(PlayerBattleManager.soldier[0].transform.position,pos))){
					pos.y = Height;
					Inst = (Instantiate(Ammo,pos,Quaternion.identity)as GameObject);
					Inst.SendMessage("SetOwner",0);
				}
			}
			else
				run = false;
			yield return new WaitForSeconds(Rate);
			runtime = (runtime + Rate);
		}
		yield return new WaitForSeconds(1);
		Destroy (this.gameObject);
	}
	
	
	
	public virtual void Main () {}
	
}
