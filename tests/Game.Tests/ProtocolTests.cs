/*
 * Tests the networking layer beneath the UI. TcpSocket framing is checked over a real loopback
 * connection, and TcpSynSocketClient send order over IPv6. The tests also cover SceneManager's
 * queue of callbacks handed to the main thread, the byte layout of a request from PotocolManager,
 * and how PacketManager routes replies by their 3-byte header. Work on other threads is awaited by
 * polling. Tests that use the static SceneManager.waitRunList clear it first or last, so entries
 * left by one test cannot break another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameBase;
using Xunit;

public class ProtocolTests
{
	/// <summary>Collects what a TcpSocket hands on.</summary>
	class Sink : TcpSocket.OnSocketListener
	{
		public readonly List<byte[]> Received = new List<byte[]>();
		public bool Stopped;
		public byte[] Encode(byte[] bt) { return bt; }
		public byte[] Decode(byte[] bt) { return bt; }
		public void sended(int tag, byte[] bt, bool result) { }
		public void received(TcpSocket sender, byte[] bt) { lock (Received) Received.Add(bt); }
		public void stoped(TcpSocket stoper) { Stopped = true; }
	}

	/// <summary>
	/// Builds a frame: a BitConverter length equal to the payload length plus 4, then the payload,
	/// then the same length again. For a 6-byte payload the length is 10, and the frame is 14
	/// bytes.
	/// </summary>
	static byte[] Frame(byte[] payload)
	{
		byte[] len = BitConverter.GetBytes(payload.Length + 4);
		return len.Concat(payload).Concat(len).ToArray();
	}

	static void Wait(Func<bool> condition)
	{
		// Polls up to 200 times at 10 ms (about 2 seconds), then checks once more so that a
		// timeout fails the test instead of passing silently.
		for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(10);
		Assert.True(condition());
	}

	[Fact]
	public void SocketFramesPacketsBothWaysAcrossReadsAndDropsABadLength()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		using (Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
		{
			client.Connect(listener.LocalEndpoint);
			Sink sink = new Sink();
			TcpSocket socket = new TcpSocket("127.0.0.1", 0, listener.AcceptSocket(), sink);

			// One packet split over two reads, then two packets in one read.
			byte[] first = Frame(new byte[] { 1, 2, 3, 4, 5, 6 });
			// Five bytes are the 4-byte length plus one payload byte. The pause makes the rest
			// likely to arrive in a separate read, so TcpSocket must hold a partial frame.
			client.Send(first.Take(5).ToArray());
			Thread.Sleep(50);
			client.Send(first.Skip(5).ToArray());
			client.Send(Frame(new byte[] { 7 }).Concat(Frame(new byte[] { 8, 9 })).ToArray());
			Wait(() => sink.Received.Count == 3);
			Assert.Equal(new[] { "1,2,3,4,5,6", "7", "8,9" }, sink.Received.Select(b => string.Join(",", b)));

			// A 1,024-byte read that ends 3 bytes into the next length, then a length sent before its payload.
			client.Send(Frame(new byte[1013]).Concat(Frame(new byte[] { 10 })).ToArray());
			Thread.Sleep(50);
			byte[] late = Frame(new byte[] { 11 });
			// Only the length goes first; the payload and trailing length follow after a pause.
			client.Send(late.Take(4).ToArray());
			Thread.Sleep(50);
			client.Send(late.Skip(4).ToArray());
			Wait(() => sink.Received.Count == 6);
			// The three frames after the first three carry payloads of 1013, 1 and 1 bytes, and
			// the last two carry the values 10 and 11.
			Assert.Equal(new[] { 1013, 1, 1 }, sink.Received.Skip(3).Select(b => b.Length));
			Assert.Equal(new[] { 10, 11 }, sink.Received.Skip(4).Select(b => (int)b[0]));
			Assert.False(sink.Stopped);

			// The other way: length + 4, payload, the same length.
			socket.Send(new byte[] { 42, 43 });
			byte[] buffer = new byte[64];
			int size = client.Receive(buffer);
			// Outgoing packets use the same framing: for 42, 43 the bytes are a length of 6, the
			// payload, and 6 again.
			Assert.Equal(Frame(new byte[] { 42, 43 }), buffer.Take(size).ToArray());

			// A length under 4 closes the connection.
			client.Send(BitConverter.GetBytes(2).Concat(new byte[] { 0, 0, 0, 0 }).ToArray());
			Wait(() => sink.Stopped);
			// The count stays at 6: nothing from the bad frame reaches the listener.
			Assert.Equal(6, sink.Received.Count);
		}
		listener.Stop();
	}

	[Fact]
	public void ClientReachesAnIPv6AddressAndSendsInCallOrder()
	{
		TcpListener listener = new TcpListener(IPAddress.IPv6Loopback, 0);
		listener.Start();
		PacketManager packets = new PacketManager();
		TcpSynSocketClient client = new TcpSynSocketClient("::1", ((IPEndPoint)listener.LocalEndpoint).Port, packets);
		client.Connect();
		// ServerConnect is set once the connection is made; the test polls for it before accepting
		// on the listener.
		Wait(() => packets.ServerConnect != null);
		using (Socket server = listener.AcceptSocket())
		{
			// Three thousand one-byte sends, each framed as 9 bytes: a 4-byte length, the payload
			// at index 4, and the trailing length. (byte)i wraps, so the expected values are i %
			// 256.
			for (int i = 0; i < 3000; i++) client.SendServer(new byte[] { (byte)i });
			List<int> got = new List<int>();
			byte[] buffer = new byte[9];
			for (int i = 0; i < 3000; i++)
			{
				// Receive can return part of a frame, so the loop reads until all 9 bytes are in
				// the buffer.
				for (int n = 0; n < 9; ) n += server.Receive(buffer, n, 9 - n, SocketFlags.None);
				got.Add(buffer[4]);
			}
			Assert.Equal(Enumerable.Range(0, 3000).Select(i => i % 256), got);
		}
		client.Close();
		listener.Stop();
		// Clears the static queue so that nothing this test left there runs in later tests.
		SceneManager.waitRunList.Clear();
	}

	[Fact]
	public void CallbacksQueuedFromAnotherThreadRunOnceEachInOrder()
	{
		SceneManager.waitRunList.Clear();
		List<int> ran = new List<int>();
		Thread socket = new Thread(() =>
		{
			for (int i = 0; i < 30000; i++)
			{
				// The for variable is shared by every iteration, so each callback captures its own
				// copy.
				int k = i;
				SceneManager.ChangeToMainThreadRun(arg => ran.Add(k));
			}
		});
		// Update is private and is invoked through reflection to drain the queue as a Unity frame
		// would.
		MethodInfo update = typeof(SceneManager).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
		SceneManager manager = new SceneManager();
		socket.Start();
		while (socket.IsAlive || SceneManager.waitRunList.Count > 0) update.Invoke(manager, null);
		Assert.Equal(Enumerable.Range(0, 30000), ran);
	}

	[Fact]
	public void RequestLayoutIsTitleThenIdThenLengthPrefixedJson()
	{
		byte[] bt = PotocolManager.getSendLoginPotocol("acc", "pw");
		// DeviceID, the 4-byte version, the 3-byte ID 0,0,2, then a short length and UTF-16 JSON.
		Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 0, 0, 2 }, bt.Take(8).ToArray());
		// Bytes 8–9 hold the JSON's byte count as an Int16, and the JSON starts at 10. UTF-16
		// takes two bytes per character, so the total length is 10 + 2 × characters.
		string json = Encoding.Unicode.GetString(bt, 10, BitConverter.ToInt16(bt, 8));
		Assert.Equal("{\"Account\":\"acc\",\"Password\":\"pw\"}", json);
		Assert.Equal(10 + json.Length * 2, bt.Length);
		// In a betting request the 3-byte ID sits at offsets 5 to 7.
		Assert.Equal(new byte[] { 1, 1, 0 }, Game01.PotocolObj.getSendGame1BettingPotocol(25, 80).Skip(5).Take(3).ToArray());
	}

	[Fact]
	public void RepliesAreRoutedByTheirHeaderAndUnknownHeadersDropped()
	{
		SceneManager.waitRunList.Clear();
		SceneManager.personData = new PersonData();
		PacketManager packets = new PacketManager();
		byte[] body = ByteConvert.StringLenToByte("{\"IconID\":5}");
		packets.ReceiveFromLobbyServer(new byte[] { 9, 9, 9 }.Concat(body).ToArray());
		// Headers 9,9,9 and 0,1,9 match no handler: both are dropped without touching personData
		// or queuing anything.
		packets.ReceiveFromLobbyServer(new byte[] { 0, 1, 9 }.Concat(body).ToArray());
		Assert.Empty(SceneManager.waitRunList);
		packets.ReceiveFromLobbyServer(new byte[] { 0, 1, 1 }.Concat(body).ToArray());
		// Header 0,1,1 sets iconID from the body at once and queues exactly one callback for the
		// main thread.
		Assert.Equal(5, SceneManager.personData.iconID);
		Assert.Single(SceneManager.waitRunList);
		SceneManager.waitRunList.Clear();
	}
}
