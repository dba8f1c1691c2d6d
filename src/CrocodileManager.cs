/*
 * Runs a crocodile care level in three phases that must happen in order. First the tool is dragged
 * to pick up each visible part from chases and drop it on wheelHit, filling the chasesWheel slots
 * one by one; once every slot is filled, tabBtn becomes draggable. EnableCleanObjs then starts
 * cleaning: cleanObjs[1] builds bubbles over the dust patches, and cleanObjs[0] rinses bubbles and
 * dust away, after which the food buckets unlock and Feeding fires. The tool and cleaning handlers
 * share curObj, startPos and curID, so only one drag is expected at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrocodileManager : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public GameObject nextBtn, moreBtn, flowerP, arrow, hand, wheelHit, tabBtn, tabBtnPos, cleanTools,
           progressBar, bar, foodBucket, foodBucket1, hAd;
    public ObjManager toolMngr;
    public GameObject[] chases, chasesWheel, cleanObjs, dusts, bubbles;
    public UnityEngine.Events.UnityEvent Feeding;
    /// <summary>
    /// One flag per cleaning tool, indexed by myID; CleanDrag ignores a tool until EnableCleanObj
    /// sets its flag, and the flag is cleared when that tool's pass completes.
    /// </summary>
    public bool[] rub = new bool[2];
    /// <summary>
    /// chaseStep is the next chasesWheel slot to fill.
    /// </summary>
    int curID, curG, chaseStep;
    float dist, cleanAmount;
    /// <summary>
    /// isCatched is true while a part rides on the tool tip; isFirst lets the wheel hint play only
    /// on the first catch.
    /// </summary>
    bool isCatched, isFirst = false;
    Sprite curSpr;
    Vector3 startPos;
    GameObject curObj, hitObj;
    ObjManager curObjMngr;
    void Start()
    {
        // The opening hint moves the hand from the tool to the first part to pick up.
        ExtensionMethods.arrowhandAnim(hand, toolMngr.btn, chases[0], 1);
    }
    void Update()
    {

    }
    public void EnableCleanObjs()
    {
        // Pins tabBtn at tabBtnPos so it cannot be moved again, then enables the bubble tool,
        // index 1, before the rinse tool.
        tabBtn.EnableDrag(false);
        tabBtn.SetPosition(tabBtnPos);
        EnableCleanObj(1);
        cleanTools.SetActive(true);
        settingsMngr.BtnClickSnd();
    }
    public void CleanBeginDrag(GameObject obj)
    {
        // Moving the tool to the end of its siblings draws it above the other UI while dragged.
        obj.transform.SetAsLastSibling();
        arrow.SetActive(false);
        progressBar.SetActive(true);
        curObjMngr = obj.GetComponent<ObjManager>();
        curID = curObjMngr.myID;
        curObj = obj;
        startPos = curObj.transform.position;
        if (curObjMngr.myParticle != null)
            curObjMngr.myParticle.gameObject.SetActive(true);

        if (curID == 0)
            settingsMngr.PlayParticleSnd(2);
        else if (curID == 1)
        {
            // Tool 1 is upright while in use; EnableCleanObj turns it back to 90 degrees when its
            // pass ends.
            curObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

            settingsMngr.PlayParticleSnd(4);
        }
    }
    public void CleanDrag()
    {
        if (rub[curID])
        {
            curObj.getMousePosition();
            for (int i = 0; i < dusts.Length; i++)
            {
                dist = curObj.getDistance(dusts[i]);
                // Only patches within 2 units of the tool are affected.
                if (dist < 2)
                {
                    if (curID == 0)
                    {
                        if (bubbles[i].getAlpha() > 0)
                        {
                            // Dust takes the bubble's alpha rather than its own, so a patch clears
                            // only as fast as its bubbles are rinsed: a bubble at 0.5 drops to
                            // 0.496, and the dust is set to 0.496 too. At 0.004 per call, a full
                            // patch takes 250 drag calls.
                            dusts[i].setAlpha(bubbles[i].getAlpha() - 0.004f);
                            bubbles[i].setAlpha(bubbles[i].getAlpha() - 0.004f);
                            cleanAmount = dusts.Length - bubbles.getAlpha();
                        }
                        // Progress is the fraction of patches cleared. With 4 patches and cleanAmount
                        // at 2, the bar sits at half width.
                        float x = cleanAmount / dusts.Length;
                        bar.SetScale(x, 1, 1);
                        // Passing -1 disables both tools; the bar is reset to almost empty for any
                        // later use, and break stops checking further patches.
                        if (x >= 1)
                        {
                            print("Clean Finished");
                            EnableCleanObj(-1);
                            rub[curID] = false;
                            curObj.EnableDrag(false);
                            curObj.SetPosition(startPos);
                            progressBar.SetActive(false);
                            bar.SetScale(0.0005f, 1, 1);
                            cleanTools.SetActive(false);
                            foodBucket.EnableDrag(true);
                            foodBucket1.EnableDrag(true);
                            Feeding.Invoke();
                            break;
                        }
                    }
                    if (curID == 1)
                    {
                        // The bubble tool raises each nearby bubble by 0.004 until it reaches 1,
                        // emitting one particle per step.
                        if (bubbles[i].getAlpha() < 1)
                        {
                            bubbles[i].setAlpha(bubbles[i].getAlpha() + 0.004f);
                            cleanAmount = bubbles.getAlpha();
                            curObjMngr.myParticle.Emit(1);
                        }
                        float x = bubbles.getAlpha() / dusts.Length;
                        bar.SetScale(x, 1, 1);
                        if (x >= 1)
                        {
                            rub[curID] = false;
                            curObj.SetPosition(startPos);
                            progressBar.SetActive(false);
                            curObj.EnableDrag(false);
                            // Completing the bubble pass hands control to the rinse tool,
                            // cleanObjs[0].
                            EnableCleanObj(0);
                            break;
                        }
                    }
                }
            }
        }
    }
    public void CleanEndDrag()
    {
        settingsMngr.StopSounds();
        // The tool returns to where its drag began, including after a completed pass.
        curObj.SetPosition(startPos);
        if (curObjMngr.myParticle != null)
            curObjMngr.myParticle.gameObject.SetActive(false);
    }
    /// <summary>
    /// Makes cleanObjs[n] the only draggable tool, points the arrow at it and sets its rub flag; a
    /// negative n only disables them all. It also stops the previous tool's sound and particles.
    /// </summary>
    void EnableCleanObj(int n)
    {
        for (int i = 0; i < cleanObjs.Length; i++)
            cleanObjs[i].EnableDrag(false);
        if (n >= 0)
        {
            cleanObjs[n].EnableDrag(true);
            arrow.SetPosition(cleanObjs[n]);
            arrow.SetActive(true);
            rub[n] = true;
        }
        settingsMngr.StopSounds();
        if (curObjMngr != null && curObjMngr.myParticle != null)
            curObjMngr.myParticle.gameObject.SetActive(false);

        // curID still names the tool that just finished, since no new CleanBeginDrag has run yet,
        // so tool 1 is set back to rest at 90 degrees.
        if (curID == 1)
            curObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
    }
    public void ToolBeginDrag()
    {
        hand.SetActive(false);
        curObj = toolMngr.btn;
        // hitObj is the tool's first part, the tip that shows a picked-up piece.
        hitObj = toolMngr.myParts[0];
        startPos = curObj.transform.position;
    }
    public void ToolDrag()
    {
        curObj.getMousePosition();

        if (!isCatched)
            for (int i = 0; i < chases.Length; i++)
            {
                if (chases[i].activeSelf)
                {
                    dist = hitObj.getDistance(chases[i]);
                    // A part is caught when the tip comes within 0.2 units of it.
                    if (dist < 0.2f)
                    {
                        isCatched = true;
                        if (!isFirst)
                        {
                            isFirst = true;
                            ExtensionMethods.arrowhandAnim(hand, chases[i], wheelHit, 1);
                        }
                        settingsMngr.DropSnd();
                        // startPos becomes the caught part's spot, so a missed drop returns the
                        // tool there still holding the piece, with isCatched left true.
                        startPos = chases[i].transform.position;
                        chases[i].SetActive(false);
                        curSpr = chases[i].GetComponent<Image>().sprite;
                        hitObj.SetSprite(curSpr, 100);
                        hitObj.SetActive(true);
                        settingsMngr.DropSnd();
                        break;
                    }
                }
            }
    }
    public void ToolEndDrag()
    {
        if (isCatched)
        {
            dist = hitObj.getDistance(wheelHit);
            // The drop counts only within 1.5 units of wheelHit.
            if (dist < 1.5f)
            {
                hand.SetActive(false);
                isCatched = false;
                curObj.transform.localPosition = toolMngr.myStartPos;
                hitObj.SetActive(false);
                chasesWheel[chaseStep].SetSprite(curSpr, 100);
                chasesWheel[chaseStep].SetActive(true);
                chaseStep++;
                settingsMngr.DropSnd();
                // With every slot filled, the tool is hidden and the arrow moves to tabBtn to
                // start the next phase.
                if (chaseStep >= chasesWheel.Length)
                {
                    print("Success");
                    chaseStep = 0;
                    curObj.EnableDrag(false);
                    curObj.SetActive(false);
                    arrow.SetPosition(tabBtn);
                    arrow.SetActive(true);
                    tabBtn.EnableDrag(true);
                }
            }
            else
                curObj.SetPosition(startPos);
        }
        else
            curObj.SetPosition(startPos);
    }
    public void LevelEnd()
    {
        print("Levelfinished");
        hAd.SetActive(true);
        settingsMngr.LevelFinishSnd();
        flowerP.SetActive(true);
        nextBtn.SetActive(true);
        moreBtn.SetActive(true);
        // PlayerPrefs.GetInt returns 0 when CurLevel has never been stored.
        CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));
    }
}
