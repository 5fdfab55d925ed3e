using UnityEngine;
using System.Collections.Generic;

namespace Game01{
	/// <summary>
	/// Drives the 5x4 reel cells of one spin: runs them every frame, stops them column by column
	/// and flashes the winning cells. Each "all" callback fires once, when every cell has reported.
	/// </summary>
	public class LightShowerManager : MonoBehaviour, LightShowerObj.iLightShowerManager {
		public interface iLightShower{
			void OnAllLightShowerWillAutoStop();
			void OnAllLightShowerStop();
			void OnAllLightFlashFrameStop();
		}

		public enum AllLightFlashFrameTag{
			ShowGameIcon = (int)MissionObj.LightIcon.Bonus,
			ShowFreeIcon = (int)MissionObj.LightIcon.Free,
			ShowJP1Icon = (int)MissionObj.LightIcon.JackPot1,
		}

		public enum LightHasTag{
			Bomb = (int)MissionObj.LightIcon.Bonus,
			Free = (int)MissionObj.LightIcon.Free,
			PY = (int)MissionObj.LightIcon.JackPot1,
			Cat = (int)MissionObj.LightIcon.JackPot2,
		}

		iLightShower iListener;
		List<List<LightShowerObj>> cells;//[column 0..4][row 0..3], row 0 is the wrap cell
		int cellCount = 0;
		bool isRunning = false;
		int willStopCount = 0;
		int stopCount = 0;
		List<LightShowerObj> flashCells = new List<LightShowerObj>();
		int flashStopCount = 0;

		public static LightShowerManager Create(GameObject mother){
			// An existing component is reused, so one manager serves every spin.
			LightShowerManager myObj = mother.GetComponent<LightShowerManager>();
			if(myObj == null){
				myObj = mother.AddComponent<LightShowerManager>();
			}
			return myObj;
		}

		void Update(){
			if(isRunning){
				for(int i = 0; i < cells.Count; i++){
					for(int j = 0; j < cells[i].Count; j++){
						cells[i][j].RunUpdate();
					}
				}
			}
			for(int i = 0; i < flashCells.Count; i++){
				flashCells[i].FlashFrameUpdate();
			}
		}

		public void StartRun(iLightShower _iListener, List<List<LightShowerObj>> _cells){
			iListener = _iListener;
			cells = _cells;
			cellCount = 0;
			willStopCount = 0;
			stopCount = 0;
			flashCells.Clear();
			for(int i = 0; i < cells.Count; i++){
				for(int j = 0; j < cells[i].Count; j++){
					cells[i][j].StartRun(this);
					// A cell takes its end icon one wrap before it stops, so Stop_Time must be
					// at least 2; one more per column stops the reels left to right.
					cells[i][j].setStop_Time(2 + i);
					cellCount++;
				}
			}
			isRunning = true;
		}

		public void CanAutoStop(int[] LightList){
			for(int i = 0; i < cells.Count; i++){
				for(int j = 0; j < cells[i].Count; j++){
					// LightList is row by row, 5 per row, for the visible rows 1..3.
					cells[i][j].AutoStopRun(j == 0 ? Random.Range(1, 14) : LightList[(j - 1) * 5 + i]);
				}
			}
		}

		public void stopRun(int index){
			for(int i = 0; i < cells.Count; i++){
				if(index == -1 || index == i){
					for(int j = 0; j < cells[i].Count; j++){
						cells[i][j].StopRun();
					}
				}
			}
		}

		/// <summary>
		/// showIndex holds column * 4 + row (the cell img_LightShowerN is N - 1); those frames show,
		/// all others hide.
		/// </summary>
		public void SetFrameActive(iLightShower _iListener, int[] showIndex){
			iListener = _iListener;
			for(int i = 0; i < cells.Count; i++){
				for(int j = 0; j < cells[i].Count; j++){
					cells[i][j].img_LightShower_Frame.gameObject.SetActive(System.Array.IndexOf(showIndex, i * 4 + j) >= 0);
				}
			}
		}

		public void StartFlashFrameByIcon(iLightShower _iListener, List<List<LightShowerObj>> _cells, int icon){
			List<LightShowerObj> list = new List<LightShowerObj>();
			for(int i = 0; i < _cells.Count; i++){
				for(int j = 1; j < _cells[i].Count; j++){
					if(_cells[i][j].lightEndValue == icon){
						list.Add(_cells[i][j]);
					}
				}
			}
			if(list.Count == 0){
				flashCells.Clear();
				_iListener.OnAllLightFlashFrameStop();
				return;
			}
			StartFlashFrame(_iListener, list);
		}

		public void StartFlashFrame(iLightShower _iListener, List<LightShowerObj> _cells){
			iListener = _iListener;
			flashCells = new List<LightShowerObj>(_cells);
			flashStopCount = 0;
			for(int i = 0; i < flashCells.Count; i++){
				flashCells[i].StartFlashFrame(this);
			}
		}

		public void OnLightShowerWillAutoStop(LightShowerObj _obj){
			willStopCount++;
			if(willStopCount == cellCount){
				iListener.OnAllLightShowerWillAutoStop();
			}
		}

		public void OnLightShowerStop(LightShowerObj _obj){
			stopCount++;
			if(stopCount == cellCount){
				isRunning = false;
				iListener.OnAllLightShowerStop();
			}
		}

		public void OnLightFlashFrameStop(LightShowerObj _obj){
			flashStopCount++;
			if(flashStopCount == flashCells.Count){
				flashCells.Clear();
				iListener.OnAllLightFlashFrameStop();
			}
		}
	}
}
