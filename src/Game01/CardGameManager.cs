using UnityEngine;
using GameBase;

namespace Game01{
	/// <summary>
	/// Plays the bonus card game: one card turns per bonus icon (1 to 5), each showing its share
	/// of the bonus as a multiple of the bet, then the total shows and the end is reported once.
	/// </summary>
	public class CardGameManager : MonoBehaviour {
		public interface i_CardGameManager{
			void OnCardGameEnd(int MissionTag);
		}

		public class MissionBonusManager{
			public long BonusAddMoney;
			public long[] CardOdds;

			/// <summary>
			/// For example 3 icons, bonus 1000 at bet 10: odds 100 give x33, x33, x34.
			/// </summary>
			public MissionBonusManager(MissionObj.BonusObj bonus, int bet){
				BonusAddMoney = bonus.BonusAddMoney;
				int count = System.Math.Min(System.Math.Max(bonus.BonusIconCount, 1), CardGamePanelObj.CARD_COUNT);
				long odds = BonusAddMoney / bet;
				CardOdds = new long[count];
				for(int i = 0; i < count; i++){
					CardOdds[i] = odds / count;
				}
				CardOdds[count - 1] += odds % count;
			}
		}

		const int CARD_FRAME = 12;//每張牌間隔幀數
		const int HOLD_FRAME = 33;

		private CardGamePanelObj cardGamePanel;
		private MissionBonusManager missionBonus;
		private i_CardGameManager iListener;

		private int IsStop = -1;
		private int now_Mission_Show_Flag = 0;
		private int now_Mission_Waiting_Flag = 0;
		private int EndMissionTag;

		public static CardGameManager init(GameObject mother){
			CardGameManager myObj = mother.GetComponent<CardGameManager>();
			if(myObj == null){
				myObj = mother.AddComponent<CardGameManager>();
			}
			return myObj;
		}

		private void Update(){
			if(IsStop == -1){
				return;
			}

			//第一階段 逐張翻牌 (flag = 已翻張數)
			if(now_Mission_Show_Flag < missionBonus.CardOdds.Length){
				if(now_Mission_Waiting_Flag < CARD_FRAME){
					now_Mission_Waiting_Flag++;
				}else{
					cardGamePanel.img_Card[now_Mission_Show_Flag].spriteName = "img_Card_Front";
					cardGamePanel.txt_CardOdd[now_Mission_Show_Flag].text = "x" + missionBonus.CardOdds[now_Mission_Show_Flag];
					now_Mission_Show_Flag++;
					now_Mission_Waiting_Flag = 0;
				}
			}
			//第二階段 總額
			else if(now_Mission_Waiting_Flag == 0){
				cardGamePanel.txt_CardTotal.text = GameInfo.MoneyToMoneyString(false, missionBonus.BonusAddMoney);
				now_Mission_Waiting_Flag++;
			}else if(now_Mission_Waiting_Flag < HOLD_FRAME){
				now_Mission_Waiting_Flag++;
			}else{
				IsStop = -1;
				iListener.OnCardGameEnd(EndMissionTag);
			}
		}

		public void StartBonusGame(i_CardGameManager _iListener, CardGamePanelObj _cardGamePanel, MissionBonusManager _missionBonus, int endTag){
			iListener = _iListener;
			cardGamePanel = _cardGamePanel;
			missionBonus = _missionBonus;
			EndMissionTag = endTag;

			IsStop = 0;
			now_Mission_Show_Flag = 0;
			now_Mission_Waiting_Flag = 0;
		}

		public void reset(){
			IsStop = -1;
			now_Mission_Show_Flag = 0;
			now_Mission_Waiting_Flag = 0;
		}
	}
}
