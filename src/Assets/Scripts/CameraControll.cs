/*
 * Each frame the camera moves the fraction deltaTime times speed of the way toward PosTarget and
 * turns the same way toward LookTarget, so it eases in rather than jumping. fadeOut and fadeIn set
 * the goal for fade, and OnGUI covers the screen in black at that alpha.
 */
using UnityEngine;

[System.Serializable]
public class CameraControll : MonoBehaviour {
	
	//カメラの向く先と置き場所（イベントが書き換える）
	public Transform LookTarget;
	public Transform PosTarget;
	//元に戻すときの向く先と置き場所
	public Transform DefaultLook;
	public Transform DefaultPos;
	public float speed = 5;
	public Texture2D FadeTexture;
	private float fade = 0;
	private float fadeto = 0;
	
	public virtual void Update () {
		if(PosTarget != null)
			transform.position = Vector3.Lerp(transform.position, PosTarget.position, Time.deltaTime * speed);
		if(LookTarget != null)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(LookTarget.position - transform.position), Time.deltaTime * speed);
		// At 2 per second, going from clear to full black takes half a second.
		fade = Mathf.MoveTowards(fade, fadeto, Time.deltaTime * 2);
	}
	
	public virtual void OnGUI () {
		//暗転中は画面を覆う
		if(fade > 0)
		{
			GUI.color = new Color(0, 0, 0, fade);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
			GUI.color = Color.white;
		}
	}
	
	public virtual void fadeOut () {
		fadeto = 1;
	}
	
	public virtual void fadeIn () {
		fadeto = 0;
	}
}
