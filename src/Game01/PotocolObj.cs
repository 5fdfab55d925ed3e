/*
 * Each sender fills the matching JsonObj request and turns it into bytes. It then wraps them with
 * PotocolManager.getNormalPotocol under that request's PotocolID. The join packet carries no
 * fields.
 */
namespace Game01{
	/// <summary>
	/// Builds the Game01 packets, like PotocolManager's senders.
	/// </summary>
	public class PotocolObj {
		public static byte[] getSendGame1JoinPotocol(){
			JsonObj.C2S_Game1Join jsonObj = new JsonObj.C2S_Game1Join();
			byte[] bt_Data = jsonObj.getJsonObjByteData();
			byte[] potocolSendToSever = PotocolManager.getNormalPotocol(JsonObj.C2S_Game1Join.PotocolID, bt_Data);
			return potocolSendToSever;
		}

		public static byte[] getSendGame1BettingPotocol(int lineCount, long betMoney){
			JsonObj.C2S_Game1Betting jsonObj = new JsonObj.C2S_Game1Betting();
			// Line count and bet go into the request as given, with no checks here.
			jsonObj.LineCount = lineCount;
			jsonObj.BetMoney = betMoney;
			byte[] bt_Data = jsonObj.getJsonObjByteData();
			byte[] potocolSendToSever = PotocolManager.getNormalPotocol(JsonObj.C2S_Game1Betting.PotocolID, bt_Data);
			return potocolSendToSever;
		}
	}
}
