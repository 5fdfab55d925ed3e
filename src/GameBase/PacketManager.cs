/*
 * Receives server packets from the TCP client's callbacks and routes each one by its first three
 * bytes to a handler. The handler turns the rest of the packet into a Json.NET object. Every
 * decoded reply, and the connect, failure and stop events, go to
 * SceneManager.ChangeToMainThreadRun, which queues a UiContorler method for SceneManager.Update to
 * run later. Handlers that change the player's profile write the PersonData from
 * UiContorler.getPersonData directly, before they queue the UI call, so the queued method runs
 * after the new values are in place.
 */
using GameBase;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace GameBase
{
    /// <summary>
    /// Serves as the callback object that SceneManager.Start hands to TcpSynSocketClient; only the
    /// five interface methods below are called from the socket side.
    /// </summary>
    public class PacketManager : TcpSynSocketClient.OnClientSocketCallBack
    {
        /// <summary>
        /// Holds the socket reported by a successful connect. It stays null until then, and neither
        /// stoped nor connectFail clears it.
        /// </summary>
        public TcpSocket ServerConnect = null;
        public PacketManager()
        {
        }

        /// <summary>
        /// The socket is stored before receiveOnConnet is queued, so UI code run from the queue
        /// already sees ServerConnect set.
        /// </summary>
        void TcpSynSocketClient.OnClientSocketCallBack.connect(TcpSocket connect)
        {
            Base.Public.Utility.ShowLog("連線成功");
            this.ServerConnect = connect;

            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveOnConnet);
        }

        /// <summary>
        /// A failed connect leaves ServerConnect untouched and gives the UI the same
        /// receiveConnectBreak notice as a dropped link.
        /// </summary>
        void TcpSynSocketClient.OnClientSocketCallBack.connectFail(TcpSocket connect)
        {
            Base.Public.Utility.ShowLog("與伺服器連線失敗");
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveConnectBreak);
        }

        /// <summary>
        /// Only logs; tag, bytes and result are not read, and nothing is passed on to the UI.
        /// </summary>
        void TcpSynSocketClient.OnClientSocketCallBack.sended(int tag, byte[] bt, bool result)
        {
            Base.Public.Utility.ShowLog("送出封包成功");
        }

        /// <summary>
        /// Every incoming packet, whatever its codes, goes straight to ReceiveFromLobbyServer on
        /// the calling thread.
        /// </summary>
        void TcpSynSocketClient.OnClientSocketCallBack.received(TcpSocket sender, byte[] bt)
        {
            Base.Public.Utility.ShowLog("收到封包");
            ReceiveFromLobbyServer(bt);
        }

        /// <summary>
        /// A stop and a failed connect both end in receiveConnectBreak, so the UI call alone cannot
        /// tell them apart.
        /// </summary>
        void TcpSynSocketClient.OnClientSocketCallBack.stoped(TcpSocket stoper)
        {
            Base.Public.Utility.ShowLog("連線斷線");
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveConnectBreak);
        }

        #region S2C_Command

        /// <summary>
        /// Routes by a three-level code: bt[0] picks a group, bt[1] a subgroup and bt[2] the
        /// message, and the bytes from index 3 on are the JSON payload. For example {0,0,100,...}
        /// reaches LoginOK and {255,0,99,...} reaches BaseError. Codes with no case, and the listed
        /// cases that only break, are dropped with no log and no UI call.
        /// </summary>
        public void ReceiveFromLobbyServer(byte[] bt)
        {
            // The payload is cut once, before the switch, so every handler gets the same copy. It
            // is null when the packet has nothing past the three code bytes.
            byte[] dataByte = CutDataByte(bt);
            switch (bt[0])
            {
                // Group 255 leads to the error handler and the two marquee handlers.
                case 255:
                    switch (bt[1])
                    {
                        case 0:
                            switch (bt[2])
                            {
                                case 0:
                                    break;

                                case 99:
                                    BaseError(dataByte);
                                    break;
                            }
                            break;

                        case 1:
                            switch (bt[2])
                            {
                                case 0:
                                    break;

                                case 1:
                                    GetMarquee(dataByte);
                                    break;

                                case 2:
                                    AddMarqueeMsg(dataByte);
                                    break;
                            }
                            break;
                    }
                    break;

                // Group 0 leads to the login, profile-change, money and bank handlers.
                case 0:

                    switch (bt[1])
                    {
                        case 0:
                            switch (bt[2])
                            {
                                case 0:
                                    break;

                                case 100:
                                    LoginOK(dataByte);
                                    break;
                            }
                            break;

                        case 1:
                            switch (bt[2])
                            {
                                case 10:
                                    AddMoneyOK(dataByte);
                                    break;

                                case 0:
                                    UserChangeNameOK(dataByte);
                                    break;

                                case 1:
                                    UserChangeIconOK(dataByte);
                                    break;

                                case 2:
                                    UserPlay8BindOK(dataByte);
                                    break;

                                case 3:
                                    UserPlay8BindFbOK(dataByte);
                                    break;
                            }
                            break;

                        case 2:
                            switch (bt[2])
                            {
                                case 0:
                                    BankTranMoneyOK(dataByte);
                                    break;

                                case 1:
                                    BankGetTranInfoOK(dataByte);
                                    break;

                                case 2:
                                    BankGetTranListOK(dataByte);
                                    break;

                                case 3:
                                    BankConfirmTranOK(dataByte);
                                    break;
                            }
                            break;
                    }
                    break;

                // Group 1 leads to the Game01 join, betting and bonus handlers.
                case 1:

                    switch (bt[1])
                    {
                        case 0:
                            switch (bt[2])
                            {
                                case 1:
                                    Game1JoinOK(dataByte);
                                    break;
                            }
                            break;

                        case 1:
                            switch (bt[2])
                            {
                                case 0:
                                    Game1BettingOK(dataByte);
                                    break;

                                case 1:
                                    Game1WinBonus(dataByte);
                                    break;
                            }
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns the bytes after the three code bytes as a new array. A 10-byte packet gives
        /// start 3 and length 7, copying bt[3] through bt[9]. A packet of three bytes or fewer
        /// returns null rather than an empty array.
        /// </summary>
        public byte[] CutDataByte(byte[] bt)
        {
            byte[] dataByte = null;
            if (bt.Length > 3)
            {
                int start = 3;
                int lenght = bt.Length - start;
                dataByte = new byte[lenght];
                Array.Copy(bt, start, dataByte, 0, lenght);
            }
            return dataByte;
        }

        public void GetRenewInfo(byte[] bt)
        {
            // Each handler follows the same pattern: read the payload as text from index 0,
            // deserialize it into the reply type, then queue a UI method. Json.NET throws on text
            // that is not valid JSON, and that exception leaves the handler before anything is
            // queued.
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_GetRenewInfoOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_GetRenewInfoOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.getRenewInfo, jsonObj);
        }

        /// <summary>
        /// Only MarqueeList is passed on to getMarquee, not the whole reply.
        /// </summary>
        public void GetMarquee(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_GetMarqueeOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_GetMarqueeOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.getMarquee, jsonObj.MarqueeList);
        }

        /// <summary>
        /// Passes just the AddMarqueeMsg field to the UI.
        /// </summary>
        public void AddMarqueeMsg(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_AddMarquee jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_AddMarquee>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.AddMarqueeMsg, jsonObj.AddMarqueeMsg);
        }

        public void BaseError(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_BaseError jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_BaseError>(json);
            // The params array carries two items in this order, ErrorCode then ErrorMsg, and
            // baseError receives them in that order.
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.baseError, jsonObj.ErrorCode, jsonObj.ErrorMsg);
        }

        /// <summary>
        /// On success, copies the reply's profile and bank fields into PersonData and then queues
        /// renewLogin with NewsVersion. PID feeds both the fast-login info and UID.
        /// </summary>
        public void LoginOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_UserLoginOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_UserLoginOK>(json);
            if (jsonObj.IsRequestSuccess)
            {
                PersonData personData = SceneManager.UiContorler.getPersonData();
                personData.name = jsonObj.Name;
                personData.money = jsonObj.Money;
                personData.LV = jsonObj.VipLv;
                personData.changeFastLoginInfo(jsonObj.PID, jsonObj.PWD);
                personData.iconID = jsonObj.IconID;
                personData.Play8ID = jsonObj.Play8ID;
                personData.UID = jsonObj.PID;
                personData.nowCanTranCount = jsonObj.nowCanTranCount;
                personData.CanTranMaxMoney = jsonObj.CanTranMaxMoney;
                personData.FreezeMoney = jsonObj.FreezeMoney;
                personData.LastBankInfoRefrshTime = jsonObj.LastBankInfoRefrshTime;
                SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.renewLogin, jsonObj.NewsVersion);
            }
            else
            {
                // ErrorCode 104 goes to the general error display with an empty message. Any other
                // code hands the whole reply to receiveAuoLoginError.
                Debug.Log("登入失敗，jsonObj.ErrorCode = " + jsonObj.ErrorCode);
                // There is no case for a zero or unset code, so it takes the default path to
                // receiveAuoLoginError.
                switch (jsonObj.ErrorCode)
                {
                    case 104:
                        SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.baseError, jsonObj.ErrorCode, string.Empty);
                        break;

                    default:
                        SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveAuoLoginError, jsonObj);
                        break;
                }
            }
        }

        /// <summary>
        /// Passes only UserMoney on; PersonData.money is not written here.
        /// </summary>
        public void AddMoneyOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_UserAddMoneyOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_UserAddMoneyOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveAddMoneyBack, jsonObj.UserMoney);
        }

        /// <summary>
        /// The new Name is stored only on success, but the UI is notified in both cases with the
        /// full reply.
        /// </summary>
        public void UserChangeNameOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_UserChangeNameOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_UserChangeNameOK>(json);
            if (jsonObj.IsRequestSuccess)
            {
                PersonData personData = SceneManager.UiContorler.getPersonData();
                personData.name = jsonObj.Name;
            }
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveChangeUserNameOK, jsonObj);
        }

        /// <summary>
        /// Writes IconID without checking a success flag. The no-argument overload queues
        /// receiveChangeUserIconOK with a null argument array.
        /// </summary>
        public void UserChangeIconOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_UserChangeIconOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_UserChangeIconOK>(json);
            PersonData personData = SceneManager.UiContorler.getPersonData();
            personData.iconID = jsonObj.IconID;
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveChangeUserIconOK);
        }

        /// <summary>
        /// On success, stores Play8UID as PersonData.Play8ID; the reply is queued in both cases.
        /// </summary>
        public void UserPlay8BindOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_UserPlay8BindOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_UserPlay8BindOK>(json);
            if (jsonObj.IsRequestSuccess)
            {
                PersonData personData = SceneManager.UiContorler.getPersonData();
                personData.Play8ID = jsonObj.Play8UID;
            }
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveUserPlay8BindOK, jsonObj);
        }

        /// <summary>
        /// Same flow as UserPlay8BindOK, using the S2C_UserPlay8FbBindOK reply type and its own UI
        /// method.
        /// </summary>
        public void UserPlay8BindFbOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_UserPlay8FbBindOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_UserPlay8FbBindOK>(json);
            if (jsonObj.IsRequestSuccess)
            {
                PersonData personData = SceneManager.UiContorler.getPersonData();
                personData.Play8ID = jsonObj.Play8UID;
            }
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveUserPlay8FbBindOK, jsonObj);
        }

        /// <summary>
        /// Success updates money, transfer count, transfer limit, frozen money and refresh time
        /// before queueing receiveBankTranMoneyOK. Failure leaves PersonData as it was and sends
        /// the reply to receiveBankTranMoneyError.
        /// </summary>
        public void BankTranMoneyOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_BankTranMoneyOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_BankTranMoneyOK>(json);
            if (jsonObj.IsRequestSuccess)
            {
                PersonData personData = SceneManager.UiContorler.getPersonData();
                personData.money = jsonObj.UserMoney;
                personData.nowCanTranCount = jsonObj.nowCanTranCount;
                personData.CanTranMaxMoney = jsonObj.CanTranMaxMoney;
                personData.FreezeMoney = jsonObj.FreezeMoney;
                personData.LastBankInfoRefrshTime = jsonObj.LastBankInfoRefrshTime;
                SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveBankTranMoneyOK, jsonObj);
            }
            else
            {
                SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveBankTranMoneyError, jsonObj);
            }
        }

        /// <summary>
        /// Queues the reply unchanged and does not touch PersonData. BankGetTranListOK below does
        /// the same with the list reply.
        /// </summary>
        public void BankGetTranInfoOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_BankGetTranInfoOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_BankGetTranInfoOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveBankGetTranInfoOK, jsonObj);
        }

        public void BankGetTranListOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_BankGetTranListOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_BankGetTranListOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveBankGetTranListOK, jsonObj);
        }

        /// <summary>
        /// Sets money from UserMoney with no success check, then queues the full reply.
        /// </summary>
        public void BankConfirmTranOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            JsonObjManager.S2C_BankConfirmTranOK jsonObj = JsonConvert.DeserializeObject<JsonObjManager.S2C_BankConfirmTranOK>(json);
            PersonData personData = SceneManager.UiContorler.getPersonData();
            personData.money = jsonObj.UserMoney;

            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveBankConfirmTranOK, jsonObj);
        }

        /// <summary>
        /// Game01 replies use the Game01.JsonObj types and are queued as they are, with no
        /// PersonData change.
        /// </summary>
        public void Game1JoinOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            Game01.JsonObj.S2C_Game1JoinOK jsonObj = JsonConvert.DeserializeObject<Game01.JsonObj.S2C_Game1JoinOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveGame1JoinOK, jsonObj);
        }

        public void Game1BettingOK(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            Game01.JsonObj.S2C_Game1BettingOK jsonObj = JsonConvert.DeserializeObject<Game01.JsonObj.S2C_Game1BettingOK>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveGame1BettingOK, jsonObj);
        }

        /// <summary>
        /// Reached by the code triple 1,1,1, the last entry in the routing table.
        /// </summary>
        public void Game1WinBonus(byte[] bt)
        {
            string json = ByteConvert.ByteToStringLen(bt, 0);
            Game01.JsonObj.S2C_Game1WinBonus jsonObj = JsonConvert.DeserializeObject<Game01.JsonObj.S2C_Game1WinBonus>(json);
            SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.receiveGame1WinBonus, jsonObj);
        }

        #endregion S2C_Command
    }
}
