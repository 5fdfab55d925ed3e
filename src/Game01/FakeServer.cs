namespace Game01{
	// Placeholder for a local stand-in server; only constructed by SceneManager.ServerManager, unused.
	public class FakeServer {
		public FakeServer(){
		}
	}
}
