/*
 * Runs a level in which pieces are dragged onto an empty spot. HippoBeginDrag brings the piece to
 * the front and reads its ObjManager ID, HippoDrag follows the pointer, and HippoEndDrag accepts a
 * release within 3 units of empty. An accepted piece jumps to catPos and moves to emptyies[curID],
 * naming NextStepCheck, which fires StartFeed once two pieces are placed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TortoyManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	
	public GameObject[] chases;

	public GameObject[] chasesWheel;
	public GameObject[] emptyies;
	GameObject toolHit;
	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject flowerP    ;
	public GameObject arrow;
	public GameObject hand;
	GameObject runObj;
	public GameObject progressBar;
	public GameObject bar;
	public GameObject empty;
	public GameObject cates;
	public GameObject catPos;
	public GameObject hAd;
	int curID;
	int tapCount;
	float dist;
	int[] hitVals = new int[4] {2, 2, 2, 2 };
	public ObjManager toolMngr;
	
	public ParticleSystem revP;
	public int curStep;
	public string levelName;
	bool isCatched, isFirst;
	public UnityEvent StartFeed;
	
	Vector3 startPos;
	public int showerMode;
	GameObject curObj ,hitObj,endObj,curCas;
	ObjManager curObjMngr;
	CanvasGroup tempCG;
	Sprite curfoodSpr;
	// Use this for initialization
	void Start () {
		
		hand.arrowhandAnim(cates,empty,1f);
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	
	}
	//// Event Function
	public void HippoBeginDrag(GameObject obj)
	{
		// As the last sibling, the piece draws above the other UI siblings while it is dragged.
		obj.transform.SetAsLastSibling();
		iTween.Stop(hand);
		hand.SetActive(false);
		
		curObjMngr =  obj.GetComponent<ObjManager>() ;
		curID = curObjMngr.myID;
		curObj = obj;
		startPos = curObj.transform.position;
	}
	public void HippoDrag()
	{
		curObj.getMousePosition();
	}
	public void HippoEndDrag()
	{
		dist = curObj.getDistance(empty);
		
		
		if (dist < 3f)
		{
			curStep ++;
			settingsMngr.DropSnd();
			
			curObj.SetPosition(catPos);		
			
			// curID picks the target slot, so emptyies needs an entry for every ID a piece can
			// carry.
			curObj.moveTo(catPos,emptyies[curID],1f,gameObject,"NextStepCheck");
		}else {
			

			curObj.SetPosition(startPos);

		}
		
	}
	void NextStepCheck()
	{
		
			// Uses >= rather than ==, so StartFeed fires again for any piece placed after the
			// second.
			if(curStep >=   2 )
			{
				StartFeed.Invoke();
				
			}
	}
	public void LevelEnd()
	{
		print("Levelfinished");
		hAd.SetActive(true);
			
			
		moreBtn.SetActive(true);
		settingsMngr.LevelFinishSnd();
		flowerP.SetActive(true);
		
		nextBtn.SetActive(true);

		CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));

	}	
	
}
