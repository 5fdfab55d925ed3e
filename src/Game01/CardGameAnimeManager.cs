/*
 * Runs a two-phase, frame-counted intro that starts only after StartBonusGame sets IsStop to 0. In
 * phase one, each Update advances the frame counter, picks a picture and moves the background.
 * Phase two waits HOLD_FRAME frames after the card panel shows, then sets IsStop back to -1 and
 * calls the listener with the tag it was given. init reuses an existing component, so one manager
 * serves the object, and a new StartBonusGame restarts both counters.
 */
using UnityEngine;

namespace Game01{
	/// <summary>
	/// Plays the bonus-game intro on a CardGameAnimeObj: the background slides across while the
	/// img_BonusAnime_N pictures play, then the card panel shows, and the end is reported once.
	/// </summary>
	public class CardGameAnimeManager : MonoBehaviour {
		public interface i_CardGameAnimeManager{
			void OnCardGameAnimeEnd(int MissionTag);
		}

		public class CardGameAnimeData{
			public CardGameAnimeData(){
			}
		}

		const int SLIDE_FRAME = 40;
		const int SHOWER_PIC_COUNT = 10;//img_BonusAnime_0..9
		const int SHOWER_PIC_FRAME = 4;
		const int HOLD_FRAME = 10;

		private CardGameAnimeObj cardGameAnimeObj;
		private CardGameAnimeData cardGameAnimeData;
		private UISprite cardGamePanel;
		private i_CardGameAnimeManager iListener;

		private int IsStop = -1;
		private int now_Mission_Show_Flag = 0;
		private int now_Mission_Waiting_Flag = 0;
		private int EndMissionTag;

		public static CardGameAnimeManager init(GameObject mother){
			CardGameAnimeManager myObj = mother.GetComponent<CardGameAnimeManager>();
			if(myObj == null){
				myObj = mother.AddComponent<CardGameAnimeManager>();
			}
			return myObj;
		}

		private void Update(){
			if(IsStop == -1){
				return;
			}

			//第一階段 背景滑過 + 動畫
			if(now_Mission_Show_Flag == 0){
				now_Mission_Waiting_Flag++;
				cardGameAnimeObj.img_CardGame_Ani_Shower.gameObject.SetActive(true);
				// The picture changes every 4 frames and wraps after 10: frame 7 gives 7 / 4 % 10
				// = 1, and frame 40 gives 10 % 10 = 0.
				cardGameAnimeObj.img_CardGame_Ani_Shower.spriteName = "img_BonusAnime_" + (now_Mission_Waiting_Flag / SHOWER_PIC_FRAME % SHOWER_PIC_COUNT);
				Vector3 pos = cardGameAnimeObj.img_CardGame_Ani_BG.transform.localPosition;
				// Linear from start at frame 0 to end at frame SLIDE_FRAME: with start -100 and
				// end 300, frame 10 gives -100 + 400 * 10 / 40 = 0.
				pos.x = cardGameAnimeObj.AnimeBGStart_X + (cardGameAnimeObj.AnimeBGEND_X - cardGameAnimeObj.AnimeBGStart_X) * now_Mission_Waiting_Flag / SLIDE_FRAME;
				cardGameAnimeObj.img_CardGame_Ani_BG.transform.localPosition = pos;
				if(now_Mission_Waiting_Flag >= SLIDE_FRAME){
					cardGamePanel.gameObject.SetActive(true);
					now_Mission_Show_Flag++;
					now_Mission_Waiting_Flag = 0;
				}
			}
			//第二階段 顯示卡片面板後結束
			else if(now_Mission_Waiting_Flag < HOLD_FRAME){
				now_Mission_Waiting_Flag++;
			}else{
				// Cleared before the callback, so a listener that starts the intro again is not
				// undone.
				IsStop = -1;
				iListener.OnCardGameAnimeEnd(EndMissionTag);
			}
		}

		public void StartBonusGame(i_CardGameAnimeManager _iListener, CardGameAnimeObj _cardGameAnimeObj, CardGameAnimeData _cardGameAnimeData, UISprite _cardGamePanel, int endTag){
			iListener = _iListener;
			cardGameAnimeObj = _cardGameAnimeObj;
			cardGameAnimeData = _cardGameAnimeData;
			cardGamePanel = _cardGamePanel;
			EndMissionTag = endTag;

			cardGameAnimeObj.gameObject.SetActive(true);
			cardGameAnimeObj.reset();

			IsStop = 0;
			now_Mission_Show_Flag = 0;
			now_Mission_Waiting_Flag = 0;
		}
	}
}
