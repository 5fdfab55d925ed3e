/*
 * Runs one slot-machine panel. init binds the NGUI widgets and picks the default line count and
 * bet. goBet takes the stake off the shown balance and sends the bet, and receiveGame1Bet turns
 * the server's results into a queue of MissionObj. Update plays each mission as a per-frame state
 * machine: run, showLine, showLineMoney, showBonus, bonusGame, showBonusMoney, showWild and idle.
 * now_Mission_Show_Flag holds the step within a state and now_Mission_Waiting_Flag counts frames.
 * Animation managers report back through interface callbacks that move those flags on, and idle
 * either starts the next queued mission or settles and, under auto play, bets again.
 */
using UnityEngine;
using GameBase;
using System.Collections.Generic;
using Newtonsoft.Json;
using Game01;

namespace Game01
{
    /// <summary>
    /// Implements the end callbacks of the card, free, light, big-win and money-runner managers.
    /// Each manager is started with this object and a numeric tag. Its callback bumps or sets
    /// now_Mission_Show_Flag, which lets the waiting step in Update move on.
    /// </summary>
    public class GamePanelObj : MonoBehaviour , 
        CardGameAnimeManager.i_CardGameAnimeManager ,
        CardGameManager.i_CardGameManager ,
        FreeAnimeManager.i_FreeAnimeManager ,
        LightShowerManager.iLightShower,
        BigWinMoneyAnime.i_BigWinMoneyAnimeManager ,
        MoneyRunnerAnime.i_MoneyRunner,
        MultiMoneyRunnerAnime.i_MultiMoneyRunnerAnimeManager
    {

        /// <summary>
        /// Number of frames each winning line stays lit while idle cycles through the lines. It is
        /// also the step value the money-runner end callbacks write. Because 99 is none of the
        /// steps 0, 1 or 2 that showLineMoney and showBonusMoney test, those states fall into their
        /// closing wait.
        /// </summary>
        private const int IDLE_SHOWLINE_TIME = 99;
        /// <summary>
        /// A frame count used as one wait unit, stored as a float. A full unit is 33 frames.
        /// SECOND_PRE_FRAME * 3 / 2 is 49.5, so an integer counter passes it after 50 increments.
        /// </summary>
        public const float SECOND_PRE_FRAME = 33.0f;
        /// <summary>
        /// Win-to-bet multiple at which the small win animation starts; it is also the first
        /// threshold handed to the money runner. With a bet of 100, wins of 2000 or more qualify.
        /// </summary>
        public const int BigWinOdd = 20;


        /// <summary>
        /// Scene object under UI Root found by init. Every manager is created under it.
        /// </summary>
        public GameObject GamePanel;
        public GameShowerPanelObj GameShowerPanel;
        public CardGamePanelObj CardGamePanel;

        /// <summary>
        /// Press opens OddPanel through OnPress.
        /// </summary>
        public GameObject btn_OddList;//賠率按鈕

        /// <summary>
        /// Receives bet per line times line count from renewBetTotalNum.
        /// </summary>
        public GameObject txt_BetTotalNum;
        /// <summary>
        /// Hidden at init. reset writes "0" to it and setEarnNum writes any text.
        /// </summary>
        public GameObject txt_EarnNum;
        private long winMoneyRunBuffer = 0;
        /// <summary>
        /// Label the money runner counts up for both line and bonus wins. It is hidden again when
        /// each payout ends.
        /// </summary>
        public GameObject txt_WinMoney;
        /// <summary>
        /// Shows the JP1 or JP2 sprite while a jackpot bonus is announced and paid.
        /// </summary>
        public GameObject bonus_Ani_Shower;//100免120訊息
        /// <summary>
        /// Holds the large, medium or small line-win animation for one payout.
        /// </summary>
        public UISprite MoneyAnime;//倍率訊息
        /// <summary>
        /// Large-win sprite cycled frame by frame during a non-card bonus payout.
        /// </summary>
        public UISprite BonusMoneyAnime;//Bonus金額
        /// <summary>
        /// Frames elapsed in a bonus-money count-up. It is reset to 0 whenever a runner starts, and
        /// showBonusMoney derives the Large sprite number from it.
        /// </summary>
        private int moneyAnimeFlag = 0;

        //PopList Line
        public GameObject btn_LineCount;//按下線數按鈕
        public GameObject txt_LineCountNum;//線數文字
        /// <summary>
        /// Selectable line counts, matched by position to the popup items btn_PopupListItem1 to
        /// btn_PopupListItem6. init selects the last entry, 25.
        /// </summary>
        private int[] BetLineList = { 1 , 5 , 10 , 15 , 20 , 25 };
        /// <summary>
        /// Index into BetLineList. It is -1 only until init selects the last entry.
        /// </summary>
        private int nowLineIndex = -1;//現在使用第幾個線數
        public GameObject btn_LineCountPopupList_BG;
        public List<GameObject> btn_LineCountPopupListItemArray = new List<GameObject>();

        //PopList BetMoney
        public GameObject btn_BetMoney;//按下壓注按鈕
        public GameObject txt_BetMoneyNum;//壓注文字
        public GameObject btn_BetMoneyPopupList_BG;
        /// <summary>
        /// Index into SceneManager.gameInfo.Game01BetMoneyList. It stays -1 unless init finds an
        /// entry equal to the player's DefaultBet. Every stake calculation and the bet popup index
        /// their lists with it.
        /// </summary>
        private int nowBetIndex = -1;
        public List<GameObject> btn_BetMoneyPopupListItemArray = new List<GameObject>();

        public GameObject btn_AutoPlay;//自動旋轉按鈕
        /// <summary>
        /// Per-line bet captured when a bet is sent. The money runner thresholds and the card game
        /// bonus use it.
        /// </summary>
        private int LastSendBet =0;
        /// <summary>
        /// A positive value is decremented each time idle starts another bet. OnPress and goBet
        /// only ever set 0 or -1.
        /// </summary>
        private int autoTime = 0;//0停;1次;-1無限

        public GameObject btn_Play;//Start按鈕
        public GameObject img_FreeWild_NumBG;
        public GameObject txt_FreeWild_Num;

        public GameObject btn_History;//歷史按鈕

        public GameObject btn_History_ListBG;
        public GameObject txt_HistoryTotalRun;
        public List<GameObject> txt_HistoryMoney = new List<GameObject>();
        /// <summary>
        /// Filled by the join reply and by idle settlement, capped at five with the oldest dropped.
        /// </summary>
        public List<string> HistoryMoneyList = new List<string>();//最近五次中獎金額
        /// <summary>
        /// Holds as strings the spin counts that addHistoryMoney records, newest last, at most
        /// five.
        /// </summary>
        public List<string> HistoryRunBigWinList = new List<string>();//最近五次大獎金額
        /// <summary>
        /// Spins settled since the last bonus or free-wild feature. It grows at each idle
        /// settlement and addHistoryMoney clears it.
        /// </summary>
        private int HistoryRunCount = 0;//最後一次大獎金額後幾次轉獎次數

        public UISprite OddPanel;//賠率面板
        public UISprite btn_OddPanelRight;//賠率右箭頭
        public UISprite btn_OddPanelLeft;//賠率左箭頭
        public UISprite btn_OddPanelX;//關閉
        public UISprite img_OddPanelInfo;//內頁
        /// <summary>
        /// Current page of the pay table, valid from 1 to 3. renewOddPanel forces any other value
        /// back to 1.
        /// </summary>
        private int oddInfoIndex = 1;//選取的賠率

        public GameObject txt_JackPoint1_Num;//JP1數字

        /// <summary>
        /// These three are found by path in init, initialised with that path, then hidden until a
        /// manager shows them.
        /// </summary>
        public FreeAnimeObj freeAnimeObj = null;//ANIME3 Free動畫
        public CardGameAnimeObj cardGameAnimeObj = null;//ANIME4 卡片動畫
        public BigWinMoneyAnimeObj bigWinMoneyAnimeObj = null;

        /// <summary>
        /// Results from the latest bet reply that have not been played yet. They are taken from the
        /// front one at a time.
        /// </summary>
        private List<MissionObj> MissionList = new List<MissionObj>();//客戶端抽象概念任務table
        /// <summary>
        /// Mission being played. While it is null, Update returns at once; this is how the panel
        /// waits between goBet and the server reply.
        /// </summary>
        private MissionObj now_Mission = null;//現在執行中的任務
        /// <summary>
        /// Bonus popped from now_Mission.BonusList that showBonus, bonusGame and showBonusMoney are
        /// working on. null means showBonus pops the next one.
        /// </summary>
        private MissionObj.BonusObj now_Bonus = null;
        /// <summary>
        /// Step number inside the current state. It is advanced by Update and by the manager
        /// callbacks, and every state change puts it back to 0.
        /// </summary>
        private int now_Mission_Show_Flag = 0;
        /// <summary>
        /// Frame counter for timed waits within a step. It is cleared together with the step
        /// number.
        /// </summary>
        private int now_Mission_Waiting_Flag = 0;
        private MissionObj.MissionState now_MissionState = MissionObj.MissionState.idle;

        /// <summary>
        /// Its Update is called every frame while a payout counts up.
        /// </summary>
        private MoneyRunnerAnime moneyRunnerAnime = new MoneyRunnerAnime();

        private CardGameManager cardGameManager;//CardGame生成器控制
        private FreeAnimeManager freeAnimeManager;//Free生成器控制
        private CardGameAnimeManager cardGameAnimeManager;//CardAnime生成器控制
        private MultiMoneyRunnerAnime multiMoneyRunnerAnime;//LargeBig生成器控制
        private BigWinMoneyAnime bigWinMoneyAnime;
        /// <summary>
        /// Set to 1 by receiveGame1Bet so the next Update frame switches the play button to a stop
        /// sprite; it is cleared after that frame.
        /// </summary>
        private int serverReBack = 0;//server回復機制

        /// <summary>
        /// Seconds accumulated by Update, set to zero when a run starts.
        /// </summary>
        private float totalRunTime = 0.0f;
        /// <summary>
        /// Set when a mission has exactly 25 winning lines. showLine then skips drawing, and idle
        /// shows an empty frame set instead of cycling lines.
        /// </summary>
        private bool isAllKind = false;

        public GamePanelObj()
        {

        }

        #region 介面實作
        /// <summary>
        /// The card game has finished. This moves the bonusGame state from its waiting step 1 to
        /// step 2, which hands over to showBonusMoney.
        /// </summary>
        void CardGameManager.i_CardGameManager.OnCardGameEnd(int MissionTag)
        {
            now_Mission_Show_Flag++;
        }

        /// <summary>
        /// The free animation has finished. This moves the freeWild branch of showWild from step 2
        /// to step 3, where the free count is shown and the panel goes idle.
        /// </summary>
        void FreeAnimeManager.i_FreeAnimeManager.OnFreeAnimeEnd(int MissionTag)
        {
            now_Mission_Show_Flag++;
        }

        /// <summary>
        /// The card intro animation has finished. This moves the bonusGame branch of showBonus from
        /// step 2 to step 3, which enters the bonusGame state.
        /// </summary>
        void CardGameAnimeManager.i_CardGameAnimeManager.OnCardGameAnimeEnd(int MissionTag)
        {
            now_Mission_Show_Flag++;
        }
        #endregion

        /// <summary>
        /// Must run before any other member. It looks up each widget by its path under UI Root,
        /// binds the press handlers, builds both popup lists and hides panels and animations. It
        /// then creates the managers under GamePanel and ends with renew, which needs the indexes
        /// set by the list loops.
        /// </summary>
        public void init()
        {
            string prePath = "UI Root/GamePanel";
            GamePanel = GameObject.Find("UI Root/GamePanel");
            GameShowerPanel = GameObject.Find("UI Root/GameShowerPanel").GetComponent<GameShowerPanelObj>();
            CardGamePanel = GameObject.Find("UI Root/GamePanel/CardGamePanel").GetComponent<CardGamePanelObj>();

            btn_OddList = GameObject.Find("UI Root/GamePanel/btn_OddList");
            UIEventListener.Get(btn_OddList).onPress = OnPress;//綁定委派給UI

            //總押注 預計獲得
            txt_BetTotalNum = GameObject.Find("UI Root/GamePanel/img_BetTotalBG/txt_BetTotalNum");
            txt_EarnNum = GameObject.Find("UI Root/GamePanel/img_EarnBG/txt_EarnNum");
            // The win and bonus texts start hidden; the payout steps in Update show and hide them.
            txt_EarnNum.SetActive(false);
            txt_WinMoney = GameObject.Find("UI Root/GamePanel/txt_WinMoney");
            txt_WinMoney.SetActive(false);
            bonus_Ani_Shower = GameObject.Find("UI Root/GamePanel/bonus_Ani_Shower");
            bonus_Ani_Shower.SetActive(false);
            MoneyAnime = GameObject.Find(prePath + "/MoneyAnime").GetComponent<UISprite>();
            MoneyAnime.gameObject.SetActive(false);
            BonusMoneyAnime = GameObject.Find(prePath + "/BonusMoneyAnime").GetComponent<UISprite>();
            BonusMoneyAnime.gameObject.SetActive(false);

            btn_LineCount = GameObject.Find("UI Root/GamePanel/btn_LineCount");
            UIEventListener.Get(btn_LineCount).onPress = OnPress;//綁定委派給UI
            txt_LineCountNum = GameObject.Find("UI Root/GamePanel/btn_LineCount/txt_LineCountNum");
            btn_LineCountPopupList_BG = GameObject.Find("UI Root/GamePanel/btn_LineCount/btn_LineCountPopupList_BG");
            btn_LineCountPopupListItemArray.Clear();
            // Popup items are found by 1-based names. Only the last iteration sets nowLineIndex,
            // and it does so before the choosed check in the same iteration, so only the 25-line
            // item is marked.
            for (int i = 0; i < BetLineList.Length; i++)
            {
                //賠率列表註冊
                string ItemName = BetLineList[i].ToString();
                GameObject PopItem = GameObject.Find("UI Root/GamePanel/btn_LineCount/btn_LineCountPopupList_BG/btn_PopupListItem" + (i + 1).ToString());
                UIEventListener.Get(PopItem).onPress = LineListOnPress;//綁定委派給UI
                btn_LineCountPopupListItemArray.Add(PopItem);//加入List
                if (i == BetLineList.Length - 1)//重遊戲取得線數並設定
                {
                    nowLineIndex = i;
                    txt_LineCountNum.GetComponent<UILabel>().text = ItemName;
                }
                PopListItemObj.ItemState state = PopListItemObj.ItemState.none;
                if (nowLineIndex == i)//是否為現在選的按鈕
                {
                    state = PopListItemObj.ItemState.choosed;
                }
                PopItem.GetComponent<PopListItemObj>().setPopListItem(state, ItemName, i, ItemName);
            }
            btn_LineCountPopupList_BG.SetActive(false);

            btn_BetMoney = GameObject.Find("UI Root/GamePanel/btn_BetMoney");
            UIEventListener.Get(btn_BetMoney).onPress = OnPress;//綁定委派給UI  
            txt_BetMoneyNum = GameObject.Find("UI Root/GamePanel/btn_BetMoney/txt_BetMoneyNum");
            btn_BetMoneyPopupList_BG = GameObject.Find("UI Root/GamePanel/btn_BetMoney/btn_BetMoneyPopupList_BG");
            btn_BetMoneyPopupListItemArray.Clear();
            // Builds the bet popup from the game's bet list, with each label formatted by
            // MoneyToMoneyString(false, ...).
            for (int i = 0; i < SceneManager.gameInfo.Game01BetMoneyList.Length; i++)
            {
                //賠率列表註冊
                string ItemName = GameInfo.MoneyToMoneyString(false, SceneManager.gameInfo.Game01BetMoneyList[i]);
                GameObject PopItem = GameObject.Find("UI Root/GamePanel/btn_BetMoney/btn_BetMoneyPopupList_BG/btn_PopupListItem" + (i + 1).ToString());
                UIEventListener.Get(PopItem).onPress = BetMoneyListOnPress;//綁定委派給UI
                btn_BetMoneyPopupListItemArray.Add(PopItem);//加入List

                // The entry equal to the player's DefaultBet becomes the selection and fills the
                // bet label.
                if (SceneManager.personData.DefaultBet == SceneManager.gameInfo.Game01BetMoneyList[i])
                {
                    nowBetIndex = i;
                    txt_BetMoneyNum.GetComponent<UILabel>().text = ItemName;
                }
                PopListItemObj.ItemState state = PopListItemObj.ItemState.none;
                // Bets above the player's MaxGame1Bet are shown as locked, and LineListOnPress and
                // BetMoneyListOnPress refuse locked items.
                if (SceneManager.personData.MaxGame1Bet >= SceneManager.gameInfo.Game01BetMoneyList[i]) 
                {
                    if (nowBetIndex == i)//是否為現在選的按鈕
                    {
                        state = PopListItemObj.ItemState.choosed;
                    }
                }else{
                    state = PopListItemObj.ItemState.locked;
                }
                PopItem.GetComponent<PopListItemObj>().setPopListItem(state, ItemName, i, ItemName);
               
            }
            btn_BetMoneyPopupList_BG.SetActive(false);

            btn_AutoPlay = GameObject.Find("UI Root/GamePanel/btn_AutoPlay");
            UIEventListener.Get(btn_AutoPlay).onPress = OnPress;//綁定委派給UI

            btn_Play = GameObject.Find("UI Root/GamePanel/btn_Play");
            UIEventListener.Get(btn_Play).onPress = OnPress;//綁定委派給UI
            txt_FreeWild_Num = GameObject.Find("UI Root/GamePanel/img_FreeWild_NumBG/txt_FreeWild_Num");
            img_FreeWild_NumBG = GameObject.Find("UI Root/GamePanel/img_FreeWild_NumBG");
            img_FreeWild_NumBG.SetActive(false);


            btn_History = GameObject.Find("UI Root/GamePanel/btn_History");
            UIEventListener.Get(btn_History).onPress = OnPress;//綁定委派給UI
            //歷史記錄面板
            txt_HistoryTotalRun = GameObject.Find("UI Root/GamePanel/btn_History/btn_History_ListBG/txt_HistoryTotalRun");
            txt_HistoryTotalRun.GetComponent<UILabel>().text = "0";
            PersonData pdata = SceneManager.UiContorler.getPersonData();
            // Finds the five history labels txt_HistoryMoney1 to txt_HistoryMoney5 and hides them
            // until renewHistoryMoney has values for them.
            for (int i = 1; i < 5 + 1; i++)
            {
                //歷史記錄數值
                GameObject txt = GameObject.Find("UI Root/GamePanel/btn_History/btn_History_ListBG/txt_HistoryMoney" + i.ToString());
                txt_HistoryMoney.Add(txt);
                txt.SetActive(false);
            }
            btn_History_ListBG = GameObject.Find("UI Root/GamePanel/btn_History/btn_History_ListBG");
            btn_History_ListBG.SetActive(false);
            btn_History.gameObject.SetActive(false);//暫時關閉

            //賠率面板
            string oddPanelPath = prePath + "/OddPanel";
            // The pay-table panel and its three buttons share OddPanelPress. The panel starts
            // hidden.
            OddPanel = GameObject.Find(oddPanelPath).GetComponent<UISprite>();
            btn_OddPanelRight = GameObject.Find(oddPanelPath + "/btn_OddPanelRight").GetComponent<UISprite>();
            UIEventListener.Get(btn_OddPanelRight.gameObject).onPress = OddPanelPress;
            btn_OddPanelLeft = GameObject.Find(oddPanelPath + "/btn_OddPanelLeft").GetComponent<UISprite>();
            UIEventListener.Get(btn_OddPanelLeft.gameObject).onPress = OddPanelPress;
            btn_OddPanelX = GameObject.Find(oddPanelPath + "/btn_OddPanelX").GetComponent<UISprite>();
            UIEventListener.Get(btn_OddPanelX.gameObject).onPress = OddPanelPress;
            img_OddPanelInfo = GameObject.Find(oddPanelPath + "/img_OddPanelInfo").GetComponent<UISprite>();
            OddPanel.gameObject.SetActive(false);

            //JackPointUI
            txt_JackPoint1_Num = GameObject.Find("UI Root/GamePanel/img_TitleBG_JackPoint1/txt_JackPoint_Num");

            //Anime
            string FreeAnimeObjpath = "UI Root/GamePanel/FreeAnimeObj";
            freeAnimeObj = GameObject.Find(FreeAnimeObjpath).GetComponent<FreeAnimeObj>();
            freeAnimeObj.init(FreeAnimeObjpath);
            freeAnimeObj.gameObject.SetActive(false);

            //Anime
            string CardGameAnimeObjpath = "UI Root/GamePanel/CardGameAnimeObj";
            cardGameAnimeObj = GameObject.Find(CardGameAnimeObjpath).GetComponent<CardGameAnimeObj>();
            cardGameAnimeObj.init(CardGameAnimeObjpath);
            cardGameAnimeObj.gameObject.SetActive(false);

            string BigWinMoneyAnimeObjpath = "UI Root/GamePanel/BigWinMoneyAnimeObj";
            bigWinMoneyAnimeObj = GameObject.Find(BigWinMoneyAnimeObjpath).GetComponent<BigWinMoneyAnimeObj>();
            bigWinMoneyAnimeObj.init(BigWinMoneyAnimeObjpath);
            bigWinMoneyAnimeObj.gameObject.SetActive(false);

            CardGamePanel.init();
            CardGamePanel.gameObject.SetActive(false);

            // Managers are created under GamePanel. Update and the callbacks start them through
            // StartBonusGame with a tag, and that tag comes back in their end callbacks.
            cardGameManager = CardGameManager.init(GamePanel);
            freeAnimeManager = FreeAnimeManager.init(GamePanel);
            cardGameAnimeManager = CardGameAnimeManager.init(GamePanel);
            multiMoneyRunnerAnime = MultiMoneyRunnerAnime.init(GamePanel);
            bigWinMoneyAnime = BigWinMoneyAnime.init(GamePanel);

            // Fills the total-stake and jackpot labels from the selections made above.
            renew();
        }

        #region 界面
        //進入此界面1.建立時 2.實作圖層間爆入
        public void EnterScene()
        {
            Debug.Log("進來了Game1的EnterScene");

        }
        //離開此界面要做什麼
        public void ExitScene()
        {
            Debug.Log("進來了Game1的ExitScene");
        }

        /// <summary>
        /// When isCheck is true, it asks for confirmation and leaves for the game list from the
        /// dialog's confirm action. When it is false, it dismisses any alert, restores the panel
        /// with ResetGame and leaves at once.
        /// </summary>
        public void OnBackHomeClick(bool isCheck)
        {
            if (isCheck)
            {
                SceneManager.UiContorler.ShowTwoAlert("離開拉霸", StringManager.getString(StringManager.StringID.ExitGame1), delegate ()
                {
                    SceneManager.GameAllTitlePanel.DismissAlert();
                    SceneManager.changeScene(SceneManager.scene.GameList);
                }, null);
            }else{
                SceneManager.GameAllTitlePanel.DismissAlert();
                ResetGame();
                SceneManager.changeScene(SceneManager.scene.GameList);
            }
            
        }
        #endregion

        //遊戲進來會做一次
        void Awake()
        {
            Debug.Log("Awake");
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        #region 任務系統
        void Update()
        {
            // A null mission means either nothing has been bet or a bet is still waiting for the
            // server reply. The state machine and the stop-button update below both wait.
            if (now_Mission == null)
            {
                return;
            }
            switch (now_MissionState)
            {
                case MissionObj.MissionState.run://總任務：開始啟動BINGO
                    {
                        switch (now_Mission.runType)
                        {
                            case MissionObj.RunType.wild: break;
                            case MissionObj.RunType.free: break;
                        }

                        // Step 0 starts the spin sound and zeroes the run timer. Step 1 waits
                        // until OnAllLightShowerStop sets step 2. Step 2 counts 33 frames before
                        // the lines are shown.
                        if (now_Mission_Show_Flag == 0)
                        {
                            totalRunTime = 0;
                            now_Mission_Show_Flag = 1;
                            SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Game01_StartRun, true);
                        }
                        else if (now_Mission_Show_Flag == 1)
                        { }
                        else if (now_Mission_Show_Flag == 2)
                        {
                            if (now_Mission_Waiting_Flag >= SECOND_PRE_FRAME)
                            {
                                now_Mission_Show_Flag = 3;
                            }
                            else
                                now_Mission_Waiting_Flag++;
                        }
                        else
                        {
                            // Clears both counters before the next state, which expects to start
                            // at step 0.
                            now_Mission_Show_Flag = 0;
                            now_Mission_Waiting_Flag = 0;
                            now_MissionState = MissionObj.MissionState.showLine;

                            SceneManager.UiContorler.StopSE();
                        }
                    }break;
                case MissionObj.MissionState.showLine://開始PW有效線
                    {
                        if (now_Mission_Show_Flag == 0)
                        {
                            // Line numbers are 1-based indexes into img_WinLine. Between 1 and 24
                            // lines are drawn from zero progress. With no lines, or 25 or more,
                            // drawing is skipped by jumping to step 102 with the counter at 51,
                            // already past the 49.5 limit, so the state moves on next frame.
                            if (now_Mission.Winline.Count > 0 && now_Mission.Winline.Count < 25)
                            {
                                for (int i = 0; i < now_Mission.Winline.Count; i++)
                                {
                                    GameShowerPanel.img_WinLine[now_Mission.Winline[i] - 1].setLineProgress(0);
                                    GameShowerPanel.img_WinLine[now_Mission.Winline[i] - 1].setActive(true);
                                }
                                now_Mission_Show_Flag = 1;

                                SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Game01_WinLink, false);
                            }
                            else
                            {
                                if (now_Mission.Winline.Count == 25)
                                {
                                    isAllKind = true;
                                }
                                now_Mission_Show_Flag = 102;
                                now_Mission_Waiting_Flag = 51;
                            }
                        }
                        else if (now_Mission_Show_Flag >= 1 && now_Mission_Show_Flag <= 101)
                        {
                            // The step number doubles as draw progress and runs 1, 3 and so on to
                            // 101, so the lines grow over 51 frames. Step 103 then falls through
                            // to a hold of about 50 frames.
                            for (int i = 0; i < now_Mission.Winline.Count; i++)
                            {
                                GameShowerPanel.img_WinLine[now_Mission.Winline[i] - 1].setLineProgress(now_Mission_Show_Flag);

                            }
                            now_Mission_Show_Flag += 2; 
                        }
                        else if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME * 3 / 2)
                        {
                            now_Mission_Waiting_Flag++;
                        }
                        else
                        {
                            now_Mission_Show_Flag = 0;
                            now_Mission_Waiting_Flag = 0;
                            now_MissionState = MissionObj.MissionState.showLineMoney;

                            SceneManager.UiContorler.StopSE();
                        }
                    } break;
                case MissionObj.MissionState.showLineMoney://有效線派彩
                    {
                        if (now_Mission_Show_Flag == 0)
                        {
                            // Thresholds of 20, 50 and 100 times the sent bet go to the runner.
                            // The runner counts txt_WinMoney up to AddMoney under tag 2, and its
                            // end callback sets step 99. With no line win, step 3 and a counter of
                            // 35 go straight to the exit branch.
                            if (now_Mission.AddMoney>0)
                            {
                                List<MoneyRunnerAnime.MoneyRunner> runner = new List<MoneyRunnerAnime.MoneyRunner>();
                                runner.Add(new MoneyRunnerAnime.MoneyRunner(true, true, txt_WinMoney.GetComponent<UILabel>()));
                                List<long> oddlist = new List<long>();
                                oddlist.Add(BigWinOdd * LastSendBet);
                                oddlist.Add(50 * LastSendBet);
                                oddlist.Add(100 * LastSendBet);
                                MultiMoneyRunnerAnime.MultiMoneyRunnerAnimeData rundata = new MultiMoneyRunnerAnime.MultiMoneyRunnerAnimeData(oddlist);

                                multiMoneyRunnerAnime.StartBonusGame(this, runner, rundata, 2, 0, now_Mission.AddMoney);
                                moneyAnimeFlag = 0;
                                now_Mission_Show_Flag = 1;

                                SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Game01_WinMoney, false);
                            }
                            else
                            {
                                now_Mission_Show_Flag = 3;
                                now_Mission_Waiting_Flag = (int)SECOND_PRE_FRAME + 2;
                            }
                        }
                        else
                        {
                            // Step 1 lasts one frame. It shows MoneyAnime and picks the large,
                            // medium or small animation by comparing AddMoney with 100, 50 and 20
                            // times the selected bet. For a bet of 100 and a win of 6000, the
                            // medium animation plays; below 20 times the bet, none starts.
                            if (now_Mission_Show_Flag == 1)//執行動畫
                            {

                                MoneyAnime.gameObject.SetActive(true);//開場動畫
                                if (now_Mission.AddMoney >= SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex] * 100)
                                {
                                    MoneyAnime_LargeManager largeManager = MoneyAnime_LargeManager.Create();
                                    largeManager.StartAnime(MoneyAnime.gameObject);//LARGE
                                }
                                else if (now_Mission.AddMoney >= SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex] * 50)
                                {
                                    MoneyAnime_MediumManager mediumManager = MoneyAnime_MediumManager.Create();
                                    mediumManager.StartAnime(MoneyAnime.gameObject);//MEDIUM
                                }
                                else if (now_Mission.AddMoney >=
                                    SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex] * BigWinOdd)
                                {
                                    MoneyAnime_SmallManager smallManager = MoneyAnime_SmallManager.Create();
                                    smallManager.StartAnime(MoneyAnime.gameObject);//SMALL
                                }

                                now_Mission_Show_Flag++;
                            }
                            // Reached in the same frame that step 1 ends. The runner is updated
                            // each frame until OnMultiMoneyRunnerAnimeEnd sets step 99, and after
                            // that MoneyAnime is hidden while 33 frames are counted.
                            if (now_Mission_Show_Flag == 2)//執行動畫
                            {
                                moneyRunnerAnime.Update();
                            }
                            else if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME)//急動畫幀數
                            {
                                MoneyAnime.gameObject.SetActive(false);
                                now_Mission_Waiting_Flag++;
                            }
                            else
                            {
                                // Leaving for showBonus hides the big-win object, the win text and
                                // every line drawn for this mission.
                                now_Mission_Show_Flag = 0;
                                now_Mission_Waiting_Flag = 0;
                                now_MissionState = MissionObj.MissionState.showBonus;

                                bigWinMoneyAnimeObj.gameObject.SetActive(false);
                                txt_WinMoney.SetActive(false);
                                //消除WinLine
                                for (int i = 0; i < now_Mission.Winline.Count; i++)
                                {
                                    GameShowerPanel.img_WinLine[now_Mission.Winline[i] - 1].setActive(false);
                                }

                                SceneManager.UiContorler.StopSE();
                            }
                        }
                    }
                    break;
                case MissionObj.MissionState.showBonus:
                    {
                        // Bonuses are handled one at a time. Popping removes a bonus from the
                        // mission, so showBonusMoney can return here for the next one. An empty
                        // list ends in showWild.
                        if (now_Bonus == null)
                        {
                            if (now_Mission.BonusList.Count > 0)
                            {
                                now_Bonus = now_Mission.BonusList[0];
                                now_Mission.BonusList.RemoveAt(0 );
                                OddPanel.gameObject.SetActive(false);
                            }
                            else
                            {
                                now_MissionState = MissionObj.MissionState.showWild;
                                bonus_Ani_Shower.SetActive(false);
                            }
                        }
                        else
                        {
                            // The integer BonusType from the server is cast to the enum; jackPot2
                            // shares the jackPot1 steps. A value not listed below (none) is
                            // dropped, and the next frame takes the next bonus.
                            switch ((MissionObj.BonusType)now_Bonus.BonusType)
                            {
                                case MissionObj.BonusType.bonusGame:
                                    // Step 0 records a history entry and flashes the game icons.
                                    // Step 1 waits 50 frames, then resets the card panel and
                                    // starts the card intro with tag 3. Step 2 waits for
                                    // OnCardGameAnimeEnd. Step 3 enters the bonusGame state.
                                    if (now_Mission_Show_Flag == 0)
                                    {
                                        addHistoryMoney(HistoryRunCount);
                                        GameShowerPanel.StartFlashFrameByIcon(this, (int)LightShowerManager.AllLightFlashFrameTag.ShowGameIcon);
                                        now_Mission_Show_Flag++;
                                    }
                                    else if (now_Mission_Show_Flag == 1)
                                    {
                                        if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME * 3 / 2)
                                            now_Mission_Waiting_Flag++;
                                        else
                                        {
                                            CardGamePanel.reset();

                                            CardGameAnimeManager.CardGameAnimeData cardgameData = new CardGameAnimeManager.CardGameAnimeData();
                                            cardGameAnimeManager.StartBonusGame(this, cardGameAnimeObj, cardgameData, CardGamePanel.gameObject.GetComponent<UISprite>(), 3);
                                            now_Mission_Show_Flag++;
                                        }
                                    }
                                    else if (now_Mission_Show_Flag == 2)
                                    {
                                        //do nothing
                                    }
                                    else
                                    {
                                        cardGameAnimeObj.gameObject.SetActive(false);
                                        now_Mission_Show_Flag = 0;
                                        now_Mission_Waiting_Flag = 0;
                                        now_MissionState = MissionObj.MissionState.bonusGame;
                                    }
                                    break;
                                case MissionObj.BonusType.allKind:
                                    // Flashes the frame named by the mission's first lit position,
                                    // so LightList must not be empty. It then waits about 50
                                    // frames and goes to showBonusMoney.
                                    if (now_Mission_Show_Flag == 0)
                                    {
                                        addHistoryMoney(HistoryRunCount);
                                        GameShowerPanel.StartFlashFrameByIcon(this, now_Mission.LightList[0]);
                                        now_Mission_Show_Flag = 1;
                                    }
                                    else if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME * 3 / 2)
                                        now_Mission_Waiting_Flag++;
                                    else
                                    {
                                        now_Mission_Show_Flag = 0;
                                        now_Mission_Waiting_Flag = 0;
                                        now_MissionState =MissionObj.MissionState.showBonusMoney;
                                    }

                                    break;

                                case MissionObj.BonusType.jackPot1:
                                case MissionObj.BonusType.jackPot2:
                                    // Both jackpots share these steps. JP2 flashes the Cat icon
                                    // tag and shows img_Bonus_JP2; JP1 flashes the JP1 icons and
                                    // shows img_Bonus_JP1. bonus_Ani_Shower stays visible until
                                    // the payout ends.
                                    if (now_Mission_Show_Flag == 0)
                                    {
                                        bool isJP2 = now_Bonus.BonusType == (int)MissionObj.BonusType.jackPot2;
                                        addHistoryMoney(HistoryRunCount);
                                        GameShowerPanel.StartFlashFrameByIcon(this, isJP2 ? (int)LightShowerManager.LightHasTag.Cat : (int)LightShowerManager.AllLightFlashFrameTag.ShowJP1Icon);
                                        bonus_Ani_Shower.GetComponent<UISprite>().spriteName = isJP2 ? "img_Bonus_JP2" : "img_Bonus_JP1";
                                        bonus_Ani_Shower.SetActive(true);//顯示1式亮燈
                                        now_Mission_Show_Flag = 1;
                                    }
                                    else if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME * 3 / 2)
                                        now_Mission_Waiting_Flag++;
                                    else
                                    {
                                        now_Mission_Show_Flag = 0;
                                        now_Mission_Waiting_Flag = 0;
                                        now_MissionState = MissionObj.MissionState.showBonusMoney;
                                    }

                                    break;
                                default:
                                    now_Bonus = null;
                                    break;
                            }
                        }
                    } break;
                case MissionObj.MissionState.bonusGame:
                    {
                        // Starts the card game with tag 4 and switches to the bonus music.
                        // MissionBonusManager receives the bonus and the sent bet. Step 1 waits
                        // for OnCardGameEnd to advance to step 2.
                        if (now_Mission_Show_Flag == 0)
                        {
                            cardGameAnimeObj.gameObject.SetActive(false);

                            CardGameManager.MissionBonusManager cardmission = new CardGameManager.MissionBonusManager(now_Bonus,LastSendBet);
                            cardGameManager.StartBonusGame(this, CardGamePanel, cardmission, 4);
                            SceneManager.UiContorler.PlayBGM(AudioManager.BGM.BGM_Game01_BonusGame);

                            now_Mission_Show_Flag++;
                        }
                        else if (now_Mission_Show_Flag == 1)
                        {
                            //do nothing
                        }
                        else
                        {
                            now_Mission_Show_Flag = 0;
                            now_Mission_Waiting_Flag = 0;
                            now_MissionState = MissionObj.MissionState.showBonusMoney;
                        }
                    } break;
                case MissionObj.MissionState.showBonusMoney:
                    {
                        if (now_Mission_Show_Flag == 0)
                        {
                            // Counts txt_WinMoney up to the bonus amount under tag 5. A non-card
                            // bonus also shows the large-win sprite with the big-win sound; the
                            // card game gets the get-bonus sound instead. A zero amount jumps to
                            // step 2 with a counter of 35 and exits next frame.
                            if (now_Bonus.BonusAddMoney > 0)//有中獎金額
                            {
                                List<MoneyRunnerAnime.MoneyRunner> runner = new List<MoneyRunnerAnime.MoneyRunner>();
                                runner.Add(new MoneyRunnerAnime.MoneyRunner(true, true, txt_WinMoney.GetComponent<UILabel>()));
                                List<long> oddlist = new List<long>();
                                oddlist.Add(BigWinOdd * LastSendBet);
                                oddlist.Add(50 * LastSendBet);
                                oddlist.Add(100 * LastSendBet);
                                MultiMoneyRunnerAnime.MultiMoneyRunnerAnimeData rundata = new MultiMoneyRunnerAnime.MultiMoneyRunnerAnimeData(oddlist);

                                multiMoneyRunnerAnime.StartBonusGame(this, runner, rundata, 5, 0, now_Bonus.BonusAddMoney);
                                moneyAnimeFlag = 0;
                                if (now_Bonus.BonusType != (int)MissionObj.BonusType.bonusGame)
                                {
                                    BonusMoneyAnime.gameObject.SetActive(true);//顯示LARGE
                                    SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Game01_BigWinMoney, true);
                                }
                                else
                                {
                                    BonusMoneyAnime.gameObject.SetActive(false);
                                    SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Game01_GetBonus, false);
                                }

                                now_Mission_Show_Flag = 1;
                            }
                            else
                            {
                                now_Mission_Show_Flag = 2;
                                now_Mission_Waiting_Flag = (int)SECOND_PRE_FRAME + 2;
                            }
                        }
                        else if (now_Mission_Show_Flag == 1)//執行動畫
                        {

                            moneyRunnerAnime.Update();
                            // The sprite number comes from the frame count. The first 16 frames
                            // alternate Large1 and Large2 every 8 frames; after that, Large3 to
                            // Large10 cycle every 64 frames. At frame 16 the number is 16 / 8 % 8
                            // + 3 = 5. The name changes even while the sprite is hidden.
                            int logo_len = 8 * 2;
                            int largeNum = 0;
                            if (moneyAnimeFlag < logo_len)
                            {
                                largeNum = moneyAnimeFlag / 8 % 2 + 1;
                            }
                            else
                            {
                                largeNum = moneyAnimeFlag / 8 % 8 + 3;
                            }
                            BonusMoneyAnime.spriteName = "img_MoneyAnime_Large" + largeNum;
                            moneyAnimeFlag++;
                        }
                        else if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME)//急動畫幀數
                        {
                            // After the count-up, 33 frames follow, and the sprite changes on
                            // every 8th frame. Counters 0, 8, 16, 24 and 32 give Large3 to Large7.
                            int animeFrame = 8;
                            if ((now_Mission_Waiting_Flag % animeFrame) == 0)
                            {
                                int largeNum = (now_Mission_Waiting_Flag / animeFrame % 8 + 3);
                                BonusMoneyAnime.spriteName = "img_MoneyAnime_Large" + largeNum;
                            }
                            now_Mission_Waiting_Flag++;
                        }
                        else
                        {
                            // Announces the win in the marquee with the player's name and clears
                            // the bonus. It restores the default sprite, hides the payout objects
                            // and restores the game music. Another queued bonus returns to
                            // showBonus; otherwise the state goes to showWild.
                            SceneManager.UiContorler.MarqueeAddOnce(getBonusMarquee(now_Bonus.BonusType, SceneManager.UiContorler.getPersonData().name, now_Bonus.BonusAddMoney));
                            now_Bonus = null;
                            BonusMoneyAnime.spriteName = "img_MoneyAnime_Large1";
                            BonusMoneyAnime.gameObject.SetActive(false);
                            CardGamePanel.gameObject.SetActive(false);
                            now_Mission_Show_Flag = 0;
                            now_Mission_Waiting_Flag = 0;
                            bigWinMoneyAnimeObj.gameObject.SetActive(false);
                            txt_WinMoney.SetActive(false);
                            bonus_Ani_Shower.SetActive(false);

                            SceneManager.UiContorler.PlayBGM(AudioManager.BGM.BGM_Game01);
                            SceneManager.UiContorler.StopSE();
                            if (now_Mission.BonusList.Count > 0)
                                now_MissionState = MissionObj.MissionState.showBonus;
                            else
                                now_MissionState = MissionObj.MissionState.showWild;
                        }
                    } break;
                case MissionObj.MissionState.showWild:
                    {
                        // Only freeWild has steps here. Wild types not listed below go straight to
                        // idle.
                        switch (now_Mission.wildType)
                        {
                            case MissionObj.WildType.oneLineWild:
                                //do nothing
                                break;
                            case MissionObj.WildType.threeLineWild:
                                //do nothing
                                break;
                            case MissionObj.WildType.freeWild:
                                // Flashes the free icons, locks the bet controls and records
                                // history. After 50 frames it starts the free animation with the
                                // mission's wildCount and tag 3, then waits for OnFreeAnimeEnd.
                                // Finally it shows the free count and goes idle.
                                if (now_Mission_Show_Flag == 0)
                                {
                                    GameShowerPanel.StartFlashFrameByIcon(this, (int)LightShowerManager.AllLightFlashFrameTag.ShowFreeIcon);
                                    LockBet(true);
                                    addHistoryMoney(HistoryRunCount);
                                    now_Mission_Show_Flag = 1;
                                }
                                else if (now_Mission_Show_Flag == 1)
                                {
                                    if (now_Mission_Waiting_Flag < SECOND_PRE_FRAME * 3 / 2)
                                        now_Mission_Waiting_Flag++;
                                    else
                                    {
                                        FreeAnimeManager.FreeAnimeData freeData =
                                            new FreeAnimeManager.FreeAnimeData(now_Mission.wildCount);
                                        freeAnimeManager.StartBonusGame(this, freeAnimeObj, freeData, 3);
                                        now_Mission_Show_Flag++;
                                    }
                                }
                                else if (now_Mission_Show_Flag == 2)
                                {
                                    //do nothing
                                }
                                else
                                {
                                    freeAnimeObj.gameObject.SetActive(false);
                                    img_FreeWild_NumBG.SetActive(true);
                                    txt_FreeWild_Num.GetComponent<UILabel>().text = now_Mission.wildCount.ToString();
                                    now_Mission_Show_Flag = 0;
                                    now_Mission_Waiting_Flag = 0;
                                    now_MissionState = MissionObj.MissionState.idle;
                                }
                                break;
                            default: now_MissionState = MissionObj.MissionState.idle;
                                break;
                        }
                        break;
                    }
                case MissionObj.MissionState.idle://拿下個任務
                    {
                        // Another result from the same reply is waiting. The free count shows one
                        // less than the finished mission's wildCount, and the play buttons stay
                        // hidden during free spins. The balance takes that mission's SettleMoney.
                        // Only then does reset clear now_Mission and the next result get taken, so
                        // this order must hold.
                        if (MissionList.Count > 0)
                        {
                            //開始下個任務
                            renewHistoryMoney();
                            if (now_Mission.wildCount == 0)
                                img_FreeWild_NumBG.SetActive(false);
                            else
                            {
                                txt_FreeWild_Num.GetComponent<UILabel>().text = (now_Mission.wildCount - 1).ToString();

                                btn_Play.gameObject.SetActive(false);
                                btn_AutoPlay.gameObject.SetActive(false);
                            }

                            SceneManager.UiContorler.getPersonData().setMoney(now_Mission.SettleMoney);

                            //呼叫所有王燈進入run
                            now_MissionState = MissionObj.MissionState.run;
                            // The reels restart before the new mission is assigned. CanAutoStop
                            // then receives the new mission's lit positions.
                            GameShowerPanel.GetComponent<GameShowerPanelObj>().StartRun(this);
                            reset();
                            now_Mission = MissionList[0];
                            MissionList.RemoveAt(0);//拿任務
                            GameShowerPanel.CanAutoStop(now_Mission.LightList);//決定是否能auto stop
                        }
                        else
                        {
                            // Settlement runs only on the first idle frame, because the flag is
                            // incremented afterwards in either branch (a bet that goes ahead
                            // resets it).
                            if (now_Mission_Show_Flag == 0 && now_Mission != null)//結算
                            {
                                // This is the last result of the reply. The balance takes the
                                // server's settled value, the spin count grows, and the reply's
                                // total win, if positive, joins the last-five win list.
                                SceneManager.UiContorler.getPersonData().setMoney(now_Mission.SettleMoney);

                                HistoryRunCount++;
                                if (changeMoney > 0)
                                {
                                    HistoryMoneyList.Add(GameInfo.MoneyToMoneyString(true, changeMoney));
                                    if (HistoryMoneyList.Count > 5)
                                        HistoryMoneyList.RemoveAt(0);
                                }
                                renewHistoryMoney();
                                // The play and auto buttons come back only when no free spins
                                // remain.
                                if (now_Mission.wildCount == 0)
                                {
                                    img_FreeWild_NumBG.SetActive(false);
                                    btn_Play.gameObject.SetActive(true);
                                    btn_AutoPlay.gameObject.SetActive(true);
                                }
                            }

                            // Auto play bets again from idle. goBet's reset puts the step back to
                            // 0, so the next idle pass settles again. A refused bet sets autoTime
                            // to 0, and the step stays above 0, so settlement is not repeated.
                            if (autoTime > 0 || autoTime == -1)//若為自動則開始
                            {
                                if (autoTime > 0)
                                    autoTime--;
                                now_Mission_Show_Flag++;
                                goBet();
                            }
                            else
                            {
                                if (now_Mission_Show_Flag == 0)//只有第一次執行
                                {
                                    // Runs on the first idle frame only: the play button is
                                    // restored and betting is unlocked.
                                    btn_Play.GetComponent<UISprite>().spriteName = "btn_Play_Normal";
                                    UnLockBet();
                                }
                                if (isAllKind)
                                {
                                    if (now_Mission_Show_Flag == 0)
                                    {
                                        // After a 25-line win, one empty SetFrameActive call
                                        // replaces the line cycling.
                                        GameShowerPanel.SetFrameActive(this, new int[] { });
                                        now_Mission_Show_Flag++;
                                    }
                                }
                                else
                                {
                                    if (now_Mission.Winline.Count >= 1)
                                    {
                                        // Every 99 frames the previously lit line is hidden and
                                        // the next one is lit, wrapping around. With three lines:
                                        // frame 0 lights index 0, frame 99 hides 0 and lights 1,
                                        // and frame 297 hides 2 and lights 0.
                                        if (now_Mission_Show_Flag % IDLE_SHOWLINE_TIME == 0)
                                        {
                                            int lastIndex = 0;
                                            if (now_Mission_Show_Flag != 0)
                                                lastIndex = (now_Mission_Show_Flag / IDLE_SHOWLINE_TIME - 1) % now_Mission.Winline.Count;
                                            int nowIndex = (now_Mission_Show_Flag / IDLE_SHOWLINE_TIME) % now_Mission.Winline.Count;
                                            GameShowerPanel.img_WinLine[now_Mission.Winline[lastIndex] - 1].setActive(false);
                                            GameShowerPanel.img_WinLine[now_Mission.Winline[nowIndex] - 1].setActive(true);
                                        }
                                    }
                                }
                                now_Mission_Show_Flag++;
                            }
                        }
                    } break;
            }
            totalRunTime += Time.deltaTime;
            // Runs once after a bet reply. Under auto play the button shows Stop_Down, which
            // OnPress ignores; otherwise it shows Stop_Normal, which lets the player stop the
            // reels.
            if (serverReBack != 0)
            {
                if (serverReBack == 1)
                {
                    if (autoTime > 0 || autoTime == -1)
                        btn_Play.GetComponent<UISprite>().spriteName = "btn_Stop_Down";
                    else
                        btn_Play.GetComponent<UISprite>().spriteName = "btn_Stop_Normal";
                }
                serverReBack = 0;
            }
        }
        #endregion
        #region 介面：按鈕的功能們
        //共用用連發
        private void OnPress(GameObject button, bool isPressed)
        {
            // Shared handler for the main buttons, chosen by GameObject name. Sprite names double
            // as state, and a _Lock sprite disables a button. The click sound plays on release
            // unless a branch set SE_None.
            Debug.Log("ButtonOnPress,name = " + button.name + " ,isPressed = " + isPressed);
            UISprite buttonObj = button.GetComponent<UISprite>();
            SoundManager.SE clickSE = SoundManager.SE.SE_Lobby_Click;
            switch (button.name)
            {
                case "btn_OddList":
                    {//按下賠率按鈕，按鈕消失賠率面板出現
                        if (isPressed == true)
                        {
                            OddPanel.gameObject.SetActive(true);
                        }
                    } break;
                // Popup buttons show Press on touch, then Down with the list open on release.
                // Touching again while the list is open shows Down, and releasing closes the list
                // and returns the button to Normal.
                case "btn_LineCount":
                    {
                        if (buttonObj.spriteName != "btn_LineCount_Lock")
                        {
                            if (btn_LineCountPopupList_BG.activeSelf == true)
                            {
                                if (isPressed == true)
                                {
                                    buttonObj.spriteName = "btn_LineCount_Down";
                                }
                                else
                                {
                                    btn_LineCountPopupList_BG.SetActive(false);
                                    buttonObj.spriteName = "btn_LineCount_Normal";
                                }
                            }
                            else
                            {
                                if (isPressed == true)
                                {
                                    buttonObj.spriteName = "btn_LineCount_Press";
                                }
                                else
                                {
                                    buttonObj.spriteName = "btn_LineCount_Down";
                                    btn_LineCountPopupList_BG.SetActive(true);
                                }
                            }
                        }else{
                            clickSE = SoundManager.SE.SE_None;
                        }
                    } break;
                case "btn_BetMoney":
                    {
                        if (buttonObj.spriteName != "btn_BetMoney_Lock")
                        {
                            if (btn_BetMoneyPopupList_BG.activeSelf == true)
                            {
                                if (isPressed == true)
                                {
                                    buttonObj.spriteName = "btn_BetMoney_Down";
                                }
                                else
                                {
                                    btn_BetMoneyPopupList_BG.SetActive(false);
                                    buttonObj.spriteName = "btn_BetMoney_Normal";
                                }
                            }
                            else
                            {
                                if (isPressed == true)
                                {
                                    buttonObj.spriteName = "btn_BetMoney_Press";
                                }
                                else
                                {
                                    buttonObj.spriteName = "btn_BetMoney_Down";
                                    btn_BetMoneyPopupList_BG.SetActive(true);
                                }
                            }
                        }
                        else
                        {
                            clickSE = SoundManager.SE.SE_None;
                        }
                    } break;
                case "btn_AutoPlay":
                    {
                        // Releasing toggles endless auto play. Turning it off leaves the button
                        // locked if the play button shows btn_FreePlay_Normal. Turning it on bets
                        // at once when no mission is active. LockBet then leaves the Down sprite
                        // alone, because it only locks a Normal one.
                        if (buttonObj.spriteName != "btn_AutoPlay_Lock")
                        {
                            if (isPressed != true)
                            {
                                if (autoTime == -1)
                                {
                                    if (btn_Play.GetComponent<UISprite>().spriteName != "btn_FreePlay_Normal")
                                    {
                                        buttonObj.spriteName = "btn_AutoPlay_Normal";
                                    }
                                    else
                                    {
                                        buttonObj.spriteName = "btn_AutoPlay_Lock";
                                    }
                                    autoTime = 0;
                                }
                                else
                                {
                                    buttonObj.spriteName = "btn_AutoPlay_Down";
                                    autoTime = -1;
                                    if (now_Mission == null)
                                    {
                                        if (autoTime > 0)
                                            autoTime--;
                                        goBet();
                                    }
                                    LockBet(true);
                                }
                            }
                        }
                        else
                        {
                            clickSE = SoundManager.SE.SE_None;
                        }
                    } break;
                case "btn_Play":
                    {
                        if (isPressed != true)
                        {
                            // The play button's sprite is its state. Play_Normal bets only when
                            // idle, and Stop_Normal stops the reels only during run. Both Down
                            // sprites ignore presses.
                            switch (buttonObj.spriteName)
                            {
                                case "btn_Play_Normal":
                                    {
                                        if (now_MissionState == MissionObj.MissionState.idle)
                                        {
                                            buttonObj.spriteName = "btn_Play_Down";
                                            goBet();
                                            // false keeps auto play available during a single
                                            // spin.
                                            LockBet(false);
                                        }
                                    } break;
                                case "btn_Play_Down": break;
                                case "btn_Stop_Normal":
                                    {
                                        if (now_MissionState == MissionObj.MissionState.run)
                                        {
                                            buttonObj.spriteName = "btn_Stop_Down";
                                            stopRun();
                                        }
                                    } break;
                                case "btn_Stop_Down":
                                    {
                                        clickSE = SoundManager.SE.SE_None;
                                    } break;
                            }
                        }
                    } break;
                case "btn_History":
                    {
                        if (isPressed == false)
                        {
                            // Each release toggles the history list.
                            btn_History_ListBG.SetActive(!btn_History_ListBG.activeSelf);
                        }
                    } break;
            }
            if ((isPressed == false) && (clickSE != SoundManager.SE.SE_None))
            {
                SceneManager.UiContorler.PlaySE(clickSE, false);
            }
        }
        private void setPopListItem(GameObject listItem, string labelText)
        {
            // Writes the label of a popup item's txt_PopupListItem_Label child.
            GameObject listItemLabel = listItem.transform.FindChild("txt_PopupListItem_Label").gameObject;
            listItemLabel.GetComponent<UILabel>().text = labelText;
        }

        private void LineListOnPress(GameObject button, bool isPressed)
        {
            // On release, locked items are ignored. Otherwise the previously chosen item is
            // cleared and this one is marked. Its stored index becomes nowLineIndex and its stored
            // value becomes the label text, and the total stake is recomputed. nowLineIndex must
            // already point at an item.
            if (isPressed == false)
            {
                PopListItemObj buttonObj = button.GetComponent<PopListItemObj>();
                if (buttonObj.getItemState() == PopListItemObj.ItemState.locked)
                    return;
                btn_LineCountPopupListItemArray[nowLineIndex].GetComponent<PopListItemObj>().setItemState(PopListItemObj.ItemState.none);
                buttonObj.setItemState(PopListItemObj.ItemState.choosed);
                nowLineIndex = buttonObj.getIndex();
                btn_LineCountPopupList_BG.SetActive(false);
                //更改壓注name
                txt_LineCountNum.GetComponent<UILabel>().text = buttonObj.getValue();
                btn_LineCount.GetComponent<UISprite>().spriteName = "btn_LineCount_Normal";
                //更改總壓注
                renewBetTotalNum();

                SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Lobby_Click, false);
            }
        }

        private void BetMoneyListOnPress(GameObject button, bool isPressed)
        {
            // Same sequence for the bet list. It clears the item at the old nowBetIndex, which
            // init sets only when DefaultBet matches an entry.
            if (isPressed == false)
            {
                PopListItemObj buttonObj = button.GetComponent<PopListItemObj>();
                if (buttonObj.getItemState() == PopListItemObj.ItemState.locked)
                    return;
                btn_BetMoneyPopupListItemArray[nowBetIndex].GetComponent<PopListItemObj>().setItemState(PopListItemObj.ItemState.none);
                buttonObj.setItemState(PopListItemObj.ItemState.choosed);
                nowBetIndex = buttonObj.getIndex();
                btn_BetMoneyPopupList_BG.SetActive(false);
                txt_BetMoneyNum.GetComponent<UILabel>().text = buttonObj.getValue();
                btn_BetMoney.GetComponent<UISprite>().spriteName = "btn_BetMoney_Normal";
                //更改總壓注
                renewBetTotalNum();

                SceneManager.UiContorler.PlaySE(SoundManager.SE.SE_Lobby_Click, false);
            }
        }

        private void OddPanelPress(GameObject button, bool isPressed)
        {
            Debug.Log("ButtonOnPress,name = " + button.name + " ,isPressed = " + isPressed);
            SoundManager.SE clickSE = SoundManager.SE.SE_Lobby_Click;
            switch (button.name)
            {
                case "btn_OddPanelRight":
                    {
                        if (isPressed == false)
                        {
                            // Right steps through pages 1, 2 and 3; past 3 it wraps to 0, which
                            // renewOddPanel turns into 1. Left wraps from below 1 to 3. Closing
                            // returns to page 1 and plays the back sound.
                            oddInfoIndex++;
                            if (oddInfoIndex > 3)
                            {
                                oddInfoIndex = 0;
                            }
                            renewOddPanel();
                        }
                    } break;
                case "btn_OddPanelLeft":
                    {
                        if (isPressed == false)
                        {
                            oddInfoIndex--;
                            if (oddInfoIndex < 1)
                            {
                                oddInfoIndex = 3;
                            }
                            renewOddPanel();
                        }
                    } break;
                case "btn_OddPanelX":
                    {
                        if (isPressed == false)
                        {
                            oddInfoIndex = 1;
                            renewOddPanel();
                            clickSE = SoundManager.SE.SE_Lobby_Back;
                            OddPanel.gameObject.SetActive(false);
                        }
                    } break;
            }
            if ((isPressed == false) && (clickSE != SoundManager.SE.SE_None))
            {
                SceneManager.UiContorler.PlaySE(clickSE, false);
            }
        }
        #endregion
        #region 遊戲API
        public string getBonusMarquee(int bonusType, string name, long WinMoney)
        {
            // Builds the marquee text with NGUI color tags: a title, the name in magenta, the
            // bonus label, and the formatted amount in yellow. A type not listed returns an empty
            // string.
            string nameMarquee = string.Empty;
            switch (bonusType)
            {
                case (int)MissionObj.BonusType.allKind:
                    nameMarquee = StringManager.getString(StringManager.StringID.Game1Bonus_Title) + " [ff00ff]" + name + "[-] " + StringManager.getString(StringManager.StringID.Game1Bonus_AllKind) + " [ffff00]" + GameInfo.MoneyToMoneyString(false, WinMoney) + "[-] ";
                    break;
                case (int)MissionObj.BonusType.bonusGame:
                    nameMarquee = StringManager.getString(StringManager.StringID.Game1Bonus_Title) + " [ff00ff]" + name + "[-] " + StringManager.getString(StringManager.StringID.Game1Bonus_Game) + " [ffff00]" + GameInfo.MoneyToMoneyString(false, WinMoney) + "[-] ";
                    break;
                case (int)MissionObj.BonusType.jackPot1:
                    nameMarquee = StringManager.getString(StringManager.StringID.Game1Bonus_Title) + " [ff00ff]" + name + "[-] " + StringManager.getString(StringManager.StringID.Game1Bonus_JP1) + " [ffff00]" + GameInfo.MoneyToMoneyString(false, WinMoney) + "[-] ";
                    break;
                case (int)MissionObj.BonusType.jackPot2:
                    nameMarquee = StringManager.getString(StringManager.StringID.Game1Bonus_Title) + " [ff00ff]" + name + "[-] " + StringManager.getString(StringManager.StringID.Game1Bonus_JP2) + " [ffff00]" + GameInfo.MoneyToMoneyString(false, WinMoney) + "[-] ";
                    break;
            }

            return nameMarquee;
        }

        public void addHistoryMoney(long _money)
        {
            // Records a spin count raised to at least 1, drops the oldest entry beyond five, and
            // restarts the count. A feature on the very next spin after the last one records 0,
            // stored as 1.
            long money = _money < 1 ? 1 : _money;
            HistoryRunBigWinList.Add(money.ToString());
            if (HistoryRunBigWinList.Count > 5)
                HistoryRunBigWinList.RemoveAt(0);
            HistoryRunCount = 0;
        }

        public void renewHistoryMoney()
        {
            // Shows the spin count and fills the labels newest first, so label 1 gets the last
            // entry. Labels beyond the list length keep their previous state.
            txt_HistoryTotalRun.GetComponent<UILabel>().text = HistoryRunCount.ToString();
            for (int i = 0; i < HistoryRunBigWinList.Count; i++)
            {
                if (i < txt_HistoryMoney.Count)
                {
                    txt_HistoryMoney[i].SetActive(true);
                    txt_HistoryMoney[i].GetComponent<UILabel>().text =
                        HistoryRunBigWinList[HistoryRunBigWinList.Count - i - 1];
                }
            }
        }

        public void renewBetTotalNum()
        {
            // Total stake is bet per line times line count. A bet of 100 on 25 lines gives 2500,
            // formatted by MoneyToMoneyString.
            string t_money =
                GameInfo.MoneyToMoneyString(false,
                    SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex] * BetLineList[nowLineIndex]);
            txt_BetTotalNum.GetComponent<UILabel>().text = t_money;
        }

        public void setEarnNum(string earnString)
        {
            txt_EarnNum.GetComponent<UILabel>().text = earnString;
        }

        public void renewJackPoint()
        {
            // Only JP1 has a label. JP2 is stored in GameInfo but not shown here.
            GameInfo gameData = SceneManager.UiContorler.getGameInfo();
            txt_JackPoint1_Num.GetComponent<UILabel>().text = GameInfo.MoneyToMoneyString(false, gameData.Game01JackPoint1);
        }

        public void renewOddPanel()
        {
            // Any page outside 1 to 3 is forced back to 1 before the page sprite name is built.
            if (oddInfoIndex < 1 || oddInfoIndex > 3)
            {
                oddInfoIndex = 1;
            }
            img_OddPanelInfo.spriteName = "img_OddPanel_Msg" + oddInfoIndex.ToString();
        }

        public void renew()
        {
            // Needs nowBetIndex and nowLineIndex to be valid.
            renewBetTotalNum();
            renewJackPoint();
        }

        /// <param name="isAutoPlayLock">決定是否去觸發AutoPlayLock</param>
        public void LockBet(bool isAutoPlayLock)
        {
            // Locks by sprite name, which OnPress checks, and closes both popups. Auto play is
            // locked only when isAutoPlayLock is true and it shows Normal, so running auto play
            // keeps its Down sprite and can still be switched off.
            btn_BetMoney.GetComponent<UISprite>().spriteName = "btn_BetMoney_Lock";
            btn_LineCount.GetComponent<UISprite>().spriteName = "btn_LineCount_Lock";
            btn_BetMoneyPopupList_BG.SetActive(false);
            btn_LineCountPopupList_BG.SetActive(false);
            if (btn_AutoPlay.GetComponent<UISprite>().spriteName == "btn_AutoPlay_Normal" && isAutoPlayLock)
            {
                btn_AutoPlay.GetComponent<UISprite>().spriteName = "btn_AutoPlay_Lock";
            }
        }

        public void UnLockBet()
        {
            // Restores the bet and line buttons, and auto play if it was locked. An auto play
            // button showing Down is left untouched.
            btn_BetMoney.GetComponent<UISprite>().spriteName = "btn_BetMoney_Normal";
            btn_LineCount.GetComponent<UISprite>().spriteName = "btn_LineCount_Normal";
            if (btn_AutoPlay.GetComponent<UISprite>().spriteName == "btn_AutoPlay_Lock")
            {
                btn_AutoPlay.GetComponent<UISprite>().spriteName = "btn_AutoPlay_Normal";
            }
        }
        #endregion
        #region 介面回呼
        //雙方共用回呼
        public void OnRunnerEnd(int MissionTag)
        {
            // Tag 2 moves showLineMoney to its closing wait by setting step 99. Other tags are
            // ignored.
            switch (MissionTag)
            {
                case 2://1與2共用
                    {
                        now_Mission_Show_Flag = IDLE_SHOWLINE_TIME;
                    } break;
            }
        }

        //雙方1負責2不管
        public void OnBonusGameEnd(int MissionTag)
        {
            // Advances whatever step is waiting, the same way the three explicit interface end
            // callbacks do.
            now_Mission_Show_Flag++;
        }

        //上下兩盤都亮，通知
        public void OnAllLightShowerWillAutoStop()
        {
            // Shows the stop button as pressed when the reels will stop by themselves, so a
            // further press does nothing.
            if (btn_Play.GetComponent<UISprite>().spriteName == "btn_Stop_Normal")
            {
                btn_Play.GetComponent<UISprite>().spriteName = "btn_Stop_Down";
            }
        }

        //上下兩盤都亮完了，通知
        public void OnAllLightShowerStop()
        {
            // Acts only during run. Step 2 starts the 33-frame pause before the lines are shown.
            if (now_MissionState == MissionObj.MissionState.run)
            {
                now_Mission_Show_Flag = 2;
            }
        }

        //全圖示閃亮完
        public void OnAllLightFlashFrameStop()
        {

        }

        public void OnMultiMoneyRunnerAnimeStart(int MissionTag)
        {
            Debug.Log("OnMultiMoneyRunnerAnimeStart");
        }

        //flash 到節點
        public void OnMultiMoneyRunnerAnimeRelayPoint(int MissionTag, int _nowRunTime)
        {
            Debug.Log("OnMultiMoneyRunnerAnimeRelayPoint,_nowRunTime = " + _nowRunTime);
            // Starts the big-win animation with one less than _nowRunTime, under the same tag as
            // the runner.
            BigWinMoneyAnime.BigWinMoneyAnimeData bigData = new BigWinMoneyAnime.BigWinMoneyAnimeData(_nowRunTime - 1);
            bigWinMoneyAnime.StartBonusGame(this, bigWinMoneyAnimeObj, bigData, MissionTag);
        }

        public void OnMultiMoneyRunnerAnimeEnd(int MissionTag)
        {
            Debug.Log("OnMultiMoneyRunnerAnimeEnd");
            switch (MissionTag)
            {
                // Tag 2 is the line win and tag 5 the bonus win. Each adds its amount to the user
                // panel's money animation and sets step 99, so the state leaves its count-up step.
                case 2://跑錢完成
                    {
                        SceneManager.UiContorler.startAddUserPanelMoneyAnime(now_Mission.AddMoney);
                        now_Mission_Show_Flag = IDLE_SHOWLINE_TIME;
                    } break;
                case 5://取得BonusAdd
                    {
                        SceneManager.UiContorler.startAddUserPanelMoneyAnime(now_Bonus.BonusAddMoney);
                        now_Mission_Show_Flag = IDLE_SHOWLINE_TIME;
                    } break;
            }
        }

        public void OnBigWinMoneyAnimeEnd(int MissionTag)
        {

        }
        #endregion
        //遊戲相關程式：轉輪資料處理
        #region 遊戲API-流程
        public void ResetGame()
        {
            // Returns the panel to its entry state: auto play off, buttons visible and unlocked,
            // history cleared, panels and animations hidden, the shower panel and card game reset,
            // and the state idle. The total-stake label is zeroed, but renew then rewrites it from
            // the current selection.
            btn_AutoPlay.GetComponent<UISprite>().spriteName = "btn_AutoPlay_Normal";
            btn_AutoPlay.SetActive(true);
            autoTime = 0;
            btn_Play.GetComponent<UISprite>().spriteName = "btn_Play_Normal";
            btn_Play.SetActive(true);
            img_FreeWild_NumBG.SetActive(false);
            btn_LineCountPopupList_BG.SetActive(false);
            btn_BetMoneyPopupList_BG.SetActive(false);
            UnLockBet();
            //歷史記錄面板
            HistoryRunCount = 0;
            HistoryRunBigWinList.Clear();
            for (int i = 0; i < txt_HistoryMoney.Count; i++)
            {
                txt_HistoryMoney[i].SetActive(false);
            }
            renewHistoryMoney();
            btn_History_ListBG.SetActive(false);
            btn_History_ListBG.GetComponent<UISprite>().depth = 1000;
            OddPanel.gameObject.SetActive(false);

            txt_BetTotalNum.GetComponent<UILabel>().text = "0";
            txt_EarnNum.GetComponent<UILabel>().text = "0";
            txt_WinMoney.SetActive(false);
            bonus_Ani_Shower.SetActive(false);
            MoneyAnime.gameObject.SetActive(false);
            BonusMoneyAnime.gameObject.SetActive(false);
            BonusMoneyAnime.spriteName = "img_MoneyAnime_Large1";
            bigWinMoneyAnimeObj.reset();
            bigWinMoneyAnimeObj.gameObject.SetActive(false);

            GameShowerPanel.ResetGame();
            cardGameManager.reset();
            CardGamePanel.gameObject.SetActive(false);

            now_MissionState = MissionObj.MissionState.idle;

            renew();
            reset();

            SceneManager.UiContorler.PlayBGM(AudioManager.BGM.BGM_Game01);
            SceneManager.UiContorler.StopSE();
        }

        public void reset()
        {
            // Per-spin clearing. It hides every win line, zeroes the earned label, and clears the
            // current mission, bonus, step counters and flags. With now_Mission null, Update does
            // nothing until a mission is assigned.
            for (int i = 0; i < GameShowerPanel.img_WinLine.Length; i++)
            {
                GameShowerPanel.img_WinLine[i].setActive(false);
            }
            txt_EarnNum.GetComponent<UILabel>().text = "0";
            isBigWin = false;
            now_Mission = null;
            now_Mission_Show_Flag = 0;
            now_Mission_Waiting_Flag = 0;
            isAllKind = false;
            now_Bonus = null;
            serverReBack = 0;
        }

        public void goBet()
        {
            // The stake is lines times bet, so 25 lines at 100 need a balance of at least 2500.
            // The reels start and the state becomes run before the reply arrives. reset leaves
            // now_Mission null, so Update holds until receiveGame1Bet.
            if (SceneManager.UiContorler.getPersonData().money >=
                BetLineList[nowLineIndex] * SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex])
            {
                GameShowerPanel.GetComponent<GameShowerPanelObj>().StartRun(this);
                MissionList.Clear();
                reset();
                now_MissionState = MissionObj.MissionState.run;
                //中途不可改線次!!!
                LastSendBet = SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex];
                // The line count cannot change mid-run because of the lock; the bet per line is
                // recorded in LastSendBet just above.
                sendToServerGame1Bet(BetLineList[nowLineIndex],
                    SceneManager.gameInfo.Game01BetMoneyList[nowBetIndex]);
            }
            else
            {
                // A refused bet stops auto play and shows an alert. The alert's action restores
                // the play and auto buttons and unlocks betting.
                autoTime = 0;
                SceneManager.UiContorler.ShowOneAlert("下注失敗", StringManager.getString(StringManager.StringID.BetError) + "\n\n" + StringManager.getString(StringManager.StringID.ChipNotEnough), delegate () {
                    btn_Play.GetComponent<UISprite>().spriteName = "btn_Play_Normal";
                    btn_AutoPlay.GetComponent<UISprite>().spriteName = "btn_AutoPlay_Normal";
                    autoTime = 0;
                    UnLockBet();
                });
            }
        }

        public void stopRun()
        {
            GameShowerPanel.stopRun(-1);
        }
        #endregion
        #region 遊戲API-送接server
        //收到1127 Join 成功並更新 JP 金額
        public void receiveGame1JoinOK(JsonObj.S2C_Game1JoinOK jsonObj)
        {
            // Join reply: stores both jackpots, shows JP1, and replaces the win history with the
            // server's list formatted by MoneyToMoneyString(true, ...).
            GameInfo gameData = SceneManager.UiContorler.getGameInfo();
            gameData.Game01JackPoint1 = jsonObj.JP1;
            gameData.Game01JackPoint2 = jsonObj.JP2;
            renewJackPoint();
            HistoryMoneyList.Clear();
            foreach (long money in jsonObj.HistoryList)
            {
                HistoryMoneyList.Add(GameInfo.MoneyToMoneyString(true, money));
            }
            renewHistoryMoney();
        }

        /// <param name="lineCount">線數</param>
        /// <param name="betMoney">押注金額</param>
        public void sendToServerGame1Bet(int lineCount, long betMoney)
        {
            // The stake is taken from the shown balance at once. The SettleMoney of the last
            // result later replaces that balance during idle settlement.
            SceneManager.UiContorler.getPersonData().setMoney(SceneManager.personData.money - lineCount * betMoney);
            SceneManager.UiContorler.send2S_Game1Betting(lineCount, betMoney);
        }

        public void receiveGame1Bet(JsonObj.S2C_Game1BettingOK jsonObj)
        {
            // changeMoney is zeroed first because ParseResult2Mission adds every result's wins to
            // it. The reply must hold at least one result. The first result becomes now_Mission
            // right away, which lets Update run the run state goBet already set.
            changeMoney = 0;

            List<MissionObj> runResult = ParseResult2Mission(jsonObj.RunResultList);
            GameInfo gameData = SceneManager.UiContorler.getGameInfo();
            gameData.Game01JackPoint1 = jsonObj.JP1;
            gameData.Game01JackPoint2 = jsonObj.JP2;
            renewJackPoint();
            MissionList.Clear();
            MissionList.AddRange(runResult);
            now_Mission = MissionList[0];
            MissionList.RemoveAt(0);
            GameShowerPanel.CanAutoStop(now_Mission.LightList);
            // Makes the next Update frame switch the play button to its stop sprite.
            serverReBack = 1;
        }
        #endregion

        /// <summary>
        /// Set by ParseResult2Mission when a result has a free wild or a bonus of nonzero type;
        /// reset clears it.
        /// </summary>
        private bool isBigWin = false;
        /// <summary>
        /// Sum of line and bonus wins over all results of the latest reply. Idle settlement adds it
        /// to HistoryMoneyList when positive.
        /// </summary>
        private long changeMoney = 0;
        #region 遊戲API-Parse
        public List<MissionObj> ParseResult2Mission(List<JsonObj.S2C_Game1BettingOK.RunResult> result)
        {
            List<MissionObj> missionTable = new List<MissionObj>();
            // runType is assigned before the free check, so a free result marks only the results
            // after it. For result A with three Free icons followed by result B, A keeps none and
            // B gets free.
            MissionObj.RunType reg = MissionObj.RunType.none;
            foreach (JsonObj.S2C_Game1BettingOK.RunResult item in result)
            {
                MissionObj mission = new MissionObj();
                mission.Winline = item.Winline;
                mission.LightList = item.LightList;
                mission.AddMoney = item.AddMoney;
                mission.wildCount = item.wildCount;
                mission.SettleMoney = item.SettleMoney;
                changeMoney += item.AddMoney;
                mission.runType = reg;
                int icon_bomb = 0;
                int icon_py = 0;
                int icon_cat = 0;
                int icon_free = 0;
                // Counts how many lit positions carry each icon tag. Bonus icon counts and the
                // free-wild check use these counts.
                foreach (int light in mission.LightList)
                {
                    switch (light)
                    {
                        case (int)LightShowerManager.LightHasTag.Bomb: icon_bomb++;
                            break;
                        case (int)LightShowerManager.LightHasTag.PY: icon_py++;
                            break;
                        case (int)LightShowerManager.LightHasTag.Cat: icon_cat++;
                            break;
                        case (int)LightShowerManager.LightHasTag.Free: icon_free++;
                            break;
                    }
                }

                // Three or more Free icons make the result a free-wild mission.
                if (icon_free >= 3)
                {
                    mission.wildType = MissionObj.WildType.freeWild;
                    reg = MissionObj.RunType.free;

                    if (isBigWin == false)
                    {
                        isBigWin = true;
                    }
                }

                // Copies each bonus, fills its icon count by type, and adds its amount to
                // changeMoney.
                foreach (JsonObj.S2C_Game1BettingOK.BonusObj item2 in item.BonusList)
                {
                    MissionObj.BonusObj bonus = new MissionObj.BonusObj();
                    bonus.BonusType = item2.BonusType;
                    bonus.BonusAddMoney = item2.BonusAddMoney;
                    // bonusGame uses Bomb icons, allKind all lit positions, jackPot1 PY icons and
                    // jackPot2 Cat icons. Other types keep the default count.
                    switch (bonus.BonusType)
                    {
                        case (int)MissionObj.BonusType.bonusGame: bonus.BonusIconCount = icon_bomb; break;
                        case (int)MissionObj.BonusType.allKind: bonus.BonusIconCount = mission.LightList.Length; break;
                        case (int)MissionObj.BonusType.jackPot1: bonus.BonusIconCount = icon_py; break;
                        case (int)MissionObj.BonusType.jackPot2: bonus.BonusIconCount = icon_cat; break;
                    }
                    mission.BonusList.Add(bonus);
                    changeMoney += item2.BonusAddMoney;
                    // Any bonus type other than 0 sets isBigWin.
                    if (isBigWin == false && bonus.BonusType != 0)
                    {
                        isBigWin = true;
                    }
                }
                missionTable.Add(mission);
            }

            return missionTable;
        }
        #endregion
    }
}
