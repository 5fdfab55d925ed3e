using UnityEngine;

public class img_IconListObj : MonoBehaviour 
{
    public int iconValue;									//圖檔對應的ID值

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	/// <summary>
	/// Stores the icon ID; GetValue returns it unchanged.
	/// </summary>
	public void SetValue(int _value)
	{
		iconValue = _value;
	}
	
	public int GetValue()
	{
		return iconValue;
	}
}
