/*
 * Drives the login screens through the Game harness and checks what the player sees and what ends
 * up in the data folder. Each test opens a Game in a using block so it is disposed even when an
 * assertion fails. The tests wait for panels or log lines with Until and UntilShown, then press
 * and type by scene path. Crafted replies are fed in through Receive to reach each refusal text,
 * and the last test calls the name filter on a new UIController directly.
 */
using System.IO;
using GameBase;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// Path prefixes shared by the tests; child names are appended after a slash, so they must
	/// match the scene hierarchy exactly.
	/// </summary>
	const string NamePanel = Game.Title + "/ChangeNamePanel";
	const string Account = "UI Root/LoginPanel/AccountLogin";
	const string OK = Game.Alert + "/btn_Alert_OK";

	[Fact]
	public void GuestLoginRefusesBadNamesThenCreatesTheAccount()
	{
		using (Game game = new Game())
		{
			game.UntilShown(Game.Title + "/RulePanel");
			// Waiting for the rules panel and the connected log line before any press means the
			// guest button is pressed only once the connection is up.
			game.Until(() => game.Logged("連線成功"), "connected");
			game.Press(Game.Title + "/RulePanel/btn_Rule_Close");
			game.Press("UI Root/LoginPanel/Button/btn_TitlePanel_GuestLogin");
			// Each pair is an input and the exact alert it must raise: an empty name, a GM prefix,
			// and a name containing a blocked word. OK is pressed after each alert so the next
			// attempt starts again from the name panel.
			foreach (string[] bad in new[] { new[] { "", "Please input your name" }, new[] { "GMBob", "The prefix contains illegal characters\n\nGM" }, new[] { "Bob旺來", "The text contains illegal characters\n\n旺來" } })
			{
				game.Type(NamePanel + "/Input_Name", bad[0]);
				game.Press(NamePanel + "/btn_ChangeName_Sumit");
				Assert.Equal(bad[1], game.AlertText);
				game.Press(Game.Alert + "/btn_Alert_OK");
			}
			game.Type(NamePanel + "/Input_Name", "Bob");
			game.Press(NamePanel + "/btn_ChangeName_Sumit");
			game.UntilShown("UI Root/GameListPanel");
			Assert.False(game.Shown(NamePanel));
			// A new guest account shows the entered name and a starting balance of $500,000.
			Assert.Equal("Bob", game.Label(Game.Title + "/AllTitle/UserPanel/txt_UserName"));
			Assert.Equal("$500,000", game.Label(Game.Title + "/AllTitle/UserPanel/txt_UserMoney"));
			// The saved login in user.ini must carry the PID the account was given.
			Assert.Contains("\"PID\":\"100001\"", File.ReadAllText(Path.Combine(game.Data, "user.ini")));
		}
	}

	[Fact]
	public void AccountLoginWithoutNameAsksForOneThenEntersTheLobby()
	{
		using (Game game = new Game())
		{
			game.UntilShown(Game.Title + "/RulePanel");
			game.Press(Game.Title + "/RulePanel/btn_Rule_Close");
			game.Until(() => game.Logged("連線成功"), "connected");
			game.Press("UI Root/LoginPanel/Button/btn_TitlePanel_Login");
			game.Type(Account + "/Input/Account", "cid@example.com");
			game.Type(Account + "/Input/Password", "secret");
			game.Press(Account + "/btn_AccountLoginPanel_Login");
			// The account panel closes as soon as login is pressed, and the lobby stays hidden
			// until a name has been given.
			Assert.False(game.Shown(Account));
			game.UntilShown(NamePanel);
			Assert.False(game.Shown("UI Root/GameListPanel"));
			game.Type(NamePanel + "/Input_Name", "Cid");
			game.Press(NamePanel + "/btn_ChangeName_Sumit");
			game.UntilShown("UI Root/GameListPanel");
			Assert.False(game.Shown(NamePanel));
			Assert.Equal("Cid", game.Label(Game.Title + "/AllTitle/UserPanel/txt_UserName"));
			Assert.Contains("\"PID\":\"100001\"", File.ReadAllText(Path.Combine(game.Data, "user.ini")));
			// the news check asks for the marquee list
			game.Until(() => game.Label(Game.Title + "/AllTitle/img_TitleBG_Marquee/txt_Marquee") == "歡迎新玩家 Cid 加入！", "marquee");
		}
	}

	[Fact]
	public void RefusedFastLoginAlertsAndClearsTheSavedLogin()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Hal");
			// Overwriting the saved login with a wrong password, and writing settings with sound
			// off, makes the restarted game try a fast login that gets refused.
			File.WriteAllText(Path.Combine(game.Data, "user.ini"), "{\"PID\":\"100001\",\"PWD\":\"wrong\"}");
			File.WriteAllText(Path.Combine(game.Data, "setting.ini"), "{\"IsBGMOn\":false,\"IsSEOn\":false,\"LastNewsCloseDate\":\"\"}");
			game.Restart();
			game.Until(() => game.AlertText != null, "refusal alert");
			Assert.Equal("Your login expired, please sign in again.", game.AlertText);
			Assert.False(File.Exists(Path.Combine(game.Data, "user.ini")));
			// After the refusal, setting.ini must hold IsBGMOn true again, even though it was
			// written as false before the restart.
			Assert.Contains("\"IsBGMOn\":true", File.ReadAllText(Path.Combine(game.Data, "setting.ini")));
			game.Press(OK);
			// Pressing OK returns to the login choice, not to the loading panel.
			Assert.False(game.Shown(Game.Title + "/LoadingPanel"));
			Assert.True(game.Shown("UI Root/LoginPanel/Button/btn_TitlePanel_GuestLogin"));
		}
	}

	/// <summary>The alert a crafted reply leads to, prefixed with the reply for the failure message.</summary>
	static string AlertFor(Game game, byte[] id, object reply)
	{
		// Feeds the reply, waits until any alert is open, and returns the serialized reply before
		// the alert text, so a failing Assert.Equal shows which reply led to which text.
		game.Receive(id, reply);
		string what = JsonConvert.SerializeObject(reply) + ": ";
		game.Until(() => game.AlertText != null, what + "alert");
		return what + game.AlertText;
	}

	[Fact]
	public void LoginRefusalCodesShowTheirTexts()
	{
		using (Game game = new Game())
		{
			game.UntilShown(Game.Title + "/RulePanel");
			foreach (var c in new[] { (10, "This nickname already exists."), (11, "Please enter a nickname"),
				(81, "The third-party server connection failed. Please try again later"), (82, "Third party server authentication error"),
				(83, "No user is bound to this account, please click[ffcc8c]Play Now[-]"),
				(104, "This account has been suspended. Any questions please contact customer service") })
			{
				JsonObjManager.S2C_UserLoginOK reply = new JsonObjManager.S2C_UserLoginOK { IsRequestSuccess = false, ErrorCode = c.Item1 };
				Assert.Equal(JsonConvert.SerializeObject(reply) + ": " + c.Item2, AlertFor(game, JsonObjManager.S2C_UserLoginOK.PotocolID, reply));
				// AlertFor waits only until AlertText is non-null, so an alert left open would be
				// read again by the next case. Each alert is therefore dismissed, except for 104,
				// which is the last case.
				if (c.Item1 != 104) game.Press(OK);
			}
		}
	}

	[Fact]
	public void NameChangeErrorsShowTheirTexts()
	{
		using (Game game = new Game())
		{
			game.UntilShown(Game.Title + "/RulePanel");
			foreach (var c in new[] { (10, "This nickname already exists."), (11, "Please enter a nickname") })
			{
				JsonObjManager.S2C_UserChangeNameOK reply = new JsonObjManager.S2C_UserChangeNameOK { IsRequestSuccess = false, ErrorCode = c.Item1 };
				// Name-change refusals put a fixed heading and a blank line before the text for
				// the code.
				Assert.Equal(JsonConvert.SerializeObject(reply) + ": 修改暱稱失敗。\n\n" + c.Item2, AlertFor(game, JsonObjManager.S2C_UserChangeNameOK.PotocolID, reply));
				game.Press(OK);
			}
		}
	}

	[Fact]
	public void NameBlockRules()
	{
		UIController ui = new UIController();
		// A name starting with 客服 is refused as ErrorBlockStart, and a blocked word anywhere is
		// refused as ErrorBlockContain. GM旺來 reports the contained word rather than the prefix,
		// while gm1 and BobGM pass. The prefix check is therefore case-sensitive and applies only
		// at the start.
		foreach (var c in new[] { ("客服Amy", "ErrorBlockStart 客服"), ("Mrzenvinix", "ErrorBlockContain zenvinix"), ("GM旺來", "ErrorBlockContain 旺來"),
			("gm1", "pass"), ("Bob", "pass"), ("BobGM", "pass") })
		{
			UIController.CheckNameBlockObj block = ui.checkNameBlock(c.Item1);
			// Both sides start with the input name, so a failure shows which name gave the
			// unexpected verdict.
			Assert.Equal(c.Item1 + " " + c.Item2, c.Item1 + " " + (block.isHasBlock ? block.errorType + " " + block.errorStr : "pass"));
		}
	}
}
