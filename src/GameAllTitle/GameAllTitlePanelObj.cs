/*
 * init finds and wires every part of the shared top layer, and it must run before Update or any
 * other method, since they use the fields it fills. Every button found through findButton sends
 * its press to one OnPress, which acts on release, switches on the object's name and then plays
 * the chosen sound. Most actions go out through SceneManager.UiContorler, and the panels change
 * again when the receive methods are called with the server's answers. SceneManager.personData
 * fills the user, system and icon panels.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBase;
using Base.Public;

namespace GameAllTitle
{
	/// <summary>
	/// 所有場景共用的上層：標題列(返回、跑馬燈、玩家資訊、系統)、讀取畫面、警告視窗，
	/// 以及暱稱、玩法、公告、頭像、系統、儲值、銀行面板。
	/// </summary>
	public class GameAllTitlePanelObj : MonoBehaviour 
	{
		/// <summary>
		/// Picks which buttons ShowAlert shows and whether the alert closes by itself.
		/// </summary>
		public enum AlertPanelType { none, one_sumit, two_check }
		/// <summary>
		/// Chooses whether the name panel's submit creates the user or renames them.
		/// </summary>
		public enum ChangeNamePanelSumit { NewUser, FirstName }
		public enum RulePanelType { Request }

		/// <summary>
		/// 有按鈕的警告視窗不自動關閉
		/// </summary>
		public const long DELAYTIME_NONE = -1;

		private const string PanelUrl = "UI Root/GameAllTitlePanel";
		private const string TitleUrl = PanelUrl + "/AllTitle";
		private const string BankUrl = PanelUrl + "/BankPanel";
		/// <summary>
		/// Number of avatars; the grid children img_Icon_1..6 and their values run from 1 to this
		/// count.
		/// </summary>
		private const int IconCount = 6;

		//儲值商品：購買代碼、遊戲幣、價格(USD)
		private static readonly string[] PrepaidBuyKey = { "chips_100000", "chips_550000", "chips_1200000" };
		/// <summary>
		/// The three Prepaid arrays are parallel: item i's button btn_PrepaidItem_i, its key, chips
		/// and price all use the same i.
		/// </summary>
		private static readonly long[] PrepaidChips = { 100000, 550000, 1200000 };
		private static readonly string[] PrepaidPrice = { "0.99", "4.99", "9.99" };

		//交易狀態文字，依 JsonObjManager.TranMissionState 順序
		private static readonly string[] TranStateText = { "等待確認", "已接收", "已取消", "已凍結", "已逾時" };

		//###UI###
		public GameObject AllTitle;							//標題列
		public UISprite btn_Menu_Back;						//回大廳
		public UISprite img_TitleBG_Marquee;				//跑馬燈底
		/// <summary>
		/// Added to the marquee label in init rather than found there.
		/// </summary>
		private MarqueeAinme marquee;
		private UILabel txt_UserName;
		private UILabel txt_UserMoney;
		private UISprite img_UserIcon;

		public LoadingPanelObj LoadingPanel;
		public BaseLoadingPanelObj BaseLoadingPanel;

		private GameObject AlertPanel;
		private UILabel txt_Alert_Title;
		private UILabel txt_Alert_Msg;
		private UISprite btn_Alert_OK;
		private UISprite btn_Alert_Cancel;

		private GameObject ChangeNamePanel;
		private UIInput Input_Name;
		private UILabel txt_Name;

		private GameObject RulePanel;
		private GameObject NewsPanel;

		private GameObject IconPanel;
		/// <summary>
		/// img_Icon[i] holds value i + 1 and img_IconChoose[i] is its mark; init fills both with
		/// the same index.
		/// </summary>
		private img_IconListObj[] img_Icon = new img_IconListObj[IconCount];
		private GameObject[] img_IconChoose = new GameObject[IconCount];

		private GameObject SystemPanel;
		private UILabel txt_System_Bind;
		private UISprite btn_System_Bind;
		private UISprite btn_System_BGM;
		private UISprite btn_System_SE;

		private GameObject PrepaidPanel;

		public GameObject BankPanel;
		/// <summary>
		/// The bank reads the typed text from the labels under the inputs and clears it through the
		/// inputs.
		/// </summary>
		private UIInput Input_TranName;
		private UILabel txt_TranName;
		private UIInput Input_TranMoney;
		private UILabel txt_TranMoney;
		private UISprite tgl_Bank_AddList;
		private GameObject TranInfoList;
		private GameObject TranList;
		//###UI###

		public ChangeNamePanelSumit changeNamePanelSumitRun = ChangeNamePanelSumit.NewUser;

		private UIController.OnClickListener onAlertOK;
		private UIController.OnClickListener onAlertCancel;
		/// <summary>
		/// Seconds before an alert of type none closes. Alerts with buttons get DELAYTIME_NONE, and
		/// Update then leaves them open.
		/// </summary>
		private long alertDelayTime = DELAYTIME_NONE;		//none 型態自動關閉秒數
		/// <summary>
		/// Seconds the current alert has been shown. ShowAlert resets it, and Update counts it only
		/// while the panel is active.
		/// </summary>
		private float alertShowTime = 0;

		/// <summary>
		/// Replaced by a new instance whenever the shown money jumps or a new run starts, so the
		/// old run gets no more Update calls.
		/// </summary>
		private MoneyRunnerAnime userMoneyRunner = new MoneyRunnerAnime();
		/// <summary>
		/// Starts at -1, so the first renew finds it different from a normal balance and writes the
		/// label.
		/// </summary>
		private long showMoney = -1;						//使用者面板顯示(或跑向)的金額

		/// <summary>
		/// Toggled by tgl_Bank_AddList and sent with each transfer.
		/// </summary>
		private bool isAddTranList = false;
		private List<Bank_TranListObj> tranRows = new List<Bank_TranListObj>();
		/// <summary>
		/// tranRows[i] shows tranRowData[i]. Rows are found lazily and kept, while each
		/// receiveTranInfo replaces the data.
		/// </summary>
		private List<JsonObjManager.TranInfoObj> tranRowData = new List<JsonObjManager.TranInfoObj>();
		/// <summary>
		/// Labels txt_TranList_0.. are found as lists first need them, and kept for later lists.
		/// </summary>
		private List<UILabel> tranListLabels = new List<UILabel>();

		/// <summary>
		/// SceneManager.Start 最先呼叫，只留下讀取畫面
		/// </summary>
		public void init()
		{
			//標題列
			AllTitle = GameObject.Find(TitleUrl);
			// findButton also hooks the press to OnPress, so every clickable part goes through it;
			// findLabel only looks the label up.
			btn_Menu_Back = findButton(TitleUrl + "/btn_Menu_Back");
			img_TitleBG_Marquee = GameObject.Find(TitleUrl + "/img_TitleBG_Marquee").GetComponent<UISprite>();
			// MarqueeAinme 的 Awake 讀取 UILabel，所以先建 label
			UILabel txt_Marquee = GameObject.Find(TitleUrl + "/img_TitleBG_Marquee/txt_Marquee").GetComponent<UILabel>();
			marquee = txt_Marquee.gameObject.AddComponent<MarqueeAinme>();
			txt_UserName = findLabel(TitleUrl + "/UserPanel/txt_UserName");
			txt_UserMoney = findLabel(TitleUrl + "/UserPanel/txt_UserMoney");
			img_UserIcon = findButton(TitleUrl + "/UserPanel/img_UserIcon");
			// Found only to wire the press; the system button needs no field.
			findButton(TitleUrl + "/btn_System");

			//讀取畫面
			LoadingPanel = GameObject.Find(PanelUrl + "/LoadingPanel").GetComponent<LoadingPanelObj>();
			// LoadingPanel gets its text and bar sprites here, before it is shown at the end of
			// init.
			LoadingPanel.init(GameObject.Find(PanelUrl + "/LoadingPanel/img_LoadingPanel_LoadingTxt").GetComponent<UISprite>(),
				GameObject.Find(PanelUrl + "/LoadingPanel/img_LoadingPanel_LoadingBar").GetComponent<UISprite>());
			BaseLoadingPanel = GameObject.Find(PanelUrl + "/BaseLoadingPanel").GetComponent<BaseLoadingPanelObj>();
			findLabel(PanelUrl + "/BaseLoadingPanel/txt_BaseLoading").text = "讀取中...";

			//警告視窗
			AlertPanel = GameObject.Find(PanelUrl + "/AlertPanel");
			txt_Alert_Title = findLabel(PanelUrl + "/AlertPanel/txt_Alert_Title");
			txt_Alert_Msg = findLabel(PanelUrl + "/AlertPanel/txt_Alert_Msg");
			btn_Alert_OK = findButton(PanelUrl + "/AlertPanel/btn_Alert_OK");
			findLabel(PanelUrl + "/AlertPanel/btn_Alert_OK/txt_Alert_OK").text = "確定";
			btn_Alert_Cancel = findButton(PanelUrl + "/AlertPanel/btn_Alert_Cancel");
			findLabel(PanelUrl + "/AlertPanel/btn_Alert_Cancel/txt_Alert_Cancel").text = "取消";

			//暱稱
			ChangeNamePanel = GameObject.Find(PanelUrl + "/ChangeNamePanel");
			findLabel(PanelUrl + "/ChangeNamePanel/txt_ChangeName_Title").text = "請輸入暱稱";
			Input_Name = GameObject.Find(PanelUrl + "/ChangeNamePanel/Input_Name").GetComponent<UIInput>();
			txt_Name = findLabel(PanelUrl + "/ChangeNamePanel/Input_Name/txt_Name");
			findButton(PanelUrl + "/ChangeNamePanel/btn_ChangeName_Sumit");

			//玩法說明
			RulePanel = GameObject.Find(PanelUrl + "/RulePanel");
			findLabel(PanelUrl + "/RulePanel/txt_Rule").text = "玩法說明\n\n1. 選擇押注金額後按開始，五軸轉動後依序停下。\n2. 停輪後依有效連線派彩。\n3. Bonus 圖示進入翻牌遊戲，Free 圖示贏得免費遊戲，JackPot 圖示贏得累積彩金。";
			findButton(PanelUrl + "/RulePanel/btn_Rule_Close");

			//公告(內容由 Android 網頁視窗顯示)
			NewsPanel = GameObject.Find(PanelUrl + "/NewsPanel");
			findLabel(PanelUrl + "/NewsPanel/txt_News").text = "最新公告";

			//頭像
			IconPanel = GameObject.Find(PanelUrl + "/IconPanel");
			for(int i = 0; i < IconCount; i++)
			{
				string iconUrl = PanelUrl + "/IconPanel/Grid/img_Icon_" + (i + 1);
				// Grid child N shows img_Icon_N and carries value N, which matches iconID in renew
				// and RenewIconPanel.
				findButton(iconUrl).spriteName = "img_Icon_" + (i + 1);
				img_Icon[i] = GameObject.Find(iconUrl).GetComponent<img_IconListObj>();
				img_Icon[i].SetValue(i + 1);
				img_IconChoose[i] = GameObject.Find(iconUrl + "/img_IconChoose");
			}
			findButton(PanelUrl + "/IconPanel/btn_IconPanel_Close");

			//系統
			SystemPanel = GameObject.Find(PanelUrl + "/SystemPanel");
			txt_System_Bind = findLabel(PanelUrl + "/SystemPanel/txt_System_Bind");
			btn_System_Bind = findButton(PanelUrl + "/SystemPanel/btn_System_Bind");
			btn_System_BGM = findButton(PanelUrl + "/SystemPanel/btn_System_BGM");
			btn_System_SE = findButton(PanelUrl + "/SystemPanel/btn_System_SE");
			findButton(PanelUrl + "/SystemPanel/btn_System_Close");

			//儲值
			PrepaidPanel = GameObject.Find(PanelUrl + "/PrepaidPanel");
			for(int i = 0; i < PrepaidBuyKey.Length; i++)
			{
				// Item buttons are numbered from 0, unlike the icons. OnPress parses that number
				// back out as the index into the Prepaid arrays.
				string itemUrl = PanelUrl + "/PrepaidPanel/btn_PrepaidItem_" + i;
				findButton(itemUrl);
				findLabel(itemUrl + "/txt_PrepaidItem").text = "USD " + PrepaidPrice[i] + "  " + GameInfo.MoneyToMoneyString(true, PrepaidChips[i]);
			}
			findButton(PanelUrl + "/PrepaidPanel/btn_Prepaid_Close");

			//銀行
			BankPanel = GameObject.Find(BankUrl);
			Input_TranName = GameObject.Find(BankUrl + "/Input_TranName").GetComponent<UIInput>();
			txt_TranName = findLabel(BankUrl + "/Input_TranName/txt_TranName");
			Input_TranMoney = GameObject.Find(BankUrl + "/Input_TranMoney").GetComponent<UIInput>();
			txt_TranMoney = findLabel(BankUrl + "/Input_TranMoney/txt_TranMoney");
			tgl_Bank_AddList = findButton(BankUrl + "/tgl_Bank_AddList");
			tgl_Bank_AddList.spriteName = "tgl_Bank_Off";
			findButton(BankUrl + "/btn_Bank_Tran");
			findButton(BankUrl + "/btn_Bank_Info");
			findButton(BankUrl + "/btn_Bank_List");
			findButton(BankUrl + "/btn_Bank_Close");
			TranInfoList = GameObject.Find(BankUrl + "/TranInfoList");
			TranList = GameObject.Find(BankUrl + "/TranList");

			//全部找完才關閉
			BaseLoadingPanel.gameObject.SetActive(false);
			AlertPanel.SetActive(false);
			ChangeNamePanel.SetActive(false);
			RulePanel.SetActive(false);
			NewsPanel.SetActive(false);
			IconPanel.SetActive(false);
			SystemPanel.SetActive(false);
			PrepaidPanel.SetActive(false);
			BankPanel.SetActive(false);
			HideAllTitle();
			LoadingPanel.ShowLoadingPanel();
		}

		private UISprite findButton(string url)
		{
			UISprite btn = GameObject.Find(url).GetComponent<UISprite>();
			// Assigning replaces any earlier onPress on that object instead of adding to it.
			UIEventListener.Get(btn.gameObject).onPress = OnPress;
			return btn;
		}

		private UILabel findLabel(string url)
		{
			return GameObject.Find(url).GetComponent<UILabel>();
		}

		// Update is called once per frame
		void Update()
		{
			userMoneyRunner.Update();

			// For a none alert with delay 3, each frame adds its deltaTime, and the alert closes
			// on the first frame the total reaches 3.
			if(AlertPanel.activeSelf && alertDelayTime != DELAYTIME_NONE)
			{
				alertShowTime += Time.deltaTime;
				if(alertShowTime >= alertDelayTime)
				{
					DismissAlert();
				}
			}
		}

		/// <summary>
		/// 觸發所有按鈕
		/// </summary>
		private void OnPress(GameObject button, bool isPressed)
		{
			Debug.Log("ButtonOnPress,name = " + button.name + " ,isPressed = " + isPressed); 

			// Acts once per click, on release; the press-down call returns here with no sound.
			if(isPressed)
			{
				return;
			}

			// The default click sound, which some cases change; every path below ends by playing
			// it unless it is SE_None.
			SoundManager.SE se = SoundManager.SE.SE_Lobby_Click;
			PersonData person = SceneManager.personData;

			switch (button.name)
			{
			case "btn_Menu_Back":
				se = SoundManager.SE.SE_Lobby_Back;
				SceneManager.UiContorler.OnBackHomeClick();
				break;
			case "img_UserIcon":
				RenewIconPanel();
				IconPanel.SetActive(true);
				break;
			case "btn_System":
				RenewSystemPanel();
				SystemPanel.SetActive(true);
				break;

			case "btn_Alert_OK":
			case "btn_Alert_Cancel":
			{
				// 先關閉，listener 可能再開新的警告視窗
				UIController.OnClickListener listener = button.name == "btn_Alert_OK" ? onAlertOK : onAlertCancel;
				// DismissAlert nulls both listeners, which is why the chosen one was copied out
				// first.
				DismissAlert();
				if(listener != null)
				{
					listener();
				}
			}
				break;

			case "btn_ChangeName_Sumit":
				// Reads the label under the input, not Input_Name.value.
				sumitName(txt_Name.text);
				break;

			case "btn_Rule_Close":
				RulePanel.SetActive(false);
				break;

			case "btn_IconPanel_Close":
				IconPanel.SetActive(false);
				break;

			case "btn_System_Bind":
				SceneManager.UiContorler.startPlay8Login(1);
				break;
			case "btn_System_BGM":
				// Flips one setting and passes the other through unchanged, then reapplies audio
				// and redraws the switch sprites.
				person.changeSetting(!person.Setting.IsBGMOn, person.Setting.IsSEOn);
				SceneManager.UiContorler.RenewAudio(null);
				RenewSystemPanel();
				break;
			case "btn_System_SE":
				person.changeSetting(person.Setting.IsBGMOn, !person.Setting.IsSEOn);
				SceneManager.UiContorler.RenewAudio(null);
				RenewSystemPanel();
				break;
			case "btn_System_Close":
				SystemPanel.SetActive(false);
				break;

			case "btn_Prepaid_Close":
				PrepaidPanel.SetActive(false);
				break;

			case "tgl_Bank_AddList":
				// Kept locally until the next btn_Bank_Tran sends it.
				isAddTranList = !isAddTranList;
				tgl_Bank_AddList.spriteName = isAddTranList ? "tgl_Bank_On" : "tgl_Bank_Off";
				break;
			case "btn_Bank_Tran":
			{
				// An empty box or text such as 12a fails TryParse, so nothing is sent and no
				// message appears.
				long money;
				// 金額不是數字就不送出
				if(long.TryParse(txt_TranMoney.text, out money))
				{
					SceneManager.UiContorler.send2S_BankTranMoney(txt_TranName.text, money, isAddTranList);
				}
			}
				break;
			case "btn_Bank_Info":
				SceneManager.UiContorler.send2S_BankGetTranInfo();
				break;
			case "btn_Bank_List":
				SceneManager.UiContorler.send2S_BankGetTranList();
				break;
			case "btn_Bank_Close":
				BankPanel.SetActive(false);
				break;
			case "btn_BankPanel_Accept":
			case "btn_BankPanel_Refuse":
			{
				// The accept and refuse buttons are children of the row object, whose index picks
				// the transaction in tranRowData.
				Bank_TranListObj row = button.transform.parent.gameObject.GetComponent<Bank_TranListObj>();
				SceneManager.UiContorler.send2S_BankConfirmTran(button.name == "btn_BankPanel_Accept", tranRowData[row.getIndex()].TranID);
			}
				break;

			default:
				// Icon and prepaid buttons carry their number in their name, so they fall to
				// default. Any other name does nothing but still plays the click.
				if(button.name.StartsWith("img_Icon_"))
				{
					SceneManager.UiContorler.send2S_ChangeUserIcon(button.GetComponent<img_IconListObj>().GetValue());
					IconPanel.SetActive(false);
				}
				else if(button.name.StartsWith("btn_PrepaidItem_"))
				{
					// btn_PrepaidItem_2 gives index 2, the 1200000-chip item.
					askPrepaid(int.Parse(button.name.Substring("btn_PrepaidItem_".Length)));
				}
				break;
			}

			if(se != SoundManager.SE.SE_None)
			{
				SceneManager.UiContorler.PlaySE(se, false);
			}
		}

		#region 標題列
		public void ShowAllTitle()
		{
			AllTitle.SetActive(true);
		}

		public void HideAllTitle()
		{
			AllTitle.SetActive(false);
		}

		/// <summary>
		/// 重新整理使用者面板
		/// </summary>
		public void renew()
		{
			PersonData person = SceneManager.personData;
			txt_UserName.text = person.name;
			// iconID N shows sprite img_Icon_N, the same names init gives the grid.
			img_UserIcon.spriteName = "img_Icon_" + person.iconID;
			// 正在跑向同一金額的動畫讓它跑完，其他金額直接顯示
			if(showMoney != person.money)
			{
				showMoney = person.money;
				// Dropping the runner stops any run toward an older amount before the label is
				// overwritten.
				userMoneyRunner = new MoneyRunnerAnime();
				txt_UserMoney.text = GameInfo.MoneyToMoneyString(true, showMoney);
			}
		}

		public void startAddUserPanelMoneyAnime(long addMoney)
		{
			// Adds to the amount shown, not to personData.money: with 1000 showing, adding 200
			// runs the label to 1200.
			startUserPanelMoneyAnime(showMoney + addMoney);
		}

		public void startUserPanelMoneyAnime(long goalMoney)
		{
			List<MoneyRunnerAnime.MoneyRunner> runners = new List<MoneyRunnerAnime.MoneyRunner>();
			runners.Add(new MoneyRunnerAnime.MoneyRunner(true, true, txt_UserMoney));
			userMoneyRunner = new MoneyRunnerAnime();
			// Runs from the amount now shown to the goal. showMoney takes the goal at once, so a
			// second call starts from the goal, not from the label's current number.
			userMoneyRunner.Start(0, showMoney, goalMoney, null, runners);
			showMoney = goalMoney;
		}

		public void MarqueeAddOnce(string msg)
		{
			marquee.AddOnceString(msg);
		}

		public void MarqueeAddOnceLater(string msg, int timeout)
		{
			marquee.AddOnceStringLater(msg, timeout);
		}

		public void MarqueeSetEndLess(List<string> msg)
		{
			marquee.ReSetEndLessString(msg);
		}
		#endregion

		#region 警告視窗
		/// <summary>
		/// 新的警告視窗取代目前的
		/// </summary>
		public void ShowAlert(AlertPanelType type, string title, string msg, long delaytime, UIController.OnClickListener onOK, UIController.OnClickListener onCancel)
		{
			txt_Alert_Title.text = title;
			txt_Alert_Msg.text = msg;
			btn_Alert_OK.gameObject.SetActive(type != AlertPanelType.none);
			btn_Alert_Cancel.gameObject.SetActive(type == AlertPanelType.two_check);
			onAlertOK = onOK;
			onAlertCancel = onCancel;
			// A delay applies only to type none; an alert with buttons waits for a press. A none
			// alert given DELAYTIME_NONE also stays until another call closes it, and a replaced
			// alert restarts its timer from 0.
			alertDelayTime = type == AlertPanelType.none ? delaytime : DELAYTIME_NONE;
			alertShowTime = 0;
			AlertPanel.SetActive(true);
		}

		public void DismissAlert()
		{
			AlertPanel.SetActive(false);
			onAlertOK = null;
			onAlertCancel = null;
		}
		#endregion

		#region 暱稱
		public void ShowChangeNamePanel(ChangeNamePanelSumit run)
		{
			// Remembered for sumitName, which sends create-user or rename depending on it.
			changeNamePanelSumitRun = run;
			ChangeNamePanel.SetActive(true);
		}

		public void HideChangeNamePanel()
		{
			ChangeNamePanel.SetActive(false);
		}

		/// <summary>
		/// 送出暱稱，面板由伺服器回應關閉
		/// </summary>
		private void sumitName(string name)
		{
			// An empty name shows an alert and sends nothing, and the panel stays open.
			if(name.Length == 0)
			{
				SceneManager.UiContorler.ShowOneAlert("暱稱錯誤", StringManager.getString(StringManager.StringID.PleaseInputName), null);
				return;
			}
			UIController.CheckNameBlockObj block = SceneManager.UiContorler.checkNameBlock(name);
			if(block.isHasBlock)
			{
				// A block at the name's start gets the prefix message and any other block gets the
				// contains message, each followed by the offending text.
				StringManager.StringID id = block.errorType == UIController.CheckNameBlockObj.ErrorType.ErrorBlockStart ?
					StringManager.StringID.PrefixIllegalChar : StringManager.StringID.ContainIllegalChar;
				SceneManager.UiContorler.ShowOneAlert("暱稱錯誤", StringManager.getString(id) + "\n\n" + block.errorStr, null);
			}
			else if(changeNamePanelSumitRun == ChangeNamePanelSumit.NewUser)
			{
				SceneManager.UiContorler.send2S_CreateUser(name);
			}
			else
			{
				SceneManager.UiContorler.send2S_ChangeUserName(name);
			}
		}
		#endregion

		#region 玩法、公告
		public void ShowRulePanel(RulePanelType type)
		{
			RulePanel.SetActive(true);
		}

		public void ShowNewsPanel()
		{
			NewsPanel.SetActive(true);
			// The news content itself is shown by startWebviewPanelShow with 1 and true;
			// ChangeNewsPanel hides it with 1 and false.
			SceneManager.UiContorler.startWebviewPanelShow(1, true);
		}

		/// <summary>
		/// 關閉公告；isTodayNotShow 時記下今天不再顯示
		/// </summary>
		public void ChangeNewsPanel(bool isTodayNotShow)
		{
			NewsPanel.SetActive(false);
			SceneManager.UiContorler.startWebviewPanelShow(1, false);
			if(isTodayNotShow)
			{
				// Stores today's local date as yyyy-MM-dd.
				SceneManager.personData.changeLastNewCloseDate(System.DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		#endregion

		#region 頭像、系統
		public void RenewIconPanel()
		{
			for(int i = 0; i < IconCount; i++)
			{
				// Only the avatar whose value equals personData.iconID shows its mark; if none
				// match, none show.
				img_IconChoose[i].SetActive(img_Icon[i].GetValue() == SceneManager.personData.iconID);
			}
		}

		public void RenewSystemPanel()
		{
			PersonData person = SceneManager.personData;
			// An empty Play8ID counts as unbound, which shows the bind button.
			bool isBind = person.Play8ID.Length > 0;
			txt_System_Bind.text = isBind ? "已綁定帳號 " + person.Play8ID : "帳號尚未綁定";
			btn_System_Bind.gameObject.SetActive(!isBind);
			btn_System_BGM.spriteName = person.Setting.IsBGMOn ? "btn_System_On" : "btn_System_Off";
			btn_System_SE.spriteName = person.Setting.IsSEOn ? "btn_System_On" : "btn_System_Off";
		}
		#endregion

		#region 儲值
		public void ShowPrepaidPanel()
		{
			PrepaidPanel.SetActive(true);
		}

		private void askPrepaid(int index)
		{
			// Captured, so the OK callback buys the item chosen now.
			string buyKey = PrepaidBuyKey[index];
			SceneManager.UiContorler.ShowTwoAlert(StringManager.getString(StringManager.StringID.Bank_BuyChips),
				StringManager.getString(StringManager.StringID.Bank_CheckSpendCash) + " " + PrepaidPrice[index] + " ?\n\n"
				+ StringManager.getString(StringManager.StringID.Bank_BuyChips) + " " + GameInfo.MoneyToMoneyString(true, PrepaidChips[index]),
				delegate() {
					// Payment starts only from OK, since Cancel has no listener. receivePrepaidOK
					// later turns the key back into chips.
					SceneManager.UiContorler.startGooglePlayPay(4, buyKey);
				}, null);
		}

		/// <summary>
		/// 付款成功，向伺服器加值該商品的遊戲幣
		/// </summary>
		public void receivePrepaidOK(string buyKey)
		{
			// An unknown key does nothing; a known one adds that item's chips, so chips_550000
			// adds 550000.
			int index = System.Array.IndexOf(PrepaidBuyKey, buyKey);
			if(index >= 0)
			{
				SceneManager.UiContorler.send2S_AddMoney(new Runnable(SceneManager.GameListPanel) { what = 1 }, PrepaidChips[index]);
			}
		}
		#endregion

		#region 銀行
		public void receiveTranMoney()
		{
			// Clears both inputs after a transfer and redraws the user panel from personData.
			Input_TranName.value = string.Empty;
			Input_TranMoney.value = string.Empty;
			renew();
		}

		/// <summary>
		/// 交易資訊：先轉入再轉出，等待確認的轉入才可接受/拒絕
		/// </summary>
		public void receiveTranInfo(List<JsonObjManager.TranInfoObj> inList, List<JsonObjManager.TranInfoObj> outList)
		{
			TranInfoList.SetActive(true);
			TranList.SetActive(false);
			tranRowData.Clear();
			// Incoming rows come first, then outgoing, so i < inList.Count means incoming: with 2
			// in and 3 out, rows 0-1 are in and rows 2-4 are out.
			tranRowData.AddRange(inList);
			tranRowData.AddRange(outList);
			for(int i = 0; i < tranRowData.Count; i++)
			{
				Bank_TranListObj row = getTranRow(i);
				JsonObjManager.TranInfoObj info = tranRowData[i];
				bool isIn = i < inList.Count;
				row.gameObject.SetActive(true);
				row.txt_TranInfo_Name.text = (isIn ? "轉入自 " : "轉出給 ") + info.TranTargetName;
				row.txt_TranInfo_Money.text = GameInfo.MoneyToMoneyString(true, info.TranMoney);
				// Accept and refuse show only on incoming rows still waiting for confirmation.
				setTranRowState(row, info.state, isIn && info.state == (int)JsonObjManager.TranMissionState.WaitConfirm);
			}
			// Rows left from a longer earlier list are hidden, not removed.
			for(int i = tranRowData.Count; i < tranRows.Count; i++)
			{
				tranRows[i].gameObject.SetActive(false);
			}
		}

		private Bank_TranListObj getTranRow(int index)
		{
			// Rows are found one at a time in order, and index equals tranRows.Count whenever it
			// misses, so Row0, Row1 and so on are looked up and wired once each.
			if(index < tranRows.Count)
			{
				return tranRows[index];
			}
			string rowUrl = BankUrl + "/TranInfoList/Row" + index;
			Bank_TranListObj row = GameObject.Find(rowUrl).GetComponent<Bank_TranListObj>();
			// Its buttons go through findButton, so their presses land in OnPress's accept and
			// refuse case.
			row.init(index, findLabel(rowUrl + "/txt_TranInfo_Name"), findLabel(rowUrl + "/txt_TranInfo_Money"), findLabel(rowUrl + "/txt_TranInfo_State"),
				findButton(rowUrl + "/btn_BankPanel_Accept"), findButton(rowUrl + "/btn_BankPanel_Refuse"));
			tranRows.Add(row);
			return row;
		}

		private void setTranRowState(Bank_TranListObj row, int state, bool canConfirm)
		{
			// state indexes TranStateText directly and must be 0 to 4; any other value throws.
			row.txt_TranInfo_State.text = TranStateText[state];
			row.btn_BankPanel_Accept.gameObject.SetActive(canConfirm);
			row.btn_BankPanel_Refuse.gameObject.SetActive(canConfirm);
		}

		/// <summary>
		/// 交易對象名單
		/// </summary>
		public void receiveTranList(List<string> names)
		{
			TranInfoList.SetActive(false);
			TranList.SetActive(true);
			for(int i = 0; i < names.Count; i++)
			{
				// Like the rows, each label is found the first time a list is that long and kept
				// afterward.
				if(i == tranListLabels.Count)
				{
					tranListLabels.Add(findLabel(BankUrl + "/TranList/txt_TranList_" + i));
				}
				tranListLabels[i].text = names[i];
				tranListLabels[i].gameObject.SetActive(true);
			}
			for(int i = names.Count; i < tranListLabels.Count; i++)
			{
				tranListLabels[i].gameObject.SetActive(false);
			}
		}

		public void receiveBankConfirmTran(bool isAccept, long id)
		{
			for(int i = 0; i < tranRowData.Count; i++)
			{
				if(tranRowData[i].TranID == id)
				{
					// Accept marks every row with that id Received and refuse marks it Canceled;
					// either way its buttons hide and the row keeps its place.
					tranRowData[i].state = (int)(isAccept ? JsonObjManager.TranMissionState.Received : JsonObjManager.TranMissionState.Canceled);
					setTranRowState(tranRows[i], tranRowData[i].state, false);
				}
			}
			// Redraws the user panel from personData after the answer.
			renew();
		}
		#endregion
	}
}
