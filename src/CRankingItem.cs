/*
 * Fills one leaderboard row. UpdateRankItem writes the rank, name and score into its three labels,
 * then styles the row by rank. Ranks 1 to 3 each get their own colours and a larger rank font, and
 * every other rank, including 0 or negatives, shares the default style.
 */
using UnityEngine;

public class CRankingItem : MonoBehaviour {
	
	public UILabel RankText;
	public UILabel playerNameTxt;
	public UILabel scoreTxt;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void UpdateRankItem(int _rank, string _name, decimal _score) {
		SetRankText(_rank);
		// Every style branch sets the same properties, so a reused row is fully restyled on each
		// call.
		SetTxtStyle(_rank);
		SetPlayerName(_name);
		SetScore(_score);
	}
	
	private void SetPlayerName(string _name) {
		playerNameTxt.text = _name;
	}
	
	private void SetScore(decimal _score) {
		// Groups thousands and shows no decimals; for example, 9876543 becomes "9,876,543" under a
		// culture that uses commas.
		scoreTxt.text = _score.ToString("#,##0");
	}
	
	private void SetRankText(int _rank) {
		RankText.text = _rank.ToString();
	}
	
	private void SetTxtStyle(int _rank) {
		
		if(_rank == 1){
			// Needs a UISprite on this same GameObject; the row background colour follows the
			// rank.
			gameObject.GetComponent<UISprite>().color = new Color(1f, 0.72f, 0f);
			
			scoreTxt.color = new Color(1f, 1f, 1f);
			scoreTxt.effectColor = new Color(0f, 0f, 0f);
			
			RankText.color = new Color(1f, 0.72f, 0f);
			RankText.fontSize = 75;
		}
		else if(_rank == 2){
			gameObject.GetComponent<UISprite>().color = new Color(0.9f, 0.9f, 0.9f);
			
			scoreTxt.color = new Color(1f, 0.72f, 0f);
			scoreTxt.effectColor = new Color(0f, 0f, 0f);
			
			RankText.color = new Color(0.9f, 0.9f, 0.9f);
			RankText.fontSize = 72;
		}
		else if(_rank == 3){
			gameObject.GetComponent<UISprite>().color = new Color(1f, 0.5f, 0f);
			
			scoreTxt.color = new Color(1f, 1f, 1f);
			scoreTxt.effectColor = new Color(0f, 0f, 0f);
			
			RankText.color = new Color(1f, 0.5f, 0f);
			RankText.fontSize = 68;
		}
		else{
			// Ranks outside 1 to 3 get dark score text with a white outline, the reverse of the
			// top three.
			gameObject.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
			
			scoreTxt.color = new Color(0.2f, 0.2f, 0.2f);
			scoreTxt.effectColor = new Color(1f, 1f, 1f);
			
			RankText.color = new Color(0.8f, 0.8f, 0.8f);
			RankText.fontSize = 60;
		}
	}
}
