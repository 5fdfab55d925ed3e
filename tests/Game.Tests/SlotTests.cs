/*
 * Plays the first slot game end to end through the Game harness. A guest joins and spins, and the
 * tests check money, button sprites, reel cells, win animations, bonuses, free spins and panels.
 * Each spin is pressed for real; once the play button turns to its stop sprite, a reply built by
 * Run and Reply is fed in with Receive, so the reels end on a known result. Watch samples probes
 * every frame and keeps only changes, so assertions can follow whole animations. The last test
 * calls ParseResult2Mission directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game01;
using GameBase;
using UnityEngine;
using Xunit;
using Bet = Game01.JsonObj.S2C_Game1BettingOK;

public class SlotTests
{
	const string P = "UI Root/GamePanel/";
	const string Money = Game.Title + "/AllTitle/UserPanel/txt_UserMoney";
	/// <summary>
	/// Fifteen icons from 1 to 5 with no bonus icon (a..e), used where only a plain result matters.
	/// </summary>
	const string Plain = "123451234512345";
	const string NoMoney = "Bet failed\n\nYour Chips is insufficient";

	static Game Join(Action beforeStart = null)
	{
		// beforeStart runs before the game starts; tests use it to set personData fields such as
		// MaxGame1Bet.
		Game game = new Game(beforeStart: beforeStart);
		game.GuestLogin("Ann");
		game.Press("UI Root/GameListPanel/GameList/Grid/img_GameIcon1");
		game.UntilShown("UI Root/GamePanel");
		return game;
	}

	/// <summary>
	/// The play button's sprite shows the spin state: btn_Play_Normal when idle, btn_Stop_Normal or
	/// btn_Stop_Down while the reels run.
	/// </summary>
	static string Play(Game g) { return g.Sprite(P + "btn_Play"); }

	/// <summary>A result: 15 icons in hex (a..e = 10..14), bonuses as type, money pairs.</summary>
	static Bet.RunResult Run(long settle, string lights, long add = 0, int wild = 0, int[] lines = null, params long[] bonus)
	{
		Bet.RunResult r = new Bet.RunResult { SettleMoney = settle, AddMoney = add, wildCount = wild };
		// Each character is read as one hex icon number, so "1a" gives 1 and 10.
		r.LightList = lights.Select(c => Convert.ToInt32(c.ToString(), 16)).ToArray();
		if (lines != null) r.Winline.AddRange(lines);
		// bonus is read as type, money pairs and must have an even length. For example, 1, 10, 0,
		// 50 gives a type 1 bonus of 10 and a type 0 bonus of 50.
		for (int i = 0; i < bonus.Length; i += 2)
			r.BonusList.Add(new Bet.BonusObj { BonusType = (int)bonus[i], BonusAddMoney = bonus[i + 1] });
		return r;
	}

	static Bet Reply(params Bet.RunResult[] results)
	{
		// These jackpot values appear on the title as "220,213,300" after a reply.
		Bet reply = new Bet { JP1 = 220213300, JP2 = 220213330 };
		reply.RunResultList.AddRange(results);
		return reply;
	}

	/// <summary>Play; once the stand-in's reply is on the button, the crafted one replaces it while the reels run.</summary>
	static void Spin(Game g, Bet reply)
	{
		g.Press(P + "btn_Play");
		g.Until(() => Play(g) == "btn_Stop_Normal", "stand-in reply");
		g.Receive(Bet.PotocolID, reply);
	}

	static void Idle(Game g, string money, int maxFrames = 3000)
	{
		// Idle requires both the idle play sprite and the exact money text, so a spin still
		// counting up does not count as finished.
		g.Until(() => Play(g) == "btn_Play_Normal" && g.Label(Money) == money, "idle at " + money, maxFrames);
	}

	/// <summary>The 15 visible cells in LightList order.</summary>
	static string[] Cells(Game g)
	{
		// Index k runs through LightList in rows of five. The cell number is column × 4 + row + 2,
		// so k = 0 is cell 2, k = 1 is cell 6, k = 5 is cell 3, and k = 14 is cell 20.
		return Enumerable.Range(0, 15).Select(k => g.Sprite("UI Root/GameShowerPanel/img_LightShower_BG/img_LightShower" + (k % 5 * 4 + k / 5 + 2) + "/img_LightShower_Light")).ToArray();
	}

	static string[] Icons(string lights) { return lights.Select(c => "LightIcon_" + Convert.ToInt32(c.ToString(), 16)).ToArray(); }

	/// <summary>Frames until done, noting each change of every probe (null: not shown).</summary>
	static List<string>[] Watch(Game g, Func<bool> done, string what, params Func<string>[] probes)
	{
		List<string>[] seen = probes.Select(p => new List<string>()).ToArray();
		g.Until(() =>
		{
			for (int i = 0; i < probes.Length; i++)
			{
				string v = probes[i]();
				// A value is recorded only when it differs from the last one recorded, and null is
				// skipped. A probe that hides and shows again with the same value therefore leaves
				// a single entry.
				if (v != null && (seen[i].Count == 0 || seen[i].Last() != v)) seen[i].Add(v);
			}
			return done();
		}, what, 4000);
		return seen;
	}

	/// <summary>
	/// Returns null while the path is hidden, which Watch skips.
	/// </summary>
	static Func<string> Shown(Game g, string path, Func<string> value) { return () => g.Shown(path) ? value() : null; }

	/// <summary>
	/// Turns "$498,000" into 498000.
	/// </summary>
	static long Num(string money) { return long.Parse(money.Trim('$').Replace(",", "")); }

	static List<string> Marquee
	{
		// OnceList of the marquee component, read to check which bonus messages were queued.
		get { return Host.Lookup(Game.Title + "/AllTitle/img_TitleBG_Marquee/txt_Marquee").GetComponent<MarqueeAinme>().OnceList; }
	}

	static string BonusText(string name, StringManager.StringID kind, string money)
	{
		// Builds the expected marquee line: the bonus title, the player's name in magenta, the
		// bonus kind, and the money in yellow, with a trailing space.
		return StringManager.getString(StringManager.StringID.Game1Bonus_Title) + " [ff00ff]" + name + "[-] " + StringManager.getString(kind) + " [ffff00]" + money + "[-] ";
	}

	[Fact]
	public void JoinShowsTheSlotWithJackpotAndBackAsksBeforeLeaving()
	{
		using (Game g = Join())
		{
			Assert.True(g.Shown("UI Root/GameShowerPanel"));
			Assert.False(g.Shown("UI Root/GameListPanel"));
			Assert.Equal("220,213,300", g.Label(P + "img_TitleBG_JackPoint1/txt_JackPoint_Num"));
			g.Press(Game.Title + "/AllTitle/btn_Menu_Back");
			Assert.Equal("Do you want to leave Pirates of The Caribbean?", g.AlertText);
			Assert.True(g.Shown(Game.Alert + "/btn_Alert_Cancel"));
			g.Press(Game.Alert + "/btn_Alert_OK");
			g.UntilShown("UI Root/GameListPanel");
			Assert.False(g.Shown("UI Root/GamePanel"));
			Assert.Null(g.AlertText);
		}
	}

	[Fact]
	public void LineAndBetPopupsSetTheTotal()
	{
		// MaxGame1Bet is set to 160 before the game starts, so the bet popup can lock the higher
		// amounts.
		using (Game g = Join(() => SceneManager.personData.MaxGame1Bet = 160))
		{
			const string L = P + "btn_LineCount/btn_LineCountPopupList_BG/btn_PopupListItem", B = P + "btn_BetMoney/btn_BetMoneyPopupList_BG/btn_PopupListItem";
			Func<string, int, string[]> items = (path, n) => Enumerable.Range(1, n).Select(i => g.Label(path + i + "/txt_PopupListItem_Label")).ToArray();
			// The default total of 2,000 is 25 lines × 80. After choosing 1 line it becomes 80,
			// and after choosing a bet of 160 it becomes 160.
			Assert.Equal("2,000", g.Label(P + "img_BetTotalBG/txt_BetTotalNum"));
			g.Press(P + "btn_LineCount");
			Assert.Equal(new[] { "1", "5", "10", "15", "20", "25" }, items(L, 6));
			g.Press(L + "1");
			Assert.False(g.Shown(P + "btn_LineCount/btn_LineCountPopupList_BG"));
			Assert.Equal("1", g.Label(P + "btn_LineCount/txt_LineCountNum"));
			Assert.Equal("80", g.Label(P + "img_BetTotalBG/txt_BetTotalNum"));
			g.Press(P + "btn_BetMoney");
			Assert.Equal(new[] { "80", "160", "240", "320" }, items(B, 4));
			g.Press(B + "2");
			Assert.Equal("160", g.Label(P + "btn_BetMoney/txt_BetMoneyNum"));
			Assert.Equal("160", g.Label(P + "img_BetTotalBG/txt_BetTotalNum"));
			g.Press(P + "btn_BetMoney");
			Assert.Equal(new[] { "btn_PopupListItem_Normal", "btn_PopupListItem_Choosed", "btn_PopupListItem_Lock", "btn_PopupListItem_Lock" }, Enumerable.Range(1, 4).Select(i => g.Sprite(B + i)));
			// Above MaxGame1Bet (160 here) an item is locked: pressing it changes nothing.
			g.Press(B + "4");
			Assert.True(g.Shown(P + "btn_BetMoney/btn_BetMoneyPopupList_BG"));
			Assert.Equal("160", g.Label(P + "btn_BetMoney/txt_BetMoneyNum"));
			g.Press(P + "btn_Play");
			// Pressing play takes the stake at once: 500,000 − 160 = 499,840. The bet button then
			// locks and its popup closes.
			Assert.Equal("$499,840", g.Label(Money));
			Assert.Equal("btn_BetMoney_Lock", g.Sprite(P + "btn_BetMoney"));
			Assert.False(g.Shown(P + "btn_BetMoney/btn_BetMoneyPopupList_BG"));
		}
	}

	[Fact]
	public void SpinTakesTheStakeSettlesAndStopCutsItShort()
	{
		using (Game g = Join())
		{
			g.Press(P + "btn_Play");
			// The default stake of 2,000 leaves 498,000, and the line-count button stays locked
			// until the spin ends.
			Assert.Equal("$498,000", g.Label(Money));
			Assert.Equal("btn_LineCount_Lock", g.Sprite(P + "btn_LineCount"));
			g.Until(() => Play(g) == "btn_Stop_Normal", "stand-in reply");
			// The first spin keeps the reply the game received by itself: the balance stays at
			// 498,000 and every cell shows an icon from 1 to 14.
			Idle(g, "$498,000");
			Assert.All(Cells(g), c => Assert.Matches("^LightIcon_([1-9]|1[0-4])$", c));
			Assert.Equal("btn_LineCount_Normal", g.Sprite(P + "btn_LineCount"));

			int[] frames = new int[2];
			for (int stop = 0; stop < 2; stop++)
			{
				// Two spins with the same plain result. The second is cut short by pressing the
				// button while it shows the stop sprite, and it must end at least 10 frames
				// sooner.
				Spin(g, Reply(Run(494000 - 2000 * stop, Plain)));
				if (stop == 1)
				{
					g.Press(P + "btn_Play");
					Assert.Equal("btn_Stop_Down", Play(g));
				}
				g.Until(() => { frames[stop]++; return Play(g) == "btn_Play_Normal"; }, "spin end");
				Assert.Equal(Icons(Plain), Cells(g));
			}
			Assert.True(frames[1] + 10 < frames[0], "stopped " + frames[1] + " frames, unstopped " + frames[0]);

			// left while the reels run a won spin: back in Game 1 it plays on and settles
			Spin(g, Reply(Run(492400, Plain, 2400, 0, new[] { 1 })));
			g.Press(Game.Title + "/AllTitle/btn_Menu_Back");
			g.Press(Game.Alert + "/btn_Alert_OK");
			g.UntilShown("UI Root/GameListPanel");
			g.Press("UI Root/GameListPanel/GameList/Grid/img_GameIcon1");
			Idle(g, "$492,400");

			Spin(g, Reply(Run(1000, Plain)));
			// A settled balance of 1,000 is below the 2,000 stake, so the next press raises the
			// insufficient-chips alert and takes nothing.
			Idle(g, "$1,000");
			g.Press(P + "btn_Play");
			Assert.Equal(NoMoney, g.AlertText);
			g.Press(Game.Alert + "/btn_Alert_OK");
			Assert.Equal("btn_Play_Normal", Play(g));
			Assert.Equal("btn_LineCount_Normal", g.Sprite(P + "btn_LineCount"));
			Assert.Equal("$1,000", g.Label(Money));
		}
	}

	[Fact]
	public void AutoPlaySpinsUntilSwitchedOffOrOutOfMoney()
	{
		using (Game g = Join())
		{
			const string Auto = P + "btn_AutoPlay";
			g.Press(Auto);
			// Switching auto play on starts a spin at once, then a second follows on its own.
			Assert.Equal("btn_AutoPlay_Down", g.Sprite(Auto));
			Assert.Equal("$498,000", g.Label(Money));
			g.Until(() => g.Label(Money) == "$496,000", "second stake");
			g.Press(Auto);
			Assert.Equal("btn_AutoPlay_Normal", g.Sprite(Auto));
			Idle(g, "$496,000");
			// With auto play off, 300 more frames pass without another stake being taken.
			g.Frames(300);
			Assert.Equal("$496,000", g.Label(Money));

			g.Press(Auto);
			g.Until(() => Play(g) == "btn_Stop_Down", "auto spin reply");
			// The reply settles at 1,000, so the next automatic bet is refused.
			g.Receive(Bet.PotocolID, Reply(Run(1000, Plain)));
			g.Until(() => g.AlertText != null, "bet alert");
			Assert.Equal(NoMoney, g.AlertText);
			Assert.Equal("$1,000", g.Label(Money));
			// the refused bet ends auto play: the spin is settled once, not again each frame
			const string Runs = P + "btn_History/btn_History_ListBG/txt_HistoryTotalRun";
			string runs = g.Label(Runs);
			g.Frames(10);
			Assert.Equal(runs, g.Label(Runs));
			g.Press(Game.Alert + "/btn_Alert_OK");
			Assert.Equal("btn_AutoPlay_Normal", g.Sprite(Auto));
			Assert.Equal("btn_Play_Normal", Play(g));
			g.Frames(100);
			Assert.Null(g.AlertText);
		}
	}

	[Fact]
	public void LineWinDrawsLinesCountsUpThroughTheTiersAndSettles()
	{
		using (Game g = Join())
		{
			const string Line = "UI Root/GameShowerPanel/img_WinLine_BG/img_Frame_LineNumLeft/img_LightNum";
			Spin(g, Reply(Run(508000, Plain, 10000, 0, new[] { 1, 2 })));
			// A line probe reports its sprite's fill amount while the line is shown.
			Func<int, Func<string>> line = n => Shown(g, Line + n, () => Host.Lookup(Line + n + "/img_WinLine").GetComponent<UISprite>().fillAmount.ToString());
			List<string>[] seen = Watch(g, () => Play(g) == "btn_Play_Normal" && g.Label(Money) == "$508,000", "idle at $508,000",
				line(1), line(2), line(3),
				Shown(g, P + "BigWinMoneyAnimeObj/img_BigWinMoney_Logo", () => g.Sprite(P + "BigWinMoneyAnimeObj/img_BigWinMoney_Logo")),
				Shown(g, P + "MoneyAnime", () => g.Sprite(P + "MoneyAnime")),
				Shown(g, P + "txt_WinMoney", () => g.Label(P + "txt_WinMoney")),
				() => g.Label(Money));
			Assert.Equal("1", seen[0].Last());
			Assert.Equal("1", seen[1].Last());
			Assert.Empty(seen[2]);
			// A 10,000 win on a 2,000 stake must pass through all three win tiers in this order.
			Assert.Equal(new[] { "img_Bonus_Bigwin", "img_Bonus_Superwin", "img_Bonus_Megawin" }, seen[3].Distinct());
			Assert.StartsWith("img_MoneyAnime_Large", seen[4].Last());
			Assert.Equal("$10,000", seen[5].Last());
			// The win counter must step through more than 10 values and never go down on its way
			// to $10,000.
			Assert.True(seen[5].Count > 10, string.Join(" ", seen[5]));
			Assert.Equal(seen[5].Select(Num).OrderBy(m => m), seen[5].Select(Num));
			List<long> money = seen[6].Select(Num).ToList();
			Assert.Contains(money, m => m > 498000 && m < 508000);
			// The balance label also counts up, passing values between the stake-reduced 498,000
			// and the settled 508,000.
			Assert.Equal(money.OrderBy(m => m), money);
			Assert.Equal(Icons(Plain), Cells(g));

			// Two runners count up together.
			UILabel[] shown = { new GameObject("RunnerA").AddComponent<UILabel>(), new GameObject("RunnerB").AddComponent<UILabel>() };
			MultiMoneyRunnerAnime.init(new GameObject("Runners")).StartBonusGame(null,
				new List<MoneyRunnerAnime.MoneyRunner> { new MoneyRunnerAnime.MoneyRunner(true, true, shown[0]), new MoneyRunnerAnime.MoneyRunner(false, true, shown[1]) },
				new MultiMoneyRunnerAnime.MultiMoneyRunnerAnimeData(new List<long> { 100 }), 1, 0, 300);
			g.Until(() => shown[1].text == "300", "both runners at 300");
			// Both runners end at 300; only the first one's text carries the dollar sign.
			Assert.Equal("$300", shown[0].text);
		}
	}

	[Fact]
	public void BonusWinsPlayTheirShowsAndSettle()
	{
		using (Game g = Join())
		{
			const string Card = P + "CardGamePanel/";
			AudioSource audio = SceneManager.audioManager.GetComponent<AudioSource>();
			Func<string> bgm = () => audio.clip.name + (audio.isPlaying ? "" : " stopped");
			// Counts how many of the 15 cells show their highlight frame.
			Func<string> frames = () => Enumerable.Range(0, 15).Count(k => g.Shown("UI Root/GameShowerPanel/img_LightShower_BG/img_LightShower" + (k % 5 * 4 + k / 5 + 2) + "/img_LightShower_Frame")).ToString();
			Func<string> cards = Shown(g, Card + "txt_CardTotal", () => string.Join(" ", Enumerable.Range(1, 5).Select(i => g.Sprite(Card + "img_Card" + i) + " " + g.Label(Card + "img_Card" + i + "/txt_CardOdd"))) + " = " + g.Label(Card + "txt_CardTotal"));
			Func<string> shower = Shown(g, P + "bonus_Ani_Shower", () => g.Sprite(P + "bonus_Ani_Shower"));
			Func<string> bonusMoney = Shown(g, P + "BonusMoneyAnime", () => "shown");
			// Each case gives the lights, bonus type, win, expected marquee kind, a probe, and a
			// value that probe must show at some frame. Two cases repeat a spin to check a second
			// probe.
			var cases = new[]
			{
				new { Name = "bonus game", Lights = "1a2a3a456789123", Type = 1, Win = 2480L, Kind = StringManager.StringID.Game1Bonus_Game, Lines = new int[0],
					Probe = cards, Expect = "img_Card_Front x10 img_Card_Front x10 img_Card_Front x11 img_Card_Back  img_Card_Back  = 2,480" },
				new { Name = "bonus music", Lights = "1a2a3a456789123", Type = 1, Win = 800L, Kind = StringManager.StringID.Game1Bonus_Game, Lines = new int[0], Probe = bgm, Expect = "BGM_Game01_BonusGame" },
				new { Name = "all kind", Lights = "111111111111111", Type = 2, Win = 30000L, Kind = StringManager.StringID.Game1Bonus_AllKind, Lines = Enumerable.Range(1, 25).ToArray(), Probe = frames, Expect = "15" },
				new { Name = "all kind money", Lights = "111111111111111", Type = 2, Win = 30000L, Kind = StringManager.StringID.Game1Bonus_AllKind, Lines = Enumerable.Range(1, 25).ToArray(), Probe = bonusMoney, Expect = "shown" },
				new { Name = "JP1", Lights = "1d2d3d456789123", Type = 3, Win = 50000L, Kind = StringManager.StringID.Game1Bonus_JP1, Lines = new int[0], Probe = shower, Expect = "img_Bonus_JP1" },
				new { Name = "JP2", Lights = "1e2e3e456789123", Type = 4, Win = 60000L, Kind = StringManager.StringID.Game1Bonus_JP2, Lines = new int[0], Probe = shower, Expect = "img_Bonus_JP2" },
			};
			long balance = 500000;
			List<string> music = new List<string>();
			foreach (var c in cases)
			{
				// Each spin costs the 2,000 stake and adds the win. The first case settles at
				// 500,000 + 2,480 − 2,000 = 500,480.
				balance += c.Win - 2000;
				string settled = GameInfo.MoneyToMoneyString(true, balance);
				Spin(g, Reply(Run(balance, c.Lights, 0, 0, c.Lines, c.Type, c.Win)));
				List<string>[] seen = Watch(g, () => Play(g) == "btn_Play_Normal" && g.Label(Money) == settled, c.Name + ": idle at " + settled, c.Probe);
				Assert.True(seen[0].Contains(c.Expect), c.Name + ": " + string.Join(" | ", seen[0]));
				Assert.Equal(BonusText("Ann", c.Kind, GameInfo.MoneyToMoneyString(false, c.Win)), Marquee.Last());
				Assert.False(g.Shown(Card.TrimEnd('/')), c.Name);
				Assert.False(g.Shown(P + "bonus_Ani_Shower"), c.Name);
				// The music is recorded after each bonus; the final check expects every bonus to
				// end back on BGM_Game01.
				music.Add(c.Name + ": " + bgm());
			}

			// a bonus of type 0 (none) is passed over
			Spin(g, Reply(Run(balance - 2000, Plain, 0, 0, null, 0, 0)));
			Idle(g, GameInfo.MoneyToMoneyString(true, balance - 2000));

			int before = Marquee.Count;
			g.Receive(JsonObj.S2C_Game1WinBonus.PotocolID, new JsonObj.S2C_Game1WinBonus { WinBonusList = {
				new JsonObj.S2C_Game1WinBonus.WinBonusObj { BonusType = 3, BonusWinName = "Bob", BonusWinMoney = 5000 },
				new JsonObj.S2C_Game1WinBonus.WinBonusObj { BonusType = 1, BonusWinName = "Ann", BonusWinMoney = 700 } } });
			g.Frames(2);
			// Of the two winners, only the other player's JP1 adds a marquee line; the type 1
			// entry under this player's own name adds none.
			Assert.Equal(before + 1, Marquee.Count);
			Assert.Equal(BonusText("Bob", StringManager.StringID.Game1Bonus_JP1, "5,000"), Marquee.Last());
			Assert.Equal(cases.Select(c => c.Name + ": BGM_Game01"), music);
		}
	}

	[Fact]
	public void FreeSpinsPlayTheQueuedResultsWithoutNewBets()
	{
		using (Game g = Join())
		{
			const string Count = P + "img_FreeWild_NumBG/txt_FreeWild_Num";
			// The first run has a wildCount of 2 and three b icons, so the next two queued runs
			// play as free spins. They settle at 498,500 and then 499,000, with no new bet.
			Spin(g, Reply(Run(498000, "1b2b3b456789123", 0, 2), Run(498500, Plain, 500, 1, new[] { 1 }), Run(499000, "234562345623456", 500, 0, new[] { 2 })));
			List<string>[] seen = Watch(g, () => Play(g) == "btn_Play_Normal" && g.Label(Money) == "$499,000", "idle at $499,000",
				Shown(g, Count, () => g.Label(Count)),
				() => g.Shown(P + "btn_Play") && g.Shown(P + "btn_AutoPlay") ? "buttons" : "no buttons",
				() => g.Sprite(P + "btn_LineCount"),
				() => g.Label(Money));
			// The free-spin counter shows 2, 1, 0, and the play and auto buttons hide only while
			// free runs play.
			Assert.Equal(new[] { "2", "1", "0" }, seen[0]);
			Assert.Equal(new[] { "buttons", "no buttons", "buttons" }, seen[1]);
			Assert.Contains("btn_LineCount_Lock", seen[2]);
			Assert.Equal("btn_LineCount_Normal", g.Sprite(P + "btn_LineCount"));
			// Counting values pass between milestones, so only multiples of 500 are kept to see
			// the three settled balances in order.
			Assert.Equal(new[] { "$498,000", "$498,500", "$499,000" }, seen[3].Where(m => Num(m) % 500 == 0).Distinct());
			Assert.All(seen[3], m => Assert.InRange(Num(m), 498000, 499000));
			Assert.False(g.Shown(P + "img_FreeWild_NumBG"));
			Assert.Equal(Icons("234562345623456"), Cells(g));
		}
	}

	[Fact]
	public void OddsPanelPagesWrapAndCloseResets()
	{
		using (Game g = Join())
		{
			const string O = P + "OddPanel/";
			List<string> pages = new List<string>();
			g.Press(P + "btn_OddList");
			foreach (string b in new[] { "Right", "Right", "Right", "Left", "X" })
			{
				pages.Add(g.Sprite(O + "img_OddPanelInfo"));
				g.Press(O + "btn_OddPanel" + b);
			}
			Assert.False(g.Shown(O.TrimEnd('/')));
			g.Press(P + "btn_OddList");
			pages.Add(g.Sprite(O + "img_OddPanelInfo"));
			// Pages wrap: Right from page 3 goes to page 1, and Left from page 1 goes to page 3.
			// Closing and reopening starts again at page 1.
			Assert.Equal(new[] { 1, 2, 3, 1, 3, 1 }.Select(i => "img_OddPanel_Msg" + i), pages);
		}
	}

	[Fact]
	public void ReelBackgroundCrossFadesToTheNextPicture()
	{
		using (Game g = Join())
		{
			UISprite left = Host.Lookup("UI Root/GameShowerPanel/img_BG_L").GetComponent<UISprite>();
			// The first change comes within 200 frames. The next takes 780 to 820 frames, with the
			// left picture's alpha dipping below 0.5 in between.
			g.Until(() => left.spriteName == "img_BG_02_L", "first picture change", 200);
			int frames = 0;
			float faded = 1;
			g.Until(() => { frames++; faded = Math.Min(faded, left.alpha); return left.spriteName == "img_BG_03_L"; }, "next picture", 1000);
			Assert.InRange(frames, 780, 820);
			Assert.True(faded < 0.5f, "alpha " + faded);
			Assert.Equal("img_BG_03_R", g.Sprite("UI Root/GameShowerPanel/img_BG_R"));
		}
	}

	// Rules of ParseResult2Mission
	[Fact]
	public void ParseCountsBonusIconsPerTypeAndCarriesTheFreeRun()
	{
		using (Game g = new Game())
		{
			// Bonus types count icons as follows: type 1 counts 'a', 3 counts 'd', 4 counts 'e',
			// type 2 counts all 15, and type 0 counts none. In the second run that gives 3, 15, 2,
			// 1, 0. Three b icons mark a run freeWild where two do not. The second run's wildCount
			// of 2 makes the next two runs free.
			List<MissionObj> missions = SceneManager.GamePanel.ParseResult2Mission(new List<Bet.RunResult> {
				Run(1, "bb1234567891234"),
				Run(2, "abcdeab1d2a3b45", 0, 2, null, 1, 10, 2, 20, 3, 30, 4, 40, 0, 50),
				Run(3, Plain), Run(4, "bbb123456712345") });
			Assert.Equal(new[] { MissionObj.RunType.none, MissionObj.RunType.none, MissionObj.RunType.free, MissionObj.RunType.free }, missions.Select(m => m.runType));
			Assert.Equal(new[] { MissionObj.WildType.none, MissionObj.WildType.freeWild, MissionObj.WildType.none, MissionObj.WildType.freeWild }, missions.Select(m => m.wildType));
			Assert.Equal(new[] { 3, 15, 2, 1, 0 }, missions[1].BonusList.Select(b => b.BonusIconCount));
			Assert.Equal(new[] { 10L, 20, 30, 40, 50 }, missions[1].BonusList.Select(b => b.BonusAddMoney));
			Assert.Equal(new long[] { 1, 2, 3, 4 }, missions.Select(m => m.SettleMoney));
			Assert.Equal(2, missions[1].wildCount);
		}
	}
}
