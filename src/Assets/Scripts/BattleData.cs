/*
 * Tracks one battle between an attacking and a defending faction, with up to six participant ids
 * per side in fixed slots where -1 means empty. Units join through SetAttackerID/SetDefenderID,
 * and in a siege defender slot 0 holds a base id that is read from BaseManager.basedata instead of
 * UnitManager.unitdata. RunBattle trades one round of losses, removes anyone at zero army and
 * calls EndBattle when a side's count reaches zero. Leaving participants are reported back to the
 * BattleManager found on the "Managers" object in Start.
 */
using UnityEngine;

[System.Serializable]
public class BattleData : MonoBehaviour
{
	BattleManager battlemanager;
	UnitManager unitmanager;
	BaseManager basemanager;
	FactionManager factionmanager;

	private TextMesh BattleBillBoard;
	private int BattleID;
	private int AttackerFactionID;
	private int DefenderFactionID;
	private string AttackerName;
	private string DefenderName;
	/// <summary>
	/// Must match the number of slot fields below, since every loop walks indexes 0 to MaxAttend-1
	/// through GetAttackerID/GetDefenderID.
	/// </summary>
	private int MaxAttend =6;
	private int Attacker0 =-1;
	private int Attacker1 =-1;
	private int Attacker2 =-1;
	private int Attacker3 =-1;
	private int Attacker4 =-1;
	private int Attacker5 =-1;
	private int Defender0 =-1;
	private int Defender1 =-1;
	private int Defender2 =-1;
	private int Defender3 =-1;
	private int Defender4 =-1;
	private int Defender5 =-1;
	private int AttackerNum;
	private int DefenderNum;
	private bool isSiege;
	private int SiegeTarget;

	public virtual void Start()
	{
		battlemanager =(BattleManager)GameObject.Find("Managers").GetComponent(typeof(BattleManager));
		unitmanager =(UnitManager)GameObject.Find("Managers").GetComponent(typeof(UnitManager));
		basemanager =(BaseManager)GameObject.Find("Managers").GetComponent(typeof(BaseManager));
		factionmanager =(FactionManager)GameObject.Find("Managers").GetComponent(typeof(FactionManager));
	}

	public virtual void SetIsSiege(bool siege)
	{
		isSiege =siege;
		// SiegeTarget copies whatever is in slot 0 at this moment, so the base must already have
		// been added with SetDefenderID before this is called.
		SiegeTarget =Defender0;
	}

	public virtual bool GetIsSiege()
	{
		return isSiege;
	}

	public virtual void SetBattleBillBoard(TextMesh board)
	{
		BattleBillBoard =board;
	}

	public virtual void SetBattleText()
	{
		// Needs SetBattleBillBoard first; for example, sums 120 and 80 render as "A（120）vsB（80）".
		BattleBillBoard.text =AttackerName + "（" + GetAttackerSum() + "）" + "vs"
			+ DefenderName + "（" + GetDefenderSum() + "）";
	}

	public virtual string GetBillBoardText()
	{
		return BattleBillBoard.text;
	}

	public virtual int GetAttackerSum()
	{
		var sum =0;

		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetAttackerID(i))
			{
				sum +=UnitManager.unitdata[GetAttackerID(i)].GetArmy();
			}
		}

		return sum;
	}

	public virtual int GetDefenderSum()
	{
		var sum =0;

		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetDefenderID(i))
			{
				// In a siege, slot 0 is a base, so its army comes from the base table; all other
				// slots are units.
				if ((true == isSiege) && (0 == i))
				{
					sum +=BaseManager.basedata[GetDefenderID(i)].GetArmy();
				}
				else
				{
					sum +=UnitManager.unitdata[GetDefenderID(i)].GetArmy();
				}
			}
		}

		return sum;
	}

	public virtual void SetBattleID(int id)
	{
		BattleID =id;
	}

	public virtual int GetBattleID()
	{
		return BattleID;
	}

	public virtual void SetAttackerFactionID(int id)
	{
		AttackerFactionID =id;
		// The faction name is cached here, so later faction renames do not change the billboard
		// until this is called again.
		AttackerName =FactionManager.factiondata[id].GetFactionName();
	}

	public virtual int GetAttackerFactionID()
	{
		return AttackerFactionID;
	}

	public virtual void SetDefenderFactionID(int id)
	{
		DefenderFactionID =id;
		DefenderName =FactionManager.factiondata[id].GetFactionName();
	}

	public virtual int GetDefenderFactionID()
	{
		return DefenderFactionID;
	}

	public virtual bool SetAttackerID(int id)
	{
		var joined =true;

		// Fills the lowest empty slot; returns false and leaves the count unchanged when all six
		// are taken.
		if (-1 == Attacker0)
		{
			Attacker0 =id;
		}
		else if (-1 == Attacker1)
		{
			Attacker1 =id;
		}
		else if (-1 == Attacker2)
		{
			Attacker2 =id;
		}
		else if (-1 == Attacker3)
		{
			Attacker3 =id;
		}
		else if (-1 == Attacker4)
		{
			Attacker4 =id;
		}
		else if (-1 == Attacker5)
		{
			Attacker5 =id;
		}
		else
		{
			joined =false;
		}

		if (true == joined)
		{
			AttackerNum++;
		}

		return joined;
	}

	public virtual int GetAttackerID(int id)
	{
		var atkid =0;

		// An index outside 0 to 5 yields 0 rather than -1, so callers stay within MaxAttend.
		if (id ==0)
		{
			atkid =Attacker0;
		}
		else if (1 == id)
		{
			atkid =Attacker1;
		}
		else if (2 == id)
		{
			atkid =Attacker2;
		}
		else if (3 == id)
		{
			atkid =Attacker3;
		}
		else if (4 == id)
		{
			atkid =Attacker4;
		}
		else if (5 == id)
		{
			atkid =Attacker5;
		}

		return atkid;
	}

	/// <summary>
	/// Clears only the first slot holding id but always decrements AttackerNum, so callers pass
	/// only an id that is currently in a slot.
	/// </summary>
	public virtual void AttackerOut(int id)
	{
		if (id == Attacker0)
		{
			Attacker0 =-1;
		}
		else if (id == Attacker1)
		{
			Attacker1 =-1;
		}
		else if (id == Attacker2)
		{
			Attacker2 =-1;
		}
		else if (id == Attacker3)
		{
			Attacker3 =-1;
		}
		else if (id == Attacker4)
		{
			Attacker4 =-1;
		}
		else if (id == Attacker5)
		{
			Attacker5 =-1;
		}

		AttackerNum--;
	}

	public virtual bool SetDefenderID(int id)
	{
		var joined =true;

		if (-1 == Defender0)
		{
			Defender0 =id;
		}
		else if (-1 == Defender1)
		{
			Defender1 =id;
		}
		else if (-1 == Defender2)
		{
			Defender2 =id;
		}
		else if (-1 == Defender3)
		{
			Defender3 =id;
		}
		else if (-1 == Defender4)
		{
			Defender4 =id;
		}
		else if (-1 == Defender5)
		{
			Defender5 =id;
		}
		else
		{
			joined =false;
		}

		if (true == joined)
		{
			DefenderNum++;
		}

		return joined;
	}

	public virtual int GetDefenderID(int id)
	{
		
		var defid =0;

		if (id ==0)
		{
			defid =Defender0;
		}
		else if (1 == id)
		{
			defid =Defender1;
		}
		else if (2 == id)
		{
			defid =Defender2;
		}
		else if (3 == id)
		{
			defid =Defender3;
		}
		else if (4 == id)
		{
			defid =Defender4;
		}
		else if (5 == id)
		{
			defid =Defender5;
		}
		
		return defid;
	}

	public virtual void DefenderOut(int id)
	{
		if (id == Defender0)
		{
			Defender0 =-1;
		}
		else if (id == Defender1)
		{
			Defender1 =-1;
		}
		else if (id == Defender2)
		{
			Defender2 =-1;
		}
		else if (id == Defender3)
		{
			Defender3 =-1;
		}
		else if (id == Defender4)
		{
			Defender4 =-1;
		}
		else if (id == Defender5)
		{
			Defender5 =-1;
		}

		DefenderNum--;
	}

	public virtual void RunBattle()
	{
		var damage =0;
		var loss =0;
		var total =0;

		// Attackers deal a tenth of their total army, at least 1, spread over defenders in
		// proportion to their army; e.g. attackers 250 give damage 25, and defenders 60 and 40
		// (total 100) lose 15 and 10.
		damage =GetAttackerSum() / 10;
		if (1 > damage) damage =1;
		total =GetDefenderSum();
		// Clamping total to 1 keeps the division below from dividing by zero when defenders have
		// no army left.
		if (1 > total) total =1;

		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetDefenderID(i))
			{
				if ((true == isSiege) && (0 == i))
				{
					loss =damage * BaseManager.basedata[GetDefenderID(i)].GetArmy() / total;
				}
				else
				{
					loss =damage * UnitManager.unitdata[GetDefenderID(i)].GetArmy() / total;
				}

				// Every defender loses at least 1 per round, even when its proportional share
				// rounds down to 0.
				if (1 > loss) loss =1;

				if ((true == isSiege) && (0 == i))
				{
					BaseManager.basedata[GetDefenderID(i)].AddArmy(-loss);
				}
				else
				{
					UnitManager.unitdata[GetDefenderID(i)].AddArmy(-loss);
				}
			}
		}

		// Removal happens in a second pass so the first pass applies every loss before any slot is
		// cleared.
		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetDefenderID(i))
			{
				if ((true == isSiege) && (0 == i))
				{
					if (0 == BaseManager.basedata[GetDefenderID(i)].GetArmy())
					{
						// A base that reaches zero is only dropped from its slot, not sent through
						// ExitBattle, so the BattleManager is not told a unit left.
						DefenderOut(GetDefenderID(i));
					}
				}
				else
				{
					if (0 == UnitManager.unitdata[GetDefenderID(i)].GetArmy())
					{
						ExitBattle(GetDefenderID(i));
					}
				}
			}
		}

		// Returning here skips the counterattack, so a wiped-out defence deals no damage in its
		// last round.
		if (0 == DefenderNum)
		{
			EndBattle((FactionType)AttackerFactionID);
			return;
		}

		if (true == isSiege)
		{
			// Defenders strike back at a tenth of their army, or a thirtieth in a siege; e.g. a
			// defence of 300 deals 30 in the field but 10 during a siege.
			damage =GetDefenderSum() / 30;
		}
		else
		{
			damage =GetDefenderSum() / 10;
		}

		if (1 > damage) damage =1;
		total =GetAttackerSum();
		if (1 > total) total =1;

		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetAttackerID(i))
			{
				loss =damage * UnitManager.unitdata[GetAttackerID(i)].GetArmy() / total;
				if (1 > loss) loss =1;
				UnitManager.unitdata[GetAttackerID(i)].AddArmy(-loss);
			}
		}

		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetAttackerID(i))
			{
				if (0 == UnitManager.unitdata[GetAttackerID(i)].GetArmy())
				{
					ExitBattle(GetAttackerID(i));
				}
			}
		}

		if (0 == AttackerNum)
		{
			EndBattle((FactionType)DefenderFactionID);
		}

		SetBattleText();
	}

	public virtual void ExitBattle(int id)
	{
		// Slot 0 is saved so the siege base can be put back after the loop below has skipped it.
		var baseid =Defender0;

		// 攻城戦の0番は拠点なので、同じ番号のユニットが退出しても外さない
		if (true == isSiege) Defender0 =-1;
		for (var i =0;i < MaxAttend;++i)
		{
			if (id == GetAttackerID(i))
			{
				AttackerOut(id);
			}
			if (id == GetDefenderID(i))
			{
				DefenderOut(id);
			}
		}
		if (true == isSiege) Defender0 =baseid;
		// The BattleManager is told the unit left only after it is removed from this battle's
		// slots.
		battlemanager.ExitBattle(id);
	}

	public virtual void WinBattle(int id)
	{
		var siege =false;

		for (var i =0;i < MaxAttend;++i)
		{
			if (id == GetAttackerID(i))
			{
				AttackerOut(id);
			}

			// 拠点と同じ番号のユニットは、自分の枠の番で勝利する
			if ((id == GetDefenderID(i)) && (false == siege))
			{
				DefenderOut(id);
				// Once slot 0 has been released in a siege, the flag stops further defender slots
				// from matching the same id, and it is passed on so the BattleManager treats this
				// as the base.
				if ((true == isSiege) && (0 == i)) siege =true;
			}
		}

		battlemanager.WinBattle(id,siege);
	}

	public virtual void WinSiege()
	{
		battlemanager.WinSiege(GetAttackerFactionID(),SiegeTarget);
	}

	public virtual void EndBattle(FactionType id)
	{

		// The siege win is reported first, using the SiegeTarget captured in SetIsSiege, before
		// participants are released.
		if ((GetAttackerFactionID() == (int)id) && (true == GetIsSiege()))
		{
			WinSiege();
		}

		// Every participant still in a slot on either side is released through WinBattle, then the
		// battle itself is closed.
		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetAttackerID(i))
			{
				WinBattle(GetAttackerID(i));
			}
			if (-1 != GetDefenderID(i))
			{
				WinBattle(GetDefenderID(i));
			}
		}

		Debug.Log(id + " has won the Battle!");
		battlemanager.EndBattle(BattleID);
	}

	public virtual void EndBattleByPlayer()
	{
		for (var i =0;i < MaxAttend;++i)
		{
			if (-1 != GetAttackerID(i))
			{
				ExitBattle(GetAttackerID(i));
			}
			if (-1 != GetDefenderID(i))
			{
				// The siege base in slot 0 is only cleared, while units leave through ExitBattle
				// so the BattleManager is told.
				if ((true == isSiege) && (0 == i)) DefenderOut(GetDefenderID(i));
				else ExitBattle(GetDefenderID(i));
			}
		}

		battlemanager.EndBattle(BattleID);
	}

	public virtual void Main()
	{
	}
}
