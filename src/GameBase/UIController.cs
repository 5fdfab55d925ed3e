/*
 * Connects the UI to the network layer through static SceneManager members. Audio, alert, marquee
 * and panel calls are forwarded there, and Android Java calls are wrapped for third-party login,
 * account binding, store payment and the web view. Most server requests follow one pattern: a
 * send2S_ method builds a packet with PotocolManager or PotocolObj, usually shows the base loading
 * panel, and sends it. The matching receive method gets an object[] whose first element is the
 * decoded reply, hides the loading panel, and then updates panels or shows an alert. State lives
 * in SceneManager and PersonData, except addMoneyRun, which send2S_AddMoney stores for
 * receiveAddMoneyBack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using GameAllTitle;

using Game01;

namespace GameBase
{
	public class UIController {
		

		/// <summary>
		/// 取得超時秒數
		/// </summary>
		public static long DEFAULT_TIMEOUT = 10L;

		/// <summary>
		/// send2S_AddMoney sets this and receiveAddMoneyBack reads it. Nothing here clears it, so
		/// each later add-money reply runs the same Runnable again and adds another entry to its
		/// obj table.
		/// </summary>
		public Base.Public.Runnable addMoneyRun;
		
		public UIController(){
			

		}

		public PersonData getPersonData(){
			return SceneManager.personData;
		}

		public GameInfo getGameInfo(){
			return SceneManager.gameInfo;
		}

		/// <summary>
		/// 開啟第三方登入
		/// </summary>
		public void startPlay8Login(int tag)
		{
			// Each Android wrapper gets the current activity from UnityPlayer and calls a named
			// static Java method on it, passing the tag and other arguments through unchanged.
			// AndroidJavaClass only works in an Android player.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");


			// If there is no activity, the request is logged and dropped, and nothing else
			// happens.
			if (jo == null) {
				Debug.LogError("獲得不到java對象");
				return;
			}

			jo.CallStatic("StartPlay8Login" , tag);
		}


		public void startPlay8FbBind(string UserID)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			
			if (jo == null) {
				Debug.LogError("獲得不到java對象");
				return;
			}
			
			jo.CallStatic( "StartBindFB" , UserID);
		}

		/// <summary>
		/// 開啟 google play 支付
		/// </summary>
		public void startGooglePlayPay(int tag , String buyKey)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			
			if (jo == null) {
				Debug.LogError("獲得不到java對象");
				return;
			}
			
			jo.CallStatic("StartGooglePlayPay" , tag ,  buyKey);
		}

		/// <summary>
		/// 開啟 網頁視窗
		/// </summary>
		public void startWebviewPanelShow(int tag , bool isShow)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");


			if (jo == null) {
				Debug.LogError("獲得不到java對象");
				return;
			}

			jo.CallStatic("ShowWebView" , tag ,  isShow);			
		}

		public void PlayBGM(AudioManager.BGM _playBgm){
			SceneManager.audioManager.Play_BGM( _playBgm );
		}

		public void SetBGMMute(bool IsMute){
			SceneManager.audioManager.SetBGMMute(IsMute);
		}

		public void PlaySE(SoundManager.SE _playSE , bool isLoop){
			SceneManager.soundManager.Play_SE( _playSE , isLoop );
		}

		public void StopSE(){
			SceneManager.soundManager.Stop_SE();
		}

		public void SetSEMute(bool IsMute){
			SceneManager.soundManager.SetSEMute(IsMute);
		}

		/// <summary>
		/// Takes object[] so it fits the callback shape that ChangeToMainThreadRun accepts; arg is
		/// ignored. Mute is the inverse of each On setting, so IsBGMOn false gives
		/// SetBGMMute(true).
		/// </summary>
		public void RenewAudio( object[] arg ){
			SceneManager.UiContorler.SetBGMMute( ! SceneManager.personData.Setting.IsBGMOn );
			SceneManager.UiContorler.SetSEMute( ! SceneManager.personData.Setting.IsSEOn );
		}

		/// <summary>
		/// 當點擊回大廳
		/// </summary>
		public void OnBackHomeClick(){
			// Defaults the check flag to true. The game-server maintenance path in baseError uses
			// the false overload instead.
			SceneManager.OnBackHomeClick( true );
		}
			
		/// <summary>
		/// 當點擊回大廳
		/// </summary>
		public void OnBackHomeClick(bool isCheck){
			SceneManager.OnBackHomeClick( isCheck );
		}
		
		/// <summary>
		/// 讓跑馬燈顯示一次
		/// </summary>
		/// <param name="msg">Message.</param>
		public void MarqueeAddOnce( string msg ) {
			SceneManager.GameAllTitlePanel.MarqueeAddOnce( msg );
		}
		
		/// <summary>
		/// 讓跑馬燈顯示一次，延遲時間。
		/// </summary>
		/// <param name="msg">Message.</param>
		public void MarqueeAddOnceLater( string msg , int timeout ) {
			SceneManager.GameAllTitlePanel.MarqueeAddOnceLater( msg , timeout);
		}
		
		
		/// <summary>
		/// 讓跑馬燈執行
		/// </summary>
		/// <param name="msg">Message.</param>
		public void MarqueeSetEndLess(List<string> msg ) {
			SceneManager.GameAllTitlePanel.MarqueeSetEndLess(msg);
		}

		/// <summary>
		/// 出現無按鈕的警告視窗
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="msg">Message.</param>
		public void ShowNoneAlert( string title , string msg , long delaytime ){
			// delaytime is forwarded as given. The one-button and two-button variants pass
			// DELAYTIME_NONE and rely on their handlers instead.
			SceneManager.GameAllTitlePanel.ShowAlert( GameAllTitlePanelObj.AlertPanelType.none  , title , msg , delaytime , null , null );
		}
		
		/// <summary>
		/// 出現一顆按鈕的警告視窗
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="msg">Message.</param>
		/// <param name="onok">On ok.</param>
		public void ShowOneAlert( String title , String msg , OnClickListener _onOKClick ){
			// A null handler, as receiveChangeUserNameOK passes, is forwarded unchanged to
			// ShowAlert.
			SceneManager.GameAllTitlePanel.ShowAlert( GameAllTitlePanelObj.AlertPanelType.one_sumit , title , msg , GameAllTitlePanelObj.DELAYTIME_NONE ,_onOKClick , null );
		}
		
		/// <summary>
		/// 出現兩顆按鈕的警告視窗
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="msg">Message.</param>
		/// <param name="onok">On ok.</param>
		/// <param name="oncancel">On cancel.</param>
		public void ShowTwoAlert( string title , String msg , OnClickListener _onOKClick , OnClickListener _onCancelClick ){
			SceneManager.GameAllTitlePanel.ShowAlert( GameAllTitlePanelObj.AlertPanelType.two_check , title , msg , GameAllTitlePanelObj.DELAYTIME_NONE , _onOKClick , _onCancelClick );
		}

		public void ShowBaseLoading(){
			SceneManager.GameAllTitlePanel.BaseLoadingPanel.ShowBaseLoading(DEFAULT_TIMEOUT);
		}
		
		public void HideBaseLoading(){
			SceneManager.GameAllTitlePanel.BaseLoadingPanel.HideBaseLoading();
		}
		


		public void ShowBankPanel(){
			SceneManager.GameAllTitlePanel.BankPanel.SetActive(true);
		}

		/// <summary>
		/// 重新整理整個個能欄位
		/// </summary>
		public void renewAllTitlePanel(){
			SceneManager.GameAllTitlePanel.renew();
		}

		public void ShowNewsPanel(){
			SceneManager.GameAllTitlePanel.ShowNewsPanel();
		}

		public void ChangeNewsPanel(bool isTodayNotShow){
			SceneManager.GameAllTitlePanel.ChangeNewsPanel(isTodayNotShow);
		}

		public void ShowChangeNamePanel( object[] arg ){
			// Unpacks the callback-style argument. arg[0] must be a ChangeNamePanelSumit or the
			// cast throws.
			GameAllTitlePanelObj.ChangeNamePanelSumit run = (GameAllTitlePanelObj.ChangeNamePanelSumit)arg[0];
			ShowChangeNamePanel( run );
		}

		public void ShowChangeNamePanel( GameAllTitlePanelObj.ChangeNamePanelSumit sumitRun){
			SceneManager.GameAllTitlePanel.ShowChangeNamePanel( sumitRun );
			// Opening this panel sets the quick-login flag. renewLogin clears it once a name
			// exists, and LogoutUser clears it on logout.
			getPersonData().AddQuickLoginFLag();
		}

		public void ShowPrepaidPanel(){
			SceneManager.GameAllTitlePanel.ShowPrepaidPanel(  );
		}

		public void receivePrepaidOK( String buyKey ) {
			SceneManager.GameAllTitlePanel.receivePrepaidOK( buyKey );
		}

		public void ShowRulePanel( object[] arg ){
			// arg[0] must be a RulePanelType, following the same object[] convention as
			// ShowChangeNamePanel.
			ShowRulePanel( (GameAllTitlePanelObj.RulePanelType)arg[0] );
		}

		public void ShowRulePanel( GameAllTitlePanelObj.RulePanelType type ){
			SceneManager.GameAllTitlePanel.ShowRulePanel( type);
		}

		public void startAddUserPanelMoneyAnime(long AddMoney){
			SceneManager.GameAllTitlePanel.startAddUserPanelMoneyAnime( AddMoney );
		}

		public void startUserPanelMoenyAnime(long GoalMoney ){
			SceneManager.GameAllTitlePanel.startUserPanelMoneyAnime( GoalMoney );
		}

		/// <summary>
		/// 傳送封包給伺服器
		/// </summary>
		/// <param name="bt">Bt.</param>
		public void sendToServer( byte[] bt ){
			SceneManager.connetionManager.SendServer( bt );
		}

		/// <summary>
		/// 強制關閉連線
		/// </summary>
		public void closeConnect(){
			SceneManager.connetionManager.Close( );
		}

		public void CheckConnect(){
			SceneManager.connetionManager.CheckConnet( );
		}

		/// <summary>
		/// 送出創造玩家的封包
		/// </summary>
		public void send2S_CreateUser( string name ){
			// The order is build, show loading, send, and most send2S_ methods here follow it. The
			// matching receive method or baseError hides the panel; otherwise it stays up with
			// DEFAULT_TIMEOUT as its timeout.
			byte[] bt = PotocolManager.getSendCreateUserPotocol( name );
			ShowBaseLoading( );
			sendToServer(bt);
		}

		/// <summary>
		/// 送出登入包
		/// </summary>
		/// <param name="account">Account.</param>
		/// <param name="pwd">Pwd.</param>
		public void send2S_Login( string account , string pwd){
			// Unlike most requests, this one shows no loading panel.
			byte[] bt = PotocolManager.getSendLoginPotocol( account , pwd);
			sendToServer(bt);
		}


		/// <summary>
		/// 登入Play8 Fb/Gp的認證碼
		/// </summary>
		/// <param name="code">Code.</param>
		public void send2S_Play8Login( string code ){
			byte[] bt = PotocolManager.getSendPlay8LoginPotocol( code );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		/// <summary>
		/// 送出自動登入包
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void receiveOnConnet(object[] arg){
			// PID is static on PersonData, and a non-empty value triggers an auto-login packet
			// that takes no arguments. An empty PID instead hides the startup loading panel and
			// sends nothing.
			if( PersonData.PID.Length > 0){
				Debug.Log("PID不是空，走自動登入,PID = " + PersonData.PID);
				byte[] bt = PotocolManager.getSendAutoLoginPotocol( );
				sendToServer(bt);
			}else{
				SceneManager.GameAllTitlePanel.LoadingPanel.HideLoadingPanel();
				
				Debug.Log("PID是空");
				
			}
		}

		/// <summary>
		/// 當登入失敗
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void receiveAuoLoginError(object[] arg ){
			// 關閉系統讀取
			HideBaseLoading();

			// Failure replies still arrive as S2C_UserLoginOK, and only ErrorCode is read from
			// them.
			JsonObjManager.S2C_UserLoginOK log = ( JsonObjManager.S2C_UserLoginOK )arg[0];
			string msg = string.Empty;
			// A code not listed leaves msg empty, so the alert body is blank.
			switch( log.ErrorCode ){
			case 1:
				msg = StringManager.getString( StringManager.StringID.LoginError_KeyError );
				break;
			case 10:
				msg = StringManager.getString( StringManager.StringID.LoginError_UserNameExist );
				break;
			case 11:
				msg = StringManager.getString( StringManager.StringID.LoginError_UserNameNull );
				break;
			case 81:
				msg = StringManager.getString( StringManager.StringID.LoginError_ThirdPartConnetError );
				break;
			case 82:
				msg = StringManager.getString( StringManager.StringID.LoginError_ThirdPartAuthError );
				break;
			case 83:
				// Code 83 appends the PlayNow string, wrapped in markup tags, after the message.
				msg = StringManager.getString( StringManager.StringID.LoginError_ThirdPartNoneUser ) + "[ffcc8c]" + StringManager.getString( StringManager.StringID.PlayNow ) + "[-]";
				break;
			}
			// Logout runs before the alert and keeps the connection open, so login info and
			// settings are already cleared when the error appears.
			LogoutUser(false);
			ShowOneAlert("認證失敗" , msg , delegate() {
				SceneManager.GameAllTitlePanel.DismissAlert();		
				SceneManager.GameAllTitlePanel.LoadingPanel.HideLoadingPanel();
			} );			
		}

		/// <summary>
		/// 管理者登出
		/// </summary>
		public void LogoutUser( bool isBreakConnect){
			PersonData _personData = getPersonData();

			// These calls clear login info, settings and the quick-login flag, in that order.
			_personData.clearLoginInfo();
			_personData.clearSetting();
			_personData.ClearQuickLoginFLag();
			// RenewAudio is queued through ChangeToMainThreadRun instead of being called directly.
			// It reads the settings that were just cleared, so the mute state follows the cleared
			// values.
			SceneManager.ChangeToMainThreadRun(SceneManager.UiContorler.RenewAudio);

			if (isBreakConnect) {
				SceneManager.connetionManager.Close();
			}

			// The game panel is reset whether or not the connection was closed.
			resetGame();
		}

		public void resetGame(){
			SceneManager.GamePanel.ResetGame();
		}

		/// <summary>
		/// Result of checkNameBlock. When isHasBlock is false the name passed, and the other fields
		/// keep their defaults.
		/// </summary>
		public class CheckNameBlockObj{

			public enum ErrorType{
				ErrorBlockStart = 1,
				ErrorBlockContain = 2,
			}

			public bool isHasBlock;
			public ErrorType errorType;
			public string errorStr;
		}


		/// <summary>
		/// The prefix list is checked first and the contains list second. A contains match
		/// overwrites a prefix match, so a name that matches both reports ErrorBlockContain.
		/// Matching is case-sensitive: a name starting with GM gives ErrorBlockStart with errorStr
		/// GM, while lowercase gm passes.
		/// </summary>
		public CheckNameBlockObj checkNameBlock( string _Name ){
			CheckNameBlockObj obj = new CheckNameBlockObj();

			List<string> NameBlockStartList = new List<string>();
			NameBlockStartList.Add("GM");
			NameBlockStartList.Add("客服");

			List<string> NameBlockContainList = new List<string>();
			NameBlockContainList.Add("旺來");
			NameBlockContainList.Add("zenvinix");

			foreach( string Block in NameBlockStartList ){
				if( _Name.StartsWith(Block)){
					obj.isHasBlock = true;
					obj.errorType = CheckNameBlockObj.ErrorType.ErrorBlockStart;
					// String.Clone returns the same instance, so errorStr is simply the blocked
					// word.
					obj.errorStr = (string)Block.Clone();
					break;
				}
			}

			foreach( string Block in NameBlockContainList ){
				if( _Name.Contains(Block)){
					obj.isHasBlock = true;
					obj.errorType = CheckNameBlockObj.ErrorType.ErrorBlockContain;
					obj.errorStr = (string)Block.Clone();
					break;
				}
			}



			return obj;
		}


		/// <summary>
		/// 送出改變玩家名稱的封包
		/// </summary>
		public void send2S_ChangeUserName( string _Name ){
			byte[] bt = PotocolManager.getSendChangeUserName( _Name );
			ShowBaseLoading( );
			sendToServer(bt);
		}


		/// <summary>
		/// 接收回應	修改名稱成功
		/// </summary>
		public void receiveChangeUserNameOK(object[] arg ){		
			HideBaseLoading( );
			
			// arg[0] must be an S2C_UserChangeNameOK.
			JsonObjManager.S2C_UserChangeNameOK _data = ( JsonObjManager.S2C_UserChangeNameOK )arg[0];
			
			if( _data.IsRequestSuccess){
				SceneManager.GameAllTitlePanel.HideChangeNamePanel();
				SceneManager.GameAllTitlePanel.RenewIconPanel();
				renewAllTitlePanel();
				
				// renewLogin opens the name panel with FirstName for a user who has no name. On
				// success, this branch finishes the same path renewLogin takes for a named user,
				// but checks news with version 0 instead of the server's version.
				if( SceneManager.GameAllTitlePanel.changeNamePanelSumitRun == GameAllTitlePanelObj.ChangeNamePanelSumit.FirstName){
					SceneManager.changeScene(SceneManager.scene.GameList );
					checkNewsVersion(0);
				}
			}else{
				string msg = string.Empty;
				// Only codes 10 and 11 add a reason; any other code shows just the failure line
				// with nothing after it.
				switch( _data.ErrorCode ){
				case 10:
					msg = "修改暱稱失敗。\n\n" + StringManager.getString( StringManager.StringID.LoginError_UserNameExist );
					break;
				case 11:
					msg = "修改暱稱失敗。\n\n" + StringManager.getString( StringManager.StringID.LoginError_UserNameNull );
					break;
				}
				ShowOneAlert("修改暱稱失敗" , msg ,  null );
			}
		}
		
		
		/// <summary>
		/// 送出改變玩家圖示的封包
		/// </summary>
		public void send2S_ChangeUserIcon( int _iconID ){
			byte[] bt = PotocolManager.getSendChangeUserIcon( _iconID );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		
		/// <summary>
		/// 接收回應	修改圖示成功
		/// </summary>
		public void receiveChangeUserIconOK(object[] arg ){
			HideBaseLoading( );
			
			// arg is not read; the title panels are just refreshed.
			renewAllTitlePanel();
		}


		/// <summary>
		/// 送出 Aldetro 的帳號綁定
		/// </summary>
		/// <param name="AuthCode">Auth code.</param>
		public void send2S_UserPlay8Bind(string AuthCode){
			byte[] bt = PotocolManager.getSendUserPlay8Bind( AuthCode );
			ShowBaseLoading( );
			sendToServer(bt);
		}

		/// <summary>
		/// 接收回應	Aldetro 帳號綁定成功
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void receiveUserPlay8BindOK(object[] arg ){
			HideBaseLoading( );

			JsonObjManager.S2C_UserPlay8BindOK _data = ( JsonObjManager.S2C_UserPlay8BindOK )arg[0];
			string isSuccess = string.Empty;
			string msg = string.Empty;
			// The alert title and the first line of its body are both isSuccess, and msg follows
			// after a blank line. An unlisted error code leaves msg empty.
			if( _data.IsRequestSuccess){
				isSuccess = "綁定成功";
				msg = StringManager.getString( StringManager.StringID.BindSuccess);
			}else{
				isSuccess = "綁定失敗";
				// Error code 82 means authentication failed, as in receiveAuoLoginError.
				switch( _data.ErrorCode ){
				case 81:
					msg = StringManager.getString( StringManager.StringID.LoginError_ThirdPartConnetError );
					break;
				case 82:
					msg = StringManager.getString( StringManager.StringID.LoginError_ThirdPartAuthError );
					break;
				case 84:
					msg = StringManager.getString( StringManager.StringID.BindError_ThirdPartReBind );
					break;
				}
			}
			ShowOneAlert( isSuccess , isSuccess + "\n\n" + msg ,  delegate() {
				// The system panel is refreshed on OK whether the binding succeeded or failed.
				SceneManager.GameAllTitlePanel.RenewSystemPanel();
			});
		}

		/// <summary>
		/// 送出  Fb 的帳號綁定
		/// </summary>
		public void send2S_UserPlay8FbBind(  ){
			byte[] bt = PotocolManager.getSendUserPlay8FbBind( );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		/// <summary>
		/// 接收回應	Aldetro Fb帳號綁定成功
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void receiveUserPlay8FbBindOK(object[] arg ){
			HideBaseLoading( );
			
			JsonObjManager.S2C_UserPlay8FbBindOK _data = ( JsonObjManager.S2C_UserPlay8FbBindOK )arg[0];
			string isSuccess = string.Empty;
			string msg = string.Empty;
			if( _data.IsRequestSuccess){
				isSuccess = "綁定成功";
				msg = StringManager.getString( StringManager.StringID.BindSuccess);
			}else{
				isSuccess = "綁定失敗";
				// This reply uses codes 84, 85, 86 and 10000, which differ from the other bind
				// reply's codes.
				switch( _data.ErrorCode ){
				case 85:
					msg = StringManager.getString( StringManager.StringID.BindError_UserReBind );
					break;
				case 84:
					msg = StringManager.getString( StringManager.StringID.BindError_ThirdPartReBind );
					break;
				case 86:
					msg = StringManager.getString( StringManager.StringID.BindError_UserBindOther );
					break;
				case 10000:
					msg = StringManager.getString( StringManager.StringID.DBError );
					break;
				}
			}
			ShowOneAlert( isSuccess , isSuccess + "\n\n" + msg ,  delegate() {
				SceneManager.GameAllTitlePanel.RenewSystemPanel();
			});
		}
		
		
		/// <summary>
		/// _isAddTranList is written straight into the packet.
		/// </summary>
		public void send2S_BankTranMoney( string _TranToName , long _TranToMoney ,bool _isAddTranList){
			byte[] bt = PotocolManager.getSendBankTranMoney( _TranToName , _TranToMoney , _isAddTranList );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		public void receiveBankTranMoneyOK(object[] arg ){
			HideBaseLoading( );
			
			// Success only means the transfer was submitted. The panel's receiveTranMoney runs
			// only after the user presses OK.
			ShowOneAlert("交易成功" , "交易成功\n\n交易已經成功提交，請等待對方確認" ,  delegate() {
				SceneManager.GameAllTitlePanel.receiveTranMoney( );
			});
		}
		
		public void receiveBankTranMoneyError(object[] arg ){
			HideBaseLoading( );
			
			// Failure replies reuse the S2C_BankTranMoneyOK type. Codes 21 to 25 map to fixed
			// messages; any other code leaves the body as the header alone.
			JsonObjManager.S2C_BankTranMoneyOK _data = ( JsonObjManager.S2C_BankTranMoneyOK )arg[0];
			
			string msg = string.Empty;
			
			switch( _data.ErrorCode ){
			case 21:
				msg = "錯誤的交易對象，請檢查輸入的名稱是否正確";
				break;
			case 22:
				msg = "交易金額低於最小值 20,000元";
				break;
			case 23:
				msg = "擁有的金額不足";
				break;
			case 24:
				msg = "轉帳次數已達上限";
				break;
			case 25:
				msg = "轉帳金額大於可轉帳額度";
				break;
			}
			
			ShowOneAlert("交易失敗" , "交易失敗\n\n" + msg , delegate() {
				SceneManager.GameAllTitlePanel.DismissAlert();
				SceneManager.GameAllTitlePanel.LoadingPanel.HideLoadingPanel();
			} );
		}
		
		public void send2S_BankGetTranInfo( ){
			byte[] bt = PotocolManager.getSendBankGetTranInfo( );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		public void receiveBankGetTranInfoOK(object[] arg ){
			// The cast happens before the loading panel is hidden, so a wrong arg type throws and
			// leaves the panel showing.
			JsonObjManager.S2C_BankGetTranInfoOK _data = ( JsonObjManager.S2C_BankGetTranInfoOK)arg[0];
			
			HideBaseLoading( );
			
			// Incoming and outgoing transfer lists are passed to the panel separately.
			SceneManager.GameAllTitlePanel.receiveTranInfo( _data.TranInList , _data.TranOutList );
		}
		
		/// <summary>
		/// 送出 請求交易記錄
		/// </summary>
		public void send2S_BankGetTranList( ){
			byte[] bt = PotocolManager.getSendBankGetTranList( );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		public void receiveBankGetTranListOK(object[] arg ){
			
			HideBaseLoading( );
			
			JsonObjManager.S2C_BankGetTranListOK _data = ( JsonObjManager.S2C_BankGetTranListOK)arg[0];
			
			SceneManager.GameAllTitlePanel.receiveTranList( _data.TranList );
		}
		
		/// <summary>
		/// 送出 回復交易訊息
		/// </summary>
		public void send2S_BankConfirmTran( bool _IsAccept , long _tranMissionID ){
			byte[] bt = PotocolManager.getSendBankConfirmTran( _IsAccept , _tranMissionID);
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		public void receiveBankConfirmTranOK(object[] arg ){
			
			HideBaseLoading( );
			
			JsonObjManager.S2C_BankConfirmTranOK _data = ( JsonObjManager.S2C_BankConfirmTranOK)arg[0];
			
			// On success, the panel gets the accept flag and mission ID from the reply, not the
			// values that were sent.
			if( _data.IsRequestSuccess){
				SceneManager.GameAllTitlePanel.receiveBankConfirmTran( _data.IsAccept, _data.tranMissionID);
			}else{
				
				string msg = string.Empty;
				
				switch( _data.ErrorCode ){
				case 26:
					msg = "交易任務錯誤";
					break;
				case 27:
					msg = "交易資訊錯誤";
					break;
				case 28:
					msg = "不在有效期間";
					break;
				case 29:
					msg = "交易不能進行處理";
					break;
				}
				

				// The OK handler is empty.
				SceneManager.UiContorler.ShowOneAlert("交易失敗" , "交易處理失敗。\n\n" + msg , delegate() {
					

				} );
			}
		}

		/// <summary>
		/// 送出請求遊戲一的連線
		/// </summary>
		public void send2S_Game1Join( ){
			// Game requests build their packets with PotocolObj instead of PotocolManager.
			byte[] bt = PotocolObj.getSendGame1JoinPotocol( );
			ShowBaseLoading( );
			sendToServer(bt);
		}

		public void receiveGame1JoinOK(object[] arg ){
			JsonObj.S2C_Game1JoinOK joinInfo = (JsonObj.S2C_Game1JoinOK)arg[0];
			HideBaseLoading( );
			// The join info goes to the game panel before the scene changes to Game01.
			SceneManager.GamePanel.receiveGame1JoinOK( joinInfo );

			SceneManager.changeScene(SceneManager.scene.Game01);
		}

		public void send2S_Game1Betting( int lineCount , long betMoney ){
			byte[] bt = PotocolObj.getSendGame1BettingPotocol( lineCount,  betMoney );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		public void receiveGame1BettingOK(object[] arg ){

			JsonObj.S2C_Game1BettingOK bettingInfo = (JsonObj.S2C_Game1BettingOK)arg[0];
			HideBaseLoading( );
			SceneManager.GamePanel.receiveGame1Bet( bettingInfo );
		}

		public void receiveGame1WinBonus(object[] arg) {
			JsonObj.S2C_Game1WinBonus WinBonus = (JsonObj.S2C_Game1WinBonus)arg[0];
			// Wins by the local player, matched by name, are skipped, and an empty marquee string
			// is not queued.
			foreach ( JsonObj.S2C_Game1WinBonus.WinBonusObj item in WinBonus.WinBonusList) {
				if( item.BonusWinName != getPersonData().name ){
					String message = SceneManager.GamePanel.getBonusMarquee( item.BonusType , item.BonusWinName , item.BonusWinMoney );
					if( message.Length > 0){
						MarqueeAddOnce( message );
					}
				}
			}
		}
		
		/// <summary>
		/// 送出請求加值金額
		/// </summary>
		public void send2S_AddMoney( Base.Public.Runnable runnable , long addMoney){
			// The callback is stored before the send so receiveAddMoneyBack can find it. A second
			// call before the reply arrives replaces the first callback.
			addMoneyRun = runnable;
			byte[] bt = PotocolManager.getSendAddMoneyPotocol( addMoney );
			ShowBaseLoading( );
			sendToServer(bt);
		}
		
		/// <summary>
		/// 取得更新訊息的回應
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void getRenewInfo( object[] arg ){ 
			JsonObjManager.S2C_GetRenewInfoOK info = (JsonObjManager.S2C_GetRenewInfoOK)arg[0];
		}

		/// <summary>
		/// 送出請求公告內容
		/// </summary>
		public void send2S_GetMarquee( ){
			byte[] bt = PotocolManager.getSendGetMarqueePotocol( );
			// No loading panel is shown for this request.
			sendToServer(bt);
		}
		
		/// <summary>
		/// 取得跑馬燈文字
		/// </summary>
		/// <param name="arg0">Argument0.</param>
		public void getMarquee( object[] arg ){ 
			// arg[0] must be a List<string>, and it replaces the marquee's endless list.
			List<string> msgs  = (List<string>)arg[0];
			MarqueeSetEndLess( msgs );
		}
		
		/// <summary>
		/// 加上跑一次的跑馬燈文字
		/// </summary>
		/// <param name="arg0">Argument0.</param>
		public void AddMarqueeMsg( object[] arg ){ 
			String str  = (String)arg[0];
			MarqueeAddOnce ( str );
		}


		/// <summary>
		/// 基本的錯誤處理
		/// </summary>
		/// <param name="arg0">Argument0.</param>
		public void baseError( object[] arg ){ 
			// arg[0] is the error type. arg[1] is a server message that only type 102 displays.
			int errorType  = (int)arg[0];
			string errorMsg  = (string)arg[1];
			
			HideBaseLoading( );
			
			// Any type other than 101 to 104 only hides the loading panel.
			switch(errorType){
			case 101:
				// WillUpdate is the OK handler, and it shows this alert again with itself as the
				// handler before opening the store page. Each OK therefore opens the page again,
				// and the alert keeps returning.
				ShowOneAlert("版本過期" , StringManager.getString( StringManager.StringID.BaseError_OutdatedVersion ) , WillUpdate );
				break;
			case 102:
				ShowOneAlert("伺服器維護中" , StringManager.getString( StringManager.StringID.BaseError_ServerMaintenance ) + "\n" + errorMsg , delegate() {
					// Server maintenance and blacklist both quit the application on OK.
					// Game-server maintenance returns home with isCheck false instead.
					Application.Quit();
				} );
				break;
			case 103:
				ShowOneAlert("遊戲館維護中" , StringManager.getString( StringManager.StringID.BaseError_GameServerMaintenance ) ,delegate() {
					SceneManager.UiContorler.OnBackHomeClick( false );
				} );
				break;
			case 104:
				ShowOneAlert("帳號停權" , StringManager.getString( StringManager.StringID.BaseError_InBlackList ) , delegate() {
					Application.Quit();
				} );
				break;
			}
		}

		public void WillUpdate(){
			ShowOneAlert("版本過期" , StringManager.getString( StringManager.StringID.BaseError_OutdatedVersion ) , WillUpdate );
			Application.OpenURL("https://play.google.com/store/apps/details?id=aldetro.PocketCasino");
		}
		
		
		/// <summary>
		/// 當登入成功的時候，並且是第一次登入者，判定是否有資料，如果沒有的話，要讓他先去改變名稱
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void renewLogin( object[] arg ){
			// The startup loading panel is hidden only while the Login scene is current.
			if ( SceneManager.nowScene == SceneManager.scene.Login){
				SceneManager.GameAllTitlePanel.LoadingPanel.HideLoadingPanel();
			}

			HideBaseLoading();
			SceneManager.GameAllTitlePanel.HideChangeNamePanel();
			
			PersonData _personData = getPersonData();
			// A null or empty name means first login. The name panel opens with FirstName, and
			// receiveChangeUserNameOK later completes the move to GameList.
			if( _personData.name != null && _personData.name.Length > 0 ){
				
				_personData.ClearQuickLoginFLag();

				SceneManager.changeScene(SceneManager.scene.GameList );
				SceneManager.UiContorler.renewAllTitlePanel();
				
				// arg[0] carries the server's news version as a boxed int.
				int newsVersion = (int)arg[0];
				checkNewsVersion( newsVersion );
				
				
			}else{			
				ShowChangeNamePanel( GameAllTitlePanelObj.ChangeNamePanelSumit.FirstName );
			}
		}

		public void checkNewsVersion( int nowVersion ){



			// The local date is formatted as yyyy-MM-dd and compared as a plain string with
			// Setting.LastNewsCloseDate.
			string date = System.DateTime.Now.ToString("yyyy-MM-dd");

			// News shows only if it was not closed today and the stored version differs. For
			// example, stored NewsVersion 3 and nowVersion 4 shows the news and stores 4, after
			// which another call with 4 does nothing. The version is stored only when news is
			// shown, and the marquee request below is sent in every case.
			if( date != SceneManager.personData.Setting.LastNewsCloseDate && PersonData.NewsVersion != nowVersion ){
				SceneManager.UiContorler.ShowNewsPanel();
				PersonData.NewsVersion = nowVersion;
			}

			//登入成功後，判斷是否要出現公告，如果出現的話，在公告之後出現跑馬燈。
			SceneManager.UiContorler.send2S_GetMarquee();
		}


		public void receiveConnectBreak( object[] arg ){
			
			// On OK the game is reset, the scene returns to Login, and a new connection is
			// started.
			ShowOneAlert("連線中斷" , StringManager.getString( StringManager.StringID.ConnectionBreak ) , delegate() {
				
				SceneManager.GameAllTitlePanel.DismissAlert();
				
				resetGame();
				SceneManager.changeScene(SceneManager.scene.Login);
				SceneManager.connetionManager.Connect( );
			} );
		}

		/// <summary>
		/// 執行預支成功的事件
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void receivePrepaidOK( object[] arg ) {
			// This overload takes object[] rather than the key string. arg[0] must be a boxed
			// long, and it replaces money rather than adding to it.
			PersonData _personData = SceneManager.UiContorler.getPersonData();
			_personData.money = (long)arg[0];
			SceneManager.UiContorler.renewAllTitlePanel();
		}

		/// <summary>
		/// 當成功商品加值之後執行
		/// </summary>
		/// <param name="arg">Argument.</param>
		public void receiveAddMoneyBack( object[] arg ){
			HideBaseLoading();
			if( addMoneyRun != null ){
				// Each reply is stored under the table's current Count, so the first reply goes
				// under key 0 and the second under key 1, keeping earlier results.
				addMoneyRun.obj.Add( addMoneyRun.obj.Count , arg[0] );
				// The listener runs on a newly started thread, not on the thread that delivered
				// the reply.
				System.Threading.Thread t = new System.Threading.Thread( addMoneyRun.run );
				t.Start( );
			}
		}

		/// <summary>
		/// Handler type for alert buttons. Anonymous methods and WillUpdate are passed as this
		/// type.
		/// </summary>
		public delegate void OnClickListener();


	}
}
