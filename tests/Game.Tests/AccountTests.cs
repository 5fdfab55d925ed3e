using System.IO;
using System.Linq;
using GameBase;
using UnityEngine;
using Xunit;

/// <summary>Icon, Android host messages, system panel, bank, top-up and audio.</summary>
public class AccountTests
{
	const string User = Game.Title + "/AllTitle/UserPanel";
	const string Money = User + "/txt_UserMoney";
	const string Sys = Game.Title + "/SystemPanel";
	const string Bank = Game.Title + "/BankPanel";
	const string Lobby = "UI Root/GameListPanel";

	/// <summary>Waits for the alert with this text and presses its OK.</summary>
	static void Ok(Game game, string text)
	{
		// Until waits for the condition, so alerts that appear only after a server reply are
		// caught; its text is the description used if the wait fails.
		game.Until(() => game.AlertText == text, "alert " + text);
		game.Press(Game.Alert + "/btn_Alert_OK");
	}

	static void Android(string json) { Host.Android(json); }

	/// <summary>
	/// Row indexes start at 0 in list order, so Row0 is the first transfer made.
	/// </summary>
	static string Row(int i, string part) { return Bank + "/TranInfoList/Row" + i + "/" + part; }

	[Fact]
	public void IconPanelChangesTheUserIconThroughTheServer()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Ivy");
			// A new guest always starts with img_Icon_1.
			Assert.Equal("img_Icon_1", game.Sprite(User + "/img_UserIcon"));
			game.Press(User + "/img_UserIcon");
			Assert.True(game.Shown(Game.Title + "/IconPanel/Grid/img_Icon_1/img_IconChoose"));
			// The panel closes at once, but the title icon changes only after the server reply, so
			// the next check waits instead of asserting.
			game.Press(Game.Title + "/IconPanel/Grid/img_Icon_3");
			Assert.False(game.Shown(Game.Title + "/IconPanel"));
			game.Until(() => game.Sprite(User + "/img_UserIcon") == "img_Icon_3", "user icon img_Icon_3");
			// Reopening shows the marker on the new icon only; the old icon loses img_IconChoose.
			game.Press(User + "/img_UserIcon");
			Assert.True(game.Shown(Game.Title + "/IconPanel/Grid/img_Icon_3/img_IconChoose"));
			Assert.False(game.Shown(Game.Title + "/IconPanel/Grid/img_Icon_1/img_IconChoose"));
		}
	}

	[Fact]
	public void AndroidBindMessagesShowTheBindStateAndTheirAlerts()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Ann");
			game.UntilShown(Game.Title + "/NewsPanel");
			// Tag 6 closes the news panel and asks the host for a web view.
			Android("{\"Tag\":6,\"AuthCode\":\"0\"}");
			Assert.False(game.Shown(Game.Title + "/NewsPanel"));
			Assert.True(game.Logged("Android host stand-in: ShowWebView(1, False)"));

			game.Press(Game.Title + "/AllTitle/btn_System");
			// A fresh guest account starts unbound.
			Assert.Equal("帳號尚未綁定", game.Label(Sys + "/txt_System_Bind"));
			// tag 1 and tag 3 both bind the code; the alert's OK redraws the open system panel
			foreach (string[] bind in new[] { new[] { "1", "code1" }, new[] { "3", "code3" } })
			{
				Android("{\"Tag\":" + bind[0] + ",\"AuthCode\":\"" + bind[1] + "\"}");
				Ok(game, "綁定成功\n\nBinding successful");
				Assert.Equal("已綁定帳號 " + bind[1], game.Label(Sys + "/txt_System_Bind"));
				Assert.False(game.Shown(Sys + "/btn_System_Bind"));
			}

			// tag 5 "1": FB bind request; this account is bound already -> 85
			Android("{\"Tag\":5,\"AuthCode\":\"1\"}");
			// The label keeps the code of the last successful bind, code3, so a refused rebind
			// leaves it unchanged.
			Ok(game, "綁定失敗\n\nYou have already bound this account");
			Assert.Equal("已綁定帳號 code3", game.Label(Sys + "/txt_System_Bind"));
			// tag 5 other than "1": the host's bind failed, nothing sent
			Android("{\"Tag\":5,\"AuthCode\":\"0\"}");
			// This alert has its own title, unlike the server refusals; Ok then checks only the
			// body text.
			Assert.Equal("FB綁定失敗", game.Label(Game.Alert + "/txt_Alert_Title"));
			Ok(game, "This Fb account has been bound");
		}
	}

	[Fact]
	public void AndroidLoginMessageLogsInABoundAccountAndRefusesAnUnboundCode()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Ann");
			// Binding first lets the later tag-2 login find this account by its code.
			Android("{\"Tag\":1,\"AuthCode\":\"code1\"}");
			Ok(game, "綁定成功\n\nBinding successful");

			// Removing user.ini drops the saved login, so the restart stops on the login panel
			// instead of logging in again.
			File.Delete(Path.Combine(game.Data, "user.ini"));
			game.Restart();
			game.UntilShown(Game.Title + "/RulePanel");
			game.Press(Game.Title + "/RulePanel/btn_Rule_Close");
			game.Until(() => game.Logged("PID是空"), "connected, no saved login");
			Assert.True(game.Shown("UI Root/LoginPanel"));

			// An unknown code is refused and the login panel stays open.
			Android("{\"Tag\":2,\"AuthCode\":\"nobody\"}");
			Ok(game, "No user is bound to this account, please click[ffcc8c]Play Now[-]");
			Assert.True(game.Shown("UI Root/LoginPanel"));

			Android("{\"Tag\":2,\"AuthCode\":\"code1\"}");
			game.UntilShown(Lobby);
			Assert.Equal("Ann", game.Label(User + "/txt_UserName"));
			// Logging in by a bound code restores the guest's PID 100001 and saves it again.
			Assert.Contains("\"PID\":\"100001\"", File.ReadAllText(Path.Combine(game.Data, "user.ini")));

			// Tag 4 needs no AuthCode and opens the name change panel.
			Android("{\"Tag\":4}");
			Assert.True(game.Shown(Game.Title + "/ChangeNamePanel"));
		}
	}

	[Fact]
	public void SystemPanelBindsAndSwitchesAudioSavedAndApplied()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Eve");
			game.Press(Game.Title + "/AllTitle/btn_System");
			Assert.Equal("帳號尚未綁定", game.Label(Sys + "/txt_System_Bind"));
			game.Press(Sys + "/btn_System_Bind");
			// The bind button hands off to the host login with argument 1.
			Assert.True(game.Logged("Android host stand-in: StartPlay8Login(1)"));

			AudioSource bgm = SceneManager.audioManager.GetComponent<AudioSource>();
			AudioSource se = SceneManager.soundManager.GetComponent<AudioSource>();
			// The cases run in order and each gives the state after its press: BGM off, then SE
			// off, then BGM back on.
			foreach (var c in new[] { new { press = "btn_System_BGM", bgmOn = false, seOn = true },
				new { press = "btn_System_SE", bgmOn = false, seOn = false }, new { press = "btn_System_BGM", bgmOn = true, seOn = false } })
			{
				string what = c.press + " -> BGM " + c.bgmOn + ", SE " + c.seOn;
				game.Press(Sys + "/" + c.press);
				Assert.True((c.bgmOn ? "btn_System_On" : "btn_System_Off") == game.Sprite(Sys + "/btn_System_BGM"), what);
				Assert.True((c.seOn ? "btn_System_On" : "btn_System_Off") == game.Sprite(Sys + "/btn_System_SE"), what);
				string setting = File.ReadAllText(Path.Combine(game.Data, "setting.ini"));
				// C# prints bools as "True" and "False", so they are lowered to match the JSON in
				// setting.ini.
				Assert.True(setting.Contains("\"IsBGMOn\":" + c.bgmOn.ToString().ToLower()) && setting.Contains("\"IsSEOn\":" + c.seOn.ToString().ToLower()), what + ": " + setting);
				// The mute flags follow the settings at once, on the same press.
				Assert.True(bgm.mute == !c.bgmOn && se.mute == !c.seOn, what);
			}
			// the click of the last press came after the SE mute
			Assert.EndsWith("AudioSource plays once SE_Lobby_Click (muted)", game.Log.Last(l => l.Contains("plays once")));
			game.Press(Sys + "/btn_System_Close");
			Assert.False(game.Shown(Sys));
		}
	}

	[Fact]
	public void BankTransferInfoListAndConfirmBetweenTwoPlayers()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Alice");
			string userIni = Path.Combine(game.Data, "user.ini");
			string alice = File.ReadAllText(userIni);
			// The first account's login is kept aside and deleted, so the next guest login makes a
			// second account. Writing the text back later logs in as the first account again.
			File.Delete(userIni);
			game.Restart();
			game.GuestLogin("Bob");
			game.Press(Lobby + "/btn_Bank");
			Assert.True(game.Shown(Bank));

			// server refusals: unknown name, under 20,000, over the balance
			foreach (string[] bad in new[] { new[] { "Nobody", "30000", "錯誤的交易對象，請檢查輸入的名稱是否正確" },
				new[] { "Alice", "19999", "交易金額低於最小值 20,000元" }, new[] { "Alice", "500001", "擁有的金額不足" } })
			{
				game.Type(Bank + "/Input_TranName", bad[0]);
				game.Type(Bank + "/Input_TranMoney", bad[1]);
				game.Press(Bank + "/btn_Bank_Tran");
				// No refusal moves money; the balance is checked after the loop.
				Ok(game, "交易失敗\n\n" + bad[2]);
			}
			// limits the stand-in never sends
			game.Receive(JsonObjManager.S2C_BankTranMoneyOK.PotocolID, new JsonObjManager.S2C_BankTranMoneyOK { IsRequestSuccess = false, ErrorCode = 24 });
			Ok(game, "交易失敗\n\n轉帳次數已達上限");
			game.Receive(JsonObjManager.S2C_BankTranMoneyOK.PotocolID, new JsonObjManager.S2C_BankTranMoneyOK { IsRequestSuccess = false, ErrorCode = 25 });
			Ok(game, "交易失敗\n\n轉帳金額大於可轉帳額度");
			// Still the starting 500,000 after all refusals.
			Assert.Equal("$500,000", game.Label(Money));

			// On, this toggle adds the recipient to the transfer list. It is pressed again below
			// to turn it off for the second transfer.
			game.Press(Bank + "/tgl_Bank_AddList");
			Assert.Equal("tgl_Bank_On", game.Sprite(Bank + "/tgl_Bank_AddList"));
			game.Type(Bank + "/Input_TranName", "Alice");
			game.Type(Bank + "/Input_TranMoney", "30000");
			game.Press(Bank + "/btn_Bank_Tran");
			Ok(game, "交易成功\n\n交易已經成功提交，請等待對方確認");
			// The money leaves at submit, before the recipient confirms: 500,000 − 30,000 =
			// 470,000.
			Assert.Equal("$470,000", game.Label(Money));
			// A successful transfer clears the name input.
			Assert.Equal("", game.Label(Bank + "/Input_TranName/txt_TranName"));
			// a second one at the minimum, not added to the list
			game.Press(Bank + "/tgl_Bank_AddList");
			game.Type(Bank + "/Input_TranName", "Alice");
			game.Type(Bank + "/Input_TranMoney", "20000");
			game.Press(Bank + "/btn_Bank_Tran");
			Ok(game, "交易成功\n\n交易已經成功提交，請等待對方確認");
			// 470,000 − 20,000 = 450,000.
			Assert.Equal("$450,000", game.Label(Money));

			game.Press(Bank + "/btn_Bank_List");
			game.Until(() => game.Shown(Bank + "/TranList/txt_TranList_0"), "transfer list");
			Assert.Equal("Alice", game.Label(Bank + "/TranList/txt_TranList_0"));
			// One entry only, because the second transfer was sent with the toggle off.
			Assert.False(game.Shown(Bank + "/TranList/txt_TranList_1"));

			game.Press(Bank + "/btn_Bank_Info");
			game.Until(() => game.Shown(Row(1, "txt_TranInfo_Name")), "outgoing rows");
			// The info view replaces the list view.
			Assert.False(game.Shown(Bank + "/TranList"));
			foreach (int i in new[] { 0, 1 })
			{
				Assert.Equal("轉出給 Alice", game.Label(Row(i, "txt_TranInfo_Name")));
				Assert.Equal("等待確認", game.Label(Row(i, "txt_TranInfo_State")));
				// The sender's rows have no Accept button; only the recipient decides.
				Assert.False(game.Shown(Row(i, "btn_BankPanel_Accept")));
			}
			Assert.Equal("$30,000", game.Label(Row(0, "txt_TranInfo_Money")));

			// Alice comes back: accept the first, refuse the second
			File.WriteAllText(userIni, alice);
			// The restored user.ini logs in straight to the lobby.
			game.Restart();
			game.UntilShown(Lobby);
			Assert.Equal("Alice", game.Label(User + "/txt_UserName"));
			game.Press(Lobby + "/btn_Bank");
			game.Press(Bank + "/btn_Bank_Info");
			game.Until(() => game.Shown(Row(1, "txt_TranInfo_Name")), "incoming rows");
			// The recipient sees the same order: row 1 is the 20,000 transfer.
			Assert.Equal("轉入自 Bob", game.Label(Row(0, "txt_TranInfo_Name")));
			Assert.Equal("$20,000", game.Label(Row(1, "txt_TranInfo_Money")));
			Assert.Equal("等待確認", game.Label(Row(0, "txt_TranInfo_State")));
			Assert.True(game.Shown(Row(0, "btn_BankPanel_Refuse")));
			game.Press(Row(0, "btn_BankPanel_Accept"));
			game.Until(() => game.Label(Row(0, "txt_TranInfo_State")) == "已接收", "accepted");
			Assert.False(game.Shown(Row(0, "btn_BankPanel_Accept")));
			// Accepting credits the recipient: 500,000 + 30,000 = 530,000.
			Assert.Equal("$530,000", game.Label(Money));
			game.Press(Row(1, "btn_BankPanel_Refuse"));
			game.Until(() => game.Label(Row(1, "txt_TranInfo_State")) == "已取消", "refused");
			Assert.False(game.Shown(Row(1, "btn_BankPanel_Refuse")));
			// A refused transfer credits the recipient nothing.
			Assert.Equal("$530,000", game.Label(Money));

			foreach (var c in new[] { new { code = 26, text = "交易任務錯誤" }, new { code = 27, text = "交易資訊錯誤" },
				new { code = 28, text = "不在有效期間" }, new { code = 29, text = "交易不能進行處理" } })
			{
				// The error replies name transfer 2; the refused row must keep its state through
				// each one.
				game.Receive(JsonObjManager.S2C_BankConfirmTranOK.PotocolID, new JsonObjManager.S2C_BankConfirmTranOK { IsRequestSuccess = false, ErrorCode = c.code, IsAccept = true, tranMissionID = 2, UserMoney = 530000 });
				Ok(game, "交易處理失敗。\n\n" + c.text);
				Assert.True(game.Label(Row(1, "txt_TranInfo_State")) == "已取消", "row kept after error " + c.code);
			}
		}
	}

	[Fact]
	public void TopUpAsksUnboundPlayersToBindThenPaysThroughTheHost()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Pam");
			game.Press(Lobby + "/btn_Prepaid");
			Assert.Equal("The account is not bound yet, please bind before purchase.\n\nDo you want to Bind Account?", game.AlertText);
			// Unbound players get a confirm alert with Cancel instead of the prepaid panel.
			Assert.True(game.Shown(Game.Alert + "/btn_Alert_Cancel"));
			game.Press(Game.Alert + "/btn_Alert_OK");
			// OK starts the FB bind with the player's PID, and the prepaid panel stays closed.
			Assert.True(game.Logged("Android host stand-in: StartBindFB(100001)"));
			Assert.False(game.Shown(Game.Title + "/PrepaidPanel"));

			Android("{\"Tag\":1,\"AuthCode\":\"pam\"}");
			Ok(game, "綁定成功\n\nBinding successful");
			game.Press(Lobby + "/btn_Prepaid");
			Assert.True(game.Shown(Game.Title + "/PrepaidPanel"));
			game.Press(Game.Title + "/PrepaidPanel/btn_PrepaidItem_1");
			Assert.Contains("4.99", game.AlertText);
			game.Press(Game.Alert + "/btn_Alert_OK");
			Assert.True(game.Logged("Android host stand-in: StartGooglePlayPay(4, chips_550000)"));
			// Starting a payment changes nothing by itself. Fifty frames show the balance stays at
			// 500,000 until PayBack arrives.
			game.Frames(50);
			Assert.Equal("$500,000", game.Label(Money));

			((SceneManager)UnityEngine.Object.FindObjectOfType(typeof(SceneManager))).PayBack("{\"Tag\":4,\"BuyKey\":\"chips_550000\"}");
			game.Until(() => game.Label(Money) == "$1,050,000", "balance $1,050,000");
		}
	}

	[Fact]
	public void MusicFollowsTheSceneKeepsPlayingAndStaysMuted()
	{
		using (Game game = new Game())
		{
			AudioSource bgm = SceneManager.audioManager.GetComponent<AudioSource>();
			game.UntilShown("UI Root/LoginPanel");
			// The lobby music already plays on the login scene.
			Assert.True(bgm.clip.name == "BGM_Lobby" && bgm.loop && bgm.isPlaying, "lobby music on the login scene");
			game.GuestLogin("Dan");
			// Entering the lobby keeps the same clip playing; it is started only once.
			Assert.Single(game.Log, l => l.Contains("AudioSource plays BGM_Lobby"));

			int clicks = game.Log.Count(l => l.Contains("AudioSource plays once SE_Lobby_Click"));
			game.Press(Game.Title + "/AllTitle/btn_System");
			// Every button press plays exactly one click.
			Assert.Equal(clicks + 1, game.Log.Count(l => l.Contains("AudioSource plays once SE_Lobby_Click")));
			// BGM is turned off here so the next checks can show the mute carries into the game
			// scene.
			game.Press(Sys + "/btn_System_BGM");
			game.Press(Sys + "/btn_System_Close");

			game.Press(Lobby + "/GameList/Grid/img_GameIcon1");
			game.UntilShown("UI Root/GamePanel");
			// The game scene swaps the clip but keeps the mute.
			Assert.True(bgm.clip.name == "BGM_Game01" && bgm.isPlaying && bgm.mute, "Game 1 music, muted");
			// a spin's looping sound plays beside the music, not instead of it
			game.Press("UI Root/GamePanel/btn_Play");
			game.Until(() => game.Logged("AudioSource plays SE_Game01_StartRun"), "spin sound");
			Assert.True(bgm.clip.name == "BGM_Game01" && bgm.isPlaying, "Game 1 music during the spin");
			Assert.Equal("SE_Game01_StartRun", SceneManager.soundManager.GetComponent<AudioSource>().clip.name);
		}
	}
}
