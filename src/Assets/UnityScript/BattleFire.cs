/*
 * Spawns copies of the Ammo prefab around soldier[0] every Rate seconds after a 0.5-second delay,
 * stops once the accumulated time reaches destroytime, waits one more second, then destroys its
 * own object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleFire : MonoBehaviour
{
  public float destroytime = 10;
  public GameObject Ammo;
  public float Rate;
  public float Range;
  public float Height;
  private bool run;
  private float runtime;
  private int owner;
  private PlayerBattleManager battlemanager;

  public virtual void Start ()
  {
    this.battlemanager = (PlayerBattleManager) GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
    StartCoroutine_Auto(this.CountDown());
  }

  public virtual IEnumerator CountDown ()
  {
    yield return new WaitForSeconds(0.5f);
    this.run = true;
    while (this.run) {
      // Each tick adds Rate to runtime and spawns only while runtime is below destroytime. With
      // Rate 0.5 and destroytime 10, ticks 1 to 19 spawn and tick 20 stops. Rate must be positive
      // for the loop to end.
      yield return new WaitForSeconds(this.Rate);
      this.runtime += this.Rate;
      if (!(this.runtime >= this.destroytime)) {
        GameObject Inst = null;
        Vector3 pos = new Vector3(PlayerBattleManager.soldier[0].transform.position.x+ Random.Range(-this.Range, this.Range), PlayerBattleManager.soldier[0].transform.position.y, PlayerBattleManager.soldier[0].transform.position.z+ Random.Range(-this.Range, this.Range));
        pos.y = this.Height;
        // The spawn point is offset by up to Range on x and z, placed at the fixed Height, and
        // uses soldier[0]'s rotation. Each spawned copy receives SetOwner with 0.
        Inst = (GameObject) Object.Instantiate(this.Ammo, pos, PlayerBattleManager.soldier[0].transform.rotation);
        Inst.SendMessage("SetOwner", 0);
      } else {
        this.run = false;
      }
    }
    yield return new WaitForSeconds(1);
    Object.Destroy(this.gameObject);
  }

  public virtual void Main ()
  {
  }
}
