/*
 * Drives the donkey level through one step counter, curStep, advanced by drag-and-drop handlers.
 * Four wood pieces go into pulsing circles through CirclEndDrag. After that, WoodEndDrag shows
 * woodAsEnd[curStep] for each drop and changes the draggable object and target at fixed step
 * counts. After the bucket, EnableGrass reuses curStep to count eaten grass, and EnableEating sets
 * it back to 46 once all grass is eaten. The handlers share curObj, startPos, hitObj and dist, so
 * each drag's BeginDrag handler must run before its EndDrag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DonkeyManager : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public GameObject nextBtn,moreBtn, flowerP, arrow, hand, empty, runObj, mouth, grassCup, bucket, bucketEnd;
    public GameObject woodAs, woodBs, woodCs, woodDs, nails, houseHit, hammer,hammerAnim;
    public GameObject top, donkey,donkeyEnd;
    public GameObject progressbar, bar;
    public GameObject hAd;
    public ParticleSystem revP;
    public int curStep;
    public GameObject[] circles, circelWoods,grasses, woodAsEnd;
    /// <summary>
    /// This is indexed in parallel with circles and circelWoods and marks filled circles, so a
    /// circle takes only one piece; it holds four flags unless resized.
    /// </summary>
    public bool[] isCirWoodPlaced = new bool[4];
    float dist;
    /// <summary>
    /// isEating ignores grass drops while the progress bar is still growing.
    /// </summary>
    bool isCatched, isEating;
    Vector3 startPos;
    GameObject curObj, hitObj, endObj, curCas;

    // Use this for initialization
    void Start () {
        ExtensionMethods.arrowhandAnim(hand, woodAs, circles[0], 1f);
        ExtensionMethods.EnableDrag(woodAs, true);
        for (int i = 0; i < circles.Length; i++)
        {
            // Each circle pulses until CirclEndDrag stops its tween when it is filled.
            ExtensionMethods.scaleToLoop(circles[i], 1.5f, 1.5f, 1.5f, .7f);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    public void CirclEndDrag() {
        bool isFound = false;int k = 0;
        // The first unfilled circle within 1.5 units takes the piece; the loop stops there.
        for (int i = 0; i < circles.Length; i++)
        {
            dist = ExtensionMethods.getDistance(curObj, circles[i]);
            if (dist < 1.5f && !isCirWoodPlaced[i]) {
                isFound = true;
                isCirWoodPlaced[i] = true;k = i;
                break;
            }
        }
        if (isFound)
        {
            curStep++;
            settingsMngr.DropSnd();
            curObj.SetActive(false);iTween.Stop(circles[k]);
            circles[k].SetActive(false);
            circelWoods[k].SetActive(true);
            // After the fourth circle, drops go through WoodEndDrag, measured against woodAsEnd[7]
            // even though the hint points at houseHit.
            if (curStep == 4)
            {
                hitObj = woodAsEnd[7];
                ExtensionMethods.EnableDrag(woodBs, true);
                ExtensionMethods.arrowhandAnim(hand, woodBs, houseHit, 1f);
            }
        }
        // This runs for hits and misses, so a missed piece snaps back to where its drag began.
        ExtensionMethods.SetPosition(curObj, startPos);
    }
    public void WoodBeginDrag(GameObject obj) {
         // Grabbing any piece stops the hint tween and hides the hand.
         iTween.Stop(hand);hand.SetActive(false);
        curObj = obj;startPos = obj.transform.position;
    }
    public void WoodDrag() {
        ExtensionMethods.getMousePosition(curObj);
    }

    public void WoodEndDrag()
    {
        dist = ExtensionMethods.getDistance(curObj, hitObj);
        // The tolerance is 3 units, wider than the 1.5 used for the circles.
        if (dist < 3f)
        {
            // curStep doubles as an index into woodAsEnd, so woodAsEnd needs at least 47 entries
            // for every step to have a target.
            woodAsEnd[curStep].SetActive(true);
            curObj.SetActive(false);
            curStep++;
            settingsMngr.DropSnd();
            // The thresholds split the drops into stages: steps 4 to 11 (eight woodBs drops) aim
            // at woodAsEnd[7], 12 to 19 at woodAsEnd[15], 20 to 27 at woodAsEnd[25], and 28 to 43
            // (sixteen nails) at houseHit.
            if (curStep == 4)
            {
                hitObj = woodAsEnd[7];
                ExtensionMethods.EnableDrag(woodBs, true);
                ExtensionMethods.arrowhandAnim(hand, woodBs, hitObj, 1f);
            }
            else if (curStep == 12)
            {
                hitObj = woodAsEnd[15];
                woodCs.SetActive(true);woodDs.SetActive(true);
                ExtensionMethods.EnableDrag(woodCs, true);
                ExtensionMethods.arrowhandAnim(hand, woodCs, hitObj, 1f);
            }
            else if (curStep == 20)
            {
                hitObj = woodAsEnd[25];
                ExtensionMethods.EnableDrag(woodDs, true);
                ExtensionMethods.arrowhandAnim(hand, woodDs, hitObj, 1f);
            }
            else if (curStep == 28)
            {
                hitObj = houseHit;
                ExtensionMethods.EnableDrag(nails, true);
                ExtensionMethods.arrowhandAnim(hand, nails, hitObj, 1f);
            }
            else if(curStep == 44)
            {
                // After the sixteenth nail, the hammer is unlocked, and houseHit stays its target.
                ExtensionMethods.EnableDrag(hammer, true);
                ExtensionMethods.arrowhandAnim(hand, hammer, hitObj, 1f);
            }
            else if (curStep == 45)
            {
                // The hammer drop starts the hammering animation, and the next stage is unlocked
                // only when it ends.
                hammerAnim.SetActive(true);
                StartCoroutine(StartHammer());
            }

            else if (curStep == 46)
            {
                // Dropping the top piece moves the level on to feeding.
                ExtensionMethods.arrowhandAnim(hand, bucket, mouth, 1f);
                ExtensionMethods.EnableDrag(bucket, true);
                bucket.SetActive(true);
                grassCup.SetActive(true);
            }
			else if (curStep == 47)
			{
				print("Levelfinished");
                hAd.SetActive(true);
                moreBtn.SetActive(true);
                settingsMngr.LevelFinishSnd();
                flowerP.SetActive(true);
                nextBtn.SetActive(true);
                // PlayerPrefs.GetInt returns 0 when "CurLevel" has never been saved.
                CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));
			}
        }
        ExtensionMethods.SetPosition(curObj, startPos);
    }
    IEnumerator StartHammer() {
        // The hammer visits woodAsEnd[28] to woodAsEnd[43], the same slots the nails filled, one
        // per second, for sixteen seconds.
        int nailCount = 28;
        while (nailCount < 44) {
            ExtensionMethods.SetPosition(hammerAnim, woodAsEnd[nailCount]);
            nailCount++;
            yield return new WaitForSeconds(1f);
        }
        hammerAnim.SetActive(false);
        ExtensionMethods.arrowhandAnim(hand, top, houseHit, 1f);
        top.SetActive(true);
    }

    public void BucketBeginDrag() {
        hand.SetActive(false);startPos = bucket.transform.position;
    }

    public void BucketDrag() {
        ExtensionMethods.getMousePosition(bucket);
    }
    public void BucketEndDrag()
    {
        dist = ExtensionMethods.getDistance(bucket, mouth);
        // The bucket must land within 1 unit of the mouth; the grass stage starts three seconds
        // later.
        if (dist < 1f) {
            ExtensionMethods.EnableDrag(bucket, false);
            bucket.SetActive(false);bucketEnd.SetActive(true);
            settingsMngr.PlayParticleSnd(2);
            Invoke("EnableGrass", 3f);
        }
        ExtensionMethods.SetPosition(bucket, startPos);
    }

    void EnableGrass()
    {
        settingsMngr.StopSounds();
        // From here curStep counts eaten grass, starting again at 0.
        curStep = 0;
        bucket.SetActive(true);
        bucketEnd.SetActive(false);
        ExtensionMethods.arrowhandAnim(hand, grassCup, mouth, 1f);
        ExtensionMethods.EnableDrag(grassCup, true);
    }
    public void GrassBeginDrag(GameObject obj) {
        hand.SetActive(false);
        // The real grass is made invisible in place, and runObj stands in for it and follows the
        // pointer.
        curObj = obj;ExtensionMethods.setAlpha(curObj, 0);
        startPos = obj.transform.position;
        ExtensionMethods.SetPosition(runObj, curObj);
        runObj.SetActive(true);
    }
    public void GrassDrag() {
        ExtensionMethods.getMousePosition(runObj);
    }

    public void GrassEndDrag() {
        dist = ExtensionMethods.getDistance(runObj, mouth);
        if (dist < 1f &&!isEating) {
            isEating = true;
            settingsMngr.DropSnd();
            curObj.SetActive(false);runObj.SetActive(false);
            mouth.SetActive(true);ExtensionMethods.SetScale(mouth, 1f);
            progressbar.SetActive(true);ExtensionMethods.scaleTo(mouth, 0, 0, 0, 2f);
            // Each grass adds 0.165 to the bar's x scale over 2 seconds; for example, from 0, six
            // grasses give 0.99.
            ExtensionMethods.scaleTo(bar, bar.transform.localScale.x +.165f, 1f, 1f, 2f, gameObject, "EnableEating");
            curStep++;
            settingsMngr.DropSnd();
        } else {
            ExtensionMethods.setAlpha(curObj, 1);
            runObj.SetActive(false);
        }
    }
    void EnableEating() {
        isEating = false;
        if (curStep >= grasses.Length) {
            progressbar.SetActive(false);
            // curStep goes back to 46, the value the wood sequence stopped at, so the next
            // successful WoodEndDrag reaches the level-finish branch at 47.
            curStep = 46;
            ExtensionMethods.arrowhandAnim(hand, donkey, donkeyEnd, 1f);
            ExtensionMethods.EnableDrag(donkey, true);
        }
    }
}
