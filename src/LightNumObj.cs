/*
 * Wraps one win-line marker. It finds its child sprite on Awake and shows line progress as a fill
 * amount.
 */
using UnityEngine;

public class LightNumObj : MonoBehaviour {

	[HideInInspector]
	public UISprite img_WinLine;

	void Awake(){
		GameObject go = transform.FindChild ("img_WinLine").gameObject;
		img_WinLine = go.GetComponent<UISprite> ();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setLineProgress(int pre){
		// pre is a percentage: 45 gives 0.45, and any value from 100 up is capped at full fill.
		float process = pre*0.01f;
		if (process >= 1) {
			process = 1;
		}
		img_WinLine.fillAmount = process;
	}

	public void setActive(bool _active){
		gameObject.SetActive(_active);
	}
}
