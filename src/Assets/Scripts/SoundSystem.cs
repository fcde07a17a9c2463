/*
 * Spawns the Resources prefab named by bgm at start when the sound preference is 0.
 */
using UnityEngine;

[System.Serializable]
public class SoundSystem : MonoBehaviour {
	public string bgm = null;
	
	
	public void Start () {
		//音楽を鳴らす設定だったら
		if(PlayerPrefs.GetInt("sound")==0)
		{
		//BGMを再生する
		Object.Instantiate(Resources.Load(bgm));
		}
	}

	public void Main () {
	}
}
