/*
 * Holds a base's id, name, army and a type value, and shows the name and army on a billboard
 * TextMesh whenever the name or army changes. At start it picks up its CharacterController and
 * moves the object down each frame until it is grounded, then destroys the controller.
 */
using UnityEngine;

[System.Serializable]
public class InstantBaseData : MonoBehaviour
{
	private TextMesh BaseBillBoard;
	private int BaseID;
	private string BaseName;
	private int Army;
	private int IBType;

	private CharacterController character;
	public float gravity =20.0F;

	public virtual void Start()
	{
		character =(CharacterController)GetComponent(typeof(CharacterController));
	}

	public virtual void Update()
	{
		if (null != character)
		{
			if (!character.isGrounded)
			{
				var addGravity =new Vector3(0,0,0);
				// The drop is a fixed per-frame distance, not an accelerating fall: with gravity
				// 20 and deltaTime 0.02 the object moves 0.4 down each frame.
				addGravity.y -= gravity * Time.deltaTime;
				character.Move(addGravity);
			}
			else
			{
				// Once the controller is destroyed, the null check above fails on later frames and
				// the falling stops.
				Destroy(character);
			}
		}
	}

	public virtual void SetBaseBillBoard(TextMesh board)
	{
		BaseBillBoard =board;
	}

	public virtual void SetBaseText()
	{
		// SetBaseName, SetArmy and AddArmy all call this, so SetBaseBillBoard must be called
		// before any of them.
		BaseBillBoard.text =GetBaseName() + "（" + GetArmy() + "）";
	}

	public virtual void SetBaseID(int id)
	{
		BaseID =id;
	}

	public virtual int GetBaseID()
	{
		return BaseID;
	}

	public virtual void SetBaseName(string name)
	{
		BaseName =name;
		SetBaseText();
	}

	public virtual string GetBaseName()
	{
		return BaseName;
	}

	public virtual void SetArmy(int army)
	{
		Army =army;
		SetBaseText();
	}

	public virtual void AddArmy(int addarmy)
	{
		Army +=addarmy;
		SetBaseText();
	}

	public virtual int GetArmy()
	{
		return Army;
	}

	public virtual void SetIBType(int id)
	{
		IBType =id;
	}

	public virtual int GetIBType()
	{
		return IBType;
	}

	public virtual void Main()
	{
	}

}
