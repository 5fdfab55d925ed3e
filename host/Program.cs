// The start: does the host's part of a Unity scene and no more. It creates the root objects that the
// scene holds (SceneManager with its audio, and "UI Root" with the title, login, lobby, game and reel
// panels), runs frames at the engine stand-in's fixed step and, between frames, takes a player's
// commands from standard input:
//   press PATH        OnPress(true), OnPress(false), OnClick on that object, as NGUI's input does
//   type PATH TEXT    the UIInput's value
//   android JSON      SceneManager.Messgae, as the Android host sends it
//   show [PATH]       the active objects under PATH: [sprite name], "label text", (press) on buttons
//   wait N            N frames
//   quit
// Usage: Host [--server HOST:PORT] [--data FOLDER] [--log]
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using GameBase;
using UnityEngine;

public static class Host
{
	/// <summary>Builds the scene as the Game01 scene holds it, with the button sprites that the code
	/// reads before it sets them; its first frame runs SceneManager.Start.</summary>
	public static void BuildScene(string serverIP, int serverPort, string dataFolder)
	{
		Engine.Clear();
		Application.persistentDataPath = dataFolder;
		SceneManager.ServerIP = serverIP;
		SceneManager.ServerPort = serverPort;

		new GameObject("SceneManager").AddComponent<SceneManager>();
		// Music and sounds each have their own object and so their own AudioSource.
		GameObject.Find("SceneManager/AudioManager").AddComponent<AudioManager>();
		GameObject.Find("SceneManager/SoundManager").AddComponent<SoundManager>();
		GameObject.Find("UI Root/GameAllTitlePanel").AddComponent<GameAllTitle.GameAllTitlePanelObj>();
		GameObject.Find("UI Root/LoginPanel").AddComponent<LoginPanlObj>();
		GameObject.Find("UI Root/GameListPanel").AddComponent<GameListPanelObj>();
		GameObject.Find("UI Root/GamePanel").AddComponent<Game01.GamePanelObj>();
		GameObject.Find("UI Root/GameShowerPanel").AddComponent<Game01.GameShowerPanelObj>();
		foreach (string button in new[] { "btn_Play", "btn_AutoPlay", "btn_LineCount", "btn_BetMoney" })
			GameObject.Find("UI Root/GamePanel/" + button).GetComponent<UISprite>().spriteName = button + "_Normal";
		// The first pictures of the odds pages and the reel background, which the code only changes.
		GameObject.Find("UI Root/GamePanel/OddPanel/img_OddPanelInfo").GetComponent<UISprite>().spriteName = "img_OddPanel_Msg1";
		GameObject.Find("UI Root/GameShowerPanel/img_BG_L").GetComponent<UISprite>().spriteName = "img_BG_01_L";
		GameObject.Find("UI Root/GameShowerPanel/img_BG_R").GetComponent<UISprite>().spriteName = "img_BG_01_R";
	}

	/// <summary>The object at path, or null; unlike GameObject.Find it creates nothing.</summary>
	public static GameObject Lookup(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		if (parts[0] != "UI Root" && parts[0] != "SceneManager") return null;
		Transform t = GameObject.Find(parts[0]).transform;
		for (int i = 1; i < parts.Length && t != null; i++)
		{
			Transform next = null;
			for (int c = 0; c < t.childCount && next == null; c++)
				if (t.GetChild(c).gameObject.name == parts[i]) next = t.GetChild(c);
			t = next;
		}
		return t == null ? null : t.gameObject;
	}

	/// <summary>A press as NGUI's input gives it; false when the object is not there or not shown.</summary>
	public static bool Press(string path)
	{
		GameObject go = Lookup(path);
		if (go == null || !go.activeInHierarchy) return false;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		return true;
	}

	public static bool Type(string path, string text)
	{
		GameObject go = Lookup(path);
		UIInput input;
		if (go == null || !go.activeInHierarchy || !go.TryGetComponent(out input)) return false;
		input.value = text;
		return true;
	}

	public static void Android(string json)
	{
		((SceneManager)UnityEngine.Object.FindObjectOfType(typeof(SceneManager))).Messgae(json);
	}

	/// <summary>Each active object under path that shows a sprite or a label: path, [sprite], "text".</summary>
	public static string Show(string path)
	{
		StringBuilder sb = new StringBuilder();
		GameObject go = Lookup(path);
		if (go != null && go.activeInHierarchy) Show(go.transform, path.Trim('/'), sb);
		return sb.ToString();
	}

	static void Show(Transform t, string path, StringBuilder sb)
	{
		UISprite sprite;
		UILabel label;
		UIEventListener button;
		string line = string.Empty;
		if (t.gameObject.TryGetComponent(out sprite))
			line += " [" + sprite.spriteName + (sprite.fillAmount < 1 ? " " + (int)(sprite.fillAmount * 100) + "%" : "") + "]";
		if (t.gameObject.TryGetComponent(out label)) line += " \"" + label.text.Replace("\n", "\\n") + "\"";
		if (t.gameObject.TryGetComponent(out button)) line += " (press)";
		if (line.Length > 0) sb.Append(path).Append(line).Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) Show(child, path + "/" + child.gameObject.name, sb);
		}
	}

	public static void Main(string[] args)
	{
		string server = "127.0.0.1:30001", data = "data";
		Application.logToConsole = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--server") server = args[++i];
			else if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--log") Application.logToConsole = true;
		}
		string[] address = server.Split(':');
		BuildScene(address[0], int.Parse(address[1]), data);

		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		int waitFrames = 0;
		while (!Engine.quitRequested)
		{
			string command;
			if (waitFrames > 0) waitFrames--;
			else if (commands.TryTake(out command)) waitFrames = Run(command.Trim());
			else if (commands.IsCompleted) break;
			Engine.Frame();
			Thread.Sleep((int)(Time.deltaTime * 1000));
		}
		Environment.Exit(0);
	}

	/// <summary>Runs one command; gives the frames to wait before the next.</summary>
	static int Run(string command)
	{
		string[] words = command.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "press":
				if (!Press(rest)) Console.WriteLine("not shown: " + rest);
				break;
			case "type":
				int cut = rest.IndexOf(' ', rest.StartsWith("UI Root") ? 7 : 0);
				if (cut < 0 || !Type(rest.Substring(0, cut), rest.Substring(cut + 1))) Console.WriteLine("no input shown: " + rest);
				break;
			case "android":
				Android(rest);
				break;
			case "show":
				Console.Write(Show(rest.Length > 0 ? rest : "UI Root"));
				Console.WriteLine("--");
				break;
			case "wait":
				return int.Parse(rest);
			case "quit":
				Engine.quitRequested = true;
				break;
			case "":
				break;
			default:
				Console.WriteLine("commands: press PATH | type PATH TEXT | android JSON | show [PATH] | wait N | quit");
				break;
		}
		return 0;
	}
}
