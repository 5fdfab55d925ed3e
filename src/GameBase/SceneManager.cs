/*
 * Drives the app's single Unity scene. Start finds and initializes each UI panel, creates the
 * PacketManager and TCP client, and shows the login view. changeScene toggles panels, title bar
 * and music for a view, so it can only work after Start has filled the panel fields. Work from
 * other threads reaches the main thread in two steps: ChangeToMainThreadRun appends it to
 * waitRunList, and Update runs one queued item per frame. Messgae and PayBack take JSON strings
 * whose Tag selects a UI action.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GameBase
{
    public class SceneManager : MonoBehaviour
    {
        public static AudioManager audioManager;
        public static SoundManager soundManager;
        /// <summary>
        /// Made in Awake: Unity forbids reading persistentDataPath while the class loads.
        /// </summary>
        public static PersonData personData;

        public static GameAllTitle.GameAllTitlePanelObj GameAllTitlePanel;
        public static Game01.GamePanelObj GamePanel;
        public static Game01.GameShowerPanelObj GameShowerPanel;
        public static GameListPanelObj GameListPanel;
        public static LoginPanlObj LoginPanl;

        public static GameInfo gameInfo = new GameInfo();
        public static PacketManager packetManager;
        public static TcpSynSocketClient connetionManager;
        public static Game01.FakeServer ServerManager = new Game01.FakeServer();
        public static UIController UiContorler = new UIController();
        /// <summary>
        /// Starts as init, so the first changeScene call from Start runs no exit step.
        /// </summary>
        public static scene nowScene = scene.init;
        /// <summary>
        /// The game server's address; the start sets them before Start runs.
        /// </summary>
        public static string ServerIP = "203.0.113.10";
        public static int ServerPort = 30001;
        /// <summary>
        /// Views that changeScene can show; init is only the value before the first switch.
        /// </summary>
        public enum scene
        {
            init,
            Login,//第一個場景
            GameList,//遊戲列表場景
            Game01,//遊戲場景
        }

        /// <summary>
        /// Filled from socket threads and drained in Update; Add and RemoveAt lock the list.
        /// </summary>
        public static List<ChangeToMainThreadRunObj> waitRunList = new List<ChangeToMainThreadRunObj>();
        /// <summary>
        /// Unity calls Awake before any Start, so personData is created before the code in Start
        /// runs.
        /// </summary>
        private void Awake()
        {
            personData = new PersonData();
        }

        /// <summary>
        /// Each panel is found and initialized before changeScene, which uses all of them.
        /// FindObjectOfType returns null when no active object of that type exists, and the init
        /// call right after it then throws.
        /// </summary>
        private void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
            soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
            GameAllTitlePanel = (GameAllTitle.GameAllTitlePanelObj)FindObjectOfType(typeof(GameAllTitle.GameAllTitlePanelObj));
            GameAllTitlePanel.init();
            GamePanel = (Game01.GamePanelObj)FindObjectOfType(typeof(Game01.GamePanelObj));
            GamePanel.init();
            GameShowerPanel = (Game01.GameShowerPanelObj)FindObjectOfType(typeof(Game01.GameShowerPanelObj));
            GameShowerPanel.init();
            GameListPanel = (GameListPanelObj)FindObjectOfType(typeof(GameListPanelObj));
            GameListPanel.init();
            LoginPanl = (LoginPanlObj)FindObjectOfType(typeof(LoginPanlObj));
            LoginPanl.init();

            StringManager.init();

            // The PacketManager must exist first because TcpSynSocketClient takes it as its
            // callback object.
            packetManager = new PacketManager();
            connetionManager = new TcpSynSocketClient(ServerIP, ServerPort, packetManager);

            changeScene(scene.Login);

            gameInfo.startGame();
            Debug.Log("ANDROID");
            SystemAPI.Start();
        }

        /// <summary>
        /// Hides every panel and lets Game01 clean up if it is the view being left. It then sets
        /// the title bar and shows the target view. nowScene is assigned only at the end, so the
        /// first switch still sees the view being left.
        /// </summary>
        public static void changeScene(scene _scene)
        {
            GameAllTitlePanel.ShowAllTitle();
            GamePanel.gameObject.SetActive(false);
            GameShowerPanel.gameObject.SetActive(false);
            GameListPanel.gameObject.SetActive(false);
            LoginPanl.gameObject.SetActive(false);
            switch (nowScene)
            {
                case scene.Game01:
                    GamePanel.ExitScene();
                    break;
            }
            // Login hides the title bar. Every other view shows it with the back button, which the
            // GameList case below hides again. GameList therefore ends with title and marquee
            // shown and the back button hidden.
            if (_scene == scene.Login)
            {
                GameAllTitlePanel.HideAllTitle();
            }
            else
            {
                GameAllTitlePanel.ShowAllTitle();
                GameAllTitlePanel.btn_Menu_Back.gameObject.SetActive(true);
            }
            // The marquee strip is shown only on GameList.
            if (_scene == scene.GameList)
            {
                GameAllTitlePanel.img_TitleBG_Marquee.gameObject.SetActive(true);
            }
            else
            {
                GameAllTitlePanel.img_TitleBG_Marquee.gameObject.SetActive(false);
            }
            switch (_scene)
            {
                case scene.Login:
                    audioManager.Play_BGM(AudioManager.BGM.BGM_Lobby);
                    LoginPanl.gameObject.SetActive(true);
                    break;

                case scene.GameList:
                    audioManager.Play_BGM(AudioManager.BGM.BGM_Lobby);
                    GameAllTitlePanel.btn_Menu_Back.gameObject.SetActive(false);
                    GameListPanel.gameObject.SetActive(true);
                    break;

                case scene.Game01:
                    audioManager.Play_BGM(AudioManager.BGM.BGM_Game01);
                    GamePanel.gameObject.SetActive(true);
                    GameShowerPanel.gameObject.SetActive(true);
                    GamePanel.EnterScene();
                    break;
            }

            nowScene = _scene;
        }

        /// <summary>
        /// Only Game01 reacts to the back action; other views ignore it.
        /// </summary>
        public static void OnBackHomeClick(bool isCheck)
        {
            switch (nowScene)
            {
                case scene.Game01:
                    GamePanel.OnBackHomeClick(isCheck);
                    break;
            }
        }

        /// <summary>
        /// Takes one item per frame in FIFO order, so three queued callbacks need three frames. The
        /// item is removed under the lock but run outside it, so threads adding work do not wait
        /// while it runs.
        /// </summary>
        private void Update()
        {
            if (waitRunList.Count > 0)
            {
                ChangeToMainThreadRunObj newRunObj;
                lock (waitRunList)
                {
                    newRunObj = waitRunList[0];
                    waitRunList.RemoveAt(0);
                }
                newRunObj.run();
            }
        }

        /// <summary>
        /// Any exception from Close is swallowed so shutdown continues. This includes a null
        /// connetionManager when Start never ran.
        /// </summary>
        private void OnDestroy()
        {
            try
            {
                connetionManager.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Queued work receives all of its arguments as one object array.
        /// </summary>
        public delegate void OnChangerMainThreadDelegate(object[] arg);

        /// <summary>
        /// Holds a delegate and its argument array until Update calls run.
        /// </summary>
        public class ChangeToMainThreadRunObj
        {
            private OnChangerMainThreadDelegate runner;
            private object[] arg;

            public ChangeToMainThreadRunObj(OnChangerMainThreadDelegate _runner, object[] _arg)
            {
                runner = _runner;
                arg = _arg;
            }

            public void run()
            {
                runner(arg);
            }
        }

        /// <summary>
        /// Passes null for the whole array, so runners queued this way receive arg as null.
        /// </summary>
        public static void ChangeToMainThreadRun(OnChangerMainThreadDelegate _delegate)
        {
            ChangeToMainThreadRun(_delegate, null);
        }

        /// <summary>
        /// Adds under the list's lock. params packs the extra values, so (baseError, code, msg)
        /// becomes a two-element array.
        /// </summary>
        public static void ChangeToMainThreadRun(OnChangerMainThreadDelegate _delegate, params object[] arg)
        {
            ChangeToMainThreadRunObj newRunObj = new SceneManager.ChangeToMainThreadRunObj(_delegate, arg);
            lock (waitRunList)
                waitRunList.Add(newRunObj);
        }

        /// <summary>
        /// Parses the string as A2U_Message. Tag picks the action and AuthCode carries its value;
        /// tags other than 1 to 6 do nothing.
        /// </summary>
        public void Messgae(string message)
        {
            Debug.Log("收到來自於Android的訊息 " + message);

            JsonObjManager.A2U_Message a2u_Message = JsonConvert.DeserializeObject<JsonObjManager.A2U_Message>(message);
            switch (a2u_Message.Tag)
            {
                case 1://Play8Bind
                    UiContorler.send2S_UserPlay8Bind(a2u_Message.AuthCode);
                    break;

                case 2://Play8Login
                    UiContorler.send2S_Play8Login(a2u_Message.AuthCode);
                    break;

                case 3://Play8FbBind
                    UiContorler.send2S_UserPlay8Bind(a2u_Message.AuthCode);
                    break;

                case 4://NewUserInput
                    UiContorler.ShowChangeNamePanel(GameAllTitle.GameAllTitlePanelObj.ChangeNamePanelSumit.NewUser);
                    break;

                // For tag 5, AuthCode acts as a flag: exactly "1" sends the bind request, and any
                // other value shows the failure alert.
                case 5://FbPlay8Bind
                    if (a2u_Message.AuthCode == "1")
                    {
                        UiContorler.send2S_UserPlay8FbBind();
                    }
                    else
                    {
                        UiContorler.ShowOneAlert("FB綁定失敗"
                            , StringManager.getString(StringManager.StringID.BindError_ThirdPartReBind), null);
                    }
                    break;

                case 6://NewsView
                    // The panel flag is true only when AuthCode is exactly "1".
                    UiContorler.ChangeNewsPanel(a2u_Message.AuthCode == "1");
                    break;
            }
        }

        /// <summary>
        /// Handles only tag 4, which passes BuyKey to receivePrepaidOK.
        /// </summary>
        public void PayBack(string message)
        {
            Debug.Log("收到來自於Android Pay回應的訊息 " + message);

            JsonObjManager.A2U_PayBack a2u_Message = JsonConvert.DeserializeObject<JsonObjManager.A2U_PayBack>(message);
            switch (a2u_Message.Tag)
            {
                case 4://Prepaid
                    UiContorler.receivePrepaidOK(a2u_Message.BuyKey);
                    break;
            }
        }
    }
}
