/*
 * Runs a fish-catching level. Each cupFish swims back and forth between startPoss[i] and endPos[i]
 * through moveTo callbacks to resetFish and loopFish. Dropping the tool near cupPos hides it and
 * shows cupTool. After a random 1–2 second delay fishMoveToHook picks an active fish and animates
 * dummyFish to cupToolPos, and fishCatched then unlocks cupTool. Dropping cupTool near
 * tankPos[curID] reveals the next fish in tankSFish or tankBFish. After cupFish.Length deliveries
 * LevelEnd shows the end screen and records the level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FishManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject flowerP;
	public GameObject arrow;
	public GameObject hand;
	public GameObject progressBar;
	public GameObject bar;
	public GameObject cupPos;
	public GameObject tool;
	public GameObject cupTool;
	public GameObject posR;
	public GameObject posL;
	public GameObject dummyFish;
	public GameObject cupToolFish;
	public GameObject cupToolPos;
	public GameObject hAd;
	public ParticleSystem rewP;
	public GameObject[] tankPos;
	public GameObject[] cupFish;
	public GameObject[] tankSFish;
	public GameObject[] tankBFish;
	public GameObject[] startPoss;
	public GameObject[] endPos;

	/// <summary>
	/// curID chooses the tank, 0 for tankSFish and any other value for tankBFish. curStep0 and
	/// curStep1 are the next free slots in those arrays, and curStep counts every delivery.
	/// </summary>
	int curID;
	int curStep;
	int curStep0;
	int curStep1;
	float dist;
	bool isCatched;
	bool isFirst;
	Vector3 startPos;

	GameObject curObj;
	GameObject hitObj;
	GameObject endObj;
	GameObject curCas;
	ObjManager curObjMngr;
	CanvasGroup tempCG;
	Sprite curSpr;

	// Use this for initialization
	void Start ()
	{
		setFishonScreen ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void ToolBeginDrag (GameObject obj)
	{
		iTween.Stop (hand);
		hand.SetActive (false);
		// Tool1EndDrag relies on the curObj and startPos set here, so the drag of cupTool has to
		// begin through this method as well.
		curObjMngr = obj.GetComponent<ObjManager> ();
		curID = curObjMngr.myID;
		curObj = obj;
		startPos = curObj.transform.position;

	}

	public void ToolDrag ()
	{
		curObj.getMousePosition ();
	}

	public void ToolEndDrag ()
	{
		dist = curObj.getDistance (cupPos);
		if (dist < 2.5f) {
			settingsMngr.DropSnd ();
			curObj.SetActive (false);
			cupTool.SetActive (true);
			cupTool.EnableDrag (false);
			cupToolFish.SetActive (false);
			Invoke ("fishMoveToHook", Random.Range (1f, 2f));
		}
		// The dragged object always returns to its start position, even after a successful drop
		// has hidden it.
		curObj.SetPosition (startPos);
	}

	void EnableTool1 ()
	{

		cupTool.EnableDrag ();
		// Because of isFirst, the hand hint toward the tank plays only for the first catch.
		if (!isFirst) {
			hand.arrowhandAnim (cupTool, tankPos [curID], 1f);
			isFirst = true;
		}
	}

	public void Tool1EndDrag ()
	{
		dist = curObj.getDistance (tankPos [curID]);
		if (dist < 2.5f) {
			if (curID == 0) {
				tankSFish [curStep0].SetSprite (curSpr);
				tankSFish [curStep0].SetActive (true);
				rewP.gameObject.SetPosition (tankSFish [curStep0]);
				curStep0++;
			} else {
				tankBFish [curStep1].SetSprite (curSpr);
				tankBFish [curStep1].SetActive (true);
				rewP.gameObject.SetPosition (tankBFish [curStep1]);
				curStep1++;
			}
			rewP.Play ();
			settingsMngr.RevealSnd ();
			curObj.SetActive (false);
			tool.SetActive (true);
			curStep++;
			// Each catch removes one cupFish, so the level ends once all fish have been delivered;
			// with 5 fish, the fifth drop calls LevelEnd.
			if (curStep >= cupFish.Length) {
				tool.EnableDrag (false);
				LevelEnd ();
			}
		}

		curObj.SetPosition (startPos);
	}

	void AnimCupFish ()
	{
		GameObject gPos = null;
		for (int i=0; i<cupFish.Length; i++) {
			int rand = Random.Range (0, 2);
			float tim = Random.Range (0.4f, 0.8f);
			if (rand == 0) {
				gPos = posR;
			} else {
				gPos = posL;
			}
		}
	}

	void setFishonScreen ()
	{
		for (int i=0; i<cupFish.Length; i++) {
			cupFish [i].transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			// moveTo gets a callback name and the index. resetFish and loopFish call each other,
			// so every fish swims forever on random 5–9 second legs (the int Range excludes 10).
			// The fish is flipped 180 degrees on Y to face its direction of travel.
			cupFish [i].moveTo (startPoss [i], endPos [i], UnityEngine.Random.Range (5, 10), gameObject, "resetFish", i);
		}
	}

	void resetFish (int i)
	{
		cupFish [i].transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		cupFish [i].moveTo (endPos [i], startPoss [i], UnityEngine.Random.Range (5, 10), gameObject, "loopFish", i);
	}

	void loopFish (int i)
	{
		cupFish [i].transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
		cupFish [i].moveTo (startPoss [i], endPos [i], UnityEngine.Random.Range (5, 10), gameObject, "resetFish", i);
	}

	void fishMoveToHook ()
	{
		int rand = 0;
		// Starts at index 0 and keeps drawing random indices until an active fish turns up, so at
		// least one cupFish must still be active here.
		while (!cupFish [rand].activeSelf) {
			rand = Random.Range (0, cupFish.Length);
			print ("while" + rand);
		}
		dummyFish.SetActive (true);
		curSpr = cupFish [rand].GetComponent<Image> ().sprite;
		dummyFish.SetSprite (curSpr);
		dummyFish.moveTo (cupFish [rand], cupToolPos, 2f, gameObject, "fishCatched");
		cupFish [rand].SetActive (false);
		// The fish's name must parse as an integer. Its value picks the tank and is stored on
		// cupTool's ObjManager, so ToolBeginDrag reads it back as curID.
		curID = int.Parse (cupFish [rand].name);
		cupTool.GetComponent<ObjManager> ().myID = curID;
	}

	void fishCatched ()
	{
		settingsMngr.DropSnd ();
		cupToolFish.SetSprite (curSpr);
		dummyFish.SetActive (false);
		cupToolFish.SetActive (true);
		EnableTool1 ();
	}

	public void LevelEnd ()
	{
		print ("Levelfinished");
		hAd.SetActive (true);
		moreBtn.SetActive (true);
		settingsMngr.LevelFinishSnd ();
		flowerP.SetActive (true);
		nextBtn.SetActive (true);
		// The level number comes from the CurLevel PlayerPrefs key.
		CommonManager.UpdateLevels (PlayerPrefs.GetInt ("CurLevel"));
	}
}
