/*
 * Wires the game-list panel's buttons and game icons to one press handler that acts on release.
 * Icon 1 asks the server to join a game and the bank button opens the bank panel. The prepaid
 * button opens the top-up panel, or a binding prompt for an unbound account, and a click sound
 * follows each release. OnRun hands a prepaid result to the main thread.
 */
using UnityEngine;
using GameBase;
using Base.Public;

/// <summary>
/// 遊戲列表Panel
/// </summary>
public class GameListPanelObj : MonoBehaviour , Runnable.OnRunListener
{
	private UISprite img_GameIcon1;
	private UISprite img_GameIcon2;
	

	private UISprite btn_Bank;
	private UISprite btn_Prepaid;

	/// <summary>
	/// The handlers exist only after init runs. GameObject.Find needs these exact paths, and it
	/// finds only active objects.
	/// </summary>
	public void init()
	{
		string prefabUrl = "UI Root/GameListPanel";
		
		btn_Bank  = GameObject.Find(prefabUrl + "/btn_Bank").GetComponent<UISprite>();
		UIEventListener.Get(btn_Bank.gameObject).onPress = OnPress;
		
		btn_Prepaid  = GameObject.Find(prefabUrl + "/btn_Prepaid").GetComponent<UISprite>();
		UIEventListener.Get(btn_Prepaid.gameObject).onPress = OnPress;

		//遊戲列表
		string GameList_url = "UI Root/GameListPanel/GameList/Grid";
		
	
		img_GameIcon1 = GameObject.Find(GameList_url + "/img_GameIcon1").GetComponent<UISprite>();
		UIEventListener.Get(img_GameIcon1.gameObject).onPress = OnPress;
		
		img_GameIcon2 = GameObject.Find(GameList_url + "/img_GameIcon2").GetComponent<UISprite>();
		UIEventListener.Get(img_GameIcon2.gameObject).onPress = OnPress;

	}


	// Use this for initialization
	void Start()
	{
		
	}


	

	
	// Update is called once per frame
	void Update()
	{

	}


	
	private void OnPress(GameObject button, bool isPressed)
	{
		Debug.Log("ButtonOnPress,name = " + button.name + " ,isPressed = " + isPressed); 
		
		SoundManager.SE se = SoundManager.SE.SE_Lobby_Click;
		
		// Dispatch is by GameObject name, so renaming an object in the scene detaches its action.
		switch (button.name)
		{
		case "img_GameIcon1":
			if(!isPressed)
			{

				SceneManager.UiContorler.send2S_Game1Join();
				
				
				
			}
			
			break;
		case "img_GameIcon2":
			if(!isPressed)
			{
				
			}
			
			break;
		case "btn_Bank":
			if(!isPressed)
			{
				SceneManager.UiContorler.ShowBankPanel();
				
			}
			break;
		
		case "btn_Prepaid":
			if(!isPressed)
			{
				
				PersonData person = SceneManager.UiContorler.getPersonData();
				// An empty Play8ID means the account is not bound. The alert's confirm button starts
				// binding; otherwise the top-up panel opens.
				if(person.Play8ID.Length <1)
				{
					
					SceneManager.UiContorler.ShowTwoAlert("尚未綁定",StringManager.getString(StringManager.StringID.Bank_NeedBindAccount) + "\n\n" + StringManager.getString(StringManager.StringID.CheckBind),()=>{
						
						SceneManager.UiContorler.startPlay8FbBind(person.UID);
						
					},null);
					
					
					
				}
				else
				{
					SceneManager.UiContorler.ShowPrepaidPanel();
				}
			}
			
			break;
			
		
	
		
		}	
		
		
		// se is set to the click sound and no case changes it, so every release plays the click,
		// even for a name that has no case.
		if( (!isPressed ) && (se != SoundManager.SE.SE_None))
		{
			SceneManager.UiContorler.PlaySE(se,false);
		}
		
	}


	public void OnRun(Runnable runner)
	{
		switch (runner.what)
		{
		case 1:
		{
			// Only the first element of the runner's data is forwarded, and receivePrepaidOK runs
			// on the main thread.
			object[] objs = new object[1];
			objs[0] = runner.obj[0];
			SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receivePrepaidOK,objs);
		}
			break;

		}
	}

}
