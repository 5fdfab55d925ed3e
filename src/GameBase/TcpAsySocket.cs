/*
 * A TCP client that connects to an IPv4 address on a background thread started by the constructor,
 * sends raw bytes with SendAsync and logs what it receives. Each send waits for that thread to
 * finish. The first send then starts a BeginReceive chain that re-arms itself after every read
 * until the peer closes or a receive fails. Received bytes are only logged, and this class does no
 * packet framing.
 */
using UnityEngine;
using System.Text;
using System.Threading;  
using System.Net;  
using System.Net.Sockets;  
using System;
using System.IO;  

namespace GameBase
{
    /// <summary>
    /// Socket事件類別
    /// </summary>
    public class TcpAsySocket
    {
        #region Parameter

        private Socket _clientSocket;
        private string ServerIP;
        private int ServerPort;

        /// <summary>
        /// Shared by every receive in the chain, so one callback sees at most 2048 bytes and copies
        /// them out before re-arming.
        /// </summary>
        private byte[] _recieveBuffer = new byte[2048];
        private Thread connectThread;
        private bool receiving;
        
        #endregion

        #region 初始化


        public TcpAsySocket(string _ip, int _port)
        {
            ServerIP = _ip;
            ServerPort = _port;

            connectThread = new Thread(new ThreadStart(Connect));
            connectThread.Start();
        }

        
        
        #endregion




        #region Socket Server Connet


        public void Connect()
        {
            receiving = false;
            try
            {
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _clientSocket.Connect(new IPEndPoint(IPAddress.Parse(ServerIP), ServerPort));  //配置服务器IP与端口
                _clientSocket.IOControl(IOControlCode.KeepAliveValues, GetKeepAliveSetting(1, 1000, 1000), null);
            }
            catch (SocketException e)
            {
                // Connection failures are only logged, and the caller is not told.
                Debug.Log(e.Message);
            }

        }

        public void SendServer(string sJson)
        {
            try
            { 
                byte[] SendMsg = System.Text.Encoding.UTF8.GetBytes(sJson);
                SendServer(SendMsg);
            }
            catch (SocketException e)
            {
                Debug.LogWarning(e.Message);
            }
        }


        /// <summary>
        /// Waits for the connect started by the constructor. The first send on a socket starts its
        /// receive loop; ReceiveCallback keeps it going.
        /// </summary>
        public void SendServer(byte[] bt)
        {
            // Join returns at once after the first connect has finished, so later sends do not
            // block here.
            connectThread.Join();
            try
            {
                SendData(bt);
                if (!receiving)
                    _clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
                receiving = true;
            }
            catch (ObjectDisposedException)
            {
                // A disposed socket, such as one shut down by Close, is replaced by reconnecting
                // on the calling thread. Connect resets receiving, so a new receive chain is
                // started after the resend.
                Connect();
                SendData(bt);
                _clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
                receiving = true;
            }

            catch (SocketException e)
            {
                Debug.LogWarning(e.Message);
            }
        }

        private void SendData(byte[] data)
        {
            SocketAsyncEventArgs e = new SocketAsyncEventArgs();
            e.SetBuffer(data, 0, data.Length);
            // SendAsync returns true when the send is still pending and false when it finished
            // synchronously. No Completed handler is attached, so the result is only logged.
            bool sendBool = _clientSocket.SendAsync(e);
            Debug.Log("sendBool = " + sendBool);
        }


        private void ReceiveCallback(IAsyncResult AR)
        {
            int receLenth;
            try
            {
                receLenth = _clientSocket.EndReceive(AR);
            }
            catch (Exception e)
            {
                // Close or a lost connection ends the pending receive here.
                Debug.Log(e.Message);
                return;
            }
            Debug.Log("ReceiveCallback - recieved: " + receLenth + " bytes");


            // A zero-byte read means the peer closed its side, so the socket is shut down and the
            // chain stops.
            if (receLenth <= 0)
            {
                Debug.Log("收到連線中斷");
                Close();
                return;
            }

            byte[] data = new byte[receLenth];
            Array.Copy(_recieveBuffer, 0, data, 0, data.Length);


            string res = "";
            //data size ,len
            res = "byteslen = " + data.Length + " ,byte = ";
            for (int i = 0; i < data.Length; i++)
            {
                res = res + data[i] + ",";
            }
            Debug.Log("收到封包內容為：" + res);

            //不斷地回圈呼叫自己，藉此達到無限接收封包的效果
            _clientSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
        }

        public void Close()
        {

            _clientSocket.Shutdown(SocketShutdown.Both);
            _clientSocket.Close();
        }
        public void CheckConnet()
        {
            Debug.Log("_clientSocket.Available = " + _clientSocket.Available);
        }






        /// <summary>
        /// Packs three 32-bit ints at offsets 0, 4 and 8 in the layout the keep-alive IOControl
        /// expects: the on/off flag, the idle time and the probe interval, both times in
        /// milliseconds.
        /// </summary>
        private byte[] GetKeepAliveSetting(int onOff, int keepAliveTime, int keepAliveInterval)
        {
            byte[] result = new byte[12];
            BitConverter.GetBytes(onOff).CopyTo(result, 0);
            BitConverter.GetBytes(keepAliveTime).CopyTo(result, 4);
            BitConverter.GetBytes(keepAliveInterval).CopyTo(result, 8);
            return result;
        }
        #endregion
    }
}
