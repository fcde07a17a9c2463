/*
 * Unity component that, on Start, takes the city, player and GUI managers from the "Managers"
 * object and the unit and faction definitions from its own object. It then reads the current
 * city's owner id from PlayerPrefs, and that unit's faction id. StartEvent stores an event id and
 * starts the Run coroutine with two zero arguments.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public partial class CityScript : MonoBehaviour
{
    private PlayerManager player;
    private CityManager @event;
    private CityGUI gui;
    private int Current;
    private int talklength;
    private int nowtalk;
    public Transform[] trans;
    private UnitDefs unitdefs;
    private FactionDefs factiondefs;
    private int uid;
    private int fid;
    private int i;
    private int Target1;
    private int Target2;
    private int Target3;
    private int Target4;
    private int Target5;
    private int TalkTarget;
    private int BaseTarget;
    private bool isCity;

    public virtual void Start()
    {
        // GameObject.Find returns null when no "Managers" object exists, so each of these calls
        // would throw.
        @event = (CityManager) GameObject.Find("Managers").GetComponent(typeof(CityManager));
        player = (PlayerManager) GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
        gui = (CityGUI) GameObject.Find("Managers").GetComponent(typeof(CityGUI));
        unitdefs = (UnitDefs) GetComponent(typeof(UnitDefs));
        factiondefs = (FactionDefs) GetComponent(typeof(FactionDefs));
        // The key joins the city id from player, so for city 3 it is "i_basedata3_BaseOwner"; a
        // missing key gives 0.
        uid = PlayerPrefs.GetInt(
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "i_basedata", 
                    player.GetInCity()), 
                "_BaseOwner"));
        // This needs uid from the line above, so for uid 7 the key is "i_unitdata7_UnitFaction".
        fid = PlayerPrefs.GetInt(
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "i_unitdata", 
                    uid), 
                "_UnitFaction"));
    }

    public virtual void StartEvent(int id)
    {
        // The id is kept in a field so it is still there after this method returns.
        Current = id;
        StartCoroutine_Auto(Run(0, 0));
    }
}
