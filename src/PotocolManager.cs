/*
 * Builds outgoing packets by laying a title, a protocol ID and a JSON body end to end. The title
 * is one DeviceID byte followed by PersonData.bt_Version. Each request method fills a
 * JsonObjManager request, serializes it with getJsonObjByteData and pairs it with that type's
 * static PotocolID. Fast login, login, Play8 login and account creation go through
 * getFistLoginPotocol, and the other requests through getNormalPotocol. Both paths produce the
 * same title bytes.
 */
using GameBase;
using Newtonsoft.Json;
using System;

public class PotocolManager
{
    public PotocolManager()
    {
    }

    #region Title

    /// <summary>
    /// Returns exactly what getNormalTitleArray returns, so first-login and normal packets start
    /// with identical bytes.
    /// </summary>
    public static byte[] getFirstLoginTitleArray()
    {
        return getNormalTitleArray();
    }

    /// <summary>
    /// The length is 1 + bt_Version.Length. With a 4-byte version the title is 5 bytes: DeviceID at
    /// index 0 and the version at 1 to 4. A new array is built on each call, so later changes to
    /// bt_Version show up in later packets.
    /// </summary>
    public static byte[] getNormalTitleArray()
    {
        int titleLenght = 1 + PersonData.bt_Version.Length;
        byte[] title = new byte[titleLenght];
        int titleStart = 0;

        title[titleStart] = PersonData.DeviceID;
        titleStart += 1;//DeviceID u8
        Array.Copy(PersonData.bt_Version, 0, title, titleStart, PersonData.bt_Version.Length);
        return title;
    }

    #endregion Title

    #region 發送封包

    public static byte[] getFistLoginPotocol(byte[] bt_PotocolID, byte[] bt_data)
    {
        byte[] title = getFirstLoginTitleArray();
        return getNormalSendServerPotocol(title, bt_PotocolID, bt_data);
    }

    public static byte[] getNormalPotocol(byte[] bt_PotocolID, byte[] bt_data)
    {
        byte[] title = getNormalTitleArray();
        return getNormalSendServerPotocol(title, bt_PotocolID, bt_data);
    }

    /// <summary>
    /// Copies the three arrays back to back into one buffer sized to their sum. With a 5-byte
    /// title, a 3-byte ID and a 40-byte body, the packet is 48 bytes: title at 0–4, ID at 5–7 and
    /// body from 8. A null argument throws when its Length is read.
    /// </summary>
    public static byte[] getNormalSendServerPotocol(byte[] bt_Title, byte[] bt_PotocolID,
        byte[] bt_data)
    {
        int lenght = 0;
        lenght += bt_Title.Length;
        lenght += bt_PotocolID.Length;
        lenght += bt_data.Length;

        byte[] potocol = new byte[lenght];

        int start = 0;
        Array.Copy(bt_Title, 0, potocol, start, bt_Title.Length);
        start += bt_Title.Length;

        Array.Copy(bt_PotocolID, 0, potocol, start, bt_PotocolID.Length);
        start += bt_PotocolID.Length;

        Array.Copy(bt_data, 0, potocol, start, bt_data.Length);
        start += bt_data.Length;

        return potocol;
    }

    /// <summary>
    /// Reads the static PersonData.PID and PWD, so those must be set before this packet is built.
    /// </summary>
    public static byte[] getSendAutoLoginPotocol()
    {
        JsonObjManager.C2S_UserFastLogin jsonObj = new JsonObjManager.C2S_UserFastLogin();
        jsonObj.PID = PersonData.PID;
        jsonObj.PWD = PersonData.PWD;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getFistLoginPotocol(JsonObjManager.C2S_UserFastLogin.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    /// <summary>
    /// Uses the first-login title, as the other requests sent before login do.
    /// </summary>
    public static byte[] getSendLoginPotocol(string account, string password)
    {
        JsonObjManager.C2S_UserLogin jsonObj = new JsonObjManager.C2S_UserLogin();
        jsonObj.Account = account;
        jsonObj.Password = password;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getFistLoginPotocol(JsonObjManager.C2S_UserLogin.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendPlay8LoginPotocol(string code)
    {
        JsonObjManager.C2S_Play8Login jsonObj = new JsonObjManager.C2S_Play8Login();
        jsonObj.AuthCode = code;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getFistLoginPotocol(JsonObjManager.C2S_Play8Login.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendCreateUserPotocol(string name)
    {
        JsonObjManager.C2S_UserCreateAccount jsonObj = new JsonObjManager.C2S_UserCreateAccount();
        jsonObj.Name = name;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getFistLoginPotocol(JsonObjManager.C2S_UserCreateAccount.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    /// <summary>
    /// From here on, every request is framed with getNormalPotocol.
    /// </summary>
    public static byte[] getSendAddMoneyPotocol(long addMoney)
    {
        JsonObjManager.C2S_UserAddMoney jsonObj = new JsonObjManager.C2S_UserAddMoney();
        jsonObj.addMoney = addMoney;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_UserAddMoney.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    /// <summary>
    /// A request with no fields set still sends whatever getJsonObjByteData produces for it as the
    /// body.
    /// </summary>
    public static byte[] getSendGetMarqueePotocol()
    {
        JsonObjManager.C2S_GetMarquee jsonObj = new JsonObjManager.C2S_GetMarquee();
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_GetMarquee.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendChangeUserName(string _Name)
    {
        JsonObjManager.C2S_UserChangeName jsonObj = new JsonObjManager.C2S_UserChangeName();
        jsonObj.Name = _Name;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_UserChangeName.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendChangeUserIcon(int _iconID)
    {
        JsonObjManager.C2S_UserChangeIcon jsonObj = new JsonObjManager.C2S_UserChangeIcon();
        jsonObj.IconID = _iconID;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_UserChangeIcon.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendUserPlay8Bind(string AuthCode)
    {
        JsonObjManager.C2S_UserPlay8Bind jsonObj = new JsonObjManager.C2S_UserPlay8Bind();
        jsonObj.AuthCode = AuthCode;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_UserPlay8Bind.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendUserPlay8FbBind()
    {
        JsonObjManager.C2S_UserPlay8FbBind jsonObj = new JsonObjManager.C2S_UserPlay8FbBind();
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_UserPlay8FbBind.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    /// <summary>
    /// The three arguments map one to one onto C2S_BankTranMoney fields before serialization.
    /// </summary>
    public static byte[] getSendBankTranMoney(string _TranToName, long _TranToMoney, bool _isAddTranList)
    {
        JsonObjManager.C2S_BankTranMoney jsonObj = new JsonObjManager.C2S_BankTranMoney();
        jsonObj.TranToName = _TranToName;
        jsonObj.TranToMoney = _TranToMoney;
        jsonObj.isAddTranList = _isAddTranList;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_BankTranMoney.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendBankGetTranInfo()
    {
        JsonObjManager.C2S_BankGetTranInfo jsonObj = new JsonObjManager.C2S_BankGetTranInfo();
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_BankGetTranInfo.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    public static byte[] getSendBankGetTranList()
    {
        JsonObjManager.C2S_BankGetTranList jsonObj = new JsonObjManager.C2S_BankGetTranList();
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_BankGetTranList.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    /// <summary>
    /// Sends both the accept flag and the transfer ID in one body.
    /// </summary>
    public static byte[] getSendBankConfirmTran(bool _IsAccept, long _tranMissionID)
    {
        JsonObjManager.C2S_BankConfirmTran jsonObj = new JsonObjManager.C2S_BankConfirmTran();
        jsonObj.IsAccept = _IsAccept;
        jsonObj.tranMissionID = _tranMissionID;
        byte[] bt_Data = jsonObj.getJsonObjByteData();
        byte[] potocolSendToSever = getNormalPotocol(JsonObjManager.C2S_BankConfirmTran.PotocolID, bt_Data);
        return potocolSendToSever;
    }

    #endregion 發送封包
}
