/*
 * Scrolls the renderer's main texture each frame by deriving its offset from elapsed time.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour {
	
	public float scrollSpeed_X=0.5f,
				 scrollSpeed_Y=0.5f;
	
	// Update is called once per frame
	public virtual void Update () {
		float offset_X;
		float offset_Y;

		// The offset keeps growing with Time.time; at speed 0.5 and 4 seconds it is 2.0.
		offset_X = Time.time * scrollSpeed_X;
		offset_Y = Time.time * scrollSpeed_Y;

		renderer.material.mainTextureOffset = new Vector2 (offset_X, offset_Y);
	}

	public virtual void Main () {}
}
