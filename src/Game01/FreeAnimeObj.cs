/*
 * Binds the free-play animation sprites and number label under a scene path and resets them to a
 * pre-animation state. Call init first, because reset uses the references and the start position
 * that init stores.
 */
using UnityEngine;

namespace Game01{
	public class FreeAnimeObj : MonoBehaviour {
		public UISprite img_Free_Ani_Shower;
		public UISprite img_Free_Ani_NumBG;
		public UILabel img_Free_Ani_Num;
		
		public Vector3 FreeAniNumBGInitPostion;
		public Vector3 FreeAniNumBGAnimeStartPostion;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		public void init(string _url){
			img_Free_Ani_Shower = GameObject.Find (_url + "/img_Free_Ani_Shower").GetComponent<UISprite>();

			img_Free_Ani_NumBG = GameObject.Find (_url + "/img_Free_Ani_NumBG").GetComponent<UISprite>();
			FreeAniNumBGInitPostion = img_Free_Ani_NumBG.transform.localPosition;
			// The start position is the panel's scene position raised 500 units on y. reset places
			// the panel there, above the spot it occupies in the scene.
			FreeAniNumBGAnimeStartPostion = new Vector3(
				img_Free_Ani_NumBG.transform.localPosition.x, 
				img_Free_Ani_NumBG.transform.localPosition.y + 500,
				img_Free_Ani_NumBG.transform.localPosition.z);

			img_Free_Ani_Num = GameObject.Find (_url + "/img_Free_Ani_Num").GetComponent<UILabel>();
		}

		public void reset(){
			img_Free_Ani_Shower.spriteName = "img_FreeAnime_1";
			img_Free_Ani_Shower.gameObject.SetActive (false);

			img_Free_Ani_NumBG.spriteName = "img_FreePlay_Anime1";
			img_Free_Ani_NumBG.gameObject.SetActive (true);

			img_Free_Ani_NumBG.transform.localPosition = FreeAniNumBGAnimeStartPostion;

			// The label reads 0 but stays hidden after reset.
			img_Free_Ani_Num.text = "0";
			img_Free_Ani_Num.gameObject.SetActive (false);
		}
	}
}
