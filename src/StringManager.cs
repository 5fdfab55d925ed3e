/*
 * Provides localized UI text through a static dictionary that maps each StringID to a list of
 * strings indexed by StringLanguage, with Chinese at index 0 and English at index 1. The static
 * constructor only creates an empty dictionary. init must therefore run once before getString,
 * which looks up the entry and picks the string at the index given by the static nowLanguage.
 * Changing nowLanguage changes every later lookup without reloading anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class StringManager 
{
    /// <summary>
    /// Defaults to EN, so getString returns index 1 of each entry until this is changed. The enum's
    /// int value is used directly as the list index.
    /// </summary>
    public static StringManager.StringLanguage nowLanguage = StringManager.StringLanguage.EN;

    /// <summary>
    /// Each list holds one string per StringLanguage, in enum order. Only init fills it.
    /// </summary>
    public static Dictionary<StringID, List<string>> stringList;

    /// <summary>
    /// The static constructor sets this to a single two-element list pairing a Chinese and an
    /// English bet-error text. It is kept apart from stringList, and getString does not read it.
    /// </summary>
    public static List<List<string>> ListBuffer;
    public StringManager()
    {

    }

    /// <summary>
    /// Runs before any static member is first accessed, so stringList exists but stays empty until
    /// init is called.
    /// </summary>
    static StringManager()
    {
        stringList = new Dictionary<StringID, List<string>>();
        List<List<string>> list = new List<List<string>>();
        list.Add(new List<string> { "下注失敗", "BetError" });

        ListBuffer = list;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, so a second call to init fails
    /// on its first entry; init must run exactly once. It registers one TW/EN pair for every
    /// StringID member.
    /// </summary>
    public static void init()
    {
        stringList.Add(StringID.ConnectionBreak,new List<string> {"連線中斷，請確認網路狀態","The connection is lost, please check the network status."});
        stringList.Add(StringID.DBError, new List<string> { "伺服器忙碌中，請稍候再試", "Server busy, please try again later." });
        stringList.Add(StringID.LoginError_KeyError, new List<string> { "您的登入認證已失效，可能已在其他裝置登入，請重新登入", "Your login expired, please sign in again." });
        stringList.Add(StringID.LoginError_UserNameExist, new List<string> { "這個暱稱已經被使用了", "This nickname already exists." });
        stringList.Add(StringID.LoginError_UserNameNull, new List<string> { "請輸入暱稱", "Please enter a nickname" });
        stringList.Add(StringID.LoginError_ThirdPartConnetError, new List<string> { "第三方伺服器連線失敗，請稍候再試", "The third-party server connection failed. Please try again later" });
        stringList.Add(StringID.LoginError_ThirdPartAuthError, new List<string> { "第三方伺服器認證資訊錯誤", "Third party server authentication error" });
        stringList.Add(StringID.LoginError_ThirdPartNoneUser, new List<string> { "未有玩家綁定此帳號，請點擊", "No user is bound to this account, please click" });
        stringList.Add(StringID.PlayNow, new List<string> { "直接玩", "Play Now" });
        stringList.Add(StringID.BetError, new List<string> { "下注失敗", "Bet failed" });
        stringList.Add(StringID.BindSuccess, new List<string> { "綁定成功", "Binding successful" });
        stringList.Add(StringID.BindError_UserReBind, new List<string> { "您已經綁定過這個帳號了", "You have already bound this account" });
        stringList.Add(StringID.BindError_ThirdPartReBind, new List<string> { "這個FB帳號已綁定過", "This Fb account has been bound" });
        stringList.Add(StringID.BindError_UserBindOther, new List<string> { "您的帳號已經綁定其他帳號了", "Your account has been bound to other accounts" });
        stringList.Add(StringID.ChipNotEnough, new List<string> { "您的金額不足", "Your Chips is insufficient" });
        stringList.Add(StringID.BetError_AutoPlay, new List<string> { "延續上把狀態無法下注。", "Auto play can't bet." });
        stringList.Add(StringID.PrefixIllegalChar, new List<string> { "字首不得包含下列字元", "The prefix contains illegal characters" });
        stringList.Add(StringID.ContainIllegalChar, new List<string> { "包含下列不合法字元", "The text contains illegal characters" });
        stringList.Add(StringID.PleaseInputName, new List<string> { "請輸入暱稱", "Please input your name" });
        stringList.Add(StringID.ExitGame1, new List<string> { "是否要離開加勒比海盜?", "Do you want to leave Pirates of The Caribbean?" });
        stringList.Add(StringID.ExitGame2, new List<string> { "是否要離開拉斯維加斯?", "Do you want to leave Lucky Vegas to the lobby?" });
        stringList.Add(StringID.Bank_CheckSpendCash, new List<string> { "確定花費現金", "Do you want to Spend USD" });
        stringList.Add(StringID.Bank_BuyChips, new List<string> { "購買遊戲幣", "Purchase chips" });
        stringList.Add(StringID.Bank_NeedBindAccount, new List<string> { "帳號尚未綁定，需綁定後才能購買", "The account is not bound yet, please bind before purchase." });
        stringList.Add(StringID.CheckBind, new List<string> { "是否進行綁定?", "Do you want to Bind Account?" });
        stringList.Add(StringID.BaseError_OutdatedVersion, new List<string> { "已經有新的版本，請進行更新", "New version existing, please update." });
        // This entry and the Game1Bonus texts end in a colon or a trailing space, so they read as
        // prefixes that another value follows.
        stringList.Add(StringID.BaseError_ServerMaintenance, new List<string> { "伺服器維護中，預定開放時間：", "Server under maintenance, scheduled opening hours:" });
        stringList.Add(StringID.BaseError_GameServerMaintenance, new List<string> { "遊戲館維護中", "Game maintenance,please try later" });
        stringList.Add(StringID.BaseError_InBlackList, new List<string> { "此帳號已經被停權，有任何疑問請聯絡客服人員", "This account has been suspended. Any questions please contact customer service" });
        stringList.Add(StringID.Game1Bonus_Title, new List<string> { "恭喜【加勒比海盜】玩家", "Congratulations The Pirates of The Caribbean player " });
        stringList.Add(StringID.Game1Bonus_AllKind, new List<string> { "開出全盤獎，獲得金幣", "Get Bonus AllKind!! Winning Chips " });
        stringList.Add(StringID.Game1Bonus_Game, new List<string> { "開出紅利關卡，獲得金幣", "Get Bonus Game!! Winning Chips " });
        stringList.Add(StringID.Game1Bonus_JP1, new List<string> { "開出JP1連線彩金，獲得金幣", "Get JackPot !! Winning Chips " });
        stringList.Add(StringID.Game1Bonus_JP2, new List<string> { "開出JP2連線彩金，獲得金幣", "Get JackPot2 !! Winning Chips " });

    }
    /// <summary>
    /// Trace: with nowLanguage EN (1) and BetError, the list has two entries, 2 &gt; 1 holds, and
    /// "Bet failed" is returned. A list shorter than the language index yields string.Empty. The
    /// dictionary indexer throws KeyNotFoundException for an ID never added, including any ID
    /// before init runs, so the null check only covers a null list stored as a value.
    /// </summary>
    public static string getString(StringID strID)
    {
        string returnString = string.Empty;
        List<string> stringListBuffer = stringList[strID];
        if (stringListBuffer != null && stringListBuffer.Count > (int)nowLanguage)
        {
            returnString = stringListBuffer[(int)nowLanguage];
        }
        return returnString;
    }

    /// <summary>
    /// Member order does not affect lookups, because strings are keyed by enum value and not by
    /// position.
    /// </summary>
    public enum StringID {ConnectionBreak ,DBError,LoginError_KeyError,LoginError_UserNameExist,LoginError_UserNameNull,LoginError_ThirdPartConnetError,
        LoginError_ThirdPartAuthError,LoginError_ThirdPartNoneUser,PlayNow,BetError,BindSuccess,BindError_UserReBind,BindError_ThirdPartReBind,
        BindError_UserBindOther,ChipNotEnough,BetError_AutoPlay,PrefixIllegalChar,ContainIllegalChar,PleaseInputName,ExitGame1,ExitGame2,
        Bank_CheckSpendCash,Bank_BuyChips,Bank_NeedBindAccount,CheckBind,BaseError_OutdatedVersion,BaseError_ServerMaintenance,BaseError_GameServerMaintenance
        ,BaseError_InBlackList,Game1Bonus_Title,Game1Bonus_AllKind,Game1Bonus_Game,Game1Bonus_JP1,Game1Bonus_JP2};

    /// <summary>
    /// These values double as list indexes in every stringList entry. Adding a language means
    /// appending a string at the new index to each entry; entries left shorter return an empty
    /// string.
    /// </summary>
    public enum StringLanguage { TW=0,EN=1, };
}
