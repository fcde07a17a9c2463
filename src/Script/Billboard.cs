/*
 * Shows a TextMesh label that always faces the same way as a camera, and sets its text once in the
 * player's chosen language. The font, font size, material and language index come from the
 * PlayerManager on the "Managers" object. Update picks the label text on its first run, then
 * re-aligns the rotation every frame.
 */
using UnityEngine;

public class Billboard : MonoBehaviour  {
	public Camera cameraToLookAt;
	private PlayerManager player;		// @GM参照
	private TextMesh tm;
	public bool NoTextChange;
	public string JPText;
	public string ENText;
	public string TCText;
	public string SCText;
	private bool ready;

	// 開始時処理
	public virtual void Start() {
		if(null!=(TextMesh)GetComponent(typeof(TextMesh))){
			player = (PlayerManager)GameObject.Find("Managers").GetComponent(typeof(PlayerManager));
			tm=(TextMesh)GetComponent(typeof(TextMesh));
			tm.font=player.GetGUIFont();
			tm.fontSize=30;
			((MeshRenderer)tm.GetComponent(typeof(MeshRenderer))).material=player.GetFontMaterial();
		}
		// Camera.main is used only when no camera was assigned; SetCamera can switch it later.
		if(null == cameraToLookAt) cameraToLookAt = Camera.main;

	}
	
	// 更新
	public virtual void Update() {
		// This runs once: ready is set even when the chosen string is null, so a null leaves the
		// existing text. Index 0 picks Japanese, 2 picks TC, 3 picks SC, and any other value, 1
		// included, picks English.
		if(!ready && !NoTextChange && tm!=null){
			// jp
			if(player.GetLanguage()==0){
				if(null!=JPText) tm.text=JPText;
			}
			// TC
			else if(player.GetLanguage()==2){
				if(null!=TCText) tm.text=TCText;
			}
			// SC
			else if(player.GetLanguage()==3){
				if(null!=SCText) tm.text=SCText;
			}
			// en
			else{
				if(null!=ENText) tm.text=ENText;
			}
			ready=true;
		}
		// The object copies the camera's rotation rather than turning toward the camera's
		// position, so the text stays parallel to the view plane.
		transform.LookAt(transform.position + cameraToLookAt.transform.rotation * Vector3.forward,cameraToLookAt.transform.rotation * Vector3.up);
	}
	
	public virtual void SetCamera(Camera camera) {cameraToLookAt = camera;}
	
	// -------------------------処理--------------------------
	public virtual void Main() {}
}
