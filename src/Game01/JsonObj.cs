using System.Collections.Generic;

using Newtonsoft.Json;

namespace Game01
{
	/// <summary>
	/// jason物件
	/// </summary>
	public class JsonObj
	{
		/// <summary>
		/// jason物件基礎型態
		/// </summary>
		public class JsonObjBase
		{
			/// <summary>
			/// Jason物件基礎型態建構
			/// </summary>
			public JsonObjBase(){
				
			}

			/// <summary>
			/// 取得jason string
			/// </summary>
			/// <returns>The jason string.</returns>
			public string getJsonString(){
				// The fields of the derived message types are serialized, so renaming a public
				// field changes the message sent or read.
				string str = JsonConvert.SerializeObject(this);
				return str;
			}

			/// <summary>
			/// 取得jason物件字串
			/// </summary>
			/// <returns>jason物件byte表示</returns>
			public byte[] getJsonObjByteData() {
				// Converts the JSON text into the byte form used to send a message.
				byte[] byty_data = GameBase.ByteConvert.StringLenToByte(getJsonString());
				return byty_data;
			}
		}
		/// <summary>
		/// 送出EVENTID帶迴響參數
		/// </summary>
		public class JsonResponseObjBase : JsonObjBase {
			/// <summary>
			/// 錯誤代碼
			/// </summary>
			public int ErrorCode = 0;
			/// <summary>
			/// 是否請求成功
			/// </summary>
			public bool IsRequestSuccess = true;
			/// <summary>
			/// 送出EVENTID帶迴響參數建構
			/// </summary>
			public JsonResponseObjBase() : base() {
				
			}
		}

		public class C2S_Game1Join : JsonObjBase {
			/// <summary>
			/// The potocol I.
			/// </summary>
			public static byte[] PotocolID = {1,0,1};
			public C2S_Game1Join() : base(){

			}


		}

		public class S2C_Game1JoinOK : JsonResponseObjBase {
			/// <summary>
			/// The potocol I.
			/// </summary>
			public static byte[] PotocolID = {1,0,1};

			public int TableNo;
			public long JP1;
			public long JP2;
			public List<long> HistoryList = new List<long>();

			public S2C_Game1JoinOK() : base() {
				
			}
		}

		public class C2S_Game1Betting : JsonObjBase {
			/// <summary>
			/// The potocol I.
			/// </summary>
			public static byte[] PotocolID = {1,1,0};
			public int LineCount;
			public long BetMoney;
			public C2S_Game1Betting() : base(){

			}


		}

		public class S2C_Game1BettingOK : JsonResponseObjBase {
			/// <summary>
			/// The potocol I.
			/// </summary>
			public static byte[] PotocolID = {1,1,0};
			public long JP1;
			public long JP2;

			public List<RunResult> RunResultList = new List<RunResult>();
			public class RunResult{
				public long AddMoney;
				public int wildCount;
				public long SettleMoney;
				public List<int> Winline = new List<int>();
				/// <summary>
				/// One value per cell, 15 in all.
				/// </summary>
				public int[] LightList = new int[15];
				public List<BonusObj> BonusList = new List<BonusObj>();
			}


			public class BonusObj{
				public int BonusType;
				public long BonusAddMoney;
			}

			public S2C_Game1BettingOK() : base() {
				
			}
		}

		public class S2C_Game1WinBonus : JsonObjBase {
			/// <summary>
			/// The potocol I.
			/// </summary>
			public static byte[] PotocolID = {1,1,1};

			public List<WinBonusObj> WinBonusList = new List<WinBonusObj>();

			public class WinBonusObj{
				public int BonusType;
				public string BonusWinName;
				public long BonusWinMoney;
			}

			public S2C_Game1WinBonus() : base() {
				
			}
		}
	}

}
