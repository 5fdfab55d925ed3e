/*
 * Binds the card-game animation sprites found under a given scene path and puts them back into a
 * starting state. init must run before reset, because reset uses the sprite references that init
 * looks up.
 */
using UnityEngine;

namespace Game01{
	public class CardGameAnimeObj : MonoBehaviour {
		public UISprite img_CardGame_Ani_Shower;
		public UISprite img_CardGame_Ani_BG;

		public Vector3 AnimeBGInitPosition;

		public int AnimeBGStart_X = 960;
		public int AnimeBGEND_X = -960;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		/// <summary>
		/// _url is the hierarchy path of the parent object, and each child is found by appending
		/// its name to it.
		/// </summary>
		public void init(string _url){
			img_CardGame_Ani_Shower = GameObject.Find (_url + "/img_CardGame_Ani_Shower").GetComponent<UISprite>();
			img_CardGame_Ani_BG = GameObject.Find (_url + "/img_CardGame_Ani_BG").GetComponent<UISprite>();

			UISprite img_CardGame_Ani_BGBlack = GameObject.Find (_url + "/img_CardGame_Ani_BGBlack").GetComponent<UISprite>();

			AnimeBGInitPosition = img_CardGame_Ani_BG.transform.localPosition;
		}

		public void reset(){
			img_CardGame_Ani_Shower.spriteName = "img_BonusAnime_0";
			img_CardGame_Ani_Shower.gameObject.SetActive (false);

			// localPosition is a struct, so x is changed on a local copy and written back. Only x
			// is moved; y and z keep their current values.
			Vector3 pos = img_CardGame_Ani_BG.transform.localPosition;
			pos.x = AnimeBGStart_X;
			img_CardGame_Ani_BG.transform.localPosition = pos;
			img_CardGame_Ani_BG.gameObject.SetActive (true);
		}
	}
}
