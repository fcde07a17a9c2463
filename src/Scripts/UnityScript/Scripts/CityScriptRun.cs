using UnityEngine;
using System.Collections;

public partial class CityScript
{
    public virtual IEnumerator Run(int progress, int selection)
    {
        yield return new WaitForSeconds(0.1f);
        @event.EndEvent();
    }
}
