/*
 * Runs a four-step cleaning sequence in which Tools[i] is dragged over DustOrder[i], one step at a
 * time. Start locks every tool and ShowToolsOrder unlocks only Tools[CurId] and plays the hand
 * hint toward its target. BeginDrag records the dragged tool's index, position and sprite. OnDrag
 * then raises that step's progress while the tool is within 2 units of its target. progressCheck
 * moves CurId on when the bar reaches 0.98, and after step 3 hides Panel and shows DoneBtn.
 * EndDrag puts the tool's sprite and position back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FishCleaningManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject[] Tools;
	public GameObject[] DustOrder;
	public Sprite[] dragSprs;

	public GameObject Hand;
	public GameObject Arrow;
	public GameObject Loader;
	public GameObject Bar;
	public GameObject Panel;
	public GameObject DoneBtn;

	GameObject Curobj;
	Vector3 pos;
	int CurId;
	float scaleVal;
	public bool isCleaning;
	Sprite CurSpr;
	// Use this for initialization
	void Start ()
	{
		for (int i=0; i<Tools.Length; i++) {
			Tools [i].EnableDrag (false);
		}
		ShowToolsOrder ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void ShowToolsOrder ()
	{
		Tools [CurId].EnableDrag ();
		Hand.arrowhandAnim (Tools [CurId], DustOrder [CurId], 1f);
	}

	public void BeginDrag (GameObject obj)
	{
		isCleaning = true;
		Hand.HideHand ();
		Curobj = obj;
		// The tool's GameObject name must parse as an integer equal to its index in Tools,
		// dragSprs and DustOrder; int.Parse throws otherwise.
		CurId = int.Parse (Curobj.name);
		pos = Curobj.transform.position;
		// The sprite is saved so that EndDrag and progressCheck can restore it after
		// dragSprs[CurId] is shown during the drag.
		CurSpr = Curobj.GetSprite ();
		Curobj.SetSprite (dragSprs [CurId]);
	}

	public void OnDrag ()
	{
		if (isCleaning) {

			Curobj.getMousePosition ();
		
			if (CurId == 0) {
				float cDist = Curobj.getDistance (DustOrder [CurId]);
				if (cDist < 2f) {
					// Each in-range drag event adds 0.01 alpha; starting from alpha 0, about 98
					// events bring the bar to the 0.98 threshold in progressCheck.
					DustOrder [CurId].setAlpha (DustOrder [CurId].getAlpha () + 0.01f);
					scaleVal = DustOrder [CurId].getAlpha ();
					Loader.SetActive (true);
					Bar.transform.localScale = new Vector3 (scaleVal, 1f, 1f);
					Curobj.transform.GetChild (0).gameObject.SetActive (true);
					settingsMngr.PlayPartSnd (4);
					progressCheck ();
				}
			}
			if (CurId == 1) {
				float cDist = Curobj.getDistance (DustOrder [CurId]);
				if (cDist < 2f) {
					DustOrder [CurId].setAlpha (DustOrder [CurId].getAlpha () + 0.01f);
					// Step 1 fades in its own layer while fading out step 0's layer, so the
					// earlier layer disappears as the new one appears.
					DustOrder [CurId - 1].setAlpha (DustOrder [CurId - 1].getAlpha () - 0.01f);
					scaleVal = DustOrder [CurId].getAlpha ();
					Loader.SetActive (true);
					Bar.transform.localScale = new Vector3 (scaleVal, 1f, 1f);
					Curobj.transform.GetChild (0).GetComponent<ParticleSystem> ().Emit (10);
					settingsMngr.PlayPartSnd (4);
					progressCheck ();
				}
			}
			if (CurId == 2) {
				float cDist = Curobj.getDistance (DustOrder [CurId]);
				if (cDist < 2f) {
					DustOrder [CurId].setAlpha (DustOrder [CurId].getAlpha () + 0.01f);
					DustOrder [CurId - 1].setAlpha (DustOrder [CurId - 1].getAlpha () - 0.01f);
					// Step 2 also fades DustOrder[3], so DustOrder needs at least four entries.
					DustOrder [CurId + 1].setAlpha (DustOrder [CurId + 1].getAlpha () - 0.01f);
					scaleVal = DustOrder [CurId].getAlpha ();
					Loader.SetActive (true);
					Bar.transform.localScale = new Vector3 (scaleVal, 1f, 1f);
					Curobj.transform.GetChild (0).gameObject.SetActive (true);
					settingsMngr.PlayPartSnd (2);
					progressCheck ();
				}
			}
			if (CurId == 3) {
				float cDist = Curobj.getDistance (DustOrder [CurId]);
				if (cDist < 2f) {
					DustOrder [CurId - 1].setAlpha (DustOrder [CurId - 1].getAlpha () - 0.01f);
					// Step 3 fades nothing in; its progress is how far DustOrder[2] has faded,
					// e.g. an alpha of 0.3 gives a bar of 0.7.
					scaleVal = 1 - DustOrder [CurId - 1].getAlpha ();
					Loader.SetActive (true);
					Bar.transform.localScale = new Vector3 (scaleVal, 1f, 1f);
					settingsMngr.PlayPartSnd (4);
					progressCheck ();
				}
			}
		
		}
	}

	public void EndDrag ()
	{
		settingsMngr.StopSounds ();
		Curobj.SetSprite (CurSpr);
		Curobj.transform.position = pos;
		// Child 0 is toggled on and off only for tools 0 and 2; for tool 1 the child's
		// ParticleSystem is emitted directly.
		if (CurId == 0 || CurId == 2) {
			Curobj.transform.GetChild (0).gameObject.SetActive (false);
		}
	}

	void progressCheck ()
	{
		// Because alpha rises in steps of 0.01, testing against 0.98 lets float rounding leave the
		// sum a little under 1 and still finish the step.
		if (scaleVal >= 0.98f) {
			scaleVal = 0f;
			Loader.SetActive (false);
			Bar.SetScale (0f, 1f, 1f);
			if (CurId == 0 || CurId == 2) {
			   Curobj.transform.GetChild (0).gameObject.SetActive (false);
			}
			Tools [CurId].EnableDrag (false);
			// Step 3 is the last, so Tools and DustOrder are expected to hold four entries.
			if (CurId < 3) {
				CurId++;
				ShowToolsOrder ();
			} else {
				print ("Doneeeee");
				settingsMngr.StopSounds ();
				Panel.SetActive (false);
				DoneBtn.SetActive (true);

			}

			// Clearing isCleaning makes OnDrag ignore further events until the next BeginDrag, and
			// the tool is snapped back here rather than waiting for EndDrag.
			isCleaning = false;
			Curobj.SetSprite (CurSpr);
			Curobj.transform.position = pos;
		}
	}
}
