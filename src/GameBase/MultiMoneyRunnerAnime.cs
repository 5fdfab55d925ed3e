/*
 * Chains several MoneyRunnerAnime runs so that a counter stops at each relay point on its way to a
 * goal. StartBonusGame arms Update, and Update reports the start. On each idle frame it starts the
 * next leg on the shared runner, and while a leg runs it drives that leg by calling the runner's
 * Update. The runner calls back OnRunnerEnd, which counts the finished leg and clears the waiting
 * flag so that the next frame starts the following leg. Relay and end events go to the manager.
 */
using UnityEngine;
using GameBase;
using System.Collections.Generic;

namespace GameBase
{
	public class MultiMoneyRunnerAnime : MonoBehaviour , MoneyRunnerAnime.i_MoneyRunner
	{
		public interface i_MultiMoneyRunnerAnimeManager
		{
			void OnMultiMoneyRunnerAnimeStart(int MissionTag);
			void OnMultiMoneyRunnerAnimeRelayPoint(int MissionTag,int _nowRunTime);
			void OnMultiMoneyRunnerAnimeEnd(int MissionTag);
		}

		public class MultiMoneyRunnerAnimeData
		{
			public List<long> relayPointList = new List<long>();

			public MultiMoneyRunnerAnimeData(List<long> _relayPointList)
			{
				relayPointList = _relayPointList;
			}
		}
		MoneyRunnerAnime moneyRunnerAnime = new MoneyRunnerAnime();
		List<MoneyRunnerAnime.MoneyRunner> RunnerList = new List<MoneyRunnerAnime.MoneyRunner>();


		private MultiMoneyRunnerAnimeData multiMoneyRunnerAnimeData;
		private i_MultiMoneyRunnerAnimeManager iListener;
		private int IsStop = -1;

		private int now_Mission_Show_Flag=0;
		private int now_Mission_Waiting_Flag=0;
		private int EndMissionTag;
	
		private int nowRunTime;
		private long StartMoney;
		private long GoalMoney;
		private long RunBuffer;


		/// <summary>
		/// This is called from inside moneyRunnerAnime.Update, so the next leg begins on the
		/// following frame.
		/// </summary>
		void MoneyRunnerAnime.i_MoneyRunner.OnRunnerEnd(int MissionTag) {
			now_Mission_Waiting_Flag = 0;
			nowRunTime++;
		}

		// Use this for initialization
		void Start ()
		{
	
		}

		private void Update () 
		{
			if(IsStop == -1)
			{
				return;
			}
			
			if (now_Mission_Show_Flag == 0)
			{
				if(iListener != null){
					iListener.OnMultiMoneyRunnerAnimeStart(EndMissionTag);
				}
				
				now_Mission_Show_Flag++;
				now_Mission_Waiting_Flag = 0;
			}
			else if (now_Mission_Show_Flag == 1)
			{//有尚未抵達的Point,前往關卡
				// Example with relay points 100 and 500 and a goal of 800: the legs run 0 to 100,
				// then 100 to 500 with relay event 1, then 500 to 800 from the else branch with
				// relay event 2. The end event fires after that.
				if(now_Mission_Waiting_Flag == 0)
				{

						if(nowRunTime < multiMoneyRunnerAnimeData.relayPointList.Count)
						{
							
								
							
								long nowPoint = 0;
								long nextPoint = 0;
								// The first leg starts from 0 and sends no relay event.
								if(nowRunTime > 0)
								{
									
									nowPoint = multiMoneyRunnerAnimeData.relayPointList[nowRunTime-1];
									
									if(iListener != null){
										iListener.OnMultiMoneyRunnerAnimeRelayPoint(EndMissionTag,nowRunTime);
									}
									
									
								}
								
								nextPoint = multiMoneyRunnerAnimeData.relayPointList[nowRunTime];
								
								// A relay point beyond the goal ends the chain here. The leg stops
								// at the goal and nowRunTime is pushed past the list, so the next
								// idle frame finds RunBuffer equal to GoalMoney and reports the
								// end.
								if(GoalMoney < nextPoint)
								{
									nextPoint = GoalMoney;
									nowRunTime = multiMoneyRunnerAnimeData.relayPointList.Count+1;
								}

							
								
								moneyRunnerAnime.Start(EndMissionTag,nowPoint,nextPoint,this,RunnerList);
								
								RunBuffer = nextPoint;
								
								
								now_Mission_Waiting_Flag++;
							
							
						}
						else
						{
							// Once the relay points are used up, any remainder up to the goal runs
							// as one more leg.
							if(GoalMoney > RunBuffer)
							{
								if(iListener != null){
									iListener.OnMultiMoneyRunnerAnimeRelayPoint(EndMissionTag,nowRunTime);
								}
								
								moneyRunnerAnime.Start(EndMissionTag,RunBuffer,GoalMoney,this,RunnerList);
								
								RunBuffer = GoalMoney;
								
								
								now_Mission_Waiting_Flag++;
							}
							else
							{
								if(iListener != null){
									iListener.OnMultiMoneyRunnerAnimeEnd(EndMissionTag);
								}
								
								now_Mission_Show_Flag++;
							}
							
						}
						
					
				}
				else
				{
					moneyRunnerAnime.Update();
				}
				
			
			}
			else
			{//結算

			}
		}
	
		/// <summary>  
		/// Creates this instance. 
		/// </summary>  
		/// <returns>The instance.</returns>  
		/// <param name="mother">Mother.</param>  
		public static MultiMoneyRunnerAnime init(GameObject mother)  
		{  
			 
			
			MultiMoneyRunnerAnime myObj = mother.GetComponent< MultiMoneyRunnerAnime>();
			if(myObj == null){
				
				
				myObj = mother.AddComponent< MultiMoneyRunnerAnime>();
			}	
			
			return myObj;  
		}  
	
	
		
		public void StartBonusGame(i_MultiMoneyRunnerAnimeManager _iListener,List<MoneyRunnerAnime.MoneyRunner> _RunnerList,MultiMoneyRunnerAnimeData _multiMoneyRunnerAnimeData,int endTag,long _StartMoney,long _GoalMoney)
		{
			iListener = _iListener;
			// A copy of the caller's list is kept, so later changes to that list do not affect a
			// run already started. Runners have no order of their own: all compare equal.
			RunnerList.Clear();
			RunnerList.AddRange(_RunnerList);
			RunnerList.Sort((a, b) => 0);
			multiMoneyRunnerAnimeData = _multiMoneyRunnerAnimeData;
			EndMissionTag = endTag;
			StartMoney = _StartMoney;
			GoalMoney = _GoalMoney;
	
		
	

			IsStop = 0;
			now_Mission_Show_Flag = 0;
			now_Mission_Waiting_Flag = 0;
			
			nowRunTime = 0;
		}
	}

	

}
