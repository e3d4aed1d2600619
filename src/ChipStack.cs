/*
 * Draws a chip amount as up to six columns of chip sprites. Show hides every sprite, asks
 * PokerUtil.GetChipStacks to split the amount, and fills column i with that entry's count of
 * sprites, using its color as the sprite name. An amount of 0 shows nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChipStack : MonoBehaviour {
	public UISprite[] _stack1;
	public UISprite[] _stack2;
	public UISprite[] _stack3;
	public UISprite[] _stack4;
	public UISprite[] _stack5;
	public UISprite[] _stack6;

	public void HideAll(){
		foreach (UISprite sprite in _stack1) {
			sprite.gameObject.SetActive (false);
		}
		foreach (UISprite sprite in _stack2) {
			sprite.gameObject.SetActive (false);
		}
		foreach (UISprite sprite in _stack3) {
			sprite.gameObject.SetActive (false);
		}
		foreach (UISprite sprite in _stack4) {
			sprite.gameObject.SetActive (false);
		}
		foreach (UISprite sprite in _stack5) {
			sprite.gameObject.SetActive (false);
		}
		foreach (UISprite sprite in _stack6) {
			sprite.gameObject.SetActive (false);
		}
	}

	public void Show(long amount){
		HideAll ();

		if (amount == 0) {
			return;
		}

		List<PokerUtil.Chips> list = PokerUtil.GetChipStacks (amount);
		for (int i = 0; i < list.Count; i++) {
			UISprite[] stack = null;
			if(i == 0){
				stack = _stack1;
			}else if(i == 1){
				stack = _stack2;
			}else if(i == 2){
				stack = _stack3;
			}else if(i == 3){
				stack = _stack4;
			}else if(i== 4){
				stack = _stack5;
			}else if(i == 5){
				stack = _stack6;
			}
			int num = list [i].amount;
			string name = list [i].color;

			// Fills from the array's end: with 10 sprites and amount 3, indices 9, 8 and 7 turn
			// on, and the loop breaks at j = 3; counts above the length are capped.
			for (int j = 0; j < stack.Length; j++) {
				int n = stack.Length - j - 1;
				if (j < num) {
					stack [n].gameObject.SetActive (true);
					stack [n].spriteName = name;
				} else {
					break;
				}
			}
		}
	}
}
