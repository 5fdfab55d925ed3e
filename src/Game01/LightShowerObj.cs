/*
 * Animates one reel cell of the slot grid. RunUpdate, called once per frame from outside, scrolls
 * the cell, wraps it between TOP_Y and BOTTOM_Y with a random icon on each wrap, and brings it to
 * rest at its start position with an overshoot and bounce. FlashFrameUpdate blinks the highlight
 * frame. Progress goes to an iLightShowerManager, which StartRun or StartFlashFrame set along with
 * the counters before the matching update calls.
 */
using UnityEngine;

namespace Game01{
	public class LightShowerObj : MonoBehaviour {
		public const int TOP_Y = 359;
		public const int BOTTOM_Y = -305;
		public const int LIGHTSHOWER_OFFSET_Y = -168;

		//停止類型
		enum StopType {
			DontStop,//不會手動停止，會自動停止
			AutoStop,//要自動停止
			QuickStop,//快速回彈
			Back,//回彈
			Stopped,//已經停止
		}

		public const float AUTOSTOP_TIME = 1.5f;

		public const float STOP_RUN_COUNT = 0;

		public const float SECOND_PRE_FRAME = 33f;

		//第幾組列表
		public int lightEndValue = 0;

		//灯光秀的image
		public UISprite img_LightShower_Light;//图片框架
		public UISprite img_LightShower_Frame;//高亮框架

		//速度
		private Vector3 speed = new Vector3 (0, LIGHTSHOWER_OFFSET_Y, 0) ;

		//初始位置
		private Vector3 initLocation;

		//停止類型
		private StopType stopType = StopType.DontStop;
		//自己的回調
		public interface iLightShowerManager{
			//slot快自動停止
			void OnLightShowerWillAutoStop(LightShowerObj _obj);

			//slot停止
			void OnLightShowerStop(LightShowerObj _obj);

			//中獎高亮開始跑了
			void OnLightFlashFrameStop(LightShowerObj _obj);
		}

		int now_Run_Flag = 0;
		int now_Stop_Flag = 0;
		float totalRunTime = 0;
		public float Stop_Time = 0;

		int now_Flash_Flag = 0;

		iLightShowerManager iListener = null;

		// Use this for initialization
		void Awake () {
			// The position at Awake is the resting spot that the stop bounce and reset return to.
			initLocation = transform.localPosition;
		}

		// Use this for initialization
		void Start () {

		}

		// Update is called once per frame
		void Update () {

		}

		public void init(UISprite _img_LightShower_Light, UISprite _img_LightShower_Frame){
			img_LightShower_Light = _img_LightShower_Light;
			img_LightShower_Frame = _img_LightShower_Frame;
		}

		public void setStop_Time(float _RunCount){
			Stop_Time = _RunCount;
		}

		public void RunUpdate(){
			if (now_Run_Flag == 0) {
				now_Run_Flag ++;
			} else if(now_Run_Flag >= 1 && now_Run_Flag <= SECOND_PRE_FRAME){
				
				// Flags 1 to 33 move the cell up by 168/4/33 ≈ 1.27 units a frame, a short wind-up
				// before the downward spin. StartRun sets the flag to 1, which skips the idle
				// first branch.
				Vector3 addVector = speed / 4.0f / SECOND_PRE_FRAME * (-1);

				Vector3 location = transform.localPosition + addVector;

				if(location.y > TOP_Y){
					location.y = location.y - TOP_Y + BOTTOM_Y;
					changeLightIcon();
				}

				transform.localPosition = location;

				++now_Run_Flag;
			}else{

				if(stopType == StopType.QuickStop){
					// QuickStop moves down 28 units a frame (168/6) and is clamped at 100 below
					// rest, where it switches to Back.
					Vector3 addVector = speed / 6;
					Vector3 location = transform.localPosition + addVector;
					if(location.y < initLocation.y - 100){
						location.y = initLocation.y - 100;
						transform.localPosition = location;
						stopType = StopType.Back;
					}else{
						transform.localPosition = location;
					}
				}else if(stopType == StopType.Back){
					if(transform.localPosition.y >= initLocation.y){
						
						transform.localPosition = initLocation;

						stopType = StopType.Stopped;

						if(iListener != null){
							iListener.OnLightShowerStop(this);
						}
					}else{
						float value = initLocation.y - transform.localPosition.y;
						Vector3 location = transform.localPosition;
						// Back climbs 20 units while more than 50 below rest and 10 while more
						// than 10 below, then snaps to rest. The following frame finds y at rest,
						// sets Stopped and calls OnLightShowerStop.
						if(value > 50){
							location.y = transform.localPosition.y + 20;
						}else if(value > 10){
							location.y = transform.localPosition.y + 10;
						}else{
							location.y = initLocation.y;
						}
						
						transform.localPosition = location;
					}

				}else if(stopType != StopType.Stopped){
					// The normal spin moves down 42 units a frame. Passing BOTTOM_Y wraps the cell
					// up by the 664-unit span and draws a new icon.
					Vector3 addVector = speed / 4.0f;
					
					Vector3 location = transform.localPosition + addVector;


					if(location.y < BOTTOM_Y){

						location.y = location.y - BOTTOM_Y + TOP_Y;
						changeLightIcon();

						// After a stop is requested, now_Stop_Flag counts wraps. A cell resting at
						// TOP_Y enters QuickStop on the wrap where the count equals Stop_Time;
						// other cells instead show lightEndValue on that wrap.
						if(now_Stop_Flag >= 1 && now_Stop_Flag < Stop_Time && initLocation.y == TOP_Y){
							++now_Stop_Flag;
						}else if(now_Stop_Flag == Stop_Time){
							if(initLocation.y == TOP_Y){
								stopType = StopType.QuickStop;
							}else{
								changeLightIcon(lightEndValue);
							}
						}
					}


					// A downward crossing of the rest position this frame (the old y was above it,
					// the new y is at or below it) counts toward Stop_Time and starts QuickStop
					// once the count matches.
					if(location.y <= initLocation.y){
						if(transform.localPosition.y > initLocation.y){
							if(now_Stop_Flag >= 1 && now_Stop_Flag < Stop_Time){
								++now_Stop_Flag;
							}else if(now_Stop_Flag == Stop_Time){
								stopType = StopType.QuickStop;
							}
						}
					}

					transform.localPosition = location;
					
					totalRunTime += Time.deltaTime;
					
					// After 1.5 s of accumulated spin in AutoStop with no stop yet requested, the
					// listener is told once and now_Stop_Flag becomes 1, which starts the wrap
					// count.
					if(totalRunTime >= AUTOSTOP_TIME && stopType == StopType.AutoStop && now_Stop_Flag == 0){
						if(iListener != null){
							iListener.OnLightShowerWillAutoStop(this);
						}
						now_Stop_Flag = 1;
					}
				}
			}
		}

		public void FlashFrameUpdate(){
			if (now_Flash_Flag == 0) {
				now_Flash_Flag ++;
			} else if(now_Flash_Flag >= 1 && now_Flash_Flag <= 60){
				// The frame toggles at flags 10, 20 … 60, six toggles starting hidden. At 61 it is
				// forced visible and OnLightFlashFrameStop fires once; later calls do nothing.
				if(now_Flash_Flag % 10 == 0){
					img_LightShower_Frame.gameObject.SetActive(!img_LightShower_Frame.gameObject.activeSelf);
				}

				++now_Flash_Flag;
			}else if(now_Flash_Flag == 61){
				img_LightShower_Frame.gameObject.SetActive(true);

				if(iListener != null){
					iListener.OnLightFlashFrameStop(this);
				}

				++now_Flash_Flag;
			}
		}

		public void StartRun(iLightShowerManager _iListener){
			iListener = _iListener;

			img_LightShower_Frame.gameObject.SetActive(false);
			img_LightShower_Light.gameObject.SetActive(true);

			lightEndValue = 0;

			now_Run_Flag = 1;
			now_Stop_Flag = 0;
			stopType = StopType.DontStop;
			totalRunTime = 0;
		}

		public void AutoStopRun(int EndValue){
			lightEndValue = EndValue;
			stopType = StopType.AutoStop;
		}

		public void StopRun(){
			now_Stop_Flag = 1;
		}

		public void changeLightIcon(){
			// Random.Range(int, int) excludes the upper bound, so a random spin icon is 1 to 13
			// and never 14.
			int icon_index = UnityEngine.Random.Range (1, 14);
			
			changeLightIcon (icon_index);
		}

		public void changeLightIcon(int iconValue){
			img_LightShower_Light.spriteName = "LightIcon_" + iconValue;
		}

		public void StartFlashFrame(iLightShowerManager _iListener){
			iListener = _iListener;

			img_LightShower_Frame.gameObject.SetActive(false);
			now_Flash_Flag = 0;
		}

		public void reset(){
			stopType = StopType.Stopped;
			transform.localPosition = initLocation;
			img_LightShower_Frame.gameObject.SetActive(false);
			img_LightShower_Light.gameObject.SetActive(true);
			changeLightIcon();
		}
	}
}
