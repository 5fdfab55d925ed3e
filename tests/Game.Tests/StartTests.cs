/*
 * Drives the whole client through a `Game` harness and checks what appears on screen, what gets
 * logged and what lands on disk. Covered flows are first start, login, server error notices,
 * dropped connections, news, the marquee, saved settings, money strings and alert types. Each test
 * builds a `Game` in a `using` block and waits on UI paths with `Until` or `UntilShown`. Static
 * state is shared across tests, including `SceneManager`, `Engine.quitRequested`,
 * `Application.persistentDataPath` and `StringManager`. Tests that change that state reset it
 * afterwards so the next test does not inherit it.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GameBase;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Scene-hierarchy paths passed to `Lookup`, `Shown` and `Press`; several are built from the
	/// harness's `Title` or `Alert` roots, so moving those roots moves every derived path.
	/// </summary>
	const string Lobby = "UI Root/GameListPanel";
	const string Rules = Game.Title + "/RulePanel";
	const string News = Game.Title + "/NewsPanel";
	const string Loading = Game.Title + "/LoadingPanel";
	const string Marquee = Game.Title + "/AllTitle/img_TitleBG_Marquee/txt_Marquee";
	const string OK = Game.Alert + "/btn_Alert_OK";
	const string Play = "UI Root/GamePanel/btn_Play";
	/// <summary>
	/// The alert text must match exactly, because the tests compare `AlertText` with `==`.
	/// </summary>
	const string ConnectionBreak = "The connection is lost, please check the network status.";

	/// <summary>
	/// Builds `setting.ini` content with only the BGM flag varying; for example, `Setting(false)`
	/// yields `{"IsBGMOn":false,"IsSEOn":true,"LastNewsCloseDate":""}`.
	/// </summary>
	static string Setting(bool bgm) { return "{\"IsBGMOn\":" + (bgm ? "true" : "false") + ",\"IsSEOn\":true,\"LastNewsCloseDate\":\"\"}"; }

	[Fact]
	public void NewPlayerGetsRulesThenLoginScreenOrNamePanelAfterQuickLogin()
	{
		using (Game game = new Game())
		{
			// A fresh data folder leads to the rules panel, and the full loading bar shows loading
			// finished before the rules appeared.
			game.UntilShown(Rules);
			Assert.Equal(1f, Host.Lookup(Loading + "/img_LoadingPanel_LoadingBar").GetComponent<UISprite>().fillAmount);
			Assert.False(game.Shown(Loading));
			Assert.False(game.Shown(Game.Title + "/ChangeNamePanel"));
			// Closing the rules reveals both login buttons while the connection is still being
			// made.
			game.Press(Rules + "/btn_Rule_Close");
			Assert.False(game.Shown(Rules));
			Assert.True(game.Shown("UI Root/LoginPanel/Button/btn_TitlePanel_Login"));
			Assert.True(game.Shown("UI Root/LoginPanel/Button/btn_TitlePanel_GuestLogin"));
			game.Until(() => game.Logged("連線成功"), "connected");
		}
		// The `files` callback writes an empty `quick.ini` before start, and its presence alone
		// sends the player straight to the name panel, skipping rules and loading.
		using (Game game = new Game(files: dir => File.WriteAllText(Path.Combine(dir, "quick.ini"), "")))
		{
			game.UntilShown(Game.Title + "/ChangeNamePanel");
			Assert.False(game.Shown(Rules));
			Assert.False(game.Shown(Loading));
		}
	}

	[Fact]
	public void ReturningPlayerFastLogsInWithSavedAudioNewsAndMarquee()
	{
		using (Game game = new Game())
		{
			// Log in once so a returning account exists, then overwrite the settings with BGM off;
			// `Restart` makes startup read that file.
			game.GuestLogin("Ann");
			File.WriteAllText(Path.Combine(game.Data, "setting.ini"), Setting(false));
			game.Restart();
			game.UntilShown(Lobby);
			Assert.False(game.Shown(Rules));
			// The BGM source follows `IsBGMOn` (false) and the sound-effect source follows
			// `IsSEOn` (true).
			Assert.True(SceneManager.audioManager.GetComponent<AudioSource>().mute);
			Assert.False(SceneManager.soundManager.GetComponent<AudioSource>().mute);
			Assert.Equal("Ann", game.Label(Game.Title + "/AllTitle/UserPanel/txt_UserName"));
			Assert.True(game.Shown(News));
			Assert.True(game.Logged("Android host stand-in: ShowWebView(1, True)"));
			// The label is polled because the welcome marquee comes from the server after the
			// lobby is shown.
			game.Until(() => game.Label(Marquee) == "歡迎新玩家 Ann 加入！", "server marquee in the label");
		}
	}

	/// <summary>Enters Game 1 from the lobby and sees Play send a bet: the game is not locked.</summary>
	static void JoinAndBet(Game game, string what)
	{
		game.Press(Lobby + "/GameList/Grid/img_GameIcon1");
		game.UntilShown(Play);
		game.Press(Play);
		// The Play sprite switching to `btn_Stop_Normal` is the sign the bet was accepted and a
		// spin started.
		game.Until(() => game.Sprite(Play) == "btn_Stop_Normal", what);
	}

	[Fact]
	public void ServerNoticesUpdateMaintenanceHallMaintenanceAndSuspension()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Dan");
			game.Press(Lobby + "/GameList/Grid/img_GameIcon1");
			game.UntilShown("UI Root/GamePanel");
			// the hall maintenance comes in place of a bet reply: the stand-in's reply is dropped
			game.Press(Play);
			// Busy-waits up to about 3000 ms for the bet reply to be queued, then clears the queue
			// so the reply never runs and the error notices below arrive in its place.
			for (int i = 0; SceneManager.waitRunList.Count == 0; i++)
			{
				Assert.True(i < 3000, "bet reply");
				Thread.Sleep(1);
			}
			SceneManager.waitRunList.Clear();

			const string update = "New version existing, please update.";
			// Code 101 keeps its alert open after OK and opens a URL instead.
			game.Receive(JsonObjManager.S2C_BaseError.PotocolID, new JsonObjManager.S2C_BaseError { ErrorCode = 101 });
			game.Until(() => game.AlertText == update, "update alert");
			game.Press(OK);
			Assert.Equal(update, game.AlertText);
			Assert.True(game.Logged("Application.OpenURL"));

			// Code 103 closes on OK and returns to the lobby, and the game stays playable, as the
			// bet that follows proves.
			game.Receive(JsonObjManager.S2C_BaseError.PotocolID, new JsonObjManager.S2C_BaseError { ErrorCode = 103 });
			game.Until(() => game.AlertText == "Game maintenance,please try later", "hall maintenance alert");
			game.Press(OK);
			Assert.Null(game.AlertText);
			Assert.True(game.Shown(Lobby));
			Assert.False(game.Shown("UI Root/GamePanel"));
			JoinAndBet(game, "a bet after the hall maintenance");

			// Codes 102 and 104 both request a quit, but only on OK; for 102, `ErrorMsg` ("08:00")
			// is appended to the text.
			foreach (var c in new[] { (102, "Server under maintenance, scheduled opening hours:\n08:00"),
				(104, "This account has been suspended. Any questions please contact customer service") })
			{
				// Reset before each case so the after-OK assert proves this code set the flag.
				Engine.quitRequested = false;
				game.Receive(JsonObjManager.S2C_BaseError.PotocolID, new JsonObjManager.S2C_BaseError { ErrorCode = c.Item1, ErrorMsg = "08:00" });
				game.Until(() => game.AlertText == c.Item2, "alert " + c.Item1);
				Assert.False(Engine.quitRequested);
				game.Press(OK);
				Assert.True(Engine.quitRequested, "quit after " + c.Item1);
			}
			// Cleared because the flag is static and would leak into later tests.
			Engine.quitRequested = false;
		}
	}

	[Fact]
	public void RefusedOrLostConnectionAlertsThenConnectsAgain()
	{
		// Without a server the first connect is refused; the server is started on the same port
		// before OK so the retry succeeds.
		using (Game game = new Game(withServer: false))
		{
			game.Until(() => game.AlertText == ConnectionBreak, "connection refused alert");
			game.Server = GameServer.Program.Start(game.Port);
			game.Press(OK);
			Assert.True(game.Shown("UI Root/LoginPanel/Button/btn_TitlePanel_GuestLogin"));
			game.Until(() => game.Logged("連線成功"), "new connection");

			game.GuestLogin("Ivy");
			// lost during a spin: the bet is sent, its reply never comes
			game.Press(Lobby + "/GameList/Grid/img_GameIcon1");
			game.UntilShown(Play);
			game.Press(Play);
			// Closing the client connection mid-spin means the bet's reply never arrives.
			SceneManager.connetionManager.Close();
			game.Until(() => game.AlertText == ConnectionBreak, "connection lost alert");
			game.Press(OK);
			Assert.True(game.Shown("UI Root/LoginPanel"));
			Assert.Equal("BGM_Lobby", SceneManager.audioManager.GetComponent<AudioSource>().clip.name);
			// After OK the client logs in again on its own and returns to the lobby under the same
			// name.
			game.UntilShown(Lobby);
			Assert.False(game.Shown("UI Root/LoginPanel"));
			Assert.Equal("Ivy", game.Label(Game.Title + "/AllTitle/UserPanel/txt_UserName"));
			JoinAndBet(game, "a bet after the drop");
		}
	}

	[Fact]
	public void NewsClosedForTodayIsNotShownAgain()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Fay");
			Assert.True(game.Shown(News));
			Assert.True(game.Logged("ShowWebView(1, True)"));
			// This host message closes the news, hides the web view and stores today's date as the
			// close date.
			Host.Android("{\"Tag\":6,\"AuthCode\":\"1\"}");
			Assert.False(game.Shown(News));
			Assert.True(game.Logged("ShowWebView(1, False)"));
			// The stored date uses local time in `yyyy-MM-dd` form, so restarting on the same day
			// suppresses the news.
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			Assert.Contains("\"LastNewsCloseDate\":\"" + today + "\"", File.ReadAllText(Path.Combine(game.Data, "setting.ini")));
			game.Restart();
			game.UntilShown(Lobby);
			Assert.False(game.Shown(News));
			Assert.False(game.Logged("ShowWebView(1, True)"));
		}
	}

	/// <summary>The texts the marquee label takes, in order, until it has taken this many.</summary>
	static List<string> MarqueeTexts(Game game, int count)
	{
		// Records a text only when it differs from the previous one, so the same text twice in a
		// row counts once.
		List<string> seen = new List<string>();
		string last = game.Label(Marquee);
		for (int i = 0; seen.Count < count; i++)
		{
			// The frame budget is 1500 per expected text; for example, `count` 5 allows 7500
			// frames.
			Assert.True(i < 1500 * count, "marquee stuck after " + string.Join(", ", seen));
			game.Frames(1);
			if (game.Label(Marquee) != last) seen.Add(last = game.Label(Marquee));
		}
		return seen;
	}

	[Fact]
	public void MarqueeShowsOneOffsFirstThenTheListInTurnAndDelayedLater()
	{
		using (Game game = new Game())
		{
			game.GuestLogin("Gus");
			game.Until(() => game.Label(Marquee) == "歡迎新玩家 Gus 加入！", "server marquee in the label");
			UIController ui = SceneManager.UiContorler;
			ui.MarqueeSetEndLess(new List<string> { "A", "B" });
			ui.MarqueeAddOnce("O1");
			ui.MarqueeAddOnce("O2");
			// One-off texts go first, then the endless list cycles: A, B, A.
			Assert.Equal(new[] { "O1", "O2", "A", "B", "A" }, MarqueeTexts(game, 5));
			ui.MarqueeAddOnceLater("Later", 500);
			// A delayed text is not queued at once; it joins the once list only after its 500 ms
			// delay.
			Assert.Empty(Host.Lookup(Marquee).GetComponent<MarqueeAinme>().OnceList);
			Thread.Sleep(700);
			// After the delay, "Later" is shown next, then the list resumes from B, since A was
			// shown last.
			Assert.Equal(new[] { "Later", "B" }, MarqueeTexts(game, 2));
		}
	}

	[Fact]
	public void SavedFileRecoversFromTmpAndIsReplacedWhole()
	{
		// A unique temp folder stands in for `persistentDataPath`, and the `finally` block
		// restores the old path and deletes the folder.
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		string file = Path.Combine(dir, "setting.ini");
		string old = Application.persistentDataPath;
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		try
		{
			PersonData person = new PersonData();
			// With only a `.tmp` present, `initSetting` reads it and renames it into place.
			File.WriteAllText(file + ".tmp", "{\"IsBGMOn\":false,\"IsSEOn\":true,\"LastNewsCloseDate\":\"2020-01-02\"}\n");
			person.initSetting();
			Assert.False(person.Setting.IsBGMOn, "read from the .tmp");
			Assert.False(File.Exists(file + ".tmp"), ".tmp promoted");
			Assert.Contains("2020-01-02", File.ReadAllText(file));

			// When both files exist, the main file wins and the `.tmp` content is ignored.
			File.WriteAllText(file + ".tmp", Setting(true));
			person.initSetting();
			Assert.False(person.Setting.IsBGMOn, "the file wins over a .tmp");

			// Saving removes any leftover `.tmp` and writes the JSON as exactly one line.
			person.changeSetting(true, false);
			Assert.False(File.Exists(file + ".tmp"), "stale .tmp dropped");
			Assert.Equal(new[] { person.Setting.getJsonString() }, File.ReadAllLines(file));
		}
		finally
		{
			Application.persistentDataPath = old;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void MoneyStringsAndStringTable()
	{
		// Each tuple holds (dollar flag, amount, expected string), and digits are grouped in
		// threes, as in 1000005 → "1,000,005". Both sides include the inputs, so a failure names
		// its case.
		foreach (var c in new[] { (false, 0L, "0"), (false, 5L, "5"), (false, 1000L, "1,000"), (false, 1000005L, "1,000,005"), (true, 1000005L, "$1,000,005"), (true, 0L, "$0") })
			Assert.Equal(c.Item1 + " " + c.Item2 + " -> " + c.Item3, c.Item1 + " " + c.Item2 + " -> " + GameInfo.MoneyToMoneyString(c.Item1, c.Item2));

		// The table is cleared first so `init` can fill it.
		StringManager.stringList.Clear();
		StringManager.init();
		try
		{
			StringManager.nowLanguage = StringManager.StringLanguage.TW;
			Assert.Equal("直接玩", StringManager.getString(StringManager.StringID.PlayNow));
		}
		finally
		{
			// The language is static, so it is put back to EN even if the assertion fails.
			StringManager.nowLanguage = StringManager.StringLanguage.EN;
		}
		// A second `init` without clearing the table throws.
		Assert.Throws<ArgumentException>(() => StringManager.init());
	}

	[Fact]
	public void AlertTypesShowTheirButtonsAndCloseBeforeTheirListener()
	{
		using (Game game = new Game())
		{
			game.UntilShown(Rules);
			UIController ui = SceneManager.UiContorler;
			string[] buttons = { OK, Game.Alert + "/btn_Alert_Cancel" };
			// A "none" alert has no buttons and closes by itself.
			ui.ShowNoneAlert("t", "none", 1);
			Assert.Equal(new[] { false, false }, buttons.Select(game.Shown));
			game.Frames(30);
			Assert.Equal("none", game.AlertText);
			game.Until(() => game.AlertText == null, "none alert closes by itself", 10);

			// A listener may open the next alert, which stays.
			ui.ShowTwoAlert("t", "two", () => ui.ShowOneAlert("t", "one", null), () => ui.ShowOneAlert("t", "cancelled", null));
			Assert.Equal(new[] { true, true }, buttons.Select(game.Shown));
			game.Press(buttons[1]);
			Assert.Equal("cancelled", game.AlertText);
			Assert.Equal(new[] { true, false }, buttons.Select(game.Shown));
			game.Press(OK);
			Assert.Null(game.AlertText);
		}
	}
}
