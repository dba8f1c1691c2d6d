/*
 * Runs a staged drag puzzle: the tool is dragged over sand spots and then to sandsEnd[0], wood is
 * placed on woodsEnd slots, fence pieces go into barderEnds, and finally the pig is dragged to
 * pigEnd to finish the level. curStep is one counter shared by the first three stages and is reset
 * to 0 as the sand and wood stages complete. Each completed stage turns on dragging for the next
 * one and points the hand hint at it. A failed drop sends the dragged object back to startPos.
 */
using UnityEngine;
using UnityEngine.UI;
public class BisonManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject nextBtn, moreBtn, flowerP;
	public GameObject arrow, hand, empty, runObj, woods, border, pig, pigEnd, hAd;

	public ObjManager toolMngr;
	public ParticleSystem revP;
	public int curStep; 
	public GameObject[] sands;
	public GameObject[] sandsEnd;
	public GameObject[] woodsEnd;
	public GameObject[] barderEnds;
	float dist;
	bool isCatched, isFirst;
	Vector3 startPos;
	GameObject curObj, hitObj, endObj, curCas;

	// Use this for initialization
	void Start () {
		hand.arrowhandAnim(toolMngr.btn, sands[1], 1);
	}
	
	// Update is called once per frame
	void Update () {}
	public void PigBeginDrag(GameObject obj) {
		hand.SetActive (false);
		curObj = obj;
		startPos = pig.transform.position;
	}
	public void PigDrag() {
		curObj.getMousePosition ();
	}
	public void PigEndDrag() {
		dist = curObj.getDistance (pigEnd);
		// Within 1 unit of pigEnd the level ends: the pig is swapped for pigEnd, the finish
		// objects show, and the stored CurLevel is passed to CommonManager.UpdateLevels. Otherwise
		// the pig returns to where the drag began.
		if (dist < 1) {
			curObj.SetActive (false);
			pigEnd.SetActive (true);
			print ("Levelfinished");
			hAd.SetActive (true);
			moreBtn.SetActive (true);
			settingsMngr.LevelFinishSnd ();
			flowerP.SetActive (true);
			nextBtn.SetActive (true);
			CommonManager.UpdateLevels (PlayerPrefs.GetInt ("CurLevel"));
		} else 
			pig.SetPosition (startPos);
	}
	public void BarderBeginDrag () {
		hand.SetActive (false);
		runObj.SetActive (true);
	}
	public void BarderDrag () {
		runObj.getMousePosition ();
	}
	/// <summary>
	/// A fence drop counts only within 1 unit of a fence slot not yet shown; the loop takes the
	/// first such slot in range.
	/// </summary>
	public void BarderEndDrag () {
		bool isFound = false;
		GameObject obj = null;
		for (int i = 0; i < barderEnds.Length; i++) {			
			dist = runObj.getDistance (barderEnds [i]);
			if (dist < 1 && !barderEnds [i].activeSelf) {
				obj = barderEnds [i];
				isFound = true;
				break;
			}
		}
		if (isFound) {
			settingsMngr.DropSnd ();
			runObj.SetActive (false);
			obj.SetActive (true);
			curStep++;
			settingsMngr.DropSnd ();
		} else {
			runObj.SetActive (false);
		}
		// Checked after every drop, hit or miss; curStep is not reset here because this is the
		// last counted stage.
		if (curStep >= barderEnds.Length) {
			print ("Barder finished");
			border.SetActive (false);
			pig.EnableDrag (true);
			hand.arrowhandAnim (pig, pigEnd, 1);
		}
	}
	public void WoodBeginDrag (ObjManager _objMngr) {
		hand.SetActive (false);
		curObj = _objMngr.btn;
		startPos = curObj.transform.position;
	}
	public void WoodDrag () {
		curObj.getMousePosition ();
	}
	public void WoodEndDrag () {
		bool isFound = false;
		for (int i = 0; i < woodsEnd.Length; i++) {
			if (!woodsEnd [i].activeSelf) {			
				dist = curObj.getDistance (woodsEnd [i]);
				if (dist < 0.5) {
					isFound = true;
					// sands and woodsEnd are indexed in parallel: wood placed in slot i hides sand
					// spot i, so sands needs at least as many entries as woodsEnd.
					sands [i].SetActive (false);
					woodsEnd [i].SetActive (true);
					curObj.SetActive (false);
					curStep++;
					settingsMngr.DropSnd ();
					if (curStep >= woodsEnd.Length) {
						curStep = 0;
						hand.arrowhandAnim (border, barderEnds [2], 1);
						border.EnableDrag (true);
						print ("Wood Success");
					}
					break;
				}
			}
		}
		if (!isFound)
			curObj.SetPosition (startPos);
	}
	public void ToolBeginDrag () {
		hand.SetActive (false);
		curObj = toolMngr.btn;
		hitObj = toolMngr.myParts [0];
		startPos = curObj.transform.position;
	}
	public void ToolDrag () {
		curObj.getMousePosition ();
		// Only one sand spot is taken per carry. isCatched stays true until a drop within 1.5 of
		// sandsEnd[0], so other spots are ignored until then.
		if (!isCatched) {
			for (int i = 0; i < sands.Length; i++) {
				if (!sands [i].activeSelf) {			
					dist = hitObj.getDistance (sands [i]);
					if (dist < .5f) {						
						isCatched = true;
						if (!isFirst) {
							isFirst = true;
							hand.arrowhandAnim (sands [i], sandsEnd [0], 1);
						}
						// startPos now points at the caught spot, so a failed drop later sends the
						// tool there rather than back to its button.
						startPos = sands [i].transform.position;
						sands [i].SetActive (true);
						hitObj.SetActive (true);
						settingsMngr.DropSnd ();
						break;
					}
				}
			}
		}
	}
	public void ToolEndDrag () {
		if (isCatched) {
			dist = hitObj.getDistance (sandsEnd [0]);
			if (dist < 1.5f) {
				hand.SetActive (false);
				isCatched = false;
				// On success the tool returns to toolMngr.myStartPos. sandsEnd entries are
				// revealed in index order whichever spot was carried, e.g. the third successful
				// carry shows sandsEnd[2].
				curObj.transform.localPosition = toolMngr.myStartPos;
				hitObj.SetActive (false);
				sandsEnd [curStep].SetActive (true);
				curStep++;
				if (curStep >= sandsEnd.Length) {
					print ("Extract Sand Success");
					curStep = 0;
					curObj.EnableDrag (false);
					curObj.SetActive (false);
					hand.arrowhandAnim (woods, woodsEnd [1], 1);
					woods.EnableDrag (true);
				}
			} else{
				curObj.SetPosition (startPos);
			}
		} else {
			curObj.SetPosition (startPos);
		}
	}
}
