/*
 * Heals the first entry of PlayerBattleManager.soldierdata to its maximum HP when the component
 * starts, then destroys its own game object after destroytime seconds.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

[Serializable]
public class SelfEffect : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait before the object removes itself.
    /// </summary>
    public float destroytime = 10;
    PlayerBattleManager battlemanager;
    // Start is called before the first frame update
    public virtual void Start()
    {
        battlemanager = (PlayerBattleManager)GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
        StartCoroutine(CountDown());
    }

    public virtual IEnumerator CountDown()
    {
        // Runs before the wait, so the heal applies once, immediately.
        PlayerBattleManager.soldierdata[0].SetHP(PlayerBattleManager.soldierdata[0].GetMaxHP());
        yield return new WaitForSeconds(destroytime);
        Destroy(this.gameObject);

    }

    public virtual void Main()
    {

    }
}
