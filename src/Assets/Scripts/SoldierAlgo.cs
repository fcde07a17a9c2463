/*
 * Drives one computer-controlled soldier in battle. Each frame, Update picks a behaviour from the
 * soldier's master, its HP and its group's BattleAlgoType, then chooses a target index into the
 * shared static arrays PlayerBattleManager.soldier, soldierdata and soldieralgo, where index 0 is
 * the player. Movement and attacks then run through AttackEnemy, MoveUnit and FaceTarget. An
 * attack takes two frames or more: AttackEnemy starts an animation and ReadyAttack sets
 * timetoAttack, and a later frame calls Attack once Time.time reaches it. Incoming hits go through
 * Attacked and ChargeAttacked, which can knock the unit out of action for a second or start Die,
 * while the WaitAndDo coroutine handles healing at a supply point and damage over time while
 * charged.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoldierAlgo : MonoBehaviour
{
	/// <summary>
	/// Distance per second passed to CharacterController.Move in MoveUnit; at 0.5 and 60 fps a unit
	/// moves about 0.0083 per frame.
	/// </summary>
	public float walkSpeed = 0.5f;

	/// <summary>
	/// Maximum degrees per second for FaceTarget and MoveUnit. The per-frame turn is clamped to
	/// rotateSpeed * deltaTime, so 70 at 60 fps allows about 1.17 degrees.
	/// </summary>
	public float rotateSpeed = 70f;

	/// <summary>
	/// Used only by DropUnit, which lowers the unit by gravity * deltaTime each ungrounded frame at
	/// a constant rate, without acceleration.
	/// </summary>
	public float gravity = 20f;

	public GameObject BloodPrefab;

	public GameObject HealPrefab;

	public GameObject DiePrefab;

	public GameObject ArrowPrefab;

	/// <summary>
	/// Most recent arrow spawned by Attack, which sends it the shooter's soldier ID through
	/// SetOwner.
	/// </summary>
	private GameObject arrow;

	/// <summary>
	/// When true, Update returns before any AI runs, and a normal hit never knocks the unit back;
	/// cannon hits still do.
	/// </summary>
	public bool isCastle;

	/// <summary>
	/// Maximum distance for FindNearEnemy and FindFarEnemy when picking a fresh target in Attack
	/// behaviour.
	/// </summary>
	public int serchrange = 3;

	/// <summary>
	/// Radius checked every frame so a unit with a valid target switches to the nearest enemy
	/// inside it.
	/// </summary>
	public int secondrange = 3;

	/// <summary>
	/// Heal effect spawned by WaitAndDo while supplied; Update destroys it on the first frame
	/// isSupply is false.
	/// </summary>
	private GameObject HealEffect;

	/// <summary>
	/// Time.time at which a readied attack lands, or -1 when none is pending. Knockback and chasing
	/// reset it to -1, which cancels the swing.
	/// </summary>
	private float timetoAttack = -1;

	private PlayerBattleManager battlemanager;

	private PlayerManager playermanager;

	private BattleGUI gui;

	private PlayerControll_Battle player;

	private SoldierData soldierdata;

	private SoldierDefs soldierdefs;

	private CharacterController character;

	/// <summary>
	/// Per-unit offset in [-0.2, 0.2] added to chase and follow positions, so units after the same
	/// enemy or master do not converge on one point.
	/// </summary>
	private float rndX;

	private float rndZ;

	/// <summary>
	/// Post-attack cooldown, counted down by one every 21 Update frames; while it is non-zero,
	/// Update makes no AI decisions.
	/// </summary>
	private float WaitAttack;

	private int prehour;

	private  bool isDead;

	private  bool isAttacking;

	/// <summary>
	/// True for one second after a knockback; Update does nothing while it is set.
	/// </summary>
	private  bool Knock;

	/// <summary>
	/// Half-width of the square around the master inside which isUnitNearMaster reports true.
	/// </summary>
	public float NearMaster = 1f;

	/// <summary>
	/// Retreat point. An x of 0 means none has been chosen; the integer Random.Range(4, 15) yields
	/// 4 to 14, so a chosen point never has x 0.
	/// </summary>
	private Vector3 posi = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Set in the frame a retreating unit stands at its retreat point and cleared at the start of
	/// every Update; WaitAndDo heals only while it is true.
	/// </summary>
	private  bool isSupply;

	/// <summary>
	/// Remembers that the retreat point was reached, so the unit keeps retreating until HP is full
	/// even above half HP.
	/// </summary>
	private  bool wasSupply;

	/// <summary>
	/// Set by ByArrow before Attacked, which then uses far defence; cleared only when Attacked runs
	/// past its early returns.
	/// </summary>
	private  bool byarrow;

	/// <summary>
	/// Set by ByCanon; the next Attacked multiplies damage by five and always knocks the unit back.
	/// </summary>
	private  bool bycanon;

	/// <summary>
	/// One-second guard set by WaitCharged; while it is true, Attacked and ChargeAttacked ignore
	/// hits.
	/// </summary>
	private  bool AlreadyCharged;

	/// <summary>
	/// Index of the current target in the PlayerBattleManager arrays, or -1 for none.
	/// </summary>
	private  int e = -1;

	private  int frameCount;

	/// <summary>
	/// Caches managers from the object named "Managers" and components from this object, which
	/// Update relies on. Turning off detectCollisions stops other colliders from colliding with
	/// this controller. StartCoroutine runs synchronously up to the first yield inside WaitAndDo.
	/// </summary>
	public virtual  IEnumerator Start()
	{
		battlemanager = (PlayerBattleManager)GameObject.Find("Managers").GetComponent(typeof(PlayerBattleManager));
		playermanager = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
		gui = (BattleGUI)GameObject.Find("Managers").GetComponent(typeof(BattleGUI));
		soldierdata = (SoldierData)GetComponent(typeof(SoldierData));
		soldierdefs = (SoldierDefs)GetComponent(typeof(SoldierDefs));
		character = (CharacterController)GetComponent(typeof(CharacterController));
		character.detectCollisions = false;
		rndX = Random.Range(-0.2f, 0.2f);
		rndZ = Random.Range(-0.2f, 0.2f);
		yield return StartCoroutine(WaitAndDo());
	}

	/// <summary>
	/// Endless loop for the unit's lifetime, re-checking its branch on each pass. Units with no
	/// master and Medea units gain 1 HP per second while isSupply is set. Other units, while
	/// charged, bleed and take a hit every 0.1 s as if from the player (index 0); AlreadyCharged
	/// can make those hits do nothing.
	/// </summary>
	public virtual  IEnumerator WaitAndDo()
	{
		yield return new WaitForSeconds(1);
		for (; ; )
		{
			if (soldierdata.GetMaster() == -1 || soldierdata.GetIsMedea())
			{
				yield return new WaitForSeconds(1);
				if (isSupply)
				{
					soldierdata.AddHP(1);
					if (HealEffect == null)
					{
						HealEffect = (GameObject)Instantiate(HealPrefab, PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position, Quaternion.identity);
					}
				}
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
				if (soldierdata.isCharged())
				{
					Vector3 pos = PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position;
					pos.y += 0.15f;
					Instantiate(BloodPrefab, pos, Quaternion.identity);
					character.animation.Play("damage");
					Attacked(0);
				}
			}
		}
	}

	/// <summary>
	/// Knock is checked first, so a knocked unit skips everything, including the isSupply reset.
	/// FaceTarget runs before the isDead check, so a dead unit still turns toward its last target.
	/// </summary>
	public virtual  void Update()
	{
		if (Knock)
		{
			return;
		}
		if (null == player)
		{
			player = (PlayerControll_Battle)PlayerBattleManager.soldier[0].GetComponent(typeof(PlayerControll_Battle));
		}
		if (isCastle)
		{
			return;
		}
		if (!isSupply && HealEffect != null)
		{
			Destroy(HealEffect);
		}
		isSupply = false;
		FaceTarget();
		if (isDead)
		{
			return;
		}
		// After the battle ends, only friendly units that have a master play victory, and only
		// when eknightsum is 0.
		if (battlemanager.GetEnd())
		{
			if (-1 == soldierdata.GetMaster())
			{
				character.animation.Play("idle");
			}
			else if (soldierdata.GetIsFriend() && battlemanager.eknightsum == 0)
			{
				character.animation.Play("victory");
			}
			else
			{
				character.animation.Play("idle");
			}
		}
		else
		{
			if (gui.isEvent || gui.isPause)
			{
				return;
			}
			// A charged unit is carried to one of five anchor points on the player chosen by
			// charge ID; any ID other than 1 to 4 uses ChargedPos5. The turn toward the player is
			// applied in full, unclamped.
			if (soldierdata.isCharged() && -1 != soldierdata.GetMaster())
			{
				character.animation.Play("charged");
				Vector3 chargedPos;
				if (soldierdata.GetChargeID() == 1)
				{
					chargedPos = player.ChargedPos1.transform.position;
				}
				else if (soldierdata.GetChargeID() == 2)
				{
					chargedPos = player.ChargedPos2.transform.position;
				}
				else if (soldierdata.GetChargeID() == 3)
				{
					chargedPos = player.ChargedPos3.transform.position;
				}
				else if (soldierdata.GetChargeID() == 4)
				{
					chargedPos = player.ChargedPos4.transform.position;
				}
				else
				{
					chargedPos = player.ChargedPos5.transform.position;
				}
				Vector3 toPlayer = transform.InverseTransformPoint(player.transform.position);
				float angle = Mathf.Atan2(toPlayer.x, toPlayer.z) * Mathf.Rad2Deg;
				transform.Rotate(0, angle, 0);
				chargedPos.y -= 0.5f;
				PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position = chargedPos;
			}
			else
			{
				// Cooldown example: WaitAttack 2 decrements on frames 21 and 42, so the unit idles
				// about 42 frames before acting again.
				if (WaitAttack != 0)
				{
					frameCount++;
					if (frameCount > 20)
					{
						frameCount = 0;
						WaitAttack -= 1;
					}
					if (!(WaitAttack >= 0))
					{
						WaitAttack = 0;
					}
					// Idle is cross-faded only when no attack is pending, so a readied swing is
					// not visually interrupted.
					if (timetoAttack == -1 && WaitAttack != 0 && !Knock)
					{
						if (-1 == soldierdata.GetMaster())
						{
							character.animation.CrossFade("idle", 0.5f);
						}
						else
						{
							character.animation.CrossFade("idle", 0.5f);
						}
					}
					if (WaitAttack != 0)
					{
						return;
					}
				}
				float nearRange = 2;
				// Units with no master retreat when HP is below half. HP 49 of 100 gives 98 < 100
				// and retreats; HP 50 gives 100 and does not. Friendly units retreat to z 15 to
				// 17, others to z 2 to 4.
				if (-1 == soldierdata.GetMaster())
				{
					if (soldierdata.GetHP() * 2 < soldierdata.GetMaxHP())
					{
						if (posi.x == 0)
						{
							if (soldierdata.GetIsFriend())
							{
								posi = new Vector3(Random.Range(4, 15), 0, Random.Range(15, 18));
							}
							else
							{
								posi = new Vector3(Random.Range(4, 15), 0, Random.Range(2, 5));
							}
							soldierdata.SetTargetPos(posi);
						}
						// An enemy within 2 of both this unit and the retreat point makes the
						// group switch to Guard and fight. Otherwise the group switches to Attack
						// while this unit walks to the point, then stands there to heal.
						e = FindNearEnemyWithPos(posi, nearRange);
						if (-1 == e)
						{
							if (soldierdata.GetAlgo() != BattleAlgoType.Attack)
							{
								battlemanager.ChangeGroupAlgo(soldierdata.GetGroupID(), BattleAlgoType.Attack, soldierdata.GetIsFriend());
							}
							if (!isUnitAtTarget())
							{
								MoveUnit();
							}
							else
							{
								isSupply = true;
								wasSupply = true;
								character.animation.CrossFade("idle", 0.5f);
							}
						}
						else
						{
							if (soldierdata.GetAlgo() != BattleAlgoType.Guard)
							{
								battlemanager.ChangeGroupAlgo(soldierdata.GetGroupID(), BattleAlgoType.Guard, soldierdata.GetIsFriend());
							}
							AttackEnemy();
						}
					}
					else if (soldierdata.GetHP() < soldierdata.GetMaxHP() && wasSupply)
					{
						e = FindNearEnemyWithPos(posi, nearRange);
						if (-1 == e)
						{
							if (soldierdata.GetAlgo() != BattleAlgoType.Attack)
							{
								battlemanager.ChangeGroupAlgo(soldierdata.GetGroupID(), BattleAlgoType.Attack, soldierdata.GetIsFriend());
							}
							if (!isUnitAtTarget())
							{
								MoveUnit();
							}
							else
							{
								isSupply = true;
								wasSupply = true;
								character.animation.CrossFade("idle", 0.5f);
							}
						}
						else
						{
							if (soldierdata.GetAlgo() != BattleAlgoType.Guard)
							{
								battlemanager.ChangeGroupAlgo(soldierdata.GetGroupID(), BattleAlgoType.Guard, soldierdata.GetIsFriend());
							}
							AttackEnemy();
						}
					}
					else
					{
						// Leaving supply clears posi.x, so the next retreat picks a new random
						// point.
						if (wasSupply)
						{
							posi.x = 0;
							wasSupply = false;
						}
						int roll;
						// With no target, a coin flip chooses between the farthest and the nearest
						// enemy within serchrange. If none is found or the slot is null, it rolls
						// again. Otherwise any enemy inside secondrange replaces the current
						// target.
						if (-1 == e)
						{
							roll = Random.Range(0, 100);
							if (roll < 50)
							{
								e = FindFarEnemy(serchrange);
							}
							else
							{
								e = FindNearEnemy(serchrange);
							}
						}
						if (-1 == e || null == PlayerBattleManager.soldier[e])
						{
							roll = Random.Range(0, 100);
							if (roll < 50)
							{
								e = FindFarEnemy(serchrange);
							}
							else
							{
								e = FindNearEnemy(serchrange);
							}
						}
						else if (-1 != FindNearEnemy(secondrange))
						{
							e = FindNearEnemy(secondrange);
						}
						AttackEnemy();
					}
				}
				else if (soldierdata.GetIsMedea() && soldierdata.GetHP() * 2 < soldierdata.GetMaxHP())
				{
					if (posi.x == 0)
					{
						posi = new Vector3(Random.Range(4, 15), 0, Random.Range(15, 18));
						soldierdata.SetTargetPos(posi);
					}
					e = FindNearEnemyWithPos(posi, nearRange);
					if (-1 == e)
					{
						if (!isUnitAtTarget())
						{
							MoveUnit();
						}
						else
						{
							isSupply = true;
							wasSupply = true;
							character.animation.CrossFade("idle", 0.5f);
						}
					}
					else
					{
						AttackEnemy();
					}
				}
				else if (soldierdata.GetIsMedea() && soldierdata.GetHP() < soldierdata.GetMaxHP() && wasSupply)
				{
					e = FindNearEnemyWithPos(posi, nearRange);
					if (-1 == e)
					{
						if (!isUnitAtTarget())
						{
							MoveUnit();
						}
						else
						{
							isSupply = true;
							wasSupply = true;
							character.animation.CrossFade("idle", 0.5f);
						}
					}
					else
					{
						AttackEnemy();
					}
				}
				else
				{
					if (soldierdata.GetIsMedea() && wasSupply)
					{
						posi.x = 0;
						wasSupply = false;
					}
					// Wait behaviour engages only an enemy closer than 1 unit.
					if (soldierdata.GetAlgo() == BattleAlgoType.Wait)
					{
						e = FindFarEnemy(1);
						if (-1 != e)
						{
							AttackEnemy();
						}
						else
						{
							character.animation.CrossFade("idle", 0.5f);
						}
					}
					// Guard keeps the unit inside the NearMaster square and attacks only an enemy
					// within 1 of both the unit and the master. isUnitAtTarget tests the position
					// GetToMaster last set.
					if (soldierdata.GetAlgo() == BattleAlgoType.Guard)
					{
						if (isUnitNearMaster())
						{
							e = FindNearEnemyWithMaster(1);
							if (-1 != e)
							{
								AttackEnemy();
							}
							else if (isUnitAtTarget())
							{
								character.animation.CrossFade("idle", 0.5f);
							}
							else
							{
								GetToMaster();
							}
						}
						else
						{
							GetToMaster();
						}
					}
					else if (soldierdata.GetAlgo() == BattleAlgoType.Attack)
					{
						int roll;
						if (-1 == e)
						{
							roll = Random.Range(0, 100);
							if (roll < 50)
							{
								e = FindFarEnemy(serchrange);
							}
							else
							{
								e = FindNearEnemy(serchrange);
							}
						}
						if (-1 == e || null == PlayerBattleManager.soldier[e])
						{
							roll = Random.Range(0, 100);
							if (roll < 50)
							{
								e = FindFarEnemy(serchrange);
							}
							else
							{
								e = FindNearEnemy(serchrange);
							}
						}
						else if (-1 != FindNearEnemy(secondrange))
						{
							e = FindNearEnemy(secondrange);
						}
						AttackEnemy();
					}
				}
			}
		}
	}

	/// <summary>
	/// The unit is in range when it is within 0.2 on x and z of its stored target position, or, for
	/// archers, when the enemy is closer than 3. The stored position is then snapped to the enemy's
	/// exact position. timetoAttack drives three states: pending and not yet due means wait, due
	/// means strike and set a cooldown, and -1 means start a new swing.
	/// </summary>
	public virtual  void AttackEnemy()
	{
		if (-1 != e)
		{
			if (isUnitAtTarget() || (!(3 <= GetTargetDistance()) && soldierdata.GetIsArcher()))
			{
				soldierdata.SetTargetPos(PlayerBattleManager.soldier[e].transform.position);
				FaceTarget();
				if (!(Time.time >= timetoAttack) && -1 != timetoAttack)
				{
					return;
				}
				if (Time.time >= timetoAttack && -1 != timetoAttack)
				{
					Attack();
					timetoAttack = -1;
					if (soldierdata.GetMaster() == -1)
					{
						WaitAttack = 0;
					}
					else
					{
						// Integer Random.Range(1, 3) gives a cooldown of 1 or 2; units with no
						// master get none.
						WaitAttack = Random.Range(1, 3);
					}
				}
				else if (-1 == timetoAttack)
				{
					int faction;
					if (soldierdata.GetIsFriend())
					{
						faction = battlemanager.friend[soldierdata.GetGroupID()].GetFactionID();
					}
					else
					{
						faction = battlemanager.enemy[soldierdata.GetGroupID()].GetFactionID();
					}
					// Gives 0 or 1, selecting between the two attack animations.
					int motion = Random.Range(0, 2);
					// Units with no master outside faction IDs 6, 7 and 8 use the attack1/attack2
					// set; all others use the sword or arrow animations.
					if (soldierdata.GetMaster() == -1 && faction != 6 && faction != 7 && faction != 8)
					{
						if (motion == 0)
						{
							character.animation.CrossFade("attack1", 0.5f);
						}
						else if (1 == motion)
						{
							character.animation.CrossFade("attack2", 0.5f);
						}
					}
					else
					{
						if (soldierdata.GetIsArcher())
						{
							character.animation.CrossFade("attack_arrow", 0.5f);
						}
						else if (motion == 0)
						{
							character.animation.CrossFade("attack_sword_onehand", 0.5f);
						}
						else if (1 == motion)
						{
							character.animation.CrossFade("attack_sword_onehand2", 0.5f);
						}
					}
					ReadyAttack();
				}
				else
				{
					timetoAttack = -1;
				}
			}
			else
			{
				timetoAttack = -1;
				Vector3 targetPos = PlayerBattleManager.soldier[e].transform.position;
				targetPos.x += rndX;
				targetPos.z += rndZ;
				soldierdata.SetTargetPos(targetPos);
				MoveUnit();
			}
		}
	}

	/// <summary>
	/// Sets the windup: 2 s for archers and 0.7 s for melee. A swing readied at time 10.0 lands on
	/// the first frame at or after 10.7.
	/// </summary>
	public virtual  void ReadyAttack()
	{
		if (soldierdata.GetIsArcher())
		{
			timetoAttack = Time.time + 2;
		}
		else
		{
			timetoAttack = Time.time + 0.7f;
		}
	}

	/// <summary>
	/// The arrow spawns 0.15 above the unit and is turned by FireToTarget relative to the unit's
	/// facing. Melee damages every living opposing soldier closer to AttackPos than AttackRange,
	/// not just the target e. Index 0 is routed to the player's own Attacked and is never skipped
	/// as dead.
	/// </summary>
	public virtual  void Attack()
	{
		if (soldierdata.GetIsArcher())
		{
			Vector3 arrowPos = character.transform.position;
			Quaternion arrowRot = character.transform.rotation;
			arrowPos.y += 0.15f;
			arrow = (GameObject)Instantiate(ArrowPrefab, arrowPos, arrowRot);
			arrow.transform.Rotate(0, FireToTarget(), 0);
			arrow.SendMessage("SetOwner", soldierdata.GetSoldierID());
		}
		else
		{
			int i;
			for (i = 0; i < PlayerBattleManager.soldier.Length; i++)
			{
				if (null == PlayerBattleManager.soldierdata[i])
				{
					continue;
				}
				if (i != 0 && null != PlayerBattleManager.soldieralgo[i] && PlayerBattleManager.soldieralgo[i].GetIsDead())
				{
					continue;
				}
				if (soldierdata.GetIsFriend() == PlayerBattleManager.soldierdata[i].GetIsFriend())
				{
					continue;
				}
				if (!(soldierdata.AttackRange <= Vector3.Distance(PlayerBattleManager.soldier[i].transform.position, soldierdata.AttackPos.transform.position)))
				{
					Vector3 bloodPos = PlayerBattleManager.soldier[i].transform.position;
					bloodPos.y += 0.15f;
					Instantiate(BloodPrefab, bloodPos, Quaternion.identity);
					if (i == 0)
					{
						player.Attacked(soldierdata.GetSoldierID());
					}
					else
					{
						PlayerBattleManager.soldieralgo[i].Attacked(soldierdata.GetSoldierID());
					}
				}
			}
		}
	}

	/// <summary>
	/// Follows the master with this unit's random offset, so a group of followers spreads out
	/// around the master.
	/// </summary>
	public virtual  void GetToMaster()
	{
		Vector3 masterPos = PlayerBattleManager.soldier[soldierdata.GetMaster()].transform.position;
		masterPos.x += rndX;
		masterPos.z += rndZ;
		soldierdata.SetTargetPos(masterPos);
		MoveUnit();
	}

	/// <summary>
	/// Atan2(x, z) of the target in local space gives 0 for straight ahead and a positive angle to
	/// the right. While an archer draws, 90 is added, so the turn stops when the target sits 90
	/// degrees to its left: local -90 plus 90 gives 0.
	/// </summary>
	public virtual  void FaceTarget()
	{
		Vector3 targetPos;
		float yRot;
		float rotAmt;
		float clampAmt;
		targetPos = transform.InverseTransformPoint(soldierdata.GetTargetPos());
		yRot = Mathf.Atan2(targetPos.x, targetPos.z) * Mathf.Rad2Deg;
		rotAmt = rotateSpeed * Time.deltaTime;
		if (soldierdata.GetIsArcher() && !(Time.time >= timetoAttack) && -1 != timetoAttack)
		{
			yRot += 90;
		}
		clampAmt = Mathf.Clamp(yRot, -rotAmt, rotAmt);
		transform.Rotate(0, clampAmt, 0);
	}

	/// <summary>
	/// Returns the full, unclamped angle, so an arrow points at the target even though the archer's
	/// body faces sideways.
	/// </summary>
	public virtual  float FireToTarget()
	{
		Vector3 targetPos;
		float yRot;
		targetPos = transform.InverseTransformPoint(soldierdata.GetTargetPos());
		yRot = Mathf.Atan2(targetPos.x, targetPos.z) * Mathf.Rad2Deg;
		return yRot;
	}

	/// <summary>
	/// Turns by at most the clamped step, then steps along the current facing rather than straight
	/// at the target, so units curve toward it. No gravity is applied here.
	/// </summary>
	public virtual  void MoveUnit()
	{
		character.animation.Play("run");
		Vector3 targetPos;
		float yRot;
		float rotAmt;
		float clampAmt;
		targetPos = transform.InverseTransformPoint(soldierdata.GetTargetPos());
		yRot = Mathf.Atan2(targetPos.x, targetPos.z) * Mathf.Rad2Deg;
		rotAmt = rotateSpeed * Time.deltaTime;
		clampAmt = Mathf.Clamp(yRot, -rotAmt, rotAmt);
		transform.Rotate(0, clampAmt, 0);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		character.Move(forward * walkSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Falls gravity * deltaTime per ungrounded frame. Below y -10 the unit is put back at y 1.
	/// </summary>
	public virtual  void DropUnit()
	{
		if (!character.isGrounded)
		{
			Vector3 dropspeed = Vector3.zero;
			dropspeed.y -= gravity * Time.deltaTime;
			character.Move(dropspeed);
		}
		if (!(transform.position.y >= -10))
		{
			Vector3 pos = transform.position;
			pos.y = 1;
			transform.position = pos;
		}
	}

	/// <summary>
	/// Must be called before Attacked for the same hit, because Attacked consumes the flag.
	/// </summary>
	public virtual  void ByArrow()
	{
		byarrow = true;
	}

	/// <summary>
	/// Applies one player hit, then ignores further hits for one second. StartCoroutine sets
	/// AlreadyCharged immediately, after Attacked(0) has already run.
	/// </summary>
	public virtual  void Charged()
	{
		if (AlreadyCharged)
		{
			return;
		}
		Attacked(0);
		StartCoroutine(WaitCharged());
	}

	public virtual  IEnumerator WaitCharged()
	{
		AlreadyCharged = true;
		yield return new WaitForSeconds(1);
		AlreadyCharged = false;
	}

	public virtual  bool GetIsDead()
	{
		return isDead;
	}

	/// <summary>
	/// Damage is (charge stat - defence / 2) / 10 in integer math, with a minimum of 1. For
	/// example, stat 120 and defence 40 give 10, so knockback is certain and HP drops by 20. The
	/// closing Attacked(0) then adds a normal player hit.
	/// </summary>
	public virtual  void ChargeAttacked()
	{
		if (AlreadyCharged)
		{
			return;
		}
		int damage;
		if (isDead)
		{
			return;
		}
		if (!byarrow)
		{
			damage = (playermanager.GetNormalStatus(playermanager.GetCharge()) - soldierdata.GetDef() / 2) / 10;
		}
		else
		{
			damage = (playermanager.GetNormalStatus(playermanager.GetCharge()) - soldierdata.GetFarDef() / 2) / 10;
		}
		if (damage < 1)
		{
			damage = 1;
		}
		// roll is 0 to 9, so the knockback chance is damage * 10%, and certain at damage 10 or
		// more.
		int roll = Random.Range(0, 10);
		if (roll < damage && !isCastle)
		{
			timetoAttack = -1;
			StartCoroutine(Knocked());
		}
		soldierdata.AddHP(-damage * 2);
		battlemanager.HitCount(damage);
		Attacked(0);
	}

	public virtual  void ByCanon()
	{
		bycanon = true;
	}

	/// <summary>
	/// Attacker id indexes soldierdata; 0 is the player. Example: Atk 50 against defence 30 gives
	/// (50 - 15) / 10 = 3, a 30% knockback chance. Cannon hits multiply damage by five and knock
	/// back even castles.
	/// </summary>
	public virtual  void Attacked(int id)
	{
		if (gui.isEvent || gui.isPause)
		{
			return;
		}
		if (AlreadyCharged)
		{
			return;
		}
		int damage;
		if (isDead)
		{
			return;
		}
		if (!byarrow)
		{
			damage = (PlayerBattleManager.soldierdata[id].GetAtk() - soldierdata.GetDef() / 2) / 10;
		}
		else
		{
			damage = (PlayerBattleManager.soldierdata[id].GetAtk() - soldierdata.GetFarDef() / 2) / 10;
		}
		if (damage < 1)
		{
			damage = 1;
		}
		int roll = Random.Range(0, 10);
		if (bycanon)
		{
			timetoAttack = -1;
			StartCoroutine(Knocked());
			damage *= 5;
		}
		else if (roll < damage && !isCastle)
		{
			timetoAttack = -1;
			StartCoroutine(Knocked());
		}
		soldierdata.AddHP(-damage);
		if (id == 0)
		{
			battlemanager.HitCount(damage);
		}
		// Death triggers only when GetHP() returns exactly 0 after this hit.
		if (soldierdata.GetHP() == 0)
		{
			// Picks one of four message variants by language index, falling back to the last for
			// any other index. The first branch covers a group-0 friendly unit killed by someone
			// other than the player; the second counts friendly group-0 kills in friendkill.
			if (soldierdata.GetGroupID() == 0 && soldierdata.GetIsFriend() && id != 0)
			{
				if (playermanager.GetLanguage() == 0)
				{
					gui.SetLog("あなたの兵が敵に撃破されてしまいました！");
				}
				else if (playermanager.GetLanguage() == 2)
				{
					gui.SetLog("你其中一名士兵被打敗了！");
				}
				else if (playermanager.GetLanguage() == 3)
				{
					gui.SetLog("你的兵被敌人击溃了！");
				}
				else
				{
					gui.SetLog("One of your troop has been defeated!");
				}
			}
			else if (PlayerBattleManager.soldierdata[id].GetGroupID() == 0 && PlayerBattleManager.soldierdata[id].GetIsFriend() && id != 0)
			{
				battlemanager.friendkill = battlemanager.friendkill + 1;
				if (playermanager.GetLanguage() == 0)
				{
					gui.SetLog("あなたの兵が敵を撃破しました！×" + battlemanager.friendkill);
				}
				else if (playermanager.GetLanguage() == 2)
				{
					gui.SetLog("你的軍隊擊敗了敵軍！×" + battlemanager.friendkill);
				}
				else if (playermanager.GetLanguage() == 3)
				{
					gui.SetLog("你的兵击溃了敌人！" + battlemanager.friendkill);
				}
				else
				{
					gui.SetLog("Your troop defeated an enemy!×" + battlemanager.friendkill);
				}
			}
			// Player kills update the kill count and add the victim's score through HitCount.
			if (id == 0)
			{
				battlemanager.KillCount();
				battlemanager.HitCount(soldierdata.GetScore());
				if (playermanager.GetLanguage() == 0)
				{
					gui.SetLog("あなたが敵を撃破しました！×" + battlemanager.kill);
				}
				else if (playermanager.GetLanguage() == 2)
				{
					gui.SetLog("你擊敗了敵軍！×" + battlemanager.kill);
				}
				else if (playermanager.GetLanguage() == 3)
				{
					gui.SetLog("你击溃了敌人！" + battlemanager.kill);
				}
				else
				{
					gui.SetLog("You defeated an enemy!×" + battlemanager.kill);
				}
			}
			// && binds tighter than ||, so the branch is taken for group-0 friendly attackers or
			// for the player. Quest progress rises only while quest type is 0, the victim's group
			// faction in battlemanager.enemy matches the target, and progress is below the order.
			if (PlayerBattleManager.soldierdata[id].GetGroupID() == 0 && PlayerBattleManager.soldierdata[id].GetIsFriend() || id == 0)
			{
				if (0 == playermanager.GetQuest() && battlemanager.enemy[soldierdata.GetGroupID()].GetFactionID() == playermanager.GetQuestTarget() && playermanager.GetQuestProgress() < playermanager.GetQuestOrder())
				{
					playermanager.AddQuestProgress(1);
					if (playermanager.GetQuestProgress() < playermanager.GetQuestOrder())
					{
						if (playermanager.GetLanguage() == 0)
						{
							gui.SetLog("討伐対象を撃破しました！（" + playermanager.GetQuestProgress() + "/" + playermanager.GetQuestOrder() + "）");
						}
						else if (playermanager.GetLanguage() == 2)
						{
							gui.SetLog("你擊敗了討伐目標！（" + playermanager.GetQuestProgress() + "/" + playermanager.GetQuestOrder() + "）");
						}
						else if (playermanager.GetLanguage() == 3)
						{
							gui.SetLog("已经击溃了讨伐对象！（" + playermanager.GetQuestProgress() + "/" + playermanager.GetQuestOrder() + "）");
						}
						else
						{
							gui.SetLog("You defeated a quest target!（" + playermanager.GetQuestProgress() + "/" + playermanager.GetQuestOrder() + "）");
						}
					}
					else if (playermanager.GetLanguage() == 0)
					{
						gui.SetLog("討伐クエストを達成しました！");
					}
					else if (playermanager.GetLanguage() == 2)
					{
						gui.SetLog("你已經完成任務了！");
					}
					else if (playermanager.GetLanguage() == 3)
					{
						gui.SetLog("已经完成了讨伐委托任务！");
					}
					else
					{
						gui.SetLog("You have achieved the quest!");
					}
				}
			}
			StartCoroutine(Die());
		}
		byarrow = false;
		bycanon = false;
	}

	/// <summary>
	/// Blocks Update for one second while the damage animation plays.
	/// </summary>
	public virtual  IEnumerator Knocked()
	{
		Knock = true;
		character.animation.Play("damage");
		yield return new WaitForSeconds(1);
		Knock = false;
	}

	/// <summary>
	/// A charged unit that has a master gives back one charge. isDead is set at once so the finder
	/// methods skip this unit, and SoldierDeath runs after the four-second die animation.
	/// </summary>
	public virtual  IEnumerator Die()
	{
		if (soldierdata.isCharged() && -1 != soldierdata.GetMaster())
		{
			battlemanager.AddCharge(-1);
		}
		isDead = true;
		character.animation.CrossFade("die", 0.5f);
		yield return new WaitForSeconds(4f);
		battlemanager.SoldierDeath(soldierdata.GetSoldierID());
	}

	/// <summary>
	/// point changes only when a candidate is at once the closest to self and the closest to
	/// positions seen so far, and both minimums update independently. Example: A at 1.0 from self
	/// and 1.5 from the point is chosen; B at 1.2 and 0.5 is not, yet it lowers minPosDistance.
	/// Distances must be strictly below range.
	/// </summary>
	public virtual  int FindNearEnemyWithPos(Vector3 positions, float range)
	{
		float distance = 1000;
		float posDistance = 1000;
		float minDistance = 1000;
		float minPosDistance = 1000;
		int point = -1;
		for (int i = 0; i < PlayerBattleManager.soldier.Length; i++)
		{
			if (PlayerBattleManager.soldier[i] != null && PlayerBattleManager.soldierdata[i].GetIsFriend() != soldierdata.GetIsFriend())
			{
				if (i != 0 && PlayerBattleManager.soldieralgo[i].GetIsDead())
				{
					continue;
				}
				bool nearSelf = false;
				bool nearPos = false;
				distance = Vector3.Distance(PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position, PlayerBattleManager.soldier[i].transform.position);
				posDistance = Vector3.Distance(positions, PlayerBattleManager.soldier[i].transform.position);
				if (!(distance >= minDistance) && !(distance >= range))
				{
					minDistance = distance;
					nearSelf = true;
				}
				if (!(posDistance >= minPosDistance) && !(posDistance >= range))
				{
					minPosDistance = posDistance;
					nearPos = true;
				}
				if (nearSelf && nearPos)
				{
					point = i;
				}
			}
		}
		return point;
	}

	/// <summary>
	/// Same selection rule as FindNearEnemyWithPos, measured against the master's position. The
	/// player (index 0) is never skipped as dead.
	/// </summary>
	public virtual  int FindNearEnemyWithMaster(float range)
	{
		float distance = 1000;
		float masterDistance = 1000;
		float minDistance = 1000;
		float minMasterDistance = 1000;
		int point = -1;
		for (int i = 0; i < PlayerBattleManager.soldier.Length; i++)
		{
			if (PlayerBattleManager.soldier[i] != null && PlayerBattleManager.soldierdata[i].GetIsFriend() != soldierdata.GetIsFriend())
			{
				if (i != 0 && PlayerBattleManager.soldieralgo[i].GetIsDead())
				{
					continue;
				}
				bool nearSelf = false;
				bool nearMaster = false;
				distance = Vector3.Distance(PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position, PlayerBattleManager.soldier[i].transform.position);
				masterDistance = Vector3.Distance(PlayerBattleManager.soldier[soldierdata.GetMaster()].transform.position, PlayerBattleManager.soldier[i].transform.position);
				if (!(distance >= minDistance) && !(distance >= range))
				{
					minDistance = distance;
					nearSelf = true;
				}
				if (!(masterDistance >= minMasterDistance) && !(masterDistance >= range))
				{
					minMasterDistance = masterDistance;
					nearMaster = true;
				}
				if (nearSelf && nearMaster)
				{
					point = i;
				}
			}
		}
		return point;
	}

	/// <summary>
	/// Returns the nearest living enemy strictly closer than range; on a tie the lower index wins.
	/// </summary>
	public virtual  int FindNearEnemy(int range)
	{
		float distance = 1000;
		float minDistance = 1000;
		int point = -1;
		for (int i = 0; i < PlayerBattleManager.soldier.Length; i++)
		{
			if (PlayerBattleManager.soldier[i] != null && PlayerBattleManager.soldierdata[i].GetIsFriend() != soldierdata.GetIsFriend())
			{
				if (i != 0 && PlayerBattleManager.soldieralgo[i].GetIsDead())
				{
					continue;
				}
				distance = Vector3.Distance(PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position, PlayerBattleManager.soldier[i].transform.position);
				if (!(distance >= minDistance) && !(distance >= range))
				{
					minDistance = distance;
					point = i;
				}
			}
		}
		return point;
	}

	/// <summary>
	/// Returns the farthest living enemy still strictly closer than range; an enemy at distance
	/// exactly 0 is never chosen.
	/// </summary>
	public virtual  int FindFarEnemy(int range)
	{
		float distance = 0;
		float maxDistance = 0;
		int point = -1;
		for (int i = 0; i < PlayerBattleManager.soldier.Length; i++)
		{
			if (PlayerBattleManager.soldier[i] != null && PlayerBattleManager.soldierdata[i].GetIsFriend() != soldierdata.GetIsFriend())
			{
				if (i != 0 && PlayerBattleManager.soldieralgo[i].GetIsDead())
				{
					continue;
				}
				distance = Vector3.Distance(PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position, PlayerBattleManager.soldier[i].transform.position);
				if (!(distance <= maxDistance) && !(distance >= range))
				{
					maxDistance = distance;
					point = i;
				}
			}
		}
		return point;
	}

	/// <summary>
	/// Square test: the absolute x and z differences must each be below NearMaster, and y is
	/// ignored. With NearMaster 1, offsets of 0.9 and 0.9 count as near even though the
	/// straight-line distance is about 1.27.
	/// </summary>
	public virtual  bool isUnitNearMaster()
	{
		bool isNear = false;
		Vector3 masterPos;
		masterPos = PlayerBattleManager.soldier[soldierdata.GetMaster()].transform.position;
		float distX;
		float distZ;
		if (!(transform.position.x <= masterPos.x))
		{
			distX = transform.position.x - masterPos.x;
		}
		else
		{
			distX = masterPos.x - transform.position.x;
		}
		if (!(transform.position.z <= masterPos.z))
		{
			distZ = transform.position.z - masterPos.z;
		}
		else
		{
			distZ = masterPos.z - transform.position.z;
		}
		if (!(NearMaster <= distX) && !(NearMaster <= distZ))
		{
			isNear = true;
		}
		return isNear;
	}

	/// <summary>
	/// Requires e to be a valid, non-null index.
	/// </summary>
	public virtual  float GetTargetDistance()
	{
		return Vector3.Distance(PlayerBattleManager.soldier[soldierdata.GetSoldierID()].transform.position, PlayerBattleManager.soldier[e].transform.position);
	}

	/// <summary>
	/// Same square test as isUnitNearMaster with a fixed half-width of 0.2 around the stored target
	/// position.
	/// </summary>
	public virtual  bool isUnitAtTarget()
	{
		bool isAtTarget = false;
		Vector3 targetPos;
		targetPos = soldierdata.GetTargetPos();
		float distX;
		float distZ;
		if (!(transform.position.x <= targetPos.x))
		{
			distX = transform.position.x - targetPos.x;
		}
		else
		{
			distX = targetPos.x - transform.position.x;
		}
		if (!(transform.position.z <= targetPos.z))
		{
			distZ = transform.position.z - targetPos.z;
		}
		else
		{
			distZ = targetPos.z - transform.position.z;
		}
		if (!(0.2f <= distX) && !(0.2f <= distZ))
		{
			isAtTarget = true;
		}
		return isAtTarget;
	}
}
