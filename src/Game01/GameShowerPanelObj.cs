/*
 * Sets up and drives the main slot panel. It locates a 5-by-4 grid of light-shower cells and 25
 * win-line markers, and each frame cross-fades the two background halves through three pictures.
 * BG_Show_Flag starts at -1, so Update does nothing until init has run. Spin, stop and frame-flash
 * calls are forwarded to a LightShowerManager that StartRun creates, so those calls need StartRun
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game01{
	public class GameShowerPanelObj : MonoBehaviour {

		public GameObject GameShowerPanel;

		public UISprite img_BG_L;
		public UISprite img_BG_R;
		/// <summary>
		/// A value of -1 turns the background cycle off, and init sets it to 0. After that it
		/// counts frames, and a fade runs whenever it is a multiple of 600.
		/// </summary>
		int BG_Show_Flag = -1;
		int BG_Waiting_Flag = 0;

		LightShowerManager lightShowManager;

		public List<List<LightShowerObj>> img_LightShower = new List<List<LightShowerObj>>();

		public LightNumObj[] img_WinLine = new LightNumObj[25];

		/// <summary>
		/// One-based win-line numbers whose markers sit under the left frame. Every other line's
		/// marker is looked up under the right frame.
		/// </summary>
		int[] lineLeftArray = {1, 2, 3, 4, 5, 10, 11, 13, 16, 17, 20, 21, 24};
		List<int> lineLeft = new List<int>();

		public void init(){

			GameShowerPanel = GameObject.Find ("UI Root/GameShowerPanel");

			lineLeft.AddRange(lineLeftArray);

			img_BG_L = GameObject.Find("UI Root/GameShowerPanel/img_BG_L").GetComponent<UISprite>();
			img_BG_R = GameObject.Find("UI Root/GameShowerPanel/img_BG_R").GetComponent<UISprite>();

			for(int i = 0; i < 5; i++){
				List<LightShowerObj> light = new List<LightShowerObj>();
				for(int j = 0; j < 4; j++){
					string url = "UI Root/GameShowerPanel/img_LightShower_BG/img_LightShower";

					// Cells are numbered 1 to 20 row by row; for example, i=1, j=2 gives
					// img_LightShower7.
					LightShowerObj run =  GameObject.Find(url + (i * 4 + j + 1)).GetComponent<LightShowerObj>();
					UISprite lightImage =  GameObject.Find(url + (i * 4 + j + 1) + "/img_LightShower_Light").GetComponent<UISprite>();
					UISprite frame =  GameObject.Find(url + (i * 4 + j + 1) + "/img_LightShower_Frame").GetComponent<UISprite>();
					frame.gameObject.SetActive(false);

					run.init(lightImage, frame);
					light.Add(run);
					run.changeLightIcon();
				}
				img_LightShower.Add(light);
			}

			for(int i = 0; i < 25; i++){
				string frameString;
				if(lineLeft.Contains(i+1)){
					frameString = "img_Frame_LineNumLeft";
				}else{
					frameString = "img_Frame_LineNumRight";
				}
				img_WinLine[i] = GameObject.Find ("UI Root/GameShowerPanel/img_WinLine_BG/" + frameString + "/img_LightNum" + (i + 1)).GetComponent<LightNumObj>();
				img_WinLine[i].setActive(false);
			}

			BG_Show_Flag = 0;
			BG_Waiting_Flag = 0;
		}

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			if (BG_Show_Flag != -1){
				if(img_BG_L != null && img_BG_R != null){
					// During a fade, BG_Waiting_Flag 0–99 lowers alpha from 1.3 to 0.4 in 0.1
					// steps every 10 frames. At 100 the sprites swap, and 101–200 raise alpha from
					// 0.3 to 1.3. Alpha is then set to 1 and BG_Show_Flag steps past the multiple,
					// so 599 plain frames follow.
					if(BG_Show_Flag % 600 == 0){

						if(BG_Waiting_Flag < 100){
							img_BG_L.alpha = 1.3f - 0.1f * (BG_Waiting_Flag / 10);
							img_BG_R.alpha = 1.3f - 0.1f * (BG_Waiting_Flag / 10);
							BG_Waiting_Flag ++;
						}else if(BG_Waiting_Flag == 100){
							// The picture number cycles 2, 3, 1: at BG_Show_Flag 0 it is (0+1)%3+1
							// = 2, at 600 it is 3, and at 1200 it is 1.
							int nextPic = (BG_Show_Flag / 600 + 1) % 3 + 1;
							img_BG_L.spriteName = "img_BG_0" + nextPic + "_L";
							img_BG_R.spriteName = "img_BG_0" + nextPic + "_R";
							BG_Waiting_Flag ++;
						}else if(BG_Waiting_Flag <= 200){
							img_BG_L.alpha = 0.1f * ((BG_Waiting_Flag - 100) / 10) + 0.3f;
							img_BG_R.alpha = 0.1f * ((BG_Waiting_Flag - 100) / 10) + 0.3f;
							BG_Waiting_Flag ++;
						}else {
							img_BG_L.alpha = 1;
							img_BG_R.alpha = 1;
							
							// Wrapping to 0 keeps the counter far from int overflow. Because 0 is
							// a multiple of 600, the next fade then starts at once.
							if(BG_Show_Flag > 10000000){
								BG_Show_Flag = 0;
							}else{
								BG_Show_Flag ++;
							}
							BG_Waiting_Flag = 0;
						}
					}else{
						BG_Show_Flag ++;
					}
				}
			}
		}

		public void StartRun(LightShowerManager.iLightShower _iListener){
			lightShowManager = LightShowerManager.Create(GameShowerPanel);

			lightShowManager.StartRun(_iListener, img_LightShower);
		}

		public void CanAutoStop(int[] _LightList){
			lightShowManager.CanAutoStop(_LightList);
		}

		public void stopRun(int index){
			lightShowManager.stopRun(index);
		}

		public void showWinLine(){
		}

		public void SetFrameActive(LightShowerManager.iLightShower _iListener, int[] showIndex){
			lightShowManager.SetFrameActive(_iListener, showIndex);
		}

		public void StartFlashFrameByIcon(LightShowerManager.iLightShower _iListener, int _Icon){
			lightShowManager.StartFlashFrameByIcon(_iListener, img_LightShower, _Icon);
		}

		public void StartFlashFrame(LightShowerManager.iLightShower _iListener, List<LightShowerObj> _img_LightShower){
			lightShowManager.StartFlashFrame(_iListener, _img_LightShower);
		}

		public void ResetGame(){
			for(int i = 0; i < img_LightShower.Count; i++){
				for(int j = 0; j < img_LightShower[i].Count; j++){
					img_LightShower[i][j].reset();
				}
			}

			for(int i = 0; i < img_WinLine.Length; i++){
				img_WinLine[i].setActive(false);
			}
		}
	}
}
