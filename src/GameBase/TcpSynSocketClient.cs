/*
 * A client that connects to a host on a background thread, wraps the connected socket in a
 * TcpSocket and passes that socket's events on to an OnClientSocketCallBack. Encode and Decode
 * return the bytes unchanged, so packets go out as they are inside the length frame. Each send is
 * queued and then pushed by its own thread through OnRun, which holds the queue lock while
 * writing.
 */
using UnityEngine;
using System.Text;
using System.Threading;  
using System.Net;  
using System.Net.Sockets;  
using System;
using System.IO;
using Base.Public;

namespace GameBase
{
    /// <summary>
    /// Socket事件類別
    /// </summary>
    public class TcpSynSocketClient : TcpSocket.OnSocketListener, Runnable.OnRunListener
    {
        #region 實例化

        public interface OnClientSocketCallBack
        {
            void connect(TcpSocket connect);
            void connectFail(TcpSocket connect);
            void sended(int tag, byte[] bt, bool result);
            void received(TcpSocket sender, byte[] bt);
            void stoped(TcpSocket stoper);
        }

        String ip;
        int port;

        public Socket handler;
        TcpSocket LinkSocket;
        OnClientSocketCallBack onClientSocketCallBack;

        #endregion

        #region 初始化
        public TcpSynSocketClient(string _ip, int _port, OnClientSocketCallBack _onClientSocketCallBack)
        {
            ip = _ip;
            port = _port;
            onClientSocketCallBack = _onClientSocketCallBack;
        }

        #endregion

        #region Socket Server Connet


        public void Connect()
        {
            Thread cThread = new Thread(new ThreadStart(ConnectRunnable));
            cThread.Start();
        }

        private void ConnectRunnable()
        {
            try
            {
                #region 取得 IP ADDRESS
                // Only the first address returned by DNS is tried. The socket's address family
                // follows that address, so an IPv6 result gets an IPv6 socket.
                IPAddress ipAddr = Dns.GetHostAddresses(ip)[0];
                #endregion
                #region 封裝 IPEndPoint，表示遠端裝置的網路位置
                IPEndPoint ipEndpoint = new IPEndPoint(ipAddr, port);
                #endregion
                #region 建立 Socket，用來連線 Server
                handler = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                handler.Connect(ipEndpoint);
                #endregion


                // Creating the TcpSocket starts its receive thread, so received callbacks can
                // begin before connect is reported.
                LinkSocket = new TcpSocket(ipEndpoint.Address.ToString(), ipEndpoint.Port, handler,this);
                if (onClientSocketCallBack != null)
                {
                    onClientSocketCallBack.connect(LinkSocket);
                }
            }
            catch (Exception e)
            {
                if (handler != null)
                    handler.Close();
                if (onClientSocketCallBack != null)
                {
                    // LinkSocket is passed as it stands: null if no wrapper has been created yet,
                    // otherwise the one from this attempt or an earlier one.
                    onClientSocketCallBack.connectFail(LinkSocket);
                }
                Utility.ShowLog("建立連線失敗,失敗原因：" + e.ToString());
            }

        }

        #region SendServer
        public void SendServer(string sJson)
        {
            try
            {
                byte[] SendMsg = System.Text.Encoding.UTF8.GetBytes(sJson);
                SendServer(SendMsg);
            }
            catch (SocketException e)
            {
                Utility.ShowLog(e.Message);
            }
        }


        /// <summary>
        /// Each send runs on its own thread; the queue makes them go out one at a time, in call order.
        /// </summary>
        System.Collections.Generic.Queue<Runnable> sendQueue = new System.Collections.Generic.Queue<Runnable>();

        public void SendServer(byte[] bt)
        {
            Runnable nRunner = new Runnable(this);
            // The bytes are stored under the default tag so OnRun can read them back with the same
            // key.
            nRunner.obj.Add(TcpSocket.SENDTAG_DEFAULT, bt); 
            lock (sendQueue)
                sendQueue.Enqueue(nRunner);
            Thread nThread = new Thread(new ThreadStart(nRunner.run));
            nThread.Start();
        }
        #endregion

        public void Close()
        {
            // Stop closes the socket but does not call stoped itself.
            if(LinkSocket!=null)
                LinkSocket.Stop();
        }

        /// <summary>
        /// 主要看 ClientSocket.Available，如果仍有資料未傳送，則會遲遲不 close ClientSocket，本案例並未使用
        /// </summary>
        public void CheckConnet()
        {
            Utility.ShowLog("_clientSocket.Available = " + handler.Available);
        }
        #endregion

        #region SocketListener
        public byte[] Encode(byte[] bt)
        {
            return bt;
        }

        public byte[] Decode(byte[] bt)
        {
            return bt;
        }

        public void sended(int tag, byte[] bt, bool result)
        {
            if (onClientSocketCallBack != null)
            {
                onClientSocketCallBack.sended(tag, bt, result);
            }
        }

        public void received(TcpSocket receiver, byte[] bt)
        {
            if (onClientSocketCallBack != null)
            {
                onClientSocketCallBack.received(receiver,bt);
            }
        }

        public void stoped(TcpSocket stoper)
        {
            if (onClientSocketCallBack != null)
            {
                onClientSocketCallBack.stoped(stoper);
            }
        }

        public void OnRun(Runnable runner)
        {
            lock (sendQueue)
            {
                // The head of the queue is taken, not the runner passed in, so whichever thread
                // gets the lock first sends the oldest bytes. With no connection yet, those bytes
                // are dequeued and dropped.
                byte[] bt = (byte[])sendQueue.Dequeue().obj[TcpSocket.SENDTAG_DEFAULT];
                if (LinkSocket != null)
                {
                    LinkSocket.Send(TcpSocket.SENDTAG_DEFAULT,bt);
                }
            }
        }
        #endregion
    }
}
