/*
 * Wraps a connected socket, reads from it on a dedicated thread and exchanges length-framed
 * packets with an OnSocketListener. Each outgoing packet is encoded by the listener and wrapped as
 * [length][body][length]. Incoming bytes are put back together in run across reads. Each complete
 * frame is checked and unwrapped by receive, then decoded and passed to received. When the peer
 * closes, a read fails or a bad length arrives, DisConnect closes the socket and reports stoped.
 */
using UnityEngine;
using System.Threading;  
using System.Net.Sockets;  
using System;
using Base.Public;

namespace GameBase
{
    /// <summary>
    /// Socket事件類別
    /// </summary>
    public class TcpSocket
    {
        #region 變數實例化

        /// <summary>
        /// Encode and Decode change the packet body on send and on receive. sended reports each
        /// write with its tag and whether it succeeded, received delivers each decoded packet, and
        /// stoped is called from DisConnect.
        /// </summary>
        public interface OnSocketListener
        {
            byte[] Encode(byte[] bt);
            byte[] Decode(byte[] bt);
            void sended(int tag, byte[] bt, bool result);
            void received(TcpSocket sender, byte[] bt);
            void stoped(TcpSocket stoper);
        }

        public const int SENDTAG_DEFAULT = 0; //封包傳送成功時回傳的tag

        public String ip;
        public int port;
        public int what;
        public int tag1;
        public int tag2;
        public object obj;

        public Thread thread;
        public Socket handler;

        OnSocketListener onSocketListener;

        /// <summary>
        /// Reassembly state kept across reads. waitBtLen is the length field of the frame in
        /// progress (0 between frames). waitBtgetBuffer counts its bytes received after the header,
        /// and waitPartBtList holds the pieces so far. waitLenBt holds leftover header bytes that
        /// are put in front of the next read.
        /// </summary>
        int waitBtLen;
        int waitBtgetBuffer;
        System.Collections.Generic.List<byte[]> waitPartBtList = new System.Collections.Generic.List<byte[]>();
        byte[] waitLenBt = new byte[0];

        #endregion

        /// <summary>
        /// Socket事件接收事件初始化
        /// </summary>
        public TcpSocket(String _ip, int _port, Socket _handler, OnSocketListener _onSocketListener)
        {
            ip = _ip;
            port = _port;
            handler = _handler;
            onSocketListener = _onSocketListener;

            // Reading starts before the constructor returns, so received may be called right away.
            thread = new Thread(run);
            thread.Name = ip + ":" + port + " Receive Thread";
            thread.Start();
        }

        /// <summary>
        /// 開啟接收線程
        /// </summary>
        public void run()
        {
            try
            {
                byte[] buffer;
                while (true)
                {
                    buffer = new byte[1024];
                    SocketError errorCode;
                    int size = handler.Receive(buffer, 0, buffer.Length, SocketFlags.None, out errorCode);
                    if (size <= 0 || errorCode != SocketError.Success)
                        break;

                    // Leftover header bytes from the previous read go in front of the new bytes,
                    // so a length split across two reads is read whole.
                    byte[] data = new byte[waitLenBt.Length + size];
                    Array.Copy(waitLenBt, 0, data, 0, waitLenBt.Length);
                    Array.Copy(buffer, 0, data, waitLenBt.Length, size);
                    waitLenBt = new byte[0];

                    int tryIndex = 0;
                    while (true)
                    {
                        if (waitBtLen == 0)
                        {
                            // At a frame start, fewer than 4 bytes, or exactly a valid header with
                            // no body bytes after it, are kept in waitLenBt for the next read.
                            // Exactly 4 bytes holding a value below 4 fall through and are
                            // rejected below.
                            if (data.Length - tryIndex < 4 || data.Length - tryIndex == 4 && ByteConvert.ByteToInt(data, tryIndex) >= 4)
                            {
                                waitLenBt = new byte[data.Length - tryIndex]; //長度未收完或尚無內容：接在下次接收之前
                                Array.Copy(data, tryIndex, waitLenBt, 0, waitLenBt.Length);
                                break;
                            }
                            waitBtgetBuffer = 0;
                            waitBtLen = ByteConvert.ByteToInt(data, tryIndex); 
                            tryIndex += 4;
                            // The length counts the body plus the trailing length field, so
                            // anything under 4 cannot be a frame. The connection is dropped and
                            // the method returns here, so the DisConnect after the loop is not
                            // reached.
                            if (waitBtLen < 4)
                            {
                                Utility.ShowBt("來自" + ip + ":" + port + " , 收到封包長度錯誤，內容為：", data);
                                waitBtLen = 0;
                                waitPartBtList.Clear();
                                DisConnect();
                                return;
                            }
                        }

                        // The frame is not complete in this read. The rest of data is stored as
                        // one piece, with the 4 header bytes included if this is the frame's first
                        // piece. Example: a 3-byte payload gives length 7 and an 11-byte frame. If
                        // 6 bytes arrive, the piece is 6 bytes and waitBtgetBuffer becomes 2, and
                        // the next 5 bytes finish the frame.
                        if (waitBtLen - waitBtgetBuffer > data.Length - tryIndex)
                        {
                            int partStart = waitBtgetBuffer == 0 ? tryIndex - 4 : tryIndex;
                            byte[] PartData = new byte[data.Length - partStart];
                            Array.Copy(data, partStart, PartData, 0, PartData.Length);
                            waitPartBtList.Add(PartData);
                            waitBtgetBuffer += data.Length - tryIndex;
                            break;
                        }
                        else
                        {
                            int getLen = waitBtLen - waitBtgetBuffer < data.Length - tryIndex ? waitBtLen - waitBtgetBuffer : data.Length - tryIndex;
                            byte[] PushData;
                            int copyStart = 0;
                            if (waitBtgetBuffer == 0)
                            {
                                PushData = new byte[getLen + 4];
                                copyStart = tryIndex - 4;
                            }
                            else
                            {
                                PushData = new byte[getLen];
                                copyStart = tryIndex;
                            }

                            Array.Copy(data, copyStart, PushData, 0, PushData.Length);

                            waitPartBtList.Add(PushData);
                            waitBtgetBuffer += waitBtLen;
                            tryIndex += getLen;

                            // The merged pieces form the whole frame, header and trailer included,
                            // which is what receive checks. If bytes remain after it, the loop
                            // starts on the next frame in the same read.
                            receive(MergeBt(waitPartBtList));

                            waitBtLen = 0;
                            waitPartBtList.Clear();
                            if (tryIndex == data.Length) 
                                break;

                        }
                    }
                }

                // Reached when the peer closes (zero bytes) or Receive reports an error.
                DisConnect();
            }
            catch (Exception e)
            {
                Utility.ShowLog(e.ToString());
                DisConnect();
            }
        }



        public byte[] MergeBt(System.Collections.Generic.List<byte[]> btList)
        {
            byte[] data;
            int size = 0;
            foreach (byte[] LenBt in btList)
                size += LenBt.Length;

            data = new byte[size];

            int index = 0;
            foreach (byte[] LenBt in btList)
            {
                Array.Copy(LenBt, 0, data, index, LenBt.Length);
                index += LenBt.Length;
            }

            return data;
        }





        /// <summary>
        /// 封包傳送
        /// </summary>
        public void Send(byte[] bt)
        {
            Send(SENDTAG_DEFAULT, bt);
        }

        /// <summary>
        /// 封包傳送
        /// </summary>
        public void Send(int sendTag, byte[] bt)
        {
            byte[] data = bt;
            if (onSocketListener != null)
            {
                data = onSocketListener.Encode(bt);
            }
            // Encoding happens before framing, so the length fields cover the encoded size; sended
            // still gets the original, unencoded bytes.
            data = addLenBytes(data);
            try
            {
                SocketError errorCode;
                // If Send throws, the exception is swallowed and sended is not called for that
                // packet.
                handler.Send(data, 0, data.Length, SocketFlags.None, out errorCode);
                Utility.ShowLog("errorCode = " + (errorCode == SocketError.Success));
                if (onSocketListener != null)
                    onSocketListener.sended(sendTag, bt, errorCode == SocketError.Success);
            }
            catch(Exception)
            {

            }
            
        }

        /// <summary>
        /// 封包接收
        /// </summary>
        public void receive(byte[] bt)
        {
            byte[] data;
            // Only state 1 reaches the default case. A failed check is logged with the raw bytes
            // and the packet is dropped, but the connection stays open.
            int state = ByteConvert.checkLenBytes(bt, out data);
            switch (state)
            {
                case 0:
                    Utility.ShowBt("來自" + ip + ":" + port + " , 收到封包長度過短錯誤，內容為：", bt);
                    break;
                case 2:
                    Utility.ShowBt("來自" + ip + ":" + port + " , 收到頭封包長度過長錯誤，內容為：", bt);
                    break;
                case 3:
                    Utility.ShowBt("來自" + ip + ":" + port + " , 收到封包頭尾驗證錯誤，內容為：", bt);
                    break;
                default:
                    Utility.ShowLog("來自" + ip + ":" + port + " , 收到封包正確封包");
                    //============================解密
                    if (onSocketListener != null && data != null)
                    {
                        byte[] newbt = onSocketListener.Decode(data);
                        onSocketListener.received(this, newbt);
                    }


                    break;
            }
        }

        /// <summary>
        /// 關閉Socket
        /// </summary>
        public void Stop()
        {
            try
            {
                handler.Close();
            }
            catch (Exception e)
            {
                Utility.ShowLog(e.ToString());
            }

            Utility.ShowLog("關閉" + ip + ":" + port + "連線");
        }

        public void DisConnect()
        {
            // Stop only closes the socket; this adds the stoped callback so the listener learns
            // the connection has ended.
            Stop();
            if (onSocketListener != null)
                onSocketListener.stoped(this);
        }

        #region 封包
        /// <summary>
        /// 封包加長度
        /// </summary>
        public byte[] addLenBytes(byte[] bt)
        {
            // The stored length is the body size plus 4, written both before and after the body: a
            // 3-byte body gives length 7 and an 11-byte result.
            byte[] bytelength = ByteConvert.IntToByte(bt.Length + 4);
            byte[] newBytes = new byte[bt.Length + bytelength.Length * 2];

            int index = 0;
            Array.Copy(bytelength, 0, newBytes, index, bytelength.Length); //標頭長度
            index += bytelength.Length;
            Array.Copy(bt, 0, newBytes, index, bt.Length); //封包內容
            index += bt.Length;
            Array.Copy(bytelength, 0, newBytes, index, bytelength.Length); //標尾長度
            return newBytes;
        }


        /// <summary>
        /// Same checks and return codes as ByteConvert.checkLenBytes: 1 with the payload in data, 0
        /// for 4 bytes or fewer, 2 for a short or overlong length, and 3 for a mismatched trailer.
        /// </summary>
        public static int checkLenBytes(byte[] HadLenBytes, out byte[] data)
        {
            int state = 1;
            data = null;

            if (HadLenBytes.Length > 4)
            {
                int setLen = ByteConvert.ByteToInt(HadLenBytes, 0);
                int startIndex = 4;

                if (setLen >= 4 && setLen <= HadLenBytes.Length - startIndex)
                {
                    int setLen2 = ByteConvert.ByteToInt(HadLenBytes, startIndex + setLen - 4);
                    if (setLen == setLen2)
                    {
                        data = new byte[setLen - 4];
                        Array.Copy(HadLenBytes, startIndex, data, 0, setLen - 4);
                    }
                    else
                    {
                        state = 3;
                    }
                }
                else
                {
                    state = 2;
                }
            }
            else
            {
                state = 0;
            }

            return state;
        }

        #endregion
    }
}
