/*
 * Holds the name, amount and state labels and the accept and refuse buttons of one bank
 * transaction row, along with that row's index. init copies in the index and all five UI
 * references, replacing any assigned in the inspector, and getIndex hands the index back so a
 * caller can tell which row it is dealing with.
 */
using UnityEngine;
using GameBase;

public class Bank_TranListObj : MonoBehaviour 
{
	//###UI###
	public UILabel txt_TranInfo_Name = null;						//交易List_姓名
	public UILabel txt_TranInfo_Money = null;						//交易List_金額
	public UILabel txt_TranInfo_State = null;						//交易List_交易狀態
	public UISprite btn_BankPanel_Accept = null;					//銀行面板_接受
	public UISprite btn_BankPanel_Refuse = null;					//銀行面板_拒絕
	//###UI###

    private int this_Index;								//自己的Index值

	public Bank_TranListObj()
	{
	}

	public void init(int _Index, UILabel _txt_TranInfo_Name, UILabel _txt_TranInfo_Money, UILabel _txt_TranInfo_State, UISprite _btn_BankPanel_Accept, UISprite _btn_BankPanel_Refuse)
	{
		this_Index = _Index;
		txt_TranInfo_Name = _txt_TranInfo_Name;
		txt_TranInfo_Money = _txt_TranInfo_Money;
		txt_TranInfo_State = _txt_TranInfo_State;
		btn_BankPanel_Accept = _btn_BankPanel_Accept;
		btn_BankPanel_Refuse = _btn_BankPanel_Refuse;
	}

	public int getIndex()
	{
		return this_Index;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
