using UnityEngine;

public class ClearWord : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayEffect(){
		SoundManager.instance.PlaySound("ClearWord");
	}

	public void PlayLightEffect(){
		// This may be called by name, for example from an animation event.
		mg_dungeon.instance.PlayStageClearLight();
	}
}
