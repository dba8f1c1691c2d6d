/*
 * Drives a washing sequence with three drag tools in cleanObjs, and EnableCleanObj keeps only one
 * of them enabled at a time. Tool 0 is used three times, with its effect chosen by showerMode.
 * First it raises drops; after tool 1 fades dusts and drops, it raises drops again. After tool 2
 * raises bubbles, it fades the bubbles, and finishing that fires StartFeed. Each CleanDrag call
 * shifts the alpha of every dust-indexed object within 3.5 units by fadeSpeed and scales bar to
 * show progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class CleanToolManager : MonoBehaviour {
	public SettingsManager settingsMngr;
	public GameObject hand;
	public GameObject arrow, progressBar,bar;
	public GameObject cleanTools;
	public int curStep, showerMode;
	public bool[] rub;
	public GameObject[] cleanObjs;
	public GameObject[] drops;
	public GameObject[] dusts;
	public GameObject[] bubbles;
	public UnityEvent StartFeed;
	int curID;
	float dist, sclVal, cleanAmount;
	Sprite curfoodSpr;
	Vector3 startPos;
	GameObject curObj;
	ObjManager curObjMngr;
	float fadeSpeed = 0.004f;
	// Use this for initialization
	void Start () {
		// Replaces any Inspector values. A tool only works while EnableCleanObj has set its rub
		// flag, and the flag is cleared when its task completes.
		rub = new bool[cleanObjs.Length];
	}
	
	// Update is called once per frame
	void Update () {}
	public void StartClean () {
		cleanTools.VisibleObj (true);
		EnableCleanObj (0);
	}
	public void CleanBeginDrag (GameObject obj) {
		// Moving the tool to last sibling makes it render above its sibling UI elements.
		obj.transform.SetAsLastSibling ();
		arrow.SetActive (false);
		progressBar.SetActive (true);
		curObjMngr = obj.GetComponent<ObjManager> ();
		curID = curObjMngr.myID;
		curObj = obj;
		startPos = curObj.transform.position;
		if (curObjMngr.myParticle != null)
			curObjMngr.myParticle.gameObject.SetActive (true);		
		if (curID == 0)
			settingsMngr.PlayParticleSnd (2);
		else if (curID == 1)
			settingsMngr.PlayParticleSnd (4);
		else if (curID == 2)
			settingsMngr.PlayParticleSnd (4);
	}
	public void CleanDrag () {
		if (rub [curID]) {
			curObj.getMousePosition ();
			for (int i = 0; i < dusts.Length; i++) {				
				dist = curObj.getDistance (dusts [i]);
				// With fadeSpeed 0.004, one object needs 250 in-range calls to go from alpha 0 to
				// 1.
				if (dist < 3.5f) {
					if (curID == 0) {
						if (showerMode == 0 || showerMode == 1) {
							if (drops [i].getAlpha () < 1) {
								drops [i].setAlpha (drops [i].getAlpha () + fadeSpeed);
								cleanAmount = drops.getAlpha ();
							}
						}
						else {
							if (bubbles [i].getAlpha () > 0) {
								bubbles [i].setAlpha (bubbles [i].getAlpha () - fadeSpeed);
								cleanAmount = dusts.Length - bubbles.getAlpha ();
							}
						}
						// f reaching 1 means the tracked value has reached dusts.Length; e.g. with
						// 4 dusts, cleanAmount must reach 4.
						float f = cleanAmount / dusts.Length;
						bar.SetScale (f, 1, 1);
						if (f >= 1) {
							if (showerMode == 0) {
								showerMode = 1;
								EnableCleanObj (1);
							}
							else if (showerMode == 1) {
								showerMode = 2;
								EnableCleanObj (2);
							}
							else {
								print ("Clean Finished");
								cleanTools.SetActive (false);
								EnableCleanObj (-1);
								StartFeed.Invoke ();
							}
							rub [curID] = false;
							curObj.EnableDrag (false);
							curObj.SetPosition (startPos);
							progressBar.SetActive (false);
							bar.SetScale (0.0005f, 1, 1);
							break;
						}
					} else if (curID == 1) {
						if (dusts [i].getAlpha () > 0) {
							dusts [i].setAlpha (dusts [i].getAlpha () - fadeSpeed);
							drops [i].setAlpha (drops [i].getAlpha () - fadeSpeed);
							curObjMngr.myParticle.Emit(1);
						}
						// For tool 1 the bar fills as the dust fades, so f reaching 0 ends the
						// task and re-enables tool 0.
						float f = dusts.getAlpha () / dusts.Length;
						bar.SetScale (1 - f, 1, 1);
						if (f <= 0) {
							rub [curID] = false;
							curObj.SetPosition (startPos);
							progressBar.SetActive (false);
							curObj.EnableDrag (false);
							EnableCleanObj (0);
							break;
						}
					} else if (curID == 2) {
						if (bubbles [i].getAlpha () < 1) {
							bubbles [i].setAlpha (bubbles [i].getAlpha () + fadeSpeed);
							drops [i].setAlpha (drops [i].getAlpha () - fadeSpeed);
							curObjMngr.myParticle.Emit(1);
						}
						float f = bubbles.getAlpha () / dusts.Length;
						bar.SetScale (f, 1, 1);
						if (f >= 1) {
							rub [curID] = false;
							curObj.SetPosition (startPos);
							progressBar.SetActive (false);
							curObj.EnableDrag (false);
							EnableCleanObj (0);
							break;
						}
					}
				}
			}
		}
	}
	public void CleanEndDrag () {
		settingsMngr.StopSounds ();
		curObj.SetPosition (startPos);
		if (curObjMngr.myParticle != null) 
			curObjMngr.myParticle.gameObject.SetActive (false);
	}
	/// <summary>
	/// n of -1 disables every tool without enabling another. The bar is shrunk to near zero for the
	/// next task.
	/// </summary>
	void EnableCleanObj(int n) {
		bar.SetScale (0.005f, 1, 1);
		for (int i = 0; i < cleanObjs.Length; i++) 
			cleanObjs [i].EnableDrag (false);			
		if (n >= 0) {
			cleanObjs [n].EnableDrag (true);
			arrow.SetPosition (cleanObjs [n]);
			arrow.SetActive (true);
			rub [n] = true;
			print (rub [n]);
		}
		settingsMngr.StopSounds ();
		if (curObjMngr != null && curObjMngr.myParticle != null)
			curObjMngr.myParticle.gameObject.SetActive (false);
	} 
}
