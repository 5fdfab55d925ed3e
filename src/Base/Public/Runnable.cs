/*
 * Holds a listener with an int tag, a delay value and a Hashtable payload; run passes the Runnable
 * itself to the listener when one is set.
 */
using System.Collections;

namespace Base.Public {
	public class Runnable {
		public interface OnRunListener {
			void OnRun( Runnable runner );
		}
		
		public int what;
		public int DelayTime;
		public Hashtable obj = new Hashtable();
		public OnRunListener onListener;
		public Runnable(OnRunListener _onListener ){
			this.onListener = _onListener;
		}

		public void run(  ){
			if( this.onListener != null ) {
				this.onListener.OnRun( this );
			}
		}
	}
}
