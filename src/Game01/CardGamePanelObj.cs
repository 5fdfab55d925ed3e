using UnityEngine;

namespace Game01{
	/// <summary>
	/// The bonus card game panel: five cards, each with a label for its multiple, and a total label.
	/// </summary>
	public class CardGamePanelObj : MonoBehaviour {
		public const int CARD_COUNT = 5;

		public UISprite[] img_Card = new UISprite[CARD_COUNT];
		public UILabel[] txt_CardOdd = new UILabel[CARD_COUNT];
		public UILabel txt_CardTotal;

		public void init(){
			string url = "UI Root/GamePanel/CardGamePanel";
			for(int i = 0; i < CARD_COUNT; i++){
				img_Card[i] = GameObject.Find(url + "/img_Card" + (i + 1)).GetComponent<UISprite>();
				txt_CardOdd[i] = GameObject.Find(url + "/img_Card" + (i + 1) + "/txt_CardOdd").GetComponent<UILabel>();
			}
			txt_CardTotal = GameObject.Find(url + "/txt_CardTotal").GetComponent<UILabel>();
		}

		//全部蓋牌，清空文字
		public void reset(){
			for(int i = 0; i < CARD_COUNT; i++){
				img_Card[i].spriteName = "img_Card_Back";
				txt_CardOdd[i].text = string.Empty;
			}
			txt_CardTotal.text = string.Empty;
		}
	}
}
