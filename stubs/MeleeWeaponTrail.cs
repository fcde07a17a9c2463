// Stand-in for MeleeWeaponTrail (asset-store script): the sword's trail while the player attacks.
// It draws nothing here; Emit switches the trail and _trailMesh is the object holding its mesh.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	public bool Emit;
	public GameObject _trailMesh;

	public virtual void Update()
	{
		if(Emit && _trailMesh == null)
			_trailMesh = new GameObject("Trail");
	}
}
