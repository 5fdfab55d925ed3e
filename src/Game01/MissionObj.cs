/*
 * Holds one spin's outcome: the stage it is in, the kind of win, money amounts, the wild count,
 * winning lines, 15 settled icons and bonus entries. It also defines the enums that name those
 * values. The class has fields only and no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game01{
	public class MissionObj {
		/// <summary>
		/// Values start at 1 and match the numbers in the LightIcon_N sprite names that
		/// LightShowerObj builds from icon values.
		/// </summary>
		public enum LightIcon{
			Beer = 1,
			Rudder = 2,
			Flag = 3,
			Parrot = 4,
			Machete = 5,
			Gun = 6,
			Cannon = 7,
			Pirate = 8,
			Treasure = 9,
			Bonus = 10,
			Free = 11,
			Wild = 12,
			JackPot1 = 13,
			JackPot2 = 14,

		};

		//進行的階段
		public MissionState state;

		//進行的類型
		public RunType runType;

		//得到的分數
		public long AddMoney;

		//wiild種類
		public WildType wildType;
		//耗幾個wild
		public int wildCount;
		//一場結算
		public long SettleMoney;


		public List<int> Winline = new List<int>();

		//結算的燈光
		public int[] LightList = new int[15];

		//Bonus
		public List<BonusObj> BonusList = new List<BonusObj>();

		public enum MissionState {
			run,
			showLine,//中獎線顯示
			showLineMoney,//每條線的分數
			showBonus,//播放bonus燈光
			bonusGame,//進入bonus模式
			showBonusMoney,//顯示bonus分數
			showWild,//播放wild燈光
			idle,//結束
		}

		public class BonusObj{
			public int BonusType;
			public int BonusIconCount;
			public long BonusAddMoney;
		}

		public enum BonusType{
			none,//沒有bonus中獎
			bonusGame,
			allKind,
			jackPot1,
			jackPot2,
		}

		public enum RunType{
			none,//什麼都沒中
			wild,
			free,
		}

		public enum WildType{
			none,//沒有中獎
			oneLineWild,//中第一條線wild
			threeLineWild,//中全部線wild
			freeWild,//中免費wild
		}
	}
}
