/*
 * Plays a big-win logo animation as a per-frame state machine. A caller gets the component with
 * init, then calls StartBonusGame with a BigWinMoneyAnimeObj holding the sprites and a data object
 * naming the logo. That arms Update, which resets the sprites and sets the logo, grows the logo
 * from zero to full size, then shows a light beam and keeps turning it.
 */
using UnityEngine;
using GameBase;

namespace GameBase
{
	public class BigWinMoneyAnime : MonoBehaviour 
	{
		public interface i_BigWinMoneyAnimeManager
		{
			void OnBigWinMoneyAnimeEnd(int MissionTag);
		}

		public class BigWinMoneyAnimeData
		{
			public int logoIndex;

			public BigWinMoneyAnimeData(int _logoIndex)
			{
				logoIndex = _logoIndex;
			}
		}

		private BigWinMoneyAnimeObj bigWinMoneyAnimeObj;
		private BigWinMoneyAnimeData bigWinMoneyAnimeData;
		private i_BigWinMoneyAnimeManager iListener;

		/// <summary>
		/// -1 keeps Update idle until StartBonusGame sets it to 0.
		/// </summary>
		private int IsStop = -1;
		/// <summary>
		/// Phase index for Update: 0 is setup, 1 is logo scaling, 2 is beam rotation.
		/// now_Mission_Waiting_Flag counts frames within a phase.
		/// </summary>
		private int now_Mission_Show_Flag=0;
		private int now_Mission_Waiting_Flag=0;
		private int EndMissionTag;

		private void Start ()
		{
			
		}

		private void Update () 
		{
			if(IsStop == -1)
			{
				return;
			}
				
			//第一階段  初始化
			if(  now_Mission_Show_Flag == 0)
			{
				bigWinMoneyAnimeObj.reset();
				bigWinMoneyAnimeObj.changeLogo(bigWinMoneyAnimeData.logoIndex);
				now_Mission_Show_Flag++;
				now_Mission_Waiting_Flag = 0;
			}
			//第二階段  Logo呈現
			else if (now_Mission_Show_Flag == 1)
			{
				if(now_Mission_Waiting_Flag<=50)
				{
					// Frames 0 to 50 give scales 0.00 to 1.00 in steps of 0.02, so the logo
					// reaches full size on the 51st frame of this phase.
					float scaleRate = now_Mission_Waiting_Flag*0.02f;
					Vector3 newScale = new Vector3(scaleRate,scaleRate,1.0f); 
					bigWinMoneyAnimeObj.img_BigWinMoney_Logo.gameObject.transform.localScale = newScale;
					now_Mission_Waiting_Flag++;
				}
				else
				{
					now_Mission_Show_Flag++;
					now_Mission_Waiting_Flag = 0;
				}
			}
			//第三階段  光束
			else if (now_Mission_Show_Flag == 2)
			{
				if(now_Mission_Waiting_Flag == 0)
				{
					bigWinMoneyAnimeObj.img_BigWinMoney_Shine.gameObject.SetActive(true);
					
				}
				if(now_Mission_Waiting_Flag%4 == 0)
				{
					// The beam turns 4 degrees per frame but is set only every fourth frame, so it
					// jumps 16 degrees at a time. The % applies to the negative product, so frame
					// 100 gives -400 % 360 = -40.
					Vector3 vec = new Vector3(0,0,(-4*now_Mission_Waiting_Flag%360));
					bigWinMoneyAnimeObj.img_BigWinMoney_Shine.gameObject.transform.rotation = Quaternion.Euler(vec);
					
				}
				now_Mission_Waiting_Flag++;
			}
			else
			{
				
			}
		}
		/// <summary>  
		/// Creates this instance. 
		/// </summary>  
		/// <returns>The instance.</returns>  
		/// <param name="mother">Mother.</param>  
		public static BigWinMoneyAnime init(GameObject mother)  
		{  
			
			
			BigWinMoneyAnime myObj = mother.GetComponent<BigWinMoneyAnime>();
			if(myObj == null){
				
				
				myObj = mother.AddComponent<BigWinMoneyAnime>();
			}	
			
			return myObj;  
		}  

		
		public void StartBonusGame(i_BigWinMoneyAnimeManager _iListener,BigWinMoneyAnimeObj _bigWinMoneyAnimeObj,BigWinMoneyAnimeData _bigWinMoneyAnimeData,int endTag)
		{
			iListener = _iListener;
			bigWinMoneyAnimeObj = _bigWinMoneyAnimeObj;
			bigWinMoneyAnimeData = _bigWinMoneyAnimeData;
			EndMissionTag = endTag;
			
			bigWinMoneyAnimeObj.gameObject.SetActive(true);
	
			bigWinMoneyAnimeObj.reset();

			IsStop = 0;
			now_Mission_Show_Flag = 0;
			now_Mission_Waiting_Flag = 0;
		}
	}
}
