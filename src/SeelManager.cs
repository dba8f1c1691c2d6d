/*
 * Runs a feeding level with two mouths, each of whose popups asks for a random food. Dragging a
 * food moves a copy (runObj) while the original is hidden. On release, the food goes to the first
 * mouth within 1 unit that is idle, not finished, and asking for that food ID; that mouth's bar
 * grows and an eating tween plays, naming StopEating. StopEating clears the eating state and
 * either asks again or, after five feedings, finishes that mouth; once both are finished the level
 * ends.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI; 
public class SeelManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject hand ,moreBtn, runObj;
	public GameObject  flowerP    ;
    public GameObject nextBtn;
	public GameObject sealbucket;
	public GameObject hAd;
    public int maxFoodId;
    public int curEatID, curFoodID;
	float dist ;
    /// <summary>
    /// These per-mouth arrays are read with the same index as mouths, so each needs an entry for
    /// every mouth.
    /// </summary>
    public GameObject[] popups, popupImgs, progressBars, bars, mouths, balls, rings;
    public int[] rand0, rand1,eatStep,curEatIds;
    public bool[] isEatings, isEatFinished;
    public Sprite[] foodSprs;
    Sprite curfoodSpr ;
    Vector3 startPos;
	public GameObject curObj;
	// Use this for initialization
	void Start () {
        ShowPopup(0);
        ShowPopup(1);
    } 
	
	// Update is called once per frame
	void Update () {
		
	}
    void ShowPopup(int n)
    {
        popups[n].SetActive(true);
        if (n == 0)
        {
            // Integer Random.Range excludes its maximum, so the request is always a valid foodSprs
            // index. A drop is matched only when the dragged object's name parses to this same
            // number.
            curEatIds[0] = UnityEngine.Random.Range(0, foodSprs.Length);
            popupImgs[0].SetSprite(foodSprs[curEatIds[0]]);
        }else
        {
            curEatIds[1] = UnityEngine.Random.Range(0, foodSprs.Length);
            popupImgs[1].SetSprite(foodSprs[curEatIds[1]]);
        }
    }
	/////// Function Event
	public void FoodBeginDrag(GameObject obj)
	{
		
        // Int32.Parse throws if the object name is not a whole number.
        curFoodID = Int32.Parse(obj.name);
        hand.HideHand();
        curObj = obj;
        curObj.VisibleObj(false);
        startPos = obj.transform.position;
        curfoodSpr = obj.GetComponent<Image>().sprite;
        runObj.SetSprite(curfoodSpr);
        runObj.SetScale(1f);
        runObj.SetPosition(curObj);
        runObj.SetActive(true);
    }
	public void FoodDrag()
	{
		runObj.getMousePosition();
	}
	public void FoodEndDrag()
	{
        bool isFed = false;
        GameObject goal = null;
        
        for (int i = 0;i < mouths.Length ;i++)
        {
            dist = runObj.getDistance(mouths[i]);
            // A mouth refuses food while it is still eating, once it has finished, or when the
            // food is not the one its popup asks for.
            if (dist < 1f && !isEatings[i] && !isEatFinished[i] && curEatIds[i] == curFoodID)
            {
                goal = mouths[i];
                isFed = true;
                eatStep[i]++;
                popups[i].SetActive(false);
                progressBars[i].SetActive(true);
                goal.VisibleObj(true);
                goal.SetActive(true);
                goal.SetScale(1f);
                isEatings[i] = true;
                // Food 2 shrinks the mouth to nothing over 2 seconds; foods 1 and 0 hide the
                // mouth, show the ring or ball and hold it at scale 1. Each tween names StopEating
                // with this mouth's index.
                if (curFoodID == 2)
                {
                    goal.scaleTo(0f, 0f, 0f, 2f, gameObject, "StopEating", i);
                }else if(curFoodID == 1)
                {
                    rings[i].SetActive(true);
                    goal.VisibleObj(false);
                    goal.scaleTo(1f, 1f, 1f, 2f, gameObject, "StopEating", i);
                }else if (curFoodID == 0)
                {
                    balls[i].SetActive(true);
                    goal.VisibleObj(false);
                    goal.scaleTo(1f, 1f, 1f, 2f, gameObject, "StopEating", i);
                }

                // Each feeding adds 0.2 to the bar's x scale; starting from 0, five feedings reach
                // 1.0.
                bars[i].scaleTo(bars[i].transform.localScale.x + 0.2f, 1f, 1f, 2f);
                settingsMngr.DropSnd();
                runObj.SetActive(false);
                goal.SetSprite(curfoodSpr);
                goal.SetActive(true);
                break;
            }
        }
        // Reached whether or not a mouth took the food: the original reappears and the copy is
        // hidden.
        curObj.VisibleObj(true);
        runObj.SetActive(false);
    }
    void StopEating(int n)
    {
        balls[n].SetActive(false);
        rings[n].SetActive(false);
        isEatings[n] = false;
        mouths[n].SetActive(false);
        curObj.VisibleObj(true);
        // eatStep counts feedings per mouth. The fifth finishes that mouth; before that, a new
        // random request is shown.
        if (eatStep[n] >= 5)
        {
            progressBars[n].SetActive(false);
            isEatFinished[n] = true; 
        }else
        {
            ShowPopup(n);
            
        }
        if(isEatFinished[0] && isEatFinished[1])
        {
            sealbucket.VisibleObj(false);
            LevelEnd();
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
