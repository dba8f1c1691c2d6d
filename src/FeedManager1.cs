/*
 * Runs a two-mouth feeding minigame. StartFeeding picks one of three preset pairs of food
 * sequences and pops up each mouth's first requested food. Dragging a bucket item hides it and
 * moves a copy with the pointer; on release, the first mouth within distance 1 that is idle,
 * unfinished and wants that food id eats it. When that animation finishes, StopEating either shows
 * the mouth's next request or marks the mouth finished. Once both mouths finish, the buckets hide
 * and LevelEnd fires.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.Events;

public class FeedManager1 : MonoBehaviour
{

    public SettingsManager settingsMngr;
    public GameObject hand;
    public GameObject runObj;
    public GameObject foodBuckets;
    public int maxFoodId;
    public int curEatID, curFoodID;

    public GameObject[] popups, popupImgs, progressBars, bars, mouths;
    public int[] rand0, rand1, eatStep, curEatIds;
    public bool[] isEatings, isEatFinished;
    public Sprite[] foodSprs;
    private int eatMaxCount;
    float dist;
    Sprite curfoodSpr;
    Vector3 startPos;
    GameObject curObj;

    public UnityEvent LevelEnd;
    int[] rand00, rand01, rand02, rand10, rand11, rand12;

    void Start()
    {

        // Each array lists indices into foodSprs; rand0x goes to mouth 0 and the matching rand1x
        // to mouth 1, so both rows of a pair have equal length (5 for six foods, 4 for four).
        if (maxFoodId == 6)
        {
            rand00 = new int[] { 0, 3, 5, 1, 3 };
            rand01 = new int[] { 2, 0, 4, 2, 3 };
            rand02 = new int[] { 5, 1, 5, 0, 1 };

            rand10 = new int[] { 2, 0, 2, 4, 1 };
            rand11 = new int[] { 5, 1, 3, 5, 1 };
            rand12 = new int[] { 4, 2, 4, 0, 3 };
        }
        else if (maxFoodId == 4)
        {
            rand00 = new int[] { 0, 3, 1, 3 };
            rand01 = new int[] { 2, 0, 2, 3 };
            rand02 = new int[] { 1, 0, 1, 3 };

            rand10 = new int[] { 2, 0, 2, 1 };
            rand11 = new int[] { 1, 3, 1, 0 };
            rand12 = new int[] { 2, 0, 3, 2 };
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartFeeding()
    {
        foodBuckets.VisibleObj(true);
        // The integer Range excludes its upper bound, so rnd is 0, 1 or 2, and 2 takes the else
        // branch.
        int rnd = UnityEngine.Random.Range(0, 3);
        if (rnd == 0)
        {
            rand0 = rand00;
            rand1 = rand10;
        }
        else if (rnd == 1)
        {
            rand0 = rand01;
            rand1 = rand11;

        }
        else
        {
            rand0 = rand02;
            rand1 = rand12;

        }
        ShowPopup(0);
        ShowPopup(1);
        hand.arrowhandAnim(foodBuckets, mouths[0], 1);
    }
    private void ShowPopup(int n)
    {
        popups[n].SetActive(true);
        if (n == 0)
        {
            // eatStep selects the current request, e.g. with rand00 = {0,3,5,1,3} and eatStep[0] =
            // 2, mouth 0 asks for food 5.
            curEatIds[0] = rand0[eatStep[0]];
            popupImgs[0].SetSprite(foodSprs[curEatIds[0]], 100, true);
        }
        else
        {
            curEatIds[1] = rand1[eatStep[1]];
            popupImgs[1].SetSprite(foodSprs[curEatIds[1]], 100, true);
        }
    }
    public void FoodBeginDrag(GameObject obj)
    {
        // Bucket item names must parse as integers matching food ids, since this is compared with
        // curEatIds.
        curFoodID = int.Parse(obj.name);
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        startPos = obj.transform.position;
        curfoodSpr = obj.GetComponent<Image>().sprite;
        runObj.SetSprite(curfoodSpr, 100, true);
        runObj.SetScale(1);
        runObj.SetPosition(curObj);
        runObj.SetActive(true);
    }
    public void FoodDrag()
    {
        runObj.getMousePosition();

    }
    public void FoodEndDrag()
    {
        bool isEating = false;
        GameObject food = null;
        for (int i = 0; i < mouths.Length; i++)
        {
            dist = runObj.getDistance(mouths[i]);
            // The break below means one drop feeds at most one mouth, the lowest-indexed match.
            if (dist < 1 && !isEatings[i] && !isEatFinished[i] && curEatIds[i] == curFoodID)
            {
                food = mouths[i];
                isEating = true;
                eatStep[i]++;


                popups[i].SetActive(false);

                progressBars[i].SetActive(true);
                food.SetScale(1.0f);
                isEatings[i] = true;
                // After the two-second shrink, StopEating(i) is called on this object;
                // isEatings[i] blocks further feeding until then.
                food.scaleTo(0, 0, 0, 2, gameObject, "StopEating", i);
                bars[i].scaleTo(bars[i].transform.localScale.x + 0.2f, 1, 1, 2);
                break;
            }
        }
        if (isEating)
        {
            settingsMngr.DropSnd();
            curObj.SetActive(false);
            runObj.SetActive(false);
            food.SetSprite(curfoodSpr, 100, true);
            food.SetActive(true);
        }
        else
        {
            // A missed drop restores the source item in place.
            curObj.setAlpha(1);
            runObj.SetActive(false);
        }

    }
    void StopEating(int n)
    {

        isEatings[n] = false;
        // rand0.Length serves both mouths because paired sequences have equal length.
        if (eatStep[n] >= rand0.Length)
        {
            progressBars[n].SetActive(false);
            isEatFinished[n] = true;
        }
        else
            ShowPopup(n);


        if (isEatFinished[0] && isEatFinished[1])
        {
            foodBuckets.SetActive(false);
            LevelEnd.Invoke();
        }
    }
}
