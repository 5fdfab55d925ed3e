/*
 * Holds the two sprites of the big-win animation and the sprite names for its logos, and finds the
 * sprites by scene path in init.
 */
using UnityEngine;

namespace GameBase
{
	public class BigWinMoneyAnimeObj : MonoBehaviour
	{
		public UISprite img_BigWinMoney_Shine;
		public UISprite img_BigWinMoney_Logo;

		public string[] logoNumList;


	
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public BigWinMoneyAnimeObj ()
		{
			logoNumList = new string[3];
			logoNumList[0] = "img_Bonus_Bigwin";
			logoNumList[1] = "img_Bonus_Superwin";
			logoNumList[2] = "img_Bonus_Megawin";
		}

		public void init(string _url)
		{
			img_BigWinMoney_Shine  = GameObject.Find(_url + "/img_BigWinMoney_Shine").GetComponent<UISprite>();
			img_BigWinMoney_Logo = GameObject.Find(_url +"/img_BigWinMoney_Logo").GetComponent<UISprite>();
	
		}
		public void reset()
		{
			img_BigWinMoney_Shine.gameObject.SetActive(false);
			// The logo always goes back to the first name in logoNumList here, so changeLogo must
			// follow to show another one.
			img_BigWinMoney_Logo.spriteName = logoNumList[0];
			img_BigWinMoney_Logo.gameObject.SetActive(true);
	
		}
		public void changeLogo(int logoNum)
		{
			// An index at or past the end of the list leaves the current sprite unchanged.
			if(logoNum < logoNumList.Length)
			{
				img_BigWinMoney_Logo.spriteName = logoNumList[logoNum];
			}
			
	
		}
	}
}
