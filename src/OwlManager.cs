/*
 * Runs a level in which wood pieces are dragged onto hitObj. WoodBeginDrag records the piece and
 * its start position, WoodDrag follows the pointer, and WoodEndDrag counts a drop when the piece
 * lands within 1 unit. curStep indexes woodAsEnd, so each good drop reveals the next placed piece;
 * step 10 makes the owls draggable, step 12 pulues, and step 22 calls LevelEnd, which shows the
 * finish UI and records progress.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OwlManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject[]owls ;
	public GameObject   nextBtn;
	public GameObject   moreBtn;
	public GameObject   flowerP;
	float dist ;
	public GameObject arrow , hand, hitObj, woods;
	public GameObject pulues;
	public GameObject hAd;
	public ParticleSystem revP;
	public int curStep;
	public GameObject[] woodAsEnd;

	bool isCatched;
	
	Vector3 startPos;
	GameObject curObj;
	// Use this for initialization
	void Start () {
		hand.arrowhandAnim(woods,hitObj,1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	//// Event Function
	public void WoodBeginDrag(GameObject obj)
	{
		iTween.Stop(hand);
		hand.SetActive(false);
		curObj = obj;
		startPos = obj.transform.position;
	}
	public void WoodDrag()
	{
		curObj.getMousePosition();
	}
	public void WoodEndDrag()
	{
		dist = curObj.getDistance(hitObj);
		
		
		if (dist < 1f)
		{
			settingsMngr.DropSnd();
			woodAsEnd[curStep].SetActive(true);
			curObj.SetActive(false);
			settingsMngr.DropSnd();
			curStep ++;
			// Checked after the increment, so curStep == 22 means woodAsEnd[21] was just shown;
			// woodAsEnd needs at least 22 entries.
			if(curStep == 22)
			{
				
				woodAsEnd[curStep - 1].scaleTo(0f, 0f, 0f, 1f);
				LevelEnd();
			}
			else if(curStep == 10)
			{
				owls[0].EnableDrag(true);
				hand.arrowhandAnim(owls[0],hitObj,1f);
				for(int i = 0;i<owls.Length;i++)
				{
					owls[i].EnableDrag(true);
				}
			}	
			else if(curStep == 12)
			{
				
				pulues.EnableDrag(true);
				hand.arrowhandAnim(pulues,hitObj,1f);
				
			}	else if(curStep > 12)
			{
				woodAsEnd[curStep - 1].scaleTo(0f, 0f, 0f, 1f);
			}
		}
		
		// Runs on hit and miss alike, so an accepted piece is hidden but still returned to where
		// its drag began.
		curObj.SetPosition(startPos);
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
