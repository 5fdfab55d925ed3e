/*
 * Counts a money figure up from a start value to a goal on one or more UILabels. It is a plain
 * class, so its owner calls Start to arm a run and then calls Update once per frame. When the
 * run's time is up, Update sets the exact goal, calls OnRunnerEnd with the stored tag and goes
 * idle until the next Start.
 */
using UnityEngine;
using GameBase;
using System.Collections.Generic;
namespace GameBase
{
	public class MoneyRunnerAnime
	{
		public interface i_MoneyRunner
		{
			void OnRunnerEnd(int MissionTag);
		}

		public class MoneyRunner
		{
			public bool isMoneyMark;
			public bool isThousandMark;

			public UILabel MoneyShower;

			public MoneyRunner(bool _isMoneyMark,bool _isThousandMark,UILabel _MoneyShower)
			{
				isMoneyMark = _isMoneyMark;
				isThousandMark = _isThousandMark;
				MoneyShower = _MoneyShower;
			}
		}



		private long StartMoney;
		private long GoalMoney;
		private long MoneyRunBuffer;
		private int EndMissionTag;
		private MoneyRunnerAnime.i_MoneyRunner iListener;
		
		private float totalBaseLoadingTime = 0.0f;
		/// <summary>
		/// -1 means idle, and Update returns at once.
		/// </summary>
		private int now_Show_Flag = -1;
		private int showTime = 3;
		private int FPS = 60;
		private float SecPerFrame = 0.016f;
		private float runMoneyForSec;


		private List<MoneyRunnerAnime.MoneyRunner> RunnerList = new List<MoneyRunner>();


		public MoneyRunnerAnime ()
		{
			
		}

		public void Start (int _EndMissionTag,long _GoalMoney,i_MoneyRunner _iListener,List<MoneyRunner> _RunnerList)
		{
			Start(_EndMissionTag,0,_GoalMoney,_iListener,_RunnerList);
		}

		public void Start (int _EndMissionTag,long _StartMoney,long _GoalMoney,i_MoneyRunner _iListener,List<MoneyRunner> _RunnerList)
		{
			EndMissionTag = _EndMissionTag;
			StartMoney = _StartMoney;
			GoalMoney = _GoalMoney;
			iListener = _iListener;
			RunnerList = _RunnerList;
			
			foreach(MoneyRunner temp in RunnerList)
			{
				if(temp.isMoneyMark)
				{
					temp.MoneyShower.text = "$" + GameInfo.MoneyToMoneyString(false,_StartMoney);
				}
				else{
					temp.MoneyShower.text = string.Empty + GameInfo.MoneyToMoneyString(false,_StartMoney);
				}
				
				temp.MoneyShower.gameObject.SetActive(true);
			}
			
			MoneyRunBuffer = _StartMoney;
			totalBaseLoadingTime = 0.0f;
			
			// The run length in seconds depends on the goal. A goal of 10 or less is shown on the
			// first Update, a goal of 11 to 50 takes one second, and larger goals take three.
			if(GoalMoney <= 10)
			{
				showTime = 0;
			}
			else if(GoalMoney <= 50)
			{
				showTime = 1;
			}
			else
			{
				showTime = 3;
			}
			
			runMoneyForSec = (float)(GoalMoney - StartMoney) / showTime;
			now_Show_Flag = 1;

		}
		
		
		public void Update ()
		{
			if(now_Show_Flag == -1)
			{
				return;
			}
			
			totalBaseLoadingTime += Time.deltaTime;
			
			
			if(totalBaseLoadingTime < showTime)
			{
				long AddMoney = 0;
	
				// runMoney is where a straight-line count would be now. Each step adds a random
				// amount around the gap to it, so the figure jitters but tracks the line. Example:
				// start 0, goal 3000 and a rate of 1000 per second at t 0.5 give runMoney 500 and
				// Add 8. With the buffer at 490 the gap is 10, so the step is drawn between 8 and
				// 18.
				long runMoney = (long)(runMoneyForSec * totalBaseLoadingTime)+ StartMoney;
				long Add = (long)(runMoneyForSec * (SecPerFrame / 2));
				long SubTemp = runMoney  - MoneyRunBuffer;
				long Min = SubTemp < Add ? SubTemp : Add;
				long Max = SubTemp + Add;
				
				AddMoney = (long)Random.Range(Min, Max);
				
				if(AddMoney == 0)
				{
					AddMoney = runMoney  - MoneyRunBuffer;
				}
				
				
					
				// Steps never pass the goal, and the time-up branch below forces the final value.
				if(GoalMoney <= MoneyRunBuffer+AddMoney)
				{
					MoneyRunBuffer = GoalMoney;
				}
				else
				{
					MoneyRunBuffer += AddMoney;
				}
			}
			else
			{
				MoneyRunBuffer = GoalMoney;

				if(iListener != null)
				{
					iListener.OnRunnerEnd(EndMissionTag);
				}
				
				now_Show_Flag = -1;
				
				
			}
			
			// The labels refresh on the time-up frame too, so the exact goal is what stays shown.
			string temp = GameInfo.MoneyToMoneyString(false,MoneyRunBuffer);
			
			foreach(MoneyRunner tempRun in RunnerList)
			{
				string MoneyGoString = string.Empty;
				if(tempRun.isMoneyMark)
				{
					MoneyGoString = "$";
				}
				
				if(tempRun.isThousandMark)
				{
					MoneyGoString += temp;
				}
				else
				{
					MoneyGoString += string.Empty+MoneyRunBuffer;
				}
				
				tempRun.MoneyShower.text = MoneyGoString;
			}
		}

		public long RandomAddMoney()
		{
			long AddMoney = 0;

			int AddMoney_max = 0;
			int AddMoney_min = 0;

			// Picks a step range from the remaining gap. The int Random.Range excludes the
			// maximum, so a gap of 3000 gives a step from 200 to 499.
			if(GoalMoney-MoneyRunBuffer >5000){
				AddMoney_max = 1000;
				AddMoney_min = 800;
			}
			else if(GoalMoney-MoneyRunBuffer >2500){
				AddMoney_max = 500;
				AddMoney_min = 200;
			}
			else if(GoalMoney-MoneyRunBuffer >1000){
				AddMoney_max = 200;
				AddMoney_min = 100;
			}
			else if(GoalMoney-MoneyRunBuffer >500){
				AddMoney_max = 100;
				AddMoney_min = 50;
			}
			else{
				AddMoney_max = 20;
				AddMoney_min = 1;
			}


			AddMoney = Random.Range(AddMoney_min,AddMoney_max);
			
			
			return AddMoney;


		}
	}




}
