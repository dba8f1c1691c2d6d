/*
 * Runs a drag-to-place level in which a sprite copy (dummyObj) follows the pointer instead of the
 * dragged button. BeginDrag hides the button, shows the copy with its sprite and picks hitObj;
 * Drag puts the copy at the pointer, 100 units in front of myCamera; EndDrag accepts a release
 * within 2 units of BedHit and advances objCount. EndLevelCheck finishes the level once objCount
 * reaches endObjs.Length, or else points the arrow at objs[objCount] and makes only that item
 * draggable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PackManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public Camera myCamera;
	public GameObject BedHit ;
	
	
	
	public GameObject moreBtn;
	public GameObject flowerP;
	public GameObject nextBtn;
	public GameObject hand;
	public GameObject arrow;
	public GameObject dummyObj;

	public GameObject hAd;
	public GameObject Skippopup;
	public ParticleSystem rewP;
	public int objCount;
	public string levelMode;
	public GameObject[] objs;
	public GameObject[] endObjs;
	

	
	ObjManager curObjMngr;
	float dist ;
	Vector3 startPos;
	GameObject curObj;
	GameObject hitObj;
	// Use this for initialization
	void Start () {
		// The dressup hint is the only start-up step; any other levelMode leaves the hand as
		// placed in the scene.
		if(levelMode == "dressup")
		{
			StartupDressup();
		}
		
	
	} 
	
	// Update is called once per frame
	void Update () {
		
	}
	void StartupDressup()
	{
		hand.SetActive(true);
		iTween.Stop(hand);
		hand.transform.position = objs[0].transform.position;
		iTween.MoveTo(hand,  iTween.Hash("position",BedHit.transform.position, "easetype", iTween.EaseType.linear,"loopType",iTween.LoopType.loop,"time",1f));
		
		
	}
	//// Event Functions
	public void BeginDrag(ObjManager objMrg)
	{
		iTween.Stop(hand);
		hand.SetActive(false);
		arrow.SetActive(false);
		curObjMngr = objMrg;
		curObj = objMrg.btn;
		dummyObj.SetActive(true);
		curObj.VisibleObj(false);
		CommonManager.SetSprite(dummyObj, curObjMngr.myImg.sprite, 100);
		if(curObjMngr.myID == 0)
		{
			hitObj = BedHit;
		}else
		{
			hitObj = objs[0];
		}
	}
	
	public void Drag()
	{
		dummyObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100f)) ;
		
		
	}
	public void EndDrag()
	{
		
		dist = Vector3.Distance(dummyObj.transform.position ,BedHit.transform.position);
		print(dist);
		if ( dist < 2f)
		{
			curObj.SetActive(false);
			curObj.EnableDrag(false);
			// objCount is read before EndLevelCheck increments it, so it must stay below
			// endObjs.Length; once it reaches that length, no further item is enabled.
			rewP.gameObject.transform.position = endObjs[objCount].transform.position;
			settingsMngr.RevealSnd();
			rewP.Emit(30);
		
			// The drop shows the end object only at indices 0 and 99; others are left as they are.
			if(objCount == 0 || objCount == 99)
			{
				endObjs[objCount].SetActive(true);
			}
			EndLevelCheck();

			
		}else{
			// On a miss the original button reappears, and the copy is hidden below either way.
			curObj.VisibleObj(true);
		}
		
		
		dummyObj.SetActive(false);
		
	}
	void EndLevelCheck()
	{
		objCount ++;
		if(objCount >= endObjs.Length)
		{
			print("Level Finished");
			hAd.SetActive(true);
			Skippopup.SetActive(false);
		
			moreBtn.SetActive(true);
			nextBtn.SetActive(true);
			
			
			flowerP.SetActive(true);
			settingsMngr.LevelFinishSnd();
		}else 
		{
			EnableObj(objCount);
		}
	}
	void EnableObj(int n)
	{
		// Every item is disabled first, so objs[n] is the only one that can be dragged next.
		for(int i = 0;i<objs.Length;i++)
		{
			objs[i].EnableDrag(false);
		}
		arrow.SetActive(true);
		arrow.transform.position = objs[n].transform.position;
		// The offset is the item height plus a quarter of the arrow height, e.g. 120 + 80/4 = 140,
		// which lifts the arrow above the item.
		float offset = objs[n].GetComponent<RectTransform>().rect.height + arrow.GetComponent<RectTransform>().rect.height/4;
		arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			arrow.GetComponent<RectTransform>().anchoredPosition.x,
			arrow.GetComponent<RectTransform>().anchoredPosition.y + offset
			);
		objs[n].EnableDrag(true);
	}
}
