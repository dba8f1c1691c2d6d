using UnityEngine;
using UnityEngine.UI;
public class CoinUpdate : MonoBehaviour
	{
	public int coin;
	public GameObject pos, pos1;
	public Text coinTxt, animTxt;
	void Start()
	{
			// A stored 0 counts as a first run, so an empty balance is refilled to 300.
			if (PlayerPrefs.GetInt("CoinCount") == 0)
				PlayerPrefs.SetInt ("CoinCount", 300);
			// With animate false the 99 is not used; this only shows the stored balance.
			UpdateCoin(99, false);
	}
	/// <summary>
	/// animate true adds n at once and animates the label; the shown total changes only when the
	/// animation calls HideAnimTxt.
	/// </summary>
	public void UpdateCoin(int n, bool animate){
			if (animate)
		{
				animTxt.text = "+" + n;
				animTxt.gameObject.SetActive(true);
				animTxt.gameObject.SetScale(3);
				animTxt.gameObject.scaleTo(1, 1, 1, 1, this.gameObject, "HideAnimTxt");
				animTxt.gameObject.moveTo (pos1, pos);
				coin = PlayerPrefs.GetInt ("CoinCount", 0);
				coin+=n;
				PlayerPrefs.SetInt ("CoinCount", coin);
		}
		else{
				coin = PlayerPrefs.GetInt("CoinCount");
				coinTxt.text = coin.ToString();
			}
	}
	void HideAnimTxt() {
			animTxt.gameObject.SetActive (false);
			coin = PlayerPrefs.GetInt ("CoinCount");
			coinTxt.text = coin.ToString ();
	}
		/// <summary>
		/// Subtracts without a floor, so the stored balance can fall below zero.
		/// </summary>
		public void RemoveCoin(int n){
			animTxt.text = "-" + n;
			animTxt.gameObject.SetActive(true);
			animTxt.gameObject.SetScale(0.5f);
			animTxt.gameObject.scaleTo(3, 3, 3, 1, this.gameObject, "HideAnimTxt");
			animTxt.gameObject.moveTo (pos, pos1);
			coin = PlayerPrefs.GetInt("CoinCount", 0);
			coin-=n;
			PlayerPrefs.SetInt ("CoinCount", coin);
		}}
