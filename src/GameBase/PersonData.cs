/*
 * Keeps the player's profile, balance and bank figures, and saves the login under
 * Application.persistentDataPath through SystemAPI. The login PID and PWD are static, so every
 * instance shares them. initLoginInfo fills them from user.ini and sets isQuickLogin from whether
 * quick.ini exists; changeFastLoginInfo writes them back, and clearLoginInfo removes both the
 * values and the file. The quick-login flag is kept on disk only as the presence of quick.ini.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace GameBase
{
public partial class PersonData
{
    public class PersonDataJsonObj : JsonObjManager.JsonObjBase
    {
        public string PID = string.Empty;
        public string PWD = string.Empty;
    }

    public class SettingDataJsonObj : JsonObjManager.JsonObjBase
    {
        public bool IsBGMOn = true;
        public bool IsSEOn = true;
        public string LastNewsCloseDate = string.Empty;

        public void clear()
        {
            IsBGMOn = true;
            IsSEOn = true;
            LastNewsCloseDate = string.Empty;
        }
    }



    /// <summary>
    /// 遊戲一最大下注值
    /// </summary>
    public int MaxGame1Bet = 320;

    /// <summary>
    /// 遊戲一預設下注值
    /// </summary>
    public int DefaultBet = 80;

    /// <summary>
    /// 遊戲200最大下注值
    /// </summary>
    public int MaxGame2Bet = 50000;

    /// <summary>
    /// 遊戲一歷史金額
    /// </summary>
    public long[] Game01HistoryMoney = new long[] { 500, 0, 0, 0 ,0};

    /// <summary>
    /// 遊戲一歷史局數
    /// </summary>
    public int Game01HistoryRun = 1;

    /// <summary>
    /// 等級
    /// </summary>
    public int LV = 1;


    /// <summary>
    /// 大頭貼ID
    /// </summary>
    public int iconID = 1;

    /// <summary>
    /// 遊戲中名稱
    /// </summary>
    public string name = "Guest02020222";

    /// <summary>
    /// 玩家金額
    /// </summary>
    public long money = 500000;

    /// <summary>
    /// 會計代號
    /// </summary>
    public string UID = "1";

    /// <summary>
    /// 玩家遊戲代號
    /// </summary>
    public string Play8ID = string.Empty;


    /// <summary>
    /// 銀行可搬次數
    /// </summary>
    public int nowCanTranCount;

    /// <summary>
    /// 銀行最大可搬金額
    /// </summary>
    public long CanTranMaxMoney;

    /// <summary>
    /// 凍結金額
    /// </summary>
    public long FreezeMoney = 0;

    /// <summary>
    /// 最後更新銀行訊息時間
    /// </summary>
    public long LastBankInfoRefrshTime = 0;

    /// <summary>
    /// 玩家為快速登入者(未輸入過姓名)
    /// </summary>
    public bool isQuickLogin = false;

    private bool isTemp;

    private string StorePath = string.Empty;
    private string UserDataFileName = "user.ini";
    private string QuickLoginFileName = "quick.ini";

    public PersonData()
    {
        StorePath = Application.persistentDataPath;
    }

    public static byte DeviceID = 0;
    public static int Version = 1;
    public static string AppVersion = "1.0.0";
    /// <summary>
    /// Computed once when the type is initialized, so assigning Version later leaves these bytes
    /// unchanged.
    /// </summary>
    public static byte[] bt_Version = ByteConvert.IntToByte(Version);
    public static string Account = "YOUR_ACCOUNT";
    public static string Password = "YOUR_PASSWORD";
    public static string PID = string.Empty;
    public static string PWD = string.Empty;
    public static int NewsVersion = 0;

    /// <summary>
    /// 更換金額(自動連動顯示金額)
    /// </summary>
    public void setMoney(long _money)
    {
        money = _money;
        // Every balance change refreshes the title panels, so SceneManager.UiContorler has to be
        // set up before this is called.
        SceneManager.UiContorler.renewAllTitlePanel();
    }

    /// <summary>
    /// 玩家可用金額
    /// </summary>
    public long getCanUseMoney()
    {
        // Frozen money is not spendable: a balance of 500000 with 20000 frozen gives 480000.
        return money - FreezeMoney;
    }
    #region 登入檔
    /// <summary>
    /// 根據是否有account/pwd決定是否為新玩家
    /// </summary>
    public void initLoginInfo()
    {
        var allContent = SystemAPI.LoadFileWithTemp(StorePath, UserDataFileName, true);//讀檔
        // Only the first entry of the loaded content is parsed. When nothing is read, PID and PWD
        // keep whatever static values they already held.
        if (allContent != null && allContent.Count > 0)                                //有讀到東西
        {
            PersonDataJsonObj pdata = JsonConvert.DeserializeObject<PersonDataJsonObj>(allContent[0]);
            PersonData.PID = pdata.PID;
            PersonData.PWD = pdata.PWD;
            Debug.Log("PersonData有資料耶：PID = " + PersonData.PID);
        }
        isQuickLogin = SystemAPI.CheckExist(StorePath, QuickLoginFileName);//有檔案代表為快速登入
        
    }

    /// <summary>
    /// 修改初始登入值
    /// </summary>
    public void changeFastLoginInfo(string PID, string PWD)
    {
        // The parameters share their names with the static fields, so the PersonData prefix
        // selects the stored values. The file is rewritten only when a value changes or isTemp is
        // set.
        if (PersonData.PID != PID || PersonData.PWD != PWD || isTemp)
        {
            PersonData.PID = PID;
            PersonData.PWD = PWD;
            PersonDataJsonObj pdata = new PersonDataJsonObj();
            pdata.PID = PID;
            pdata.PWD = PWD;
            SystemAPI.FileWrite(StorePath, UserDataFileName, pdata.getJsonString());
        }
    }

    /// <summary>
    /// 清空登入訊息(Logout用)
    /// </summary>
    public void clearLoginInfo()
    {
        PersonData.PID = string.Empty;
        PersonData.PWD = string.Empty;
        SystemAPI.DeleteFile(StorePath, UserDataFileName);
        // Both user.ini and its .tmp file are deleted, together with the in-memory values.
        SystemAPI.DeleteFile(StorePath, UserDataFileName + ".tmp");
    }
    /// <summary>
    /// 回報後端有取過名字
    /// </summary>
    public void AddQuickLoginFLag()
    {
        // The file is created empty; initLoginInfo only checks whether it exists.
        SystemAPI.CreateFile(StorePath, QuickLoginFileName, string.Empty);
        isQuickLogin = true;
    }

    /// <summary>
    /// 清除具有快速登入記錄
    /// </summary>
    public void ClearQuickLoginFLag()
    {
        // The file is deleted only when the in-memory flag is set; if isQuickLogin is false, any
        // quick.ini on disk is left alone.
        if (isQuickLogin)
        {
            SystemAPI.DeleteFile(StorePath, QuickLoginFileName);
            isQuickLogin = false;
        }
    }
    #endregion
}
}
