using UnityEngine;
using System;
using System.Security.Cryptography;

namespace Base.Public
{
	internal class Utility
	{

		public Utility ()
		{
		}

		#region ShowLog
		/// <summary>
		/// 印出Log。。
		/// </summary>
		/// <param name="Log">String.</param>
		public static void ShowLog (string Log)
		{
			// The timestamp has millisecond precision so that log lines written within the same
			// frame can still be told apart and kept in order.
			Debug.Log (System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss.fff ") + Log);
		}

		/// <summary>
		/// 印出Log以及資料。
		/// </summary>
		/// <param name="Log">String.</param>
		/// <param name="bt">Byte[].</param>
		public static void ShowBt(string Log, byte[] bt)
		{
			
			// bt.Length is read first, so a null array throws here before anything is logged.
			string LogBt = "byteslen = " + bt.Length + " ,byte = ";
			LogBt += BytesToString(bt);
			ShowLog (Log + LogBt);
		}

		/// <summary>
		/// 印出警告Log。
		/// </summary>
		/// <param name="Log">String.</param>
		public static void ShowWarningLog(string Log)
		{
			// This still goes through Debug.Log, not Debug.LogWarning. Only the text prefix marks
			// the line as a special case.
			Debug.Log (System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss.fff ") + "特殊情況，" + Log);
		}

		/// <summary>
		/// 印出特殊Log以及資料。
		/// </summary>
		/// <param name="Log">String.</param>
		/// <param name="bt">Byte[].</param>
		public static void ShowWarningBt(string Log, byte[] bt)
		{

			string LogBt = "byteslen = " + bt.Length + " ,byte = ";
			LogBt += BytesToString(bt);
			ShowWarningLog (Log + LogBt);
		}

		/// <summary>
		/// 將 byte array 轉成 string ，以逗號作區隔。
		/// </summary>
		/// <returns>The to string.</returns>
		/// <param name="bt">Byte[].</param>
		public static string BytesToString(byte[] bt)
		{

			string LogBt = string.Empty;
			// Each byte is written in decimal followed by a comma, so {1,2} becomes "1,2," with a
			// trailing comma. An empty array gives an empty string.
			for(int i=0;i<bt.Length;i++)
			{
				LogBt += bt[i] + ",";
			}
			return LogBt;
		}

		/// <summary>
		/// 查看是否是內部網路，目前一律視為內部網路。
		/// </summary>
		/// <returns>Always <c>true</c>.</returns>
		/// <param name="ip">Ip.</param>
		public static bool IsLocalNet(string ip)
		{
			return true;
		}

		#endregion
	}
}
