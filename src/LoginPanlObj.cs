/*
 * Drives the first login panel, which has a title logo, a login button, a guest button, and an
 * account sub-panel with account and password inputs. init finds every widget by scene path, hooks
 * presses to OnPress and input events to logging handlers, then hides the sub-panel. OnPress shows
 * or hides that sub-panel, starts guest naming, or sends the entered credentials.
 */
using UnityEngine;
using GameBase;

/// <summary>
/// 首次進入遊戲LoginPanel
/// </summary>
public class LoginPanlObj : MonoBehaviour 
{
	public UISprite img_TitlePanelLogo;
	public UISprite btn_TitlePanel_Login;
	public UISprite btn_TitlePanel_GuestLogin;
	public UISprite ACLogin;
	public UIInput AC_Account;
	public UILabel txt_AC_Account;
	public UIInput AC_Password;
	public UILabel txt_AC_Password;
	public UISprite btn_AccountLoginPanel_Login;

	public void init()
	{
		string prefabUrl = "UI Root/LoginPanel";
		img_TitlePanelLogo = GameObject.Find(prefabUrl + "/img_TitlePanelLogo").GetComponent<UISprite>();

		string titleLoginPanelUrl = "UI Root/LoginPanel/Button";
		btn_TitlePanel_Login  = GameObject.Find(titleLoginPanelUrl + "/btn_TitlePanel_Login").GetComponent<UISprite>();
		UIEventListener.Get(btn_TitlePanel_Login.gameObject).onPress = OnPress;
		
		btn_TitlePanel_GuestLogin  = GameObject.Find(titleLoginPanelUrl + "/btn_TitlePanel_GuestLogin").GetComponent<UISprite>();
		UIEventListener.Get(btn_TitlePanel_GuestLogin.gameObject).onPress = OnPress;
		string ACLoginUrl = "UI Root/LoginPanel/AccountLogin";
		ACLogin = GameObject.Find(ACLoginUrl).GetComponent<UISprite>();
		
		string ACLoginInputUrl = "UI Root/LoginPanel/AccountLogin/Input";
		AC_Account = GameObject.Find(ACLoginInputUrl + "/Account").GetComponent<UIInput>();
		// The inputs start with the stored account and password from PersonData as their default
		// text.
		AC_Account.defaultText = PersonData.Account;
		EventDelegate.Add(AC_Account.onSubmit, OnSumit);
		EventDelegate.Add(AC_Account.onChange, OnChange);

		txt_AC_Account = GameObject.Find(ACLoginInputUrl + "/Account/txt_Account").GetComponent<UILabel>();
		
		AC_Password = GameObject.Find(ACLoginInputUrl + "/Password").GetComponent<UIInput>();
		AC_Password.defaultText = PersonData.Password;
		EventDelegate.Add(AC_Password.onSubmit, OnSumit);
		EventDelegate.Add(AC_Password.onChange, OnChange);
		txt_AC_Password = GameObject.Find(ACLoginInputUrl + "/Password/txt_Password").GetComponent<UILabel>();
		
		btn_AccountLoginPanel_Login  = GameObject.Find(ACLoginUrl + "/btn_AccountLoginPanel_Login").GetComponent<UISprite>();
		UIEventListener.Get(btn_AccountLoginPanel_Login.gameObject).onPress = OnPress;
		
		// Hiding the sub-panel last keeps it findable during the lookups above, because
		// GameObject.Find skips inactive objects.
		ACLogin.gameObject.SetActive(false);


	}


	// Use this for initialization
	void Start()
	{

	}


	

	
	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// 觸發所有按鈕
	/// </summary>
	/// <param name="button">Button.</param>
	/// <param name="isPressed">If set to <c>true</c> is pressed.</param>
	private void OnPress(GameObject button, bool isPressed)
	{
		Debug.Log("ButtonOnPress,name = " + button.name + " ,isPressed = " + isPressed); 

		// No case changes se, so each release plays the click sound.
		SoundManager.SE se = SoundManager.SE.SE_Lobby_Click;
	
		switch (button.name)
		{
		case "btn_TitlePanel_Login":
			if(!isPressed)
			{

				// Releasing the title login button only reveals the account sub-panel, and nothing
				// is sent yet.
				ACLogin.gameObject.SetActive(true);
			}

			break;
		case "btn_TitlePanel_GuestLogin":
			if(!isPressed)
			{
				// A guest goes to the name panel in its new-user mode.
				SceneManager.UiContorler.ShowChangeNamePanel(GameAllTitle.GameAllTitlePanelObj.ChangeNamePanelSumit.NewUser);

			}

			break;

		case "btn_AccountLoginPanel_Login":
			if(!isPressed)
			{
				ACLogin.gameObject.SetActive(false);
		
				Debug.Log ("觸發OnChange,txt_AC_Account.text = " + txt_AC_Account.text);
				// The credentials are read from the labels inside the inputs, after the sub-panel
				// is hidden.
				SceneManager.UiContorler.send2S_Login (txt_AC_Account.text, txt_AC_Password.text);
				
			}
			
			break;
			

		}	
		
	
		if( (!isPressed ) && (se != SoundManager.SE.SE_None))
		{
			SceneManager.UiContorler.PlaySE(se,false);
		}

	}
	/// <summary>
	/// Ons the sumit.
	/// </summary>
	private void OnSumit()
	{
		// Submit from either input only writes a log line, so logging in needs the button.
		Debug.Log ("觸發OnSumit");

	}
	/// <summary>
	/// Ons the change.
	/// </summary>
	private void OnChange()
	{
		Debug.Log ("觸發OnChange");
	}


}
