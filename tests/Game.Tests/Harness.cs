using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameBase;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the start joins it: the scene built by Host.BuildScene, the game server
/// stand-in on a free loopback port, frames run until the answer is on screen.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	public TcpListener Server;
	public int Port;
	readonly List<string> log = new List<string>();
	string exception;

	readonly Action beforeStart;

	/// <summary>Starts the server (unless withServer is false) and the game; beforeStart runs on the
	/// built scene before its first frame.</summary>
	public Game(bool withServer = true, Action<string> files = null, Action beforeStart = null)
	{
		Directory.CreateDirectory(Data);
		if (files != null) files(Data);
		if (withServer)
		{
			Server = GameServer.Program.Start(0);
			Port = ((IPEndPoint)Server.LocalEndpoint).Port;
		}
		else
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}
		this.beforeStart = beforeStart;
		Application.logToConsole = false;
		Application.logMessageReceived += OnLog;
		Launch();
	}

	/// <summary>The game again on the same server and data folder, as a player starting it anew.</summary>
	public void Restart()
	{
		Close();
		Launch();
	}

	void Launch()
	{
		// Statics the last run left: the string table (init adds to it), the queue, the saved login.
		StringManager.stringList.Clear();
		SceneManager.waitRunList.Clear();
		SceneManager.nowScene = SceneManager.scene.init;
		PersonData.PID = string.Empty;
		PersonData.PWD = string.Empty;
		PersonData.NewsVersion = 0;
		lock (log) log.Clear();
		exception = null;
		Host.BuildScene("127.0.0.1", Port, Data);
		if (beforeStart != null) beforeStart();
		Frames(1);
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		lock (log) log.Add(type + ": " + condition);
		if (type == LogType.Exception && exception == null) exception = type + ": " + condition;
	}

	public List<string> Log { get { lock (log) return log.ToList(); } }

	public bool Logged(string text) { return Log.Any(l => l.Contains(text)); }

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
			Assert.True(exception == null, exception);
		}
	}

	/// <summary>Runs frames until the condition holds; a millisecond's sleep a frame gives the game's
	/// threads (start, connection) their time, so the default bound is at least 3 seconds.</summary>
	public void Until(Func<bool> condition, string what, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition()) return;
			Frames(1);
			Thread.Sleep(1);
		}
		Assert.Fail("not reached: " + what + "\n" + Screen);
	}

	public void UntilShown(string path) { Until(() => Shown(path), path + " shown"); }

	public void Press(string path) { Assert.True(Host.Press(path), "not shown: " + path); }

	public void Type(string path, string text) { Assert.True(Host.Type(path, text), "no input: " + path); }

	public string Screen { get { return Host.Show("UI Root"); } }

	public bool Shown(string path)
	{
		GameObject go = Host.Lookup(path);
		return go != null && go.activeInHierarchy;
	}

	public string Label(string path) { return Host.Lookup(path).GetComponent<UILabel>().text; }

	public string Sprite(string path) { return Host.Lookup(path).GetComponent<UISprite>().spriteName; }

	/// <summary>A reply as the server would send it, through the client's own packet routing.</summary>
	public void Receive(byte[] id, object reply)
	{
		byte[] body = ByteConvert.StringLenToByte(Newtonsoft.Json.JsonConvert.SerializeObject(reply));
		SceneManager.packetManager.ReceiveFromLobbyServer(id.Concat(body).ToArray());
	}

	public const string Title = "UI Root/GameAllTitlePanel";
	public const string Alert = Title + "/AlertPanel";

	public string AlertText { get { return Shown(Alert) ? Label(Alert + "/txt_Alert_Msg") : null; } }

	/// <summary>New player: closes the rules, logs in as a guest with this name, waits for the lobby.</summary>
	public void GuestLogin(string name)
	{
		UntilShown(Title + "/RulePanel");
		// A request sent before the connection is up is dropped (TcpSynSocketClient.OnRun).
		Until(() => Logged("連線成功"), "connected");
		Press(Title + "/RulePanel/btn_Rule_Close");
		Press("UI Root/LoginPanel/Button/btn_TitlePanel_GuestLogin");
		Type(Title + "/ChangeNamePanel/Input_Name", name);
		Press(Title + "/ChangeNamePanel/btn_ChangeName_Sumit");
		UntilShown("UI Root/GameListPanel");
	}

	void Close()
	{
		int breaks = Log.Count(l => l.Contains("連線斷線"));
		if (SceneManager.connetionManager != null) SceneManager.connetionManager.Close();
		// The socket's thread queues the break after this log line; the next Launch clears the
		// queue, which must not race that Add.
		for (int i = 0; i < 1000 && Log.Count(l => l.Contains("連線斷線")) == breaks; i++) Thread.Sleep(1);
		Thread.Sleep(20);
	}

	public void Dispose()
	{
		Close();
		Application.logMessageReceived -= OnLog;
		if (Server != null) Server.Stop();
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}
}
