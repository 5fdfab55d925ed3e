/*
 * Scrolls a UILabel's text from right to left as a marquee and gives it new text each time it
 * wraps. One-shot messages take priority over a looping list. One-shot messages can also be queued
 * after a delay on a separate thread.
 */
using UnityEngine;
using System.Collections.Generic;
using Base.Public;

public class MarqueeAinme : MonoBehaviour , Runnable.OnRunListener
{
	private int now_Mission_Show_Flag = 0;
	private Vector3 initPos;
	private UILabel thisLabel = new UILabel();

	private float Start_X = 490;
	private float Goal_X = -490;
	//跑馬燈方向
	public enum Direction{Direction_Right2Left,Direction_Left2Right}

	public List<string> EndLessList = new List<string>();
	public List<string> OnceList = new List<string>();

	private int tempo = 2;
	private int speed = 3;

	void Awake()
	{			
		thisLabel = this.gameObject.GetComponent<UILabel>();
		initPos = thisLabel.transform.localPosition;

	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{	
	
		if (thisLabel != null) {

			// With tempo 2 the counter runs from 0 to 200 and moves the label only on even values,
			// then spends one frame resetting to 0.
			if (now_Mission_Show_Flag <= tempo * 100) {
							
					if (now_Mission_Show_Flag % tempo == 0) {
							
							
							Vector3 p;
							p = thisLabel.transform.localPosition;

							// The label moves 3 units per moving frame. It wraps once its x falls
							// below Goal_X minus its width, for example below -790 for a width of
							// 300.
							if (p.x >=   Goal_X - thisLabel.width) {
									p.x -= speed;
							} else {

									p.x = Start_X;
									
								string nextString = getNextShowText();
									
									// When both lists are empty the result is empty, and the
									// current text is kept for another pass.
									if(nextString.Length > 0)
									{
										thisLabel.text = nextString;
									}

							}
							
						
								
							thisLabel.transform.localPosition = p;
					}
						
				now_Mission_Show_Flag ++;
			} else {
						now_Mission_Show_Flag = 0;
			}


		}
			
		
	}

	private string getNextShowText()
	{

		string nextString = string.Empty;

		if (OnceList.Count > 0) {
			lock(OnceList)
			{
				nextString = OnceList[0];
				OnceList.RemoveAt(0);
			}
		}
		else if (EndLessList.Count > 0) {
			lock(EndLessList)
			{
				nextString = EndLessList[0];
				EndLessList.RemoveAt(0);
				EndLessList.Add(nextString);
			}
		}



		return nextString;
	}

	public void AddEndLessString(string newString)
	{
		lock(EndLessList)
		{
			EndLessList.Add (newString);
		}

	}

	public void ReSetEndLessString(List<string> newStringList)
	{
		lock(EndLessList)
		{
			EndLessList.Clear();
			EndLessList.AddRange(newStringList);
		}
		
	}

	public void AddOnceString(string newString)
	{
		lock(OnceList)
		{
			OnceList.Add (newString);
		}
	}

	public void AddOnceStringLater(string newString,  int timeout)
	{
		// The text and the delay travel in the runner's obj under keys 0 and 1, and what 1 selects
		// the case in OnRun. w.run executes on a new thread, so this call returns at once.
		Runnable w = new Runnable(this);
		w.what = 1;
		w.obj.Add(0, newString);
		w.obj.Add(1, timeout);
		System.Threading.Thread t = new System.Threading.Thread(w.run);
		t.Start();
	}

	public void OnRun(Runnable runner){
		switch(runner.what){
		case 1:
			string newString = (string)runner.obj[0];
			int timeout = (int)runner.obj[1];
			
			// Thread.Sleep takes milliseconds, so a timeout of 2000 queues the text after about
			// two seconds.
			System.Threading.Thread.Sleep(timeout);
			
			AddOnceString(newString);
			
			break;
			
			
		}
		
	}

}
