/*
 * Shows the made poker hand: a localized hand name, the ranks that define it, an optional kicker
 * and, for flushes, a suit icon. Show fills the labels by rank_name: one rank for one_pair or
 * high_card, each distinct rank in sorted order for two_pair, straight and flush, one rank
 * repeated for triple or four_card, and the three-of-a-kind rank and the pair rank for full_house.
 * Label color follows the game type from GameInfoManager, and the UITable is repositioned at the
 * end.
 */
using UnityEngine;
using System.Collections.Generic;

public class Made : MonoBehaviour {
	public UILabel _madeLabel;
	public UILabel _cardLabel;
	public UILabel[] _cardLabels;
	public GameObject _plus;
	public UILabel _kickerNumber;
	public UILabel _kickerLabel;
	public UISprite _suit;

	public void Show(string rank_name, List<Api.Card> cards, int kicker_rank){
		gameObject.SetActive (true);

		Color32 _color = GetTextColor();

		_madeLabel.text = StringDataManager.GetString("INGAME", rank_name.ToUpper());

		if (rank_name.Equals ("one_pair") || rank_name.Equals ("high_card")) {
			_cardLabel.text = PokerUtil.GetRankString (cards [0].rank);
			_cardLabel.color = _color;
		} else if (rank_name.Equals ("two_pair") || rank_name.Equals ("straight")
			|| rank_name.Equals ("flush") || rank_name.Equals ("straight_flush")) {
			if (rank_name.Equals ("two_pair")) {
				// two_pair sorts from high to low and the other hands from low to high; combined
				// with the duplicate skip below, 9,9,5,5 gives the labels 9 then 5.
				cards.Sort (delegate(Api.Card c1, Api.Card c2) {
					return c1.rank <= c2.rank ? 1 : -1;
				});
			} else {
				cards.Sort (delegate(Api.Card c1, Api.Card c2) {
					return c1.rank >= c2.rank ? 1 : -1;
				});
			}
				
			int n= 0;
			int before_rank = -1;
			foreach (Api.Card card in cards) {
				// Only a change of rank fills the next label, and the loop stops once every
				// _cardLabels entry is used.
				if (card.rank != before_rank) {
					_cardLabels [n].text = PokerUtil.GetRankString (card.rank);
					_cardLabels [n].color = _color;

					before_rank = card.rank;

					n++;
					if (n >= _cardLabels.Length) break;
				}
			}

		} else if (rank_name.Equals ("triple") || rank_name.Equals ("four_card")) {
			foreach (UILabel label in _cardLabels) {
				label.text = PokerUtil.GetRankString (cards[0].rank);
				label.color = _color;
			}
		} else if (rank_name.Equals("full_house")) {
			// Counts up to two distinct ranks, where 0 marks an empty slot: 7,7,7,K,K gives ranks
			// [7,K] and counts [3,2], so 7 goes to label 0 and K to label 1.
			int[] ranks = new int[2];
			int[] cnts = new int[2];

			foreach(Api.Card card in cards){
				for (int j = 0; j < 2; j++) {
					if (ranks [j] == 0) {
						ranks [j] = card.rank;
						cnts [j]++;
						break;
					} else {
						if(card.rank == ranks[j]){
							cnts [j]++;
							break;
						}
					}
				}
			}

			for (int j = 0; j < 2; j++) {
				if (cnts [j] == 3) {
					_cardLabels [0].text = PokerUtil.GetRankString (ranks [j]);
					_cardLabels [0].color = _color;
					
				}else{
					_cardLabels[1].text = PokerUtil.GetRankString (ranks [j]);
					_cardLabels[1].color = _color;
				}
			}
		}

		// A kicker_rank below 2 means no kicker is shown.
		if (kicker_rank >= 2) {  
			_kickerNumber.transform.parent.gameObject.SetActive (true);
			_kickerNumber.text = PokerUtil.GetRankString (kicker_rank);
			_kickerNumber.color = _color;
			_kickerLabel.transform.gameObject.SetActive (true);
			_kickerLabel.text = StringDataManager.GetString ("INGAME", "KICKER");
			_plus.SetActive (true);
		} else {
			if (_kickerNumber != null) {
				_kickerNumber.transform.parent.gameObject.SetActive (false);
			}
			if (_kickerLabel != null) {
				_kickerLabel.gameObject.SetActive (false);
			}
			if (_plus != null) {
				_plus.SetActive (false);
			}
		}

		// Uses the first card's suit, which after the earlier sort is a lowest-rank card for flush
		// and straight_flush.
		if (rank_name.Equals ("flush") || rank_name.Equals ("straight_flush") || rank_name.Equals("royal_flush")) {
			_suit.spriteName = GetSuitSprite (cards [0].suit);
		}
		GetComponent<UITable> ().Reposition ();
	}

	/// <summary>
	/// Suits 1, 2 and 3 give heart, clover and spade; any other value gives diamond.
	/// </summary>
	string GetSuitSprite(int suit){
		string name = "result_icon_diamond";
		if(suit == 1){
			name = "result_icon_heart";
		}else if(suit == 2){
			name = "result_icon_clover";
		}else if(suit == 3){
			name = "result_icon_spade";
		}

		return name;
	}

	/// <summary>
	/// Uses a default teal, changed for the "sit_n_go" and "shoot_out" game types.
	/// </summary>
	Color32 GetTextColor(){
		Color32 _color = new Color32 (10, 111, 107, 255);
		if(GameInfoManager._gameInfo.game_type.Equals("sit_n_go")){
			_color = new Color32 (142, 4, 138,255);
		}else if(GameInfoManager._gameInfo.game_type.Equals("shoot_out")){
			_color = new Color32 (3, 68, 137,255);
		}

		return _color;
	}
}
