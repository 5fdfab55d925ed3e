/*
 * Holds an item's index and value as set by setPopListItem. setItemState and the getters let a
 * list read and change the choice, and each state maps to its own sprite name.
 */
using UnityEngine;

namespace Game01{
	/// <summary>
	/// One item of a popup list (line count or bet): its label, state sprite, index and value.
	/// </summary>
	public class PopListItemObj : MonoBehaviour {
		public enum ItemState{
			none,
			choosed,
			locked,
		}

		ItemState itemState = ItemState.none;
		int index;
		string value;

		public void setPopListItem(ItemState state, string name, int _index, string _value){
			// Finds the label child on each call instead of caching it, so the item must already
			// have that child.
			transform.FindChild("txt_PopupListItem_Label").GetComponent<UILabel>().text = name;
			index = _index;
			value = _value;
			setItemState(state);
		}

		public void setItemState(ItemState state){
			itemState = state;
			switch(state){
				case ItemState.none: GetComponent<UISprite>().spriteName = "btn_PopupListItem_Normal"; break;
				case ItemState.choosed: GetComponent<UISprite>().spriteName = "btn_PopupListItem_Choosed"; break;
				case ItemState.locked: GetComponent<UISprite>().spriteName = "btn_PopupListItem_Lock"; break;
			}
		}

		public ItemState getItemState(){
			return itemState;
		}

		public int getIndex(){
			return index;
		}

		public string getValue(){
			return value;
		}
	}
}
