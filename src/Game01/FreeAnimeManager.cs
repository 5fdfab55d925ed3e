/*
 * Runs three frame-counted phases after StartBonusGame shows and resets the FreeAnimeObj: the
 * picture sequence, a linear drop of the number background from its anime start position to its
 * init position, and a hold. now_Mission_Show_Flag selects the phase and now_Mission_Waiting_Flag
 * counts frames within it. Both are reset at each phase change and by StartBonusGame.
 */
using UnityEngine;

namespace Game01{
	/// <summary>
	/// Plays the free-spin intro on a FreeAnimeObj: the img_FreeAnime_N pictures, the number
	/// background dropping into place, then the free count, and reports the end once.
	/// </summary>
	public class FreeAnimeManager : MonoBehaviour {
		public interface i_FreeAnimeManager{
			void OnFreeAnimeEnd(int MissionTag);
		}

		public class FreeAnimeData{
			public int count;

			public FreeAnimeData(int _count){
				count = _count;
			}
		}

		const int SHOWER_PIC_COUNT = 8;//img_FreeAnime_1..8
		const int SHOWER_PIC_FRAME = 3;//每張圖幀數
		const int DROP_FRAME = 12;
		const int HOLD_FRAME = 25;

		private FreeAnimeObj freeAnimeObj;
		private FreeAnimeData freeAnimeData;
		private i_FreeAnimeManager iListener;

		private int IsStop = -1;
		private int now_Mission_Show_Flag = 0;
		private int now_Mission_Waiting_Flag = 0;
		private int EndMissionTag;

		public static FreeAnimeManager init(GameObject mother){
			FreeAnimeManager myObj = mother.GetComponent<FreeAnimeManager>();
			if(myObj == null){
				myObj = mother.AddComponent<FreeAnimeManager>();
			}
			return myObj;
		}

		private void Update(){
			if(IsStop == -1){
				return;
			}

			//第一階段 Free動畫
			if(now_Mission_Show_Flag == 0){
				if(now_Mission_Waiting_Flag < SHOWER_PIC_COUNT * SHOWER_PIC_FRAME){
					freeAnimeObj.img_Free_Ani_Shower.gameObject.SetActive(true);
					// Three frames per picture, numbered from 1: frames 0-2 show picture 1 and
					// frame 23 shows 23 / 3 + 1 = 8. Phase one lasts 24 frames, plus one more that
					// switches the phase.
					freeAnimeObj.img_Free_Ani_Shower.spriteName = "img_FreeAnime_" + (now_Mission_Waiting_Flag / SHOWER_PIC_FRAME + 1);
					now_Mission_Waiting_Flag++;
				}else{
					now_Mission_Show_Flag++;
					now_Mission_Waiting_Flag = 0;
				}
			}
			//第二階段 數字底圖落下
			else if(now_Mission_Show_Flag == 1){
				now_Mission_Waiting_Flag++;
				// The float cast keeps the fraction, so frame 6 of 12 moves half the way. The last
				// frame then sets the end position exactly, so rounding leaves no gap.
				Vector3 move = (freeAnimeObj.FreeAniNumBGInitPostion - freeAnimeObj.FreeAniNumBGAnimeStartPostion) * ((float)now_Mission_Waiting_Flag / DROP_FRAME);
				freeAnimeObj.img_Free_Ani_NumBG.transform.localPosition = freeAnimeObj.FreeAniNumBGAnimeStartPostion + move;
				if(now_Mission_Waiting_Flag >= DROP_FRAME){
					freeAnimeObj.img_Free_Ani_NumBG.transform.localPosition = freeAnimeObj.FreeAniNumBGInitPostion;
					freeAnimeObj.img_Free_Ani_Num.text = freeAnimeData.count.ToString();
					freeAnimeObj.img_Free_Ani_Num.gameObject.SetActive(true);
					now_Mission_Show_Flag++;
					now_Mission_Waiting_Flag = 0;
				}
			}
			//第三階段 停留後結束
			else if(now_Mission_Waiting_Flag < HOLD_FRAME){
				now_Mission_Waiting_Flag++;
			}else{
				// Stops Update before calling, so a listener that restarts the intro keeps its new
				// state.
				IsStop = -1;
				iListener.OnFreeAnimeEnd(EndMissionTag);
			}
		}

		public void StartBonusGame(i_FreeAnimeManager _iListener, FreeAnimeObj _freeAnimeObj, FreeAnimeData _freeAnimeData, int endTag){
			iListener = _iListener;
			freeAnimeObj = _freeAnimeObj;
			freeAnimeData = _freeAnimeData;
			EndMissionTag = endTag;

			freeAnimeObj.gameObject.SetActive(true);
			freeAnimeObj.reset();

			IsStop = 0;
			now_Mission_Show_Flag = 0;
			now_Mission_Waiting_Flag = 0;
		}
	}
}
