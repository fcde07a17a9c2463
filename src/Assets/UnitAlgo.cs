/*
 * Runs each AI unit as a per-frame state machine keyed on the AlgoType held in its UnitData. Idle
 * picks the next state from the unit's army, its faction's conquest and defend targets and the
 * nearest friendly base. Moving states steer with MoveUnit toward a unit, base or point and change
 * state when isUnitAtTarget reports arrival. Battles are handed to BattleManager and sieges to
 * EventManager, and units, bases and factions are reached through shared static tables indexed by
 * ID. Update relies on Start having cached the managers on "Managers" and the PlayerControll on
 * "Player".
 */
using UnityEngine;

public class UnitAlgo : MonoBehaviour
{
public float walkSpeed = 0.5f;
public float rotateSpeed = 20f; //回転速度
public float gravity = 20.0f;
/// <summary>
/// Units closer than this to the player are shown; farther ones are hidden.
/// </summary>
public float visiblerange = 7; //可視範囲
/// <summary>
/// Enemies are picked up only within this distance, and a chase ends once the target gets farther
/// away.
/// </summary>
public int serchrange = 3; //敵をロックオンする範囲

private UnitManager unitmanager;
private BaseManager basemanager;

private GUIManager gui;
private PlayerManager playermanager;
private FactionManager factionmanager;
private EventManager eventmanager;
private BattleManager battlemanager;
private PlayerControll player; //プレイヤーのコントロール


private UnitData unitdata; //ユニット個別データ
private UnitDefs unitdefs; //ユニット個別データ

private CharacterController character;

/// <summary>
/// Last hour seen in Recover. It starts at 0, so the first hour that differs from 0 already adds a
/// troop.
/// </summary>
private int prehour;
private int i;


public void Start()
{
		unitmanager = GameObject.Find("Managers").GetComponent<UnitManager>();
		basemanager = GameObject.Find("Managers").GetComponent<BaseManager>();

		eventmanager = GameObject.Find("Managers").GetComponent<EventManager>();
		gui = GameObject.Find("Managers").GetComponent<GUIManager>();
		playermanager = GameObject.Find("Managers").GetComponent<PlayerManager>();
		battlemanager = GameObject.Find("Managers").GetComponent<BattleManager>();
		factionmanager = GameObject.Find("Managers").GetComponent<FactionManager>();

		unitdata = GetComponent<UnitData>();
		unitdefs = GetComponent<UnitDefs>();

		player = GameObject.Find("Player").GetComponent<PlayerControll>();
		character = GetComponent<CharacterController>(); 
		// Other controllers and rigidbodies no longer collide with this unit.
		character.detectCollisions = false;

}


public void Update()
{
		// A dead unit is only hidden, and none of the states below runs for it.
		if(unitdata.GetIsAlive() == 0)
		{
				unitmanager.SetUnitVisibility(unitdata.GetUnitID(), false);
				return;
		}

		// Falling runs before the event check, so units keep settling during GUI events.
		DropUnit();

    if(true == gui.isEvent)    return;

		int conquestid;
		// Both targets are read once per frame from this unit's faction; -1 means none.
		conquestid = FactionManager.factiondata[(int)unitdata.GetUnitFaction()].GetConquest();
		int defendid;
		defendid = FactionManager.factiondata[(int)unitdata.GetUnitFaction()].GetDefend();

		int id;
		id = 0;
		// Idle clears the defended base, then tests its cases in priority order, and the first
		// match sets the next state.
		if(unitdata.GetAlgo() == AlgoType.Idle)
		{
				unitdata.SetNowDefend(-1);

				SetVisibility();
				id = FindNearestFriendBase();	//　-1 = 全部壊滅
				// A king whose army is below half strength during a conquest starts the lost-siege
				// event, but only while the event manager holds no result. With a max of 100, an
				// army of 49 triggers it and 50 does not.
				if(conquestid != -1 && unitdata.GetUnitRank() == RankType.King && unitdata.GetArmy() < unitdata.GetMaxArmy()/2 && eventmanager.GetResult() == -1)
				{
						eventmanager.SetID(1, (int)unitdata.GetUnitFaction());
						eventmanager.SetID(2, conquestid);
						eventmanager.StartEvent((int)EventID.LoseSiege);
						unitdata.SetAlgo(AlgoType.Idle);
				}
				else if(unitdata.GetArmy() == 0)
				{
						// With no troops left, the unit flees hidden to its nearest friendly base,
						// or recovers in place if there is none.
						if(-1 != id)
						{
								unitdata.SetTargetType(TargetType.Base);
								unitdata.SetTargetBase(id);
								unitdata.SetAlgo(AlgoType.Run);
						}
						else
						{
								unitdata.SetAlgo(AlgoType.Recover);
						}
				}
				else if(unitdata.GetArmy()*2 < unitdata.GetMaxArmy())
				{
						// Below half strength (army*2 < max) the unit resupplies at the nearest
						// friendly base, staying visible.
						if(-1 != id)
						{
								unitdata.SetTargetType(TargetType.Base);
								unitdata.SetTargetBase(id);
								unitdata.SetAlgo(AlgoType.Supply);
						}
						else
						{
								unitdata.SetAlgo(AlgoType.Recover);
						}
				}
				else if(defendid != -1)
				{
				    unitdata.SetTargetType(TargetType.Base);
				    unitdata.SetTargetBase(defendid);
				    unitdata.SetAlgo(AlgoType.Defend);
				}
				else if(conquestid != -1 && unitdata.GetUnitRank() == RankType.King)
				{
						unitdata.SetTargetType(TargetType.Base);
						unitdata.SetTargetBase(conquestid);
				    unitdata.SetAlgo(AlgoType.ConquestLeader);
				}
				else if(conquestid != -1)
				{
						// Units other than the king follow their faction's king rather than
						// heading for the base.
						int target;
						target = FactionManager.factiondata[(int)unitdata.GetUnitFaction()].GetKing();
						unitdata.SetTargetType(TargetType.Unit);
						unitdata.SetTargetUnit(target);
						unitdata.SetAlgo(AlgoType.Conquest);
				}
				else if(-1 != id)
				{	//defend base
						// Integer Random.Range excludes its upper bound, so each offset is -2 to
						// 1. The point is clamped to 1..30; a base at x 0.5 with offset -2 gives
						// -1.5, which is raised to 1.
						float x = BaseManager.@base[id].transform.position.x + Random.Range(-2,2);
						float z = BaseManager.@base[id].transform.position.z + Random.Range(-2,2);
						if(x < 1)	x = 1;
						if(x > 30)	x = 30;
						if(z < 1)	z = 1;
						if(z > 30)	z = 30;
						unitdata.SetTargetType(TargetType.Pos);
						unitdata.SetTargetPos(new Vector3(x, 0, z));
						unitdata.SetAlgo(AlgoType.Secure);
				}
				else
				{	//travel war field
						// The integer overload again, so coordinates fall in 1..29.
						float x2 = Random.Range(1,30);
						float z2 = Random.Range(1,30);
						unitdata.SetTargetType(TargetType.Pos);
						unitdata.SetTargetPos(new Vector3(x2, 0, z2));
						unitdata.SetAlgo(AlgoType.Travel);
				}
		} 

		else if(unitdata.GetAlgo() == AlgoType.Travel)
		{
				SetVisibility();
				MoveUnit();
				if(true == isUnitAtTarget())
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}

		}

		else if(unitdata.GetAlgo() == AlgoType.Secure)
		{
				SetVisibility();
				MoveUnit();
				id = FindNearEnemy();
				// Only a living enemy that is not in battle or recovering, and whose army is
				// smaller than this unit's, is chased.
				if(-1 != id && unitdata.GetIsAlive() != 0 && UnitManager.unitdata[id].GetIsAlive() != 0 && UnitManager.unitdata[id].GetAlgo() != AlgoType.Battle && UnitManager.unitdata[id].GetAlgo() != AlgoType.Recover && UnitManager.unitdata[id].GetArmy() < unitdata.GetArmy())
				{
						unitdata.SetTargetType(TargetType.Unit);
						unitdata.SetTargetUnit(id);
						unitdata.SetAlgo(AlgoType.Chase);
				} 
				if(true == isUnitAtTarget())
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}
		}

		else if(unitdata.GetAlgo() == AlgoType.Chase)
		{
				SetVisibility();
				MoveUnit();
				// The chase is dropped when the target enters battle or recovery or moves beyond
				// serchrange, yet the arrival check below still runs this frame.
				if(UnitManager.unitdata[unitdata.GetTargetUnit()].GetAlgo() == AlgoType.Battle || UnitManager.unitdata[unitdata.GetTargetUnit()].GetAlgo() == AlgoType.Recover ||  GetDistanceToUnit(unitdata.GetTargetUnit()) > serchrange)
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}

				if(true == isUnitAtTarget())
				{
						// Target 0 takes the player-attacked path; any other target starts a unit
						// battle.
						if(unitdata.GetTargetUnit() == 0)	battlemanager.PlayerIsAttacked(unitdata.GetUnitID());
						else	 battlemanager.StartBattle(unitdata.GetUnitID(), unitdata.GetTargetUnit(), false);

				}
		}

		else if(unitdata.GetAlgo() == AlgoType.Run)
		{
				unitmanager.SetUnitVisibility(unitdata.GetUnitID(), false);
				MoveUnit();
				if(true == isUnitAtTarget())
				{
						unitdata.SetNowDefend(unitdata.GetTargetBase());
						unitdata.SetAlgo(AlgoType.Recover);
				}
		}

		else if(unitdata.GetAlgo() == AlgoType.Supply)
		{
				SetVisibility();
				MoveUnit();
				if(true == isUnitAtTarget())
				{
						unitdata.SetNowDefend(unitdata.GetTargetBase());
						unitdata.SetAlgo(AlgoType.Recover);
				}
		}

		else if(unitdata.GetAlgo() == AlgoType.Recover)
		{
				unitmanager.SetUnitVisibility(unitdata.GetUnitID(), false);

        // One troop is added each time the player's hour changes, so recovery follows game time,
        // not frames.
        if(playermanager.GetHour() != prehour)
        {
            prehour = playermanager.GetHour();
						unitdata.AddArmy(1);
        }

				// Recovery ends only when the army equals its maximum exactly.
				if(unitdata.GetArmy() == unitdata.GetMaxArmy())
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}
				else if(battlemanager.FindBattleByBase(unitdata.GetTargetBase()) != -1)
				{
						unitdata.SetNowDefend(-1);

						// If its target base comes under attack, the recovering unit leaves its
						// post and joins that battle.
						battlemanager.JoinBattle(battlemanager.FindBattleByBase(unitdata.GetTargetBase()), unitdata.GetUnitID());
				}
			
		}
		else if(unitdata.GetAlgo() == AlgoType.Winner)
		{
				SetVisibility();
				// Winner lasts one frame: the unit plays idle and returns to Idle.
				character.animation.Play("idle");
				unitdata.SetAlgo(AlgoType.Idle);
		}
		else if(unitdata.GetAlgo() == AlgoType.Battle)
		{
				unitmanager.SetUnitVisibility(unitdata.GetUnitID(), false);
		}
		
		else if(unitdata.GetAlgo() == AlgoType.ConquestLeader)
		{
				SetVisibility();
				MoveUnit();
				if(conquestid != -1 && unitdata.GetArmy() < unitdata.GetMaxArmy()/2 && eventmanager.GetResult() == -1)
				{
						eventmanager.SetID(1, (int)unitdata.GetUnitFaction());
						eventmanager.SetID(2, conquestid);
						eventmanager.StartEvent((int)EventID.LoseSiege);
						unitdata.SetAlgo(AlgoType.Idle);
				}
				else if(-1 == conquestid)
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}
				else if(true == isUnitAtTarget() && -1 == battlemanager.FindBattleByBase(unitdata.GetTargetBase()))
				{
						// The siege starts only if no battle is already running at the base. The
						// true flag marks a base battle, unlike Chase's unit battle.
						battlemanager.StartBattle(unitdata.GetUnitID(), unitdata.GetTargetBase(), true);
				}
		}

		else if(unitdata.GetAlgo() == AlgoType.Conquest)
		{
				SetVisibility();
				MoveUnit();
				if(-1 == conquestid)
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}
				else if((UnitManager.unitdata[unitdata.GetTargetUnit()].GetAlgo() == AlgoType.Battle) && true == isUnitAtTarget())
				{
						// Followers join the king's battle once they reach the king, and go back
						// to Idle if no battle is found.
						int battle = battlemanager.FindBattleByUnit(unitdata.GetTargetUnit());
						if(battle != -1)
						{
								battlemanager.JoinBattle(battle, unitdata.GetUnitID());
						}
						else
						{
								unitdata.SetAlgo(AlgoType.Idle);
						}
				}
		}
		
		else if(unitdata.GetAlgo() == AlgoType.Defend)
		{
				SetVisibility();
				MoveUnit();
				if(-1 == defendid)
				{
				    unitdata.SetAlgo(AlgoType.Idle);
				}
				else if(true == isUnitAtTarget())
				{
				    int battle = battlemanager.FindBattleByBase(unitdata.GetTargetBase());
				    if(battle != -1)
				    {
				        battlemanager.JoinBattle(battle, unitdata.GetUnitID());
				    }
				    else
				    {
								unitdata.SetNowDefend(defendid);

				        unitdata.SetAlgo(AlgoType.Defending);
				    }
				}
		}
		else if(unitdata.GetAlgo() == AlgoType.Defending)
		{
		    unitmanager.SetUnitVisibility(unitdata.GetUnitID(), false);
		    int battle = battlemanager.FindBattleByBase(unitdata.GetTargetBase());
				bool attacked = false;

			// The defended base counts as attacked if any faction's conquest target equals it.
			for(i = 0; i < FactionManager.factiondata.Length; i++)
			{	//一つでも攻められていれば
				if(FactionManager.factiondata[i].GetConquest() == unitdata.GetNowDefend())
				{
						attacked = true;
				}
			}
			// With no threat left, the faction's defend target is cleared. If the player shares
			// this faction and holds the defend quest, that quest ends.
			if(!attacked)
			{
						//conflict終了
						FactionManager.factiondata[(int)unitdata.GetUnitFaction()].SetDefend(-1);

						//プレイヤー単独conflictの終了
						if(UnitManager.unitdata[0].GetUnitFaction() == unitdata.GetUnitFaction() && (int)QuestType.Defend == playermanager.GetQuest())  playermanager.EndQuest();
			}
					

		    // defendid was read before the clear above, so the switch to Idle comes on the next
		    // frame.
		    if((-1 == defendid))
		    {
						unitdata.SetNowDefend(-1);
		        unitdata.SetAlgo(AlgoType.Idle);
		    }
		    else if(battle != -1)
		    {
						unitdata.SetNowDefend(-1);
		        battlemanager.JoinBattle(battle, unitdata.GetUnitID());
		    }
		    else if(unitdata.GetNowDefend() != defendid)	//防衛対象がほかに移った
		    {
						unitdata.SetNowDefend(-1);
		        unitdata.SetAlgo(AlgoType.Idle);
		    }
		}
		else if(unitdata.GetAlgo() == AlgoType.Guard)
		{
				SetVisibility();
				MoveUnit();
				// Guard ends when the player's hour equals the value in the target base field.
				if(playermanager.GetHour() == unitdata.GetTargetBase())
				{
						unitdata.SetAlgo(AlgoType.Idle);
				}
		}
}


/// <summary>
/// Units advance only while the player is moving; otherwise they play idle in place.
/// </summary>
public void MoveUnit()
{
    if(player.isMoving == true)
    {
				character.animation.Play("run");
				Vector3 direction = Vector3.zero;

				float turn;
				float angle;
				float diff;
				switch (unitdata.GetTargetType()) {
				case TargetType.Unit:
					 // The target is converted into this unit's local space, so x is its sideways
					 // offset and z its forward offset.
					 direction = transform.InverseTransformPoint(UnitManager.unit[unitdata.GetTargetUnit()].transform.position);
		       break;
				case TargetType.Base:
		       direction = transform.InverseTransformPoint(BaseManager.@base[unitdata.GetTargetBase()].transform.position);
		       break;
				case TargetType.Pos:
		       direction = transform.InverseTransformPoint(unitdata.GetTargetPos());
		       break;
				}


				float army = unitdata.GetArmy();
				float rate = (army/100);
				// Bigger armies move slower, never below 0.3. With walkSpeed 0.5, an army of 10
				// gives 0.4, and any army of 20 or more gives 0.3.
				float movespeed = walkSpeed - rate;
				if(movespeed < 0.3f)	movespeed = 0.3f;


				// Atan2(x, z) is the signed yaw to the target in degrees. Each frame's turn is
				// capped at rotateSpeed times frame time (20 at 0.02 s is 0.4 degrees), so the
				// unit keeps walking forward while it turns.
				angle = Mathf.Atan2(direction.x,direction.z) * Mathf.Rad2Deg;
				diff = rotateSpeed * Time.deltaTime;
				turn = Mathf.Clamp(angle,-diff, diff);
				transform.Rotate(0, turn, 0);
				Vector3 moveDirection = transform.TransformDirection(Vector3.forward);
				// SimpleMove takes a speed in units per second and applies gravity itself.
				character.SimpleMove(moveDirection * movespeed);
		} 
		else
		{		//プレイヤーと同時に止まる
				character.animation.Play("idle");
		}
}

public void DropUnit()
{
		if(true != character.isGrounded)
		{
				Vector3 g = Vector3.zero;
				g.y -= gravity * Time.deltaTime;
	   	 	character.Move(g);
		}

			if(transform.position.y < -10)
			{
					Vector3 pos = transform.position;
					pos.y = 10;
					transform.position = pos;
			}
}



public float GetDistanceToUnit(int id)
{
		return Vector3.Distance(UnitManager.unit[id].transform.position, UnitManager.unit[unitdata.GetUnitID()].transform.position);
}

public void SetVisibility()
{
    float dis;
    // Distance is measured to the player's transform, so units show or hide as the player comes
    // near.
    dis = Vector3.Distance(player.transform.position, UnitManager.unit[unitdata.GetUnitID()].transform.position);
    if(dis < visiblerange)
    {
        unitmanager.SetUnitVisibility(unitdata.GetUnitID(), true);
    }
    else
    {
        unitmanager.SetUnitVisibility(unitdata.GetUnitID(), false);
    }
}


/// <summary>
/// A base owned by this unit itself wins. Failing that, the nearest base whose owner shares the
/// faction is returned, or -1 when there is neither.
/// </summary>
public int FindNearestFriendBase(){

		// Starting distances of 1000 mean bases farther away than that are never chosen.
		float friDist = 1000;
		float facDist = 1000;
		float friendDist = 1000;
		float factionDist = 1000;
		int friend = -1;
		int factionBase = -1;
		for(int i = 0; i < BaseManager.@base.Length; i++)
		{
				if(BaseManager.basedata[i].GetBaseOwner() == unitdata.GetUnitID())
				{
						friDist = Vector3.Distance(BaseManager.@base[i].transform.position, UnitManager.unit[unitdata.GetUnitID()].transform.position);
						if(friDist < friendDist)
						{
								friendDist = friDist;
								friend = i;
						}
				}
				// A base owner is a unit ID, looked up in the unit table to find its faction.
				if(UnitManager.unitdata[BaseManager.basedata[i].GetBaseOwner()].GetUnitFaction() == unitdata.GetUnitFaction())
				{
						facDist = Vector3.Distance(BaseManager.@base[i].transform.position, UnitManager.unit[unitdata.GetUnitID()].transform.position);
						if(facDist < factionDist)
						{
								factionDist = facDist;
								factionBase = i;
						}

				}
		
		}
		if(-1 == friend)	friend = factionBase;
		return friend;

}

public int FindNearEnemy(){

    float dist = 1000;
    float nearDist = 1000;
    int near = -1;
    for(int i = 0; i < UnitManager.unit.Length; i++)
    {
        if(RelationType.War == FactionManager.factiondata[(int)unitdata.GetUnitFaction()].GetRelation(UnitManager.unitdata[i].GetUnitFaction()) && i != unitdata.GetUnitID())
        {
            dist = Vector3.Distance(UnitManager.unit[unitdata.GetUnitID()].transform.position, UnitManager.unit[i].transform.position);
            // Only units of a faction at war with this one and closer than serchrange qualify; -1
            // is returned if none do.
            if(dist < nearDist && dist < serchrange)
            {
                nearDist = dist;
                near = i;
            }
        }
    }

    return near;
}

public bool isUnitAtTarget()
{
		bool arrived = false;

		Vector3 target = Vector3.zero;
				switch (unitdata.GetTargetType()) {
				case TargetType.Unit:
		       target = UnitManager.unit[unitdata.GetTargetUnit()].transform.position;
		       break;
				case TargetType.Base:
		       target = BaseManager.@base[unitdata.GetTargetBase()].transform.position;
		       break;
				case TargetType.Pos:
		       target = unitdata.GetTargetPos();
		       break;
				}

		float x;
		float z;

		if(transform.position.x >= target.x)		x = transform.position.x - target.x;
    else    x = target.x - transform.position.x;

    if(transform.position.z >= target.z)        z = transform.position.z - target.z;
    else    z = target.z - transform.position.z;

		// Arrival is a square test on x and z only, ignoring height. Offsets of 0.4 and 0.49 count
		// as arrived; 0.5 does not.
		if(x < 0.5f && z < 0.5f)	arrived = true;

		return arrived;
}
}
