/*
 * Drives a level in three phases. In the tool phase, the tool's hit part picks up an active chases
 * entry, and each drop near wheelHit shows the next chasesWheel slot; after the last slot tabBtn
 * is made draggable. EnableCleanObjs starts cleaning, in which EnableCleanObj unlocks one of
 * cleanObjs at a time and CleanDrag fades drops, dusts and bubbles near the pointer, with
 * showerMode tracking which pass object 0 is on. After object 0's last pass the grasses and cup
 * become draggable for feeding. chaseStep, reset after the tool phase, then counts grasses eaten
 * until LevelEnd runs, or NextStep is invoked for levelName "Panda".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GerofyManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject flowerP;
	public GameObject arrow;
	public GameObject hand;
	public GameObject progressBar;
	public GameObject bar;
	public GameObject empty;
	public GameObject wheelHit;
	public GameObject cleanTools;
	public GameObject runObj;
	public GameObject cup;
	public GameObject tabBtn;
	public GameObject hAd;
	public GameObject cupPos;
	public GameObject tabBtnPos;
	public ObjManager toolMngr;
	public ParticleSystem revP;

	public int chaseStep;
	public int showerMode;
	public string levelName;
	public GameObject[] chases;
	public GameObject[] chasesWheel;
	public GameObject[] cleanObjs;
	public GameObject[] drops;
	public GameObject[] dusts;
	public GameObject[] bubbles;
	public GameObject[] emptyiesm;
	public GameObject[] mouths;
	public GameObject[] grasses;
	public bool[] rub;
	public UnityEvent NextStep;

	int[] hitVals = new int[]{ 2, 2, 2, 2 };
	int curID;
	int curGroup;
	int dustL;
	int bubbleL;
	int dropL;
	float dist;
	float dist1;
	float progressCount;
	float sclVal;
	float fadeSpeed=0.004f;
	float cleanAmount;
	bool isCatched;
	bool isFirst;
	bool isCompleted;
	Vector3 startPos;

	GameObject curObj;
	GameObject hitObj;
	GameObject endObj;
	GameObject curCas;
	ObjManager curObjMngr;
	CanvasGroup tempCG;
	Sprite curfoodSpr;

	// Use this for initialization
	void Start ()
	{
		dropL = drops.Length;
		dustL = dusts.Length;
		bubbleL = bubbles.Length;
		// rub holds one flag per clean object; CleanDrag acts only for an object whose flag is
		// set, and EnableCleanObj sets it.
		rub = new bool[cleanObjs.Length];
		hand.arrowhandAnim (wheelHit, chases[2], 1f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void InitLevel ()
	{
		
	}

	public void GrassBeginDrag (GameObject obj)
	{
		hand.HideHand ();
		curObj = obj;
		// The real grass is made transparent while runObj, given its sprite and rotation, follows
		// the pointer; a missed drop only needs to restore the alpha.
		curObj.setAlpha(0f);
		startPos = obj.transform.position;
		curfoodSpr = obj.GetComponent<Image> ().sprite;
		runObj.transform.rotation = obj.transform.rotation;
		runObj.SetSprite (curfoodSpr);
		runObj.SetScale (1f);
		runObj.SetPosition (curObj);
		runObj.SetActive (true);
	}

	public void GrassDrag ()
	{
		runObj.getMousePosition ();
	}

	public void GrassEndDrag ()
	{
		var isHit = false;
		GameObject curMouth = null;
		for (int i=0; i < mouths.Length; i++) {
			dist = runObj.getDistance (mouths [i]);
			// The first mouth within 1.5 units is used and later mouths are not checked.
			if (dist < 1.5f) {
				curMouth = mouths [i];
				isHit = true;
				break;
			}
		}
		if (isHit) {
			settingsMngr.DropSnd ();

			curObj.SetActive (false);
			runObj.SetActive (false);
			curMouth.transform.rotation = curObj.transform.rotation;
			curMouth.SetSprite (curfoodSpr);
			curMouth.SetActive (true);
			// Remaining grasses stay locked until StopEating runs after the 2-second shrink, so
			// only one grass is eaten at a time.
			for (int i = 0; i < grasses.Length; i++) {
				if (grasses [i].activeSelf) {
					grasses [i].EnableDrag (false);
				}
			}
			progressBar.SetActive (true);
			bar.SetScale (0.005f, 1f, 1f);
			curMouth.SetScale (1f);
			bar.scaleTo (1f, 1f, 1f, 2f);
			// The bar grows to full while the mouth shrinks to zero over the same 2 seconds;
			// StopEating is the callback name passed to scaleTo.
			curMouth.scaleTo (0f, 0f, 0f, 2f, gameObject, "StopEating");
			chaseStep++;


		} else {
			curObj.setAlpha(1f);
			runObj.SetActive (false);
		}
	}

	void StopEating ()
	{
		progressBar.SetActive (false);
		for (int i = 0; i < grasses.Length; i++) {
			if (grasses [i].activeSelf) {
				grasses [i].EnableDrag ();
			}
		}
		// Eaten grasses are inactive and are not unlocked again. With 3 grasses, the third
		// finished meal ends the level, or for "Panda" invokes NextStep.
		if (chaseStep >= grasses.Length) {
			if (levelName != "Panda") {
				LevelEnd ();
			} else {
				NextStep.Invoke ();
			}
		}
	}

	public void LevelEnd ()
	{
		print ("Levelfinished");
		hAd.SetActive (true);
		moreBtn.SetActive (true);
		print (PlayerPrefs.GetInt ("CurLevel"));
		settingsMngr.LevelFinishSnd ();
		flowerP.SetActive (true);
		nextBtn.SetActive (true);
		CommonManager.UpdateLevels (PlayerPrefs.GetInt ("CurLevel"));
	}

	//Clean

	public void EnableCleanObjs ()
	{
		tabBtn.EnableDrag (false);
		tabBtn.SetPosition (tabBtnPos);
		EnableCleanObj (0);
		cleanTools.SetActive (true);
		settingsMngr.BtnClickSnd ();
	}

	public void CleanBeginDrag (GameObject obj)
	{
		obj.transform.SetAsLastSibling ();
		arrow.SetActive (false);
		progressBar.SetActive (true);
		curObjMngr = obj.GetComponent<ObjManager> ();
		curID = curObjMngr.myID;
		curObj = obj;
		startPos = curObj.transform.position;
		if (curObjMngr.myParticle != null) {
			curObjMngr.myParticle.gameObject.SetActive (true);
		}
		// Object 0 plays particle sound 2 and objects 1 and 2 play sound 4; any other ID plays
		// none.
		if (curID == 0) {
			settingsMngr.PlayParticleSnd (2);
		} else if (curID == 1) {
			settingsMngr.PlayParticleSnd (4);
		} else if (curID == 2) {
			settingsMngr.PlayParticleSnd (4);
		}
	}

	public void CleanDrag ()
	{
		// The object follows the pointer only while its rub flag is set; once its pass finishes
		// the flag clears and the drag stops responding.
		if (rub [curID]) {
			curObj.getMousePosition ();
			// Every dust within 3.5 units is handled on each drag event, so one sweep can change
			// several spots.
			for (int i=0; i < dusts.Length; i++) {

				dist = curObj.getDistance (dusts [i]);

				if (dist < 3.5f) {
					if (curID == 0) {
						// Object 0 is used for several passes: in showerMode 0 and 1 it fades
						// drops in, and in mode 2 it fades bubbles out. cleanAmount is updated
						// only for spots that have not reached their limit.
						if (showerMode == 0 || showerMode == 1) {
							if (drops [i].getAlpha () < 1f) {
								drops [i].setAlpha (drops [i].getAlpha () + fadeSpeed);
								cleanAmount = drops.getAlpha ();
							}
						} else {
							if (bubbles [i].getAlpha () > 0f) {
								bubbles [i].setAlpha (bubbles [i].getAlpha () - fadeSpeed);
								cleanAmount = dusts.Length - bubbles.getAlpha ();
							}
						}

						// per reaches 1 when cleanAmount equals dusts.Length, so drops and bubbles
						// need at least as many entries as dusts.
						float per = cleanAmount / dusts.Length;
						bar.SetScale (per, 1f, 1f);
						if (per >= 1) {
							// Starting from showerMode 0, the order is: object 0, then object 1
							// removes dust, object 0 in mode 1, object 2 adds bubbles, and object
							// 0 in mode 2, after which feeding starts.
							if (showerMode == 0) {
								showerMode = 1;
								EnableCleanObj (1);
							} else if (showerMode == 1) {
								showerMode = 2;
								EnableCleanObj (2);
							} else {
								print ("Clean Finished");
								cleanTools.SetActive (false);
								EnableCleanObj (-1);
								for (int j = 0; j < grasses.Length; j++) {
									grasses [j].EnableDrag ();
								}
								cup.EnableDrag ();
								cup.SetPosition (cupPos);
								hand.arrowhandAnim (cup, mouths [0], 1f);
							}
							// Clearing rub and snapping the object back stop further progress
							// until EnableCleanObj sets a new flag; break leaves the dust loop for
							// this event.
							rub [curID] = false;
							curObj.EnableDrag (false);
							curObj.SetPosition (startPos);
							progressBar.SetActive (false);
							bar.SetScale (0.0005f, 1f, 1f);
							break;
						}
					}

					if (curID == 1) {
						
						if (dusts [i].getAlpha () > 0f) {
							dusts [i].setAlpha (dusts [i].getAlpha () - fadeSpeed);
							// Object 1 also fades drops out, which gives object 0's next pass in
							// showerMode 1 drops to fade back in.
							drops [i].setAlpha (drops [i].getAlpha () - fadeSpeed);
							curObjMngr.myParticle.Emit (1);
						}
						// dusts.getAlpha() divided by the dust count gives per; the bar shows 1 -
						// per and the pass ends at 0. With 4 dusts, a value of 1.0 gives per 0.25
						// and a bar of 0.75.
						float per = dusts.getAlpha () / dusts.Length;
						bar.SetScale (1f - per, 1f, 1f);
						if (per <= 0) {

							rub [curID] = false;
							curObj.SetPosition (startPos);
							progressBar.SetActive (false);
							curObj.EnableDrag (false);
							EnableCleanObj (0);
							break;
						}
					}

					if (curID == 2) {
						if (bubbles [i].getAlpha () < 1f) {
							bubbles [i].setAlpha (bubbles [i].getAlpha () + fadeSpeed);
							// Object 2 fades bubbles in and drops out, and finishes when per
							// reaches 1.
							drops [i].setAlpha (drops [i].getAlpha () - fadeSpeed);
							curObjMngr.myParticle.Emit (1);
						}
						float per = bubbles.getAlpha () / dusts.Length;
						bar.SetScale (per, 1f, 1f);
						if (per >= 1f) {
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

	public void CleanEndDrag ()
	{
		settingsMngr.StopSounds ();
		curObj.SetPosition (startPos);
		if (curObjMngr.myParticle != null) {
			curObjMngr.myParticle.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Locks every clean object; for n &gt;= 0 it then unlocks only cleanObjs[n], points the arrow
	/// at it and sets its rub flag, while n = -1 leaves all locked. Each call also stops sounds and
	/// hides the last dragged object's particles.
	/// </summary>
	void EnableCleanObj (int n)
	{
		for (int i = 0; i < cleanObjs.Length; i++) {
			cleanObjs [i].EnableDrag (false);
		}
		if (n >= 0) {
			cleanObjs [n].EnableDrag ();
			arrow.SetPosition (cleanObjs[n]);
			arrow.SetActive (true);
			rub [n] = true;
		}
		settingsMngr.StopSounds ();
		if (curObjMngr != null && curObjMngr.myParticle != null) {
			curObjMngr.myParticle.gameObject.SetActive (false);
		}
	}

	//Tools	

	public void ToolBeginDrag ()
	{
		hand.SetActive (false);
		curObj = toolMngr.btn;
		// myParts[0] is the part tested against chases and wheelHit; it is shown only while a
		// chase is being carried.
		hitObj = toolMngr.myParts [0];
		startPos = curObj.transform.position;

	}

	public void ToolDrag ()
	{
		curObj.getMousePosition ();
		if (!isCatched) {
			// Only the first active chase within 0.5 units is taken; isCatched blocks picking up
			// another until this one is delivered.
			for (int i = 0; i < chases.Length; i++) {
				if (chases [i].activeSelf) {
					dist = hitObj.getDistance (chases [i]);
					if (dist < 0.5f) {
						isCatched = true;
						if (!isFirst) {
							isFirst = true;
							hand.arrowhandAnim (chases [i], wheelHit, 1f);
						}
						// startPos becomes the picked chase's spot, so a missed drop returns the
						// tool there rather than to where the drag began.
						startPos = chases [i].transform.position;
						chases [i].SetActive (false);
						hitObj.SetActive (true);
						settingsMngr.DropSnd ();
						break;
					}
				}
			}
		}

	}

	public void ToolEndDrag ()
	{
		if (isCatched) {
			dist = hitObj.getDistance (wheelHit);
			if (dist < 1.5f) {
				hand.SetActive (false);
				isCatched = false;
				// A delivered tool goes back to toolMngr.myStartPos in local coordinates, not to
				// startPos.
				curObj.transform.localPosition = toolMngr.myStartPos;
				hitObj.SetActive (false);
				// chaseStep indexes chasesWheel, so wheel slots fill in order whichever chase was
				// picked.
				chasesWheel [chaseStep].SetActive (true);
				chaseStep++;
				// After the last slot chaseStep returns to 0 for reuse as the grass counter, the
				// tool is hidden, and the arrow points at tabBtn, which is unlocked.
				if (chaseStep >= chasesWheel.Length) {
					print ("Success");
					chaseStep = 0;
					curObj.EnableDrag (false);
					curObj.SetActive (false);
					arrow.SetPosition (tabBtn);
					arrow.SetActive (true);
					tabBtn.EnableDrag ();
				}
			} else {
				curObj.SetPosition (startPos);
			}

		} else {
			curObj.SetPosition (startPos);
		}
	}
}
