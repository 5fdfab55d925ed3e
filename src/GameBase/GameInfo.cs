/*
 * Holds the first game's bet steps and jackpot starting values, runs the startup sequence and
 * formats money amounts. startGame works on a new thread. It loads the saved login, then either
 * routes a new player to the name or rules panel or loads an existing player's settings. In both
 * cases it ends by connecting to the server, while the loading bar advances in steps.
 */
using UnityEngine;
using System.Threading;
using Newtonsoft.Json;
using GameBase;
using Newtonsoft.Json.Linq;
using GameAllTitle;

namespace GameBase
{
public class GameInfo
{
    #region 遊戲房間設定
    /// <summary>
    /// 遊戲一下注設定
    /// </summary>
    public int[] Game01BetMoneyList = new int[] { 80, 160, 240, 320 };


    /// <summary>
    /// 遊戲一累積彩金起始值1
    /// </summary>
    public long Game01JackPoint1 = 220213300;

    /// <summary>
    /// 遊戲一累積彩金起始值2
    /// </summary>
    public long Game01JackPoint2 = 220213330;
    #endregion
    #region 遊戲邏輯
    /// <summary>
    /// 遊戲開始
    /// </summary>
    public void startGame()
    {
        // Audio refresh and panel changes go through SceneManager.ChangeToMainThreadRun; the file
        // reads, the progress updates and Connect run on this worker thread.
        Thread nThread = new Thread(delegate()
        {

            SceneManager.personData.initLoginInfo();                                        //PersonData取得帳號密碼資料
            SceneManager.GameAllTitlePanel.LoadingPanel.setLoadingProcess(25);              //進度條25%
            
            // An empty PID means initLoginInfo found no saved login. This branch does not load the
            // settings file.
            if (PersonData.PID.Length <= 0)
            {
                //若是新玩家
                SceneManager.GameAllTitlePanel.LoadingPanel.setLoadingProcess(100);         //進度條跑完                  
                SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.RenewAudio);   //立刻送出新的Audio設定
                SceneManager.ChangeToMainThreadRun(SceneManager.GameAllTitlePanel.LoadingPanel.HideLoadingPanel);  //關閉LoadingPanel
                if (SceneManager.personData.isQuickLogin)
                {
                    //若為快速登入，則顯示輸入姓名
                    SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.ShowChangeNamePanel, GameAllTitlePanelObj.ChangeNamePanelSumit.NewUser);
                }
                else
                {
                    //若為新玩家，則顯示顯示玩法說明
                    SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.ShowRulePanel, GameAllTitlePanelObj.RulePanelType.Request);
                }
            }
            else
            {
                //若為舊玩家
                SceneManager.GameAllTitlePanel.LoadingPanel.setLoadingProcess(50);          //進度條50%
                SceneManager.personData.initSetting();                                      //讀取記錄
                SceneManager.GameAllTitlePanel.LoadingPanel.setLoadingProcess(75);          //進度條75%
                SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.RenewAudio);   //送出新的Audio設定
            }
            SceneManager.connetionManager.Connect();
        }
        );
        nThread.Start();
    }


    /// <summary>
    /// Groups digits in threes with commas and pads every group except the leading one to three
    /// digits: 1234567 gives 1,234,567, and 1005 gives 1,005 because the 5 becomes 005. Zero gives
    /// 0. A negative amount never enters the loop and yields an empty string, or just $ when
    /// isMoneyMark is set.
    /// </summary>
    public static string MoneyToMoneyString(bool isMoneyMark, long money)
    {
        string outString = string.Empty;
        long s_dul_amount = money;
        if(money!=0)
        {
            while (s_dul_amount > 0)
            {
                string subZeroStr = string.Empty;
                long showData = s_dul_amount % 1000;
                
                s_dul_amount = s_dul_amount / 1000;
                if (s_dul_amount > 0)
                {
                    if (showData < 10)
                        subZeroStr = "00";
                    else if (showData < 100)
                        subZeroStr = "0";
                }

                outString = subZeroStr + showData.ToString() + outString;
                if(s_dul_amount>0)
                    outString = "," + outString;
            }
        }
        else
        {
            outString = "0";
        }
        if (isMoneyMark)
            outString = "$" + outString;
        return outString;
    }
    #endregion
}
}
