/*
 * Holds inspector-set values for one base: an id, a default name plus three more name strings, an
 * owner id, an army of 100 and a model type.
 */
using UnityEngine;

[System.Serializable]
public class BasePosition : MonoBehaviour
{
	public int id;
	public string BaseName ="拠点名";
	public string E_BaseName =string.Empty;
	public string TC_BaseName =string.Empty;
	public string SC_BaseName =string.Empty;
	public int OwnerID;
	public int Army =100;
	public int ModelType;

	public virtual void Main()
	{
	}
}
