/*
 * Defines the JSON message shapes exchanged with a server: request classes prefixed C2S, reply and
 * push classes prefixed S2C, A2U classes, and shared enums and transfer records. Classes deriving
 * from JsonObjBase serialize themselves with Newtonsoft.Json through getJsonString, and
 * getJsonObjByteData passes that string to ByteConvert.StringLenToByte to get bytes. Each C2S and
 * S2C class carries a static three-byte PotocolID. Most request/reply pairs share one ID, such as
 * C2S_GetMarquee and S2C_GetMarqueeOK both holding FF 01 01, but the login reply has its own.
 * Every class ending in OK, and S2C_BaseError, derives from JsonResponseObjBase, which adds an
 * error code and success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GameBase;

public class JsonObjManager
{
    public JsonObjManager()
    {
    }
    /// <summary>
    /// Base for messages that serialize themselves. getJsonString works on the runtime type, so
    /// public fields declared on subclasses appear in the output.
    /// </summary>
    public class JsonObjBase
    {
        public JsonObjBase()
        {

        }
        public string getJsonString()
        {
            // SerializeObject is called on this, so every public instance field of the subclass is
            // written. Newtonsoft.Json skips static fields by default, so PotocolID is not part of
            // the JSON text.
            string jsonStr = JsonConvert.SerializeObject(this);
            return jsonStr;
        }
        public byte[] getJsonObjByteData()
        {
            // Serialization runs again on every call. The JSON string from getJsonString is handed
            // to ByteConvert.StringLenToByte, and its result is returned as is.
            byte[] returnBytes = ByteConvert.StringLenToByte(getJsonString());
            return returnBytes;
        }
    }
    /// <summary>
    /// ErrorCode defaults to 0, which is the value of the ErrorCode enum's None member.
    /// IsRequestSuccess defaults to true, so a reply built without touching either field reads as a
    /// success.
    /// </summary>
    public class JsonResponseObjBase : JsonObjBase
    {
        public int ErrorCode = 0;
        public bool IsRequestSuccess = true;
    }

    #region A2U

    /// <summary>
    /// The A2U classes do not derive from JsonObjBase, so they have neither getJsonString nor a
    /// PotocolID.
    /// </summary>
    public class A2U_Message
    {
        public int Tag;
        public string AuthCode;

    }
    public class A2U_PayBack
    {
        public int Tag;
        public string BuyKey;

    }

    #endregion
    #region 系統通用
    /// <summary>
    /// Error reply with its own ID. ErrorMsg starts as an empty string rather than null, so
    /// serialization writes "" when no message is set.
    /// </summary>
    public class S2C_BaseError : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0xFF, 0x00, 99 };
        public string ErrorMsg = string.Empty;
    }
    public class C2S_GetRenewInfo : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0xFF, 0x01, 0x00 };
    }

    public class S2C_GetRenewInfoOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0xFF, 0x01, 0x00 };
        public int LastMarquee;
        public int LastNews = 0;
    }
    public class C2S_GetMarquee : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0xFF, 0x01, 0x01 };
    }

    public class S2C_GetMarqueeOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0xFF, 0x01, 0x01 };
        /// <summary>
        /// Starts as an empty list, so a reply with no marquee entries serializes as an empty array
        /// instead of null.
        /// </summary>
        public List<string> MarqueeList = new List<string>();
    }
    /// <summary>
    /// Derives from JsonObjBase rather than JsonResponseObjBase, so unlike the OK replies it
    /// carries no ErrorCode or IsRequestSuccess.
    /// </summary>
    public class S2C_AddMarquee : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0xFF, 0x01, 0x02 };
        public string AddMarqueeMsg = string.Empty;
    }
    #endregion

    #region 系統會員

    public class C2S_UserCreateAccount : JsonObjBase
    {
        /// <summary>
        /// C2S_UserCreateAccount, C2S_UserFastLogin, C2S_UserLogin and C2S_Play8Login use IDs 00 00
        /// 00 through 00 00 03. None of these matches the ID of S2C_UserLoginOK.
        /// </summary>
        public static byte[] PotocolID = new byte[3] { 0x00, 0x00, 0x00 };
        public string Name;
    }

    public class C2S_UserFastLogin : JsonObjBase
    {
        public static byte[] PotocolID = new byte[3] { 0x00, 0x00, 0x01 };
        public string PID;
        public string PWD;
    }

    public class C2S_UserLogin : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x00, 0x02 };
        public string Account;
        public string Password;
    }

    public class C2S_Play8Login : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x00, 0x03 };
        public string AuthCode;
    }

    /// <summary>
    /// Single login reply with ID 00 00 64, distinct from every login request ID, carrying the
    /// profile and bank limits. When left unset, Play8ID is an empty string and NewsVersion is 1.
    /// </summary>
    public class S2C_UserLoginOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x00, 0x64 };
        public long UserID;
        public string Name;
        public long Money;
        public int VipLv;
        public string PID;
        public string PWD;
        public int IconID;
        public string Play8ID = string.Empty;
        public int NewsVersion = 1;
        public int nowCanTranCount;
        public long CanTranMaxMoney;
        public long FreezeMoney;
        public long LastBankInfoRefrshTime;
    }


    public class C2S_UserChangeName : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x00 };
        public string Name;
    }

    public class S2C_UserChangeNameOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x00 };
        public string Name;
    }
    public class C2S_UserChangeIcon : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x01 };
        public int IconID;
    }

    public class S2C_UserChangeIconOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x01 };
        public int IconID;
    }
    public class C2S_UserPlay8Bind : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x02 };
        public string AuthCode;
    }

    public class S2C_UserPlay8BindOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x02 };
        public string Play8UID;
    }

    public class C2S_UserPlay8FbBind : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x03 };
    }
    public class S2C_UserPlay8FbBindOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x03 };
        public string Play8UID;
    }

    public class C2S_UserAddMoney : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x0A };
        public long addMoney;
    }

    public class S2C_UserAddMoneyOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x01, 0x0A };
        public long UserMoney;
    }
    #endregion

    #region 系統銀行

    public class C2S_BankTranMoney : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x00 };
        public string TranToName;
        public long TranToMoney;
        public bool isAddTranList = false;
    }

    /// <summary>
    /// Repeats the bank limit fields of S2C_UserLoginOK (nowCanTranCount, CanTranMaxMoney,
    /// FreezeMoney, LastBankInfoRefrshTime) alongside the new UserMoney.
    /// </summary>
    public class S2C_BankTranMoneyOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x00 };
        public long UserMoney;
        public int nowCanTranCount;
        public long CanTranMaxMoney;
        public long FreezeMoney;
        public long LastBankInfoRefrshTime;
    }

    public class C2S_BankGetTranInfo : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x01 };
    }

    public class S2C_BankGetTranInfoOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x01 };
        /// <summary>
        /// Both lists start empty, so a user with no transfers in one direction gets an empty array
        /// for it rather than null.
        /// </summary>
        public List<TranInfoObj> TranInList = new List<TranInfoObj>();
        public List<TranInfoObj> TranOutList = new List<TranInfoObj>();
    }

    public class C2S_BankGetTranList : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x02 };
    }

    public class S2C_BankGetTranListOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x02 };
        public List<string> TranList = new List<string>();
    }

    public class C2S_BankConfirmTran : JsonObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x03 };
        public bool IsAccept;
        public long tranMissionID;
    }

    /// <summary>
    /// Echoes IsAccept and tranMissionID from C2S_BankConfirmTran back, together with the resulting
    /// UserMoney.
    /// </summary>
    public class S2C_BankConfirmTranOK : JsonResponseObjBase
    {
        public static byte[] PotocolID = new byte[] { 0x00, 0x02, 0x03 };
        public bool IsAccept;
        public long tranMissionID;
        public long UserMoney;
    }
    #endregion

    #region 其他

    /// <summary>
    /// Every member has an explicit value, so inserting a member does not renumber the others.
    /// Values group by prefix: 1 to 11 for Fast_ and MemberError_, 21 to 29 for BankError_, 81 to
    /// 86 for Play8Error_, 101 to 104 for server state, and 10000 for DBError_.
    /// </summary>
    public enum ErrorCode
    { 
        None=0,
        Fast_KeyError = 1,
        MemberError_UserNameExist = 10,
        MemberError_UserNameNull=11,
        BankError_TranTarget=21,
        BankError_TranMoney=22,
        BankError_MoneyNotEnough=23,
        BankError_TranCountOverLimit=24,
        BankError_MoneyOverLimit=25,
        BankError_TranIDError=26,
        BankError_ConfirmInfo=27,
        BankError_TimeOver=28,
        BankError_State=29,
        Play8Error_ConnetError=81,
        Play8Error_Play8AuthError=82,
        Play8Error_Play8UIDNoneUser=83,
        Play8Error_Play8UIDHasBinder=84,
        Play8Error_Play8UIDReBinder=85,
        Play8Error_UserHasBinder=86,
        OutdatedVersion=101,
        ServerMaintenance=102,
        GameServerMaintenance=103,
        InBlackList=104,
        DBError_ProcessError=10000


    }

    /// <summary>
    /// Numbered 0 to 4. The int state fields of TranInfoObj and TranMissionObj default to 0, which
    /// is WaitConfirm.
    /// </summary>
    public enum TranMissionState { WaitConfirm=0,Received=1,Canceled=2,Freezed=3,TimeOut=4}

    public class TranInfoObj
    {
        public long TranID;
        public string TranTargetName;
        public long TranStartTime;
        public long TranEndTime;
        public long TranMoney;
        public int state = 0;

        /// <summary>
        /// The class also has a parameterized constructor, so Newtonsoft.Json uses this public
        /// parameterless one when deserializing lists of TranInfoObj.
        /// </summary>
        public TranInfoObj() { }

        /// <summary>
        /// Copies the ID, both times, the amount and the state from the mission. TranTargetName is
        /// not set here and stays null until the caller assigns it. The from and to user IDs are
        /// not carried over.
        /// </summary>
        public TranInfoObj(TranMissionObj missionObj)
        {
            this.TranID = missionObj.TranID;
            this.TranStartTime = missionObj.TranStartTime;
            this.TranEndTime = missionObj.TranEndTime;
            this.TranMoney = missionObj.TranMoney;
            this.state = missionObj.state;
        }

    }

    /// <summary>
    /// Holds both sides of a transfer by user ID. The TranInfoObj constructor reads every field
    /// except TranFromUserID and TranToUserID.
    /// </summary>
    public class TranMissionObj
    {
        public long TranID;
        public long TranFromUserID;
        public long TranToUserID;
        public long TranStartTime;
        public long TranEndTime;
        public long TranMoney;
        public int state = 0;
    }

    #endregion 
}
