/*
 * Shows, hides and fills the loading bar sprite, which init and ShowLoadingPanel both reset to
 * empty. setLoadingProcess turns a percentage into the sprite's fill amount. The object[] overload
 * of HideLoadingPanel ignores its argument and does the same as the plain one.
 */
using UnityEngine;
using GameBase;

public class LoadingPanelObj : MonoBehaviour 
{
	//###UI###
	public UISprite imgLoadingPanel_LoadingTxt = null;				//要跑跑跑txt
	public UISprite imgLoadingPanel_LoadingBar = null;				//遊戲loading條
	//###UI###

	public LoadingPanelObj()
	{
	}
	
	public void init(UISprite _imgLoadingPanel_LoadingTxt, UISprite _imgLoadingPanel_LoadingBar)
	{
        imgLoadingPanel_LoadingTxt = _imgLoadingPanel_LoadingTxt;
        imgLoadingPanel_LoadingBar = _imgLoadingPanel_LoadingBar;
        imgLoadingPanel_LoadingBar.fillAmount = 0;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	public void ShowLoadingPanel()
	{
		this.gameObject.SetActive(true);
        imgLoadingPanel_LoadingBar.fillAmount = 0;
	}

	public void HideLoadingPanel(object[] arg)
	{
		HideLoadingPanel();
	}

	public void HideLoadingPanel()
	{
		this.gameObject.SetActive(false);
	}

	public void setLoadingProcess(int percent)
	{
        float setfillAmount = 0;
		// Values over 100 clamp to a full bar; 25 gives 0.25.
		if(percent > 100)
		{
            setfillAmount = 1;
		}
		else
		{
            setfillAmount = percent/100f;
		}
        imgLoadingPanel_LoadingBar.fillAmount = setfillAmount;
	}
}
