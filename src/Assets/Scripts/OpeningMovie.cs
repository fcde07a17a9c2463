/*
 * Caches the CityManager from the "Managers" object in Start, so StartPlay can run event 0 through
 * it.
 */
using UnityEngine;

public class OpeningMovie : MonoBehaviour {
	CityManager @event;
	// Use this for initialization
	public virtual void Start () {
		@event = ((CityManager)(GameObject.Find("Managers").GetComponent(typeof(CityManager))));
	}
	
	public virtual void StartPlay(){
		@event.RunEvent(0);
	}
	
	public virtual void Main () {}
}
