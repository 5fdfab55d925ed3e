using UnityEngine;
using GameBase;

/// <summary>
/// 等待伺服器回應的小讀取畫面，超過秒數自動關閉
/// </summary>
public class BaseLoadingPanelObj : MonoBehaviour 
{
	private float timeoutSeconds = 0;			//超時秒數
	private float waitTime = 0;					//已等待秒數

	// Update is called once per frame (only while shown)
	void Update () 
	{	
		waitTime += Time.deltaTime;
		if(waitTime >= timeoutSeconds)
		{
			HideBaseLoading();
		}
	}

	public void ShowBaseLoading(long _timeoutSeconds)
	{
		timeoutSeconds = _timeoutSeconds;
		waitTime = 0;
		this.gameObject.SetActive(true);
	}

	public void HideBaseLoading()
	{
		this.gameObject.SetActive(false);
	}
}
