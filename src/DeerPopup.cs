/*
 * Runs a deer care level as a series of steps: tapping btns[step] opens a popup, and NextStep
 * closes the current popup and advances, ending the level after the last button. Inside the
 * popups, hitting every ear bug brings up the ear buds, and a dropper is dragged through the proxy
 * runObj onto each red eye, with a fill animation per eye. The ear and eye phases share dropCount,
 * and each resets it to zero on completion, so they are expected to run one after the other.
 */
using UnityEngine;

public class DeerPopup : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public GameObject nextBtn, moreBtn, flowerP, arrow, arrow1, hand, progressBar, bar, hAd, runObj,
        drop, animDrop, earBuds;
    public GameObject[] btns, popups, eyeReds, earBugs, earBugsParts;
    int step, curId, count, dropCount, curEyeRedId;
    /// <summary>
    /// Two flags, so at most two entries in eyeReds can be tracked.
    /// </summary>
    bool[] isEyeDropped = new bool[2];
    float dist;
    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    void Start()
    {
        step = 0;
        EnableBtn();
    }
    void Update()
    {

    }
    public void EarBugHit(int n)
    {
        arrow1.SetActive(false);
        earBugs[n].SetActive(false);
        earBugsParts[n].SetActive(true);
        dropCount++;
        settingsMngr.PlayAtOnce(3);
        // The buds appear only after every bug has been hit once.
        if (dropCount >= earBugs.Length)
        {
            dropCount = 0;
            EnableEarBuds();
        }
    }
    void EnableEarBuds()
    {
        earBuds.popUp(0f,1,1);
        earBuds.SetActive(true);
    }
    public void EnableDrop()
    {
        drop.popUp(0f,1,1);
        drop.SetActive(true);
        ExtensionMethods.arrowhandAnim(hand, drop, eyeReds[0], 1f);
    }

    public void BeginDragRunObj(GameObject obj)
    {
        ExtensionMethods.HideHand(hand);
        curObj = obj;
        // The original is hidden by alpha, and runObj copies its rotation, scale and sprite so the
        // proxy follows the pointer instead.
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        if (curObj.NameCheck())
            curId = int.Parse(obj.name);
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr, 100);
        runObj.SetActive(true);
    }
    public void DragRunObj()
    {
        runObj.getMousePosition();
    }
    public void EndDragDrops()
    {
        bool isFound = false;
        for (int i = 0; i < eyeReds.Length; i++)
        {
            dist = runObj.getDistance(eyeReds[i]);
            // A drop lands only within 1 unit of an eye that has not been treated yet.
            if (dist < 1f && !isEyeDropped[i])
            {
                isFound = true;
                dropCount++;
                isEyeDropped[i] = true;
                settingsMngr.DropSnd();
                curEyeRedId = i;
                // The dropper stays hidden until DropCheck, so no second drop can start while
                // curEyeRedId is in use.
                curObj.SetActive(false);
                animDrop.SetPositionAndVisible(eyeReds[i], true);
                // FillUpdate and DropCheck are passed by name, so renaming either method breaks
                // the eye animation without a compile error.
                eyeReds[i].ValueUpdate(1, 0, 2, gameObject, "FillUpdate", "DropCheck");
                break;
            }
        }
        if (!isFound)
            curObj.SetSprite(curSpr, 100);
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    void FillUpdate(float val)
    {
        // Fades the eye that received the last drop.
        eyeReds[curEyeRedId].setAlpha(val);
    }
    void DropCheck()
    {
        // When both eyes are done the level moves on; otherwise the hint points at the other eye,
        // so after eye 0 it points at eye 1.
        if (dropCount >= eyeReds.Length)
        {
            dropCount = 0;
            NextStep();
        }
        else
        {
            curObj.SetActive(true);
            if(curEyeRedId == 0)
                ExtensionMethods.arrowhandAnim(hand, curObj, eyeReds[1], 1);
            else
                ExtensionMethods.arrowhandAnim(hand, curObj, eyeReds[0], 1);
        }
        animDrop.SetActive(false);
        curObj.SetActive(true);
    }
    /// <summary>
    /// Locks the current step's button and opens popups[n]; NextStep later closes popups[step], the
    /// current step's popup.
    /// </summary>
    public void ShoePopup(int n)
    {
        arrow.SetActive(false);
        btns[step].EnableDrag(false);
        popups[n].SetActive(true);
    }
    public void NextStep()
    {
        popups[step].SetActive(false);
        step++;
        // Moving past the last button ends the level.
        if (step >= btns.Length)
            LevelEnd();
        else
            EnableBtn();
    }
    void EnableBtn()
    {
        arrow.SetPosition(btns[step]);
        arrow.SetActive(true);
        btns[step].EnableDrag(true);
    }
    public void LevelEnd()
    {
        print("Levelfinished");
        hAd.SetActive(true);
        moreBtn.SetActive(true);
        print(PlayerPrefs.GetInt("CurLevel"));
        settingsMngr.LevelFinishSnd();
        flowerP.SetActive(true);
        nextBtn.SetActive(true);
        CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));
    }
}
