/*
 * Each Create builds a new GameObject holding a subclass that only fixes the picture prefix and a
 * count of 10. StartAnime points it at a sprite and shows picture 1; until then Update does
 * nothing.
 */
using UnityEngine;

namespace Game01{
	/// <summary>
	/// Loops the framePrefix + 1..frameCount pictures on the target's UISprite, one every
	/// PIC_FRAME frames, on its own GameObject, which it destroys once the target is hidden.
	/// </summary>
	public abstract class MoneyAnimeManager : MonoBehaviour {
		const int PIC_FRAME = 4;

		string framePrefix;
		int frameCount;
		UISprite target;
		int now_Mission_Waiting_Flag = 0;

		protected static T Make<T>(string _framePrefix, int _frameCount) where T : MoneyAnimeManager{
			T myObj = new GameObject(typeof(T).Name).AddComponent<T>();
			myObj.framePrefix = _framePrefix;
			myObj.frameCount = _frameCount;
			return myObj;
		}

		public void StartAnime(GameObject _target){
			target = _target.GetComponent<UISprite>();
			now_Mission_Waiting_Flag = 0;
			target.spriteName = framePrefix + 1;
		}

		private void Update(){
			if(target == null){
				return;
			}
			// Hiding the target ends the animation for good; the manager drops it and destroys its
			// own object.
			if(!target.gameObject.activeInHierarchy){
				target = null;
				Destroy(gameObject);
				return;
			}
			now_Mission_Waiting_Flag++;
			// Changes the picture every 4th frame and wraps: frame 4 shows 2, frame 36 shows 9 %
			// 10 + 1 = 10, and frame 40 shows 1 again.
			if(now_Mission_Waiting_Flag % PIC_FRAME == 0){
				target.spriteName = framePrefix + (now_Mission_Waiting_Flag / PIC_FRAME % frameCount + 1);
			}
		}
	}

	public class MoneyAnime_SmallManager : MoneyAnimeManager {
		public static MoneyAnime_SmallManager Create(){
			return Make<MoneyAnime_SmallManager>("img_MoneyAnime_Small", 10);
		}
	}

	public class MoneyAnime_MediumManager : MoneyAnimeManager {
		public static MoneyAnime_MediumManager Create(){
			return Make<MoneyAnime_MediumManager>("img_MoneyAnime_Medium", 10);
		}
	}

	public class MoneyAnime_LargeManager : MoneyAnimeManager {
		public static MoneyAnime_LargeManager Create(){
			return Make<MoneyAnime_LargeManager>("img_MoneyAnime_Large", 10);
		}
	}
}
