/*
 * Runs a two-mouth feeding round: each mouth asks for foods in a fixed sequence, and the player
 * drags matching food into it. Start picks sequence tables by maxFoodId, and StartFeeding chooses
 * one of three table pairs at random and shows the first requests. FoodEndDrag accepts a drop only
 * at a free mouth that wants that food. The round ends through StopEating once both mouths have
 * eaten their whole sequence.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FeedManager : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public GameObject hand, runObj, foodBuckets;
    public int maxFoodId, curEatID, curFoodID;
    public GameObject[] popups, popupImgs, progressBars, bars, mouths;
    public int[] rand0, rand1, eatStep, curEatIds;
    public bool[] isEatings, isEatFinished;
    public Sprite[] foodSprs;

    public UnityEvent LevelEnd;

    private int[] rand00, rand01, rand02, rand10, rand11, rand12;
    private int eatMaxCount;
    private float dist;
    private Sprite curfoodSpr;
    private Vector3 startPos;
    private GameObject curObj;

    /// <summary>
    /// Each table pair is one possible request order for mouth 0 (rand0x) and mouth 1 (rand1x);
    /// values index foodSprs. Any maxFoodId other than 4, 5 or 6 leaves the tables null.
    /// </summary>
    private void Start()
    {
        if(maxFoodId == 6)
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
            rand00 = new int[] { 0, 3, 1, 3};
            rand01 = new int[] { 2, 0, 2, 3};
            rand02 = new int[] { 1, 0, 1, 3};

            rand10 = new int[] { 2, 0, 2, 1 };
            rand11 = new int[] { 1, 3, 1, 0 };
            rand12 = new int[] { 2, 0, 3, 2 };
        }
        else if (maxFoodId == 5)
        {
            rand00 = new int[] { 0, 1, 1, 0, 0};
            rand01 = new int[] { 1, 0, 0, 1, 1};
            rand02 = new int[] { 1, 0, 1, 0, 0};

            rand10 = new int[] { 1, 0, 0, 1, 0 };
            rand11 = new int[] { 0, 0, 1, 1, 0 };
            rand12 = new int[] { 0, 1, 0, 1, 1 };
        }
    }
    private void Update()
    {
       
        
    }
    
    public void StartFeeding()
    {
        foodBuckets.VisibleObj(true);

        // Random.Range with int arguments excludes the upper bound, so this gives 0, 1 or 2, one
        // per table pair.
        int randomNo = UnityEngine.Random.Range(0,3);
        if(randomNo == 0)
        {
            rand0 = rand00;
            rand1 = rand10;
        }
        else if(randomNo == 1)
        {
            rand0 = rand01;
            rand1 = rand11;
        }
        else
        {
            rand0 = rand02;
            rand1 = rand12;
        }
        for (int i = 0; i < mouths.Length; i++)
        {
            ShowPopup(i);
        }
        hand.arrowhandAnim(foodBuckets, mouths[0], 1);
    }
    /// <summary>
    /// Sets the food the mouth wants next from its sequence at its current eatStep and shows that
    /// food's sprite in its popup.
    /// </summary>
    private void ShowPopup(int n)
    {
        popups[n].SetActive(true);
        if (n == 0)
        {
            curEatIds[0] = rand0[eatStep[0]];
            popupImgs[0].SetSprite(foodSprs[curEatIds[0]], 100, true);
        }
        else
        {
            curEatIds[1] = rand1[eatStep[1]];
            popupImgs[1].SetSprite(foodSprs[curEatIds[1]], 100, true);
        }
    }
    /// <summary>
    /// The food's name is its id, compared with curEatIds on drop. The original is hidden by alpha,
    /// and runObj follows the cursor as a copy.
    /// </summary>
    public void FoodBeginDrag(GameObject obj)
    {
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
        bool isFed = false;
        GameObject fedObj = null;
        for (int i = 0; i < mouths.Length; i++)
        {
            dist = runObj.getDistance(mouths[i]);
            // A mouth accepts only when the drop is within 1 unit, it is not already eating, it
            // has not finished, and the food is the one it asked for.
            if (dist < 1 && !isEatings[i] && !isEatFinished[i] && curEatIds[i] == curFoodID)
            {
                
                fedObj = mouths[i];
                settingsMngr.DropSnd();
                isFed = true;
                eatStep[i]++;
                popups[i].SetActive(false);
                progressBars[i].SetActive(true);
                fedObj.SetScale(1);
                isEatings[i] = true;
                // The mouth shrinks to zero over 2 seconds, with StopEating named as the callback
                // for index i, so that private method must keep its name. The bar grows by 0.2 in
                // x for each food.
                fedObj.scaleTo(0, 0, 0, 2, gameObject, "StopEating", i);
                bars[i].scaleTo(bars[i].transform.localScale.x + 0.2f, 1, 1, 2);
                // One drop feeds at most one mouth.
                break;
            }
        }
        if (isFed)
        {
            settingsMngr.DropSnd();
            curObj.SetActive(false);
            runObj.SetActive(false);
            fedObj.SetSprite(curfoodSpr, 100, true);
            fedObj.SetActive(true);
        }
        else
        {
            curObj.setAlpha(1);
            runObj.SetActive(false);
        }
    }
    /// <summary>
    /// A mouth finishes when eatStep reaches the sequence length, which is 4 feeds with maxFoodId
    /// 4. LevelEnd fires only when both mouths have finished.
    /// </summary>
    private void StopEating(int n)
    {
        isEatings[n] = false;
        if (eatStep[n] >= rand0.Length)
        {
            progressBars[n].SetActive(false);
            isEatFinished[n] = true;
        }
        else
        {
            ShowPopup(n);
        }
        if(isEatFinished[0] && isEatFinished[1])
        {
            foodBuckets.SetActive(false);
            LevelEnd.Invoke();
        }
    }
}
