/*
 * Runs a coin-insert intro: CoinCheck scatters five coins around parent. Each coin dragged within
 * 2 units of dropBtn is hidden and counted, and the fifth reveals the ticket. StartLevel, or
 * StartCountDown once its count runs out, fires the startLevel event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class CoinDropManager : MonoBehaviour {
	public SettingsManager settingMngr;
	public GameObject dropBtn, coinObj;
	public GameObject popup1, popup2, startBtn;
	public GameObject panel1, panel2, ticket;

	public Text infoTxt, countDownTxt;


	public Sprite coinSpr;
	public Transform parent;
	public ParticleSystem revP;
	public UnityEvent startLevel;

	int coinCount, countDown;
	float dist;
	Vector3 startPos;
	GameObject coinDrop, curObj;
	// Use this for initialization
	void Start () {
		popup1.SetActive (true);
		popup2.SetActive (false);
		coinDrop = GameObject.Find ("CoinDrop");
		infoTxt.text = 25.ToString ();
	}
	
	// Update is called once per frame
	void Update () {}
	//Generate 5 coins
	public void CoinCheck () {
		settingMngr.BtnClickSnd ();
		GenerateCoin (5);
	}
	public void GenerateCoin (int n) {
		popup1.SetActive (false);
		for (int i = 0; i < n; i++) {
			Vector3 sp = parent.position;
			// Each coin lands at a random offset between -2.5 and 2.0 on x and on y from parent.
			float xPos = Random.Range (-2.5f, 2.0f);
			float yPos = Random.Range (-2.5f, 2.0f);
			sp = new Vector3 (sp.x + xPos, sp.y + yPos, sp.z);
			CommonManager.CreateGameObject (coinObj, coinSpr, sp, parent);
		}
	}
	public void StartDrag (GameObject obj) {
		startPos = obj.transform.position;
		curObj = obj;
	}
	public void Drag () {
		curObj.getMousePosition ();
	}
	public void EndDrag () {
		dist = curObj.getDistance (dropBtn);
		if (dist < 2) {
			settingMngr.PlayAtOnce (1);
			revP.Play ();
			coinCount++;
			curObj.SetActive (false);
			// The threshold 5 matches the five coins made by CoinCheck; a coin that misses returns
			// to where its drag began.
			if (coinCount >= 5) {
				settingMngr.RevealSnd ();
				ticket.SetActive (true);
			}
		} else 
			curObj.SetPosition (startPos);
	}
	public void StartLevel () {
		settingMngr.BtnClickSnd ();
		panel1.SetActive (false);
		startLevel.Invoke ();
	}
	void StartCountDown () {
		print (countDown);
		countDown--;
		countDownTxt.text = countDown.ToString ();
		// Below 1 it cancels further invokes of itself, starts the level, turns off dragging on
		// the CoinDrop object if Start found one, and hides this object.
		if (countDown < 1) {
			CancelInvoke ("StartCountDown");
			startLevel.Invoke ();
			if(coinDrop != null)
				coinDrop.EnableDrag (false);
			this.gameObject.SetActive (false);	
		}
	}
}
