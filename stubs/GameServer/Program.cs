// Plain stand-in for the game's TCP game server (not rebuilt): listens on 127.0.0.1, speaks the
// client's own framing (TcpSocket) and packet layout (PotocolManager title + 3-byte ID + JSON), and
// answers every request from in-memory accounts, bank transfers and Game 1 jackpots.
// Run: dotnet run --project stubs/GameServer -- 30001
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using GameBase;
using Game01;
using Newtonsoft.Json;

namespace GameServer
{
	// one player account held in memory
	class Account
	{
		public long UserID;
		public string LoginAccount, Password;	// set only for accounts opened by account login
		public string Name = string.Empty;
		public string PID, PWD;
		public string Play8UID = string.Empty;
		public int IconID = 1, VipLv = 0;
		public long Money = Program.StartMoney, FreezeMoney = 0;
		public int SentTranCount = 0;
		public long BankInfoTime;
		public List<string> TranList = new List<string>();
		public List<long> History = new List<long>();	// last five Game 1 win amounts

		public long Usable { get { return Money - FreezeMoney; } }
		public int CanTranCount { get { return Math.Max(0, Program.TranCountPerDay - SentTranCount); } }
	}

	public class Program : TcpSocket.OnSocketListener
	{
		public const long StartMoney = 500000;			// PersonData's default money
		public const int TranCountPerDay = 10;
		const int NewsVersion = 1;
		const long MinTranMoney = 20000;
		const int HistoryCount = 5;

		static readonly int TitleLen = 1 + PersonData.bt_Version.Length;

		readonly object storeLock = new object();
		readonly List<Account> accounts = new List<Account>();
		readonly Dictionary<TcpSocket, Account> sessions = new Dictionary<TcpSocket, Account>();
		readonly List<JsonObjManager.TranMissionObj> missions = new List<JsonObjManager.TranMissionObj>();
		readonly Random random = new Random();
		long nextUserID = 1, nextTranID = 1;
		long jp1, jp2;

		static void Main(string[] args)
		{
			// the client classes' own log lines (TcpSocket) stay off the console
			UnityEngine.Application.logToConsole = false;
			Start(int.Parse(args[0]));
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}

		/// <summary>Listens on 127.0.0.1 (port 0: a free one) and serves clients on its own thread.</summary>
		public static TcpListener Start(int port)
		{
			Program server = new Program();
			GameInfo defaults = new GameInfo();
			server.jp1 = defaults.Game01JackPoint1;
			server.jp2 = defaults.Game01JackPoint2;

			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Print("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			new System.Threading.Thread(() =>
			{
				try
				{
					while (true)
					{
						Socket client = listener.AcceptSocket();
						new TcpSocket("127.0.0.1", ((IPEndPoint)client.RemoteEndPoint).Port, client, server);
					}
				}
				catch (SocketException)
				{
					// the listener was stopped
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		// one line per request on stdout (the client's Debug.Log goes to stderr); Console is synchronized
		static void Print(string line)
		{
			Console.WriteLine(line);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public byte[] Encode(byte[] bt) { return bt; }
		public byte[] Decode(byte[] bt) { return bt; }
		public void sended(int tag, byte[] bt, bool result) { }

		public void stoped(TcpSocket stoper)
		{
			lock (storeLock)
				sessions.Remove(stoper);
			Print(stoper.ip + ":" + stoper.port + " closed");
		}

		// bt = title (DeviceID + version) + 3-byte PotocolID + StringLenToByte(JSON)
		public void received(TcpSocket sender, byte[] bt)
		{
			byte[] id = new byte[3];
			Array.Copy(bt, TitleLen, id, 0, 3);
			string json = bt.Length > TitleLen + 3 ? ByteConvert.ByteToStringLen(bt, TitleLen + 3) : "{}";
			byte[] replyID;
			object reply;
			lock (storeLock)
				reply = Answer(sender, id, json, out replyID);

			string line = sender.ip + ":" + sender.port + " " + id[0] + "," + id[1] + "," + id[2] + " " + json + " -> ";
			if (reply == null)
			{
				Print(line + "(unknown request, no reply)");
				return;
			}
			string replyJson = JsonConvert.SerializeObject(reply);
			Print(line + replyID[0] + "," + replyID[1] + "," + replyID[2] + " " + replyJson);

			byte[] body = ByteConvert.StringLenToByte(replyJson);
			byte[] packet = new byte[3 + body.Length];
			Array.Copy(replyID, 0, packet, 0, 3);
			Array.Copy(body, 0, packet, 3, body.Length);
			sender.Send(packet);
		}

		// computes the reply to one request; called under storeLock
		object Answer(TcpSocket sender, byte[] id, string json, out byte[] replyID)
		{
			Account me;
			sessions.TryGetValue(sender, out me);
			// every login variant answers 0,0,100
			replyID = id[0] == 0 && id[1] == 0 ? JsonObjManager.S2C_UserLoginOK.PotocolID : id;

			switch ((id[0] << 16) | (id[1] << 8) | id[2])
			{
				// ---- login ----
				case 0x000000:
				{
					string name = JsonConvert.DeserializeObject<JsonObjManager.C2S_UserCreateAccount>(json).Name;
					if (string.IsNullOrEmpty(name))
						return LoginFail(JsonObjManager.ErrorCode.MemberError_UserNameNull);
					if (FindByName(name, null) != null)
						return LoginFail(JsonObjManager.ErrorCode.MemberError_UserNameExist);
					Account a = NewAccount();
					a.Name = name;
					return LoginOK(sender, a);
				}
				case 0x000001:
				{
					JsonObjManager.C2S_UserFastLogin req = JsonConvert.DeserializeObject<JsonObjManager.C2S_UserFastLogin>(json);
					Account a = accounts.Find(x => x.PID == req.PID && x.PWD == req.PWD);
					return a == null ? LoginFail(JsonObjManager.ErrorCode.Fast_KeyError) : LoginOK(sender, a);
				}
				case 0x000002:
				{
					JsonObjManager.C2S_UserLogin req = JsonConvert.DeserializeObject<JsonObjManager.C2S_UserLogin>(json);
					Account a = accounts.Find(x => x.LoginAccount != null && x.LoginAccount == req.Account);
					if (a == null)
					{
						// unknown account: opened with no name, the client then asks for one
						a = NewAccount();
						a.LoginAccount = req.Account;
						a.Password = req.Password;
					}
					else if (a.Password != req.Password)
						return LoginFail(JsonObjManager.ErrorCode.Fast_KeyError);
					return LoginOK(sender, a);
				}
				case 0x000003:
				{
					string code = JsonConvert.DeserializeObject<JsonObjManager.C2S_Play8Login>(json).AuthCode;
					Account a = FindByPlay8(code);
					return a == null ? LoginFail(JsonObjManager.ErrorCode.Play8Error_Play8UIDNoneUser) : LoginOK(sender, a);
				}

				// ---- user ----
				case 0x000100:
				{
					JsonObjManager.S2C_UserChangeNameOK r = new JsonObjManager.S2C_UserChangeNameOK();
					string name = JsonConvert.DeserializeObject<JsonObjManager.C2S_UserChangeName>(json).Name;
					if (!LoggedIn(me, r))
						return r;
					if (string.IsNullOrEmpty(name))
						Fail(r, JsonObjManager.ErrorCode.MemberError_UserNameNull);
					else if (FindByName(name, me) != null)
						Fail(r, JsonObjManager.ErrorCode.MemberError_UserNameExist);
					else
						me.Name = name;
					r.Name = me.Name;
					return r;
				}
				case 0x000101:
				{
					JsonObjManager.S2C_UserChangeIconOK r = new JsonObjManager.S2C_UserChangeIconOK();
					if (!LoggedIn(me, r))
						return r;
					me.IconID = JsonConvert.DeserializeObject<JsonObjManager.C2S_UserChangeIcon>(json).IconID;
					r.IconID = me.IconID;
					return r;
				}
				case 0x000102:
				{
					JsonObjManager.S2C_UserPlay8BindOK r = new JsonObjManager.S2C_UserPlay8BindOK();
					string code = JsonConvert.DeserializeObject<JsonObjManager.C2S_UserPlay8Bind>(json).AuthCode;
					if (!LoggedIn(me, r))
						return r;
					Account owner = FindByPlay8(code);
					if (owner != null && owner != me)
						Fail(r, JsonObjManager.ErrorCode.Play8Error_Play8UIDHasBinder);
					else
						me.Play8UID = code;
					r.Play8UID = me.Play8UID;
					return r;
				}
				case 0x000103:
				{
					JsonObjManager.S2C_UserPlay8FbBindOK r = new JsonObjManager.S2C_UserPlay8FbBindOK();
					if (!LoggedIn(me, r))
						return r;
					if (me.Play8UID.Length > 0)
						Fail(r, JsonObjManager.ErrorCode.Play8Error_Play8UIDReBinder);
					else
						me.Play8UID = "FB" + me.PID;
					r.Play8UID = me.Play8UID;
					return r;
				}
				case 0x00010A:
				{
					JsonObjManager.S2C_UserAddMoneyOK r = new JsonObjManager.S2C_UserAddMoneyOK();
					if (!LoggedIn(me, r))
						return r;
					me.Money += JsonConvert.DeserializeObject<JsonObjManager.C2S_UserAddMoney>(json).addMoney;
					r.UserMoney = me.Money;
					return r;
				}

				// ---- system ----
				case 0xFF0101:
				{
					JsonObjManager.S2C_GetMarqueeOK r = new JsonObjManager.S2C_GetMarqueeOK();
					foreach (Account a in accounts)
						r.MarqueeList.Add("歡迎新玩家 " + (a.Name.Length > 0 ? a.Name : "#" + a.PID) + " 加入！");
					return r;
				}

				// ---- bank ----
				case 0x000200:
				{
					JsonObjManager.S2C_BankTranMoneyOK r = new JsonObjManager.S2C_BankTranMoneyOK();
					JsonObjManager.C2S_BankTranMoney req = JsonConvert.DeserializeObject<JsonObjManager.C2S_BankTranMoney>(json);
					if (!LoggedIn(me, r))
						return r;
					Account to = string.IsNullOrEmpty(req.TranToName) ? null : FindByName(req.TranToName, null);
					if (to == null)
						Fail(r, JsonObjManager.ErrorCode.BankError_TranTarget);
					else if (req.TranToMoney < MinTranMoney)
						Fail(r, JsonObjManager.ErrorCode.BankError_TranMoney);
					else if (req.TranToMoney > me.Usable)
						Fail(r, JsonObjManager.ErrorCode.BankError_MoneyNotEnough);
					else
					{
						JsonObjManager.TranMissionObj m = new JsonObjManager.TranMissionObj();
						m.TranID = nextTranID++;
						m.TranFromUserID = me.UserID;
						m.TranToUserID = to.UserID;
						m.TranStartTime = Now();
						m.TranMoney = req.TranToMoney;
						m.state = (int)JsonObjManager.TranMissionState.WaitConfirm;
						missions.Add(m);
						me.Money -= req.TranToMoney;
						me.SentTranCount++;
						me.BankInfoTime = m.TranStartTime;
						if (req.isAddTranList && !me.TranList.Contains(to.Name))
							me.TranList.Add(to.Name);
					}
					r.UserMoney = me.Money;
					r.nowCanTranCount = me.CanTranCount;
					r.CanTranMaxMoney = me.Usable;
					r.FreezeMoney = me.FreezeMoney;
					r.LastBankInfoRefrshTime = me.BankInfoTime;
					return r;
				}
				case 0x000201:
				{
					JsonObjManager.S2C_BankGetTranInfoOK r = new JsonObjManager.S2C_BankGetTranInfoOK();
					if (!LoggedIn(me, r))
						return r;
					foreach (JsonObjManager.TranMissionObj m in missions)
					{
						if (m.TranToUserID == me.UserID)
							r.TranInList.Add(Info(m, m.TranFromUserID));
						if (m.TranFromUserID == me.UserID)
							r.TranOutList.Add(Info(m, m.TranToUserID));
					}
					return r;
				}
				case 0x000202:
				{
					JsonObjManager.S2C_BankGetTranListOK r = new JsonObjManager.S2C_BankGetTranListOK();
					if (!LoggedIn(me, r))
						return r;
					r.TranList.AddRange(me.TranList);
					return r;
				}
				case 0x000203:
				{
					JsonObjManager.S2C_BankConfirmTranOK r = new JsonObjManager.S2C_BankConfirmTranOK();
					JsonObjManager.C2S_BankConfirmTran req = JsonConvert.DeserializeObject<JsonObjManager.C2S_BankConfirmTran>(json);
					r.IsAccept = req.IsAccept;
					r.tranMissionID = req.tranMissionID;
					if (!LoggedIn(me, r))
						return r;
					JsonObjManager.TranMissionObj m = missions.Find(x => x.TranID == req.tranMissionID);
					if (m == null || m.TranToUserID != me.UserID)
						Fail(r, JsonObjManager.ErrorCode.BankError_TranIDError);
					else if (m.state != (int)JsonObjManager.TranMissionState.WaitConfirm)
						Fail(r, JsonObjManager.ErrorCode.BankError_State);
					else
					{
						// accept pays the recipient, refuse returns the money to the sender
						Account payee = req.IsAccept ? me : FindByID(m.TranFromUserID);
						payee.Money += m.TranMoney;
						m.state = (int)(req.IsAccept ? JsonObjManager.TranMissionState.Received : JsonObjManager.TranMissionState.Canceled);
						m.TranEndTime = Now();
					}
					// the client overwrites its balance with UserMoney even on failure
					r.UserMoney = me.Money;
					return r;
				}

				// ---- Game 1 ----
				case 0x010001:
				{
					JsonObj.S2C_Game1JoinOK r = new JsonObj.S2C_Game1JoinOK();
					if (!LoggedIn(me, r))
						return r;
					r.TableNo = 1;
					r.JP1 = jp1;
					r.JP2 = jp2;
					r.HistoryList.AddRange(me.History);
					return r;
				}
				case 0x010100:
				{
					JsonObj.S2C_Game1BettingOK r = new JsonObj.S2C_Game1BettingOK();
					JsonObj.C2S_Game1Betting req = JsonConvert.DeserializeObject<JsonObj.C2S_Game1Betting>(json);
					if (!LoggedIn(me, r))
						return r;
					long stake = req.LineCount * req.BetMoney;
					if (stake > me.Usable)
						Fail(r, JsonObjManager.ErrorCode.BankError_MoneyNotEnough);
					else
					{
						me.Money -= stake;
						// jackpots grow by a small share of each stake
						jp1 += stake / 100;
						jp2 += stake / 200;
						JsonObj.S2C_Game1BettingOK.RunResult run = new JsonObj.S2C_Game1BettingOK.RunResult();
						// no Free icon: the stand-in has no free spins to give
						for (int i = 0; i < run.LightList.Length; i++)
							do run.LightList[i] = random.Next(1, 15);
							while (run.LightList[i] == (int)MissionObj.LightIcon.Free);
						// no paytable here: no win lines, AddMoney stays 0
						me.Money += run.AddMoney;
						run.SettleMoney = me.Money;
						r.RunResultList.Add(run);
						me.History.Add(run.AddMoney);
						if (me.History.Count > HistoryCount)
							me.History.RemoveAt(0);
					}
					r.JP1 = jp1;
					r.JP2 = jp2;
					return r;
				}
			}
			return null;
		}

		Account NewAccount()
		{
			Account a = new Account();
			a.UserID = nextUserID++;
			a.PID = (100000 + a.UserID).ToString();
			a.PWD = random.Next(0x10000000, int.MaxValue).ToString("x8");
			a.BankInfoTime = Now();
			accounts.Add(a);
			return a;
		}

		Account FindByName(string name, Account except)
		{
			return accounts.Find(x => x != except && x.Name == name);
		}

		Account FindByPlay8(string code)
		{
			return string.IsNullOrEmpty(code) ? null : accounts.Find(x => x.Play8UID == code);
		}

		Account FindByID(long userID)
		{
			return accounts.Find(x => x.UserID == userID);
		}

		JsonObjManager.TranInfoObj Info(JsonObjManager.TranMissionObj m, long otherUserID)
		{
			JsonObjManager.TranInfoObj info = new JsonObjManager.TranInfoObj(m);
			info.TranTargetName = FindByID(otherUserID).Name;
			return info;
		}

		JsonObjManager.S2C_UserLoginOK LoginOK(TcpSocket sender, Account a)
		{
			sessions[sender] = a;
			JsonObjManager.S2C_UserLoginOK r = new JsonObjManager.S2C_UserLoginOK();
			r.UserID = a.UserID;
			r.Name = a.Name;
			r.Money = a.Money;
			r.VipLv = a.VipLv;
			r.PID = a.PID;
			r.PWD = a.PWD;
			r.IconID = a.IconID;
			r.Play8ID = a.Play8UID;
			r.NewsVersion = NewsVersion;
			r.nowCanTranCount = a.CanTranCount;
			r.CanTranMaxMoney = a.Usable;
			r.FreezeMoney = a.FreezeMoney;
			r.LastBankInfoRefrshTime = a.BankInfoTime;
			return r;
		}

		static JsonObjManager.S2C_UserLoginOK LoginFail(JsonObjManager.ErrorCode code)
		{
			JsonObjManager.S2C_UserLoginOK r = new JsonObjManager.S2C_UserLoginOK();
			Fail(r, code);
			return r;
		}

		// r is a JsonObjManager or a Game01.JsonObj response: both carry IsRequestSuccess and ErrorCode
		static void Fail(dynamic r, JsonObjManager.ErrorCode code)
		{
			r.IsRequestSuccess = false;
			r.ErrorCode = (int)code;
		}

		// requests after login need the connection's account; without one the reply is key error 1
		static bool LoggedIn(Account me, dynamic r)
		{
			if (me == null)
				Fail(r, JsonObjManager.ErrorCode.Fast_KeyError);
			return me != null;
		}
	}
}
