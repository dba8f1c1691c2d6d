/*
 * Runs a dress-up screen: the player picks a body part, browses prop buttons for it in either a
 * paged panel or a scrolling panel, and drags a prop onto the model to wear it. Start builds the
 * slot and reward-button pools, then ShowPanel3Props fills the slots from a flat sprite table
 * indexed by part and page. RewardCheck covers locked props with pooled reward buttons that an ad,
 * or a direct grant, unlocks. A successful drop stores the sprite in CommonManager.dress, and
 * LevelDoneCheck opens the done button once every part has been dressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressupManager : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public Camera myCamera;
    public GameObject model, panel2, panel2S, panel3, panel3S, p2BtnUp, p2BtnDown,
        p3BtnUp, p3BtnUpS, p3BtnDown, p3BtnDownS, panel2G1, panel2G2, Panel3PropsParent,
        doneBtn, nextBtn, Skip, rewardBtnsParent, videoAdObj, hAd, moreBtn;
    public RectTransform panel2Content, panel3Content;
    public int panel3PropsCount;
    public float propsGap, hitValue;
    public string levelMode;
    public bool isRewardAvailable, isScrollAvailable;
    public GameObject[] modelParts, popups, rewardBtns;
    public Image[] modelPartImgs;
    public string[] p3Groups;
    public ParticleSystem[] particles;
    public float[] propsGaps;
    public int[] rewardIds, rewardChecks, nonDragableIds;
    public Sprite[] modelPropsSpr, panel3PropsSpr;

    /// <summary>
    /// p3Groups pages, curP3GID and curPartID pick the slice of panel3PropsSpr shown; curItemCount
    /// is how many slots that slice fills, and every pass over visible slots stops there.
    /// </summary>
    private int noOfPartCompleted, P3PropsCount, p3ContentPropsCount, curP3GID, curPartID, curItemCount, rewardBtnCount;
    private Vector3 startPos;
    private bool isVideoAdAvailable, scrollable;
    private GameObject curObj, curRewardBtn;
    private bool[] isPartsCompleted;
    private Image[] panel3PropsImg;
    private VideoAdsManager videoAdsMngr;
    private ObjManager objMngr, curObjMngr;

    /// <summary>
    /// The child counts must be read before LevelInitiate, which sizes the slot arrays from them; a
    /// saved GAME_UNLOCK of 1 turns rewards off, so no reward buttons or ad setup follow.
    /// </summary>
    private void Start()
    {
        if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
        {
            isRewardAvailable = false;
        }
        
        isPartsCompleted = new bool[modelParts.Length];

        P3PropsCount = Panel3PropsParent.transform.childCount;
        p3ContentPropsCount = panel3Content.transform.childCount;
        

        panel3.SetActive(false);
        panel3S.SetActive(false);

        LevelInitiate();
        if (isRewardAvailable)
        {
            InitiateVideoAds();
            RewardSetup();
        }

    }
    /// <summary>
    /// Deactivating and reactivating the ad object makes Unity run its disable and enable handlers
    /// again.
    /// </summary>
    public void InitiateVideoAds()
    {
       
        if (videoAdObj != null)
        {
            videoAdsMngr = videoAdObj.GetComponent<VideoAdsManager>();
            videoAdObj.SetActive(false);
            videoAdObj.SetActive(true);
        }
        
    }
    public void VideoAdAvailable()
    {
        isVideoAdAvailable = true;
        Debug.Log("Video Available");
    }
    /// <summary>
    /// Loads each reward's lock state from PlayerPrefs under levelMode plus its index; 1 means
    /// unlocked and 0, the default, means still locked.
    /// </summary>
    private void RewardSetup()
    {
        if (isRewardAvailable)
        {
            rewardChecks = new int[rewardIds.Length];
            for (int i = 0; i < rewardChecks.Length; i++)
            {
                rewardChecks[i] = PlayerPrefs.GetInt(levelMode + i, 0);
            }
        }

    }
    /// <summary>
    /// Stores the pressed reward button for VideoAdComplete, so this must run first; popup 0 offers
    /// the ad once VideoAdAvailable has reported one, and popup 1 is shown otherwise.
    /// </summary>
    public void UnlockReward(GameObject obj)
    {
        curRewardBtn = obj;
        if (isVideoAdAvailable)
        {
            popups[0].SetActive(true);
        }
        else
        {
            popups[1].SetActive(true);
        }
    }
    /// <summary>
    /// With no ads manager the reward is granted at once rather than waiting for an ad callback.
    /// </summary>
    public void PlayVideoAds()
    {
        popups[0].SetActive(false);
        if (videoAdsMngr != null)
        {
            videoAdsMngr.ShowRewardedAd();
        }
        else
        {
            VideoAdComplete();
        }
    }
    public void VideoAdComplete()
    {
        RewardUnlock(curRewardBtn);
    }
    /// <summary>
    /// Saves the unlock under the same levelMode plus index key RewardSetup reads, then returns the
    /// reward button to its pool. It re-enables dragging on the covered prop, clears the links in
    /// both directions and sets myID to -1 so the pooled button matches no reward id.
    /// </summary>
    private void RewardUnlock(GameObject rewdBtn)
    {
        objMngr = rewdBtn.GetComponent<ObjManager>();
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (objMngr.myID == rewardIds[i])
            {
                rewardChecks[i] = 1;
                PlayerPrefs.SetInt(levelMode + i, 1);
                break;
            }
        }
        particles[1].transform.position = objMngr.myParts[0].transform.position;
        // Turning the particle object off and on restarts it from the new position.
        particles[1].gameObject.SetActive(false);
        particles[1].gameObject.SetActive(true);
        particles[1].Play();
        objMngr.btn.name = "Reward-1";
        objMngr.btn.SetActive(false);
        objMngr.btn.transform.SetParent(rewardBtnsParent.transform);
        objMngr.myParts[0].EnableDrag(true);
        objMngr.myParts[0].GetComponent<ObjManager>().myParts[0] = null;
        objMngr.myParts[0] = null;
        objMngr.myID = -1;
        settingsMngr.RevealSnd();
    }
    /// <summary>
    /// A partID of 0 or more selects that part and resets to its first page; -1 and -2 step one
    /// page forward or back within the current part.
    /// </summary>
    public void ShowPanel3Props(int partID)
    {
        if (partID >= 0)
        {
            curP3GID = 0;
            curPartID = partID;
        }
        else if (partID == -1)
        {
            curP3GID++;
        }
        else if (partID == -2)
        {
            curP3GID--;
        }
        
        // Resets every slot before refilling: pooled reward buttons go back under their parent
        // with their prop link cleared, and each prop is hidden and made draggable again. A lock
        // from a previous page therefore does not carry over.
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
            
            if (i < rewardBtns.Length)
            {
                rewardBtns[i].SetActive(false);
                rewardBtns[i].transform.SetParent(rewardBtnsParent.transform);
                rewardBtns[i].GetComponent<ObjManager>().myParts[0] = null;
            }

            objMngr.isDragable = true;
            objMngr.btn.EnableDrag(true);
            objMngr.btn.SetActive(false);
        }
       
        SetPanel3PropsSprites(partID);
        RewardCheck();
        DragCheck();
        // The scrolling layout shows every slot at once, so the page arrows only matter in the
        // paged layout.
        if (isScrollAvailable)
        {
            panel3S.SetActive(true);
            panel3S.GetComponent<Animator>().Play("Pane3Anim");
           
        }
        else
        {
            // Arrows are hidden at the first and last page, so stepping cannot leave the p3Groups
            // range; a one-page group shows neither.
            if (curP3GID == 0)
            {
                p3BtnDown.SetActive(p3Groups[curPartID].Length > 1);
                p3BtnUp.SetActive(false);
            }
            else if (curP3GID == p3Groups[curPartID].Length - 1)
            {
                p3BtnDown.SetActive(false);
                p3BtnUp.SetActive(true);
            }
            else
            {
                p3BtnDown.SetActive(true);
                p3BtnUp.SetActive(true);
            }
            panel3.SetActive(true);

            panel3.GetComponent<Animator>().Play("Pane3Anim");
        }
        
        settingsMngr.BtnClickSnd();
    }
    /// <summary>
    /// p3Groups[curPartID] is a string of digits, one per page, each giving that page's item count.
    /// In paged mode with "432", panel3PropsCount 9, part 1 and page 2: curItemCount is 2,
    /// pageOffset is 4+3=7 and propsRefCount is 9+7=16, so the slots show sprites 16 and 17. In
    /// scrolling mode each part owns p3ContentPropsCount consecutive sprites.
    /// </summary>
    private void SetPanel3PropsSprites(int partID)
    {
        int propsRefCount = 0;
        if (isScrollAvailable)
        {
            curItemCount = panel3PropsImg.Length;
            propsRefCount = curPartID * p3ContentPropsCount;
        }
        else
        {
            curItemCount = int.Parse(p3Groups[curPartID][curP3GID].ToString());
            int pageOffset = 0;
            for (int i = 0; i < curP3GID; i++)
            {
                pageOffset += int.Parse(p3Groups[curPartID][i].ToString());
            }

            propsRefCount = curPartID * panel3PropsCount + pageOffset;
        }

        GameObject[] otherPropsObj = new GameObject[curItemCount];
        for (int i = 0; i < otherPropsObj.Length; i++)
        {
            otherPropsObj[i] = panel3PropsImg[i].gameObject;
        }
        var y = -propsGaps[curPartID];
        for (int i = 0; i < curItemCount; i++)
        {
            // A null sprite leaves its slot hidden after the reset in ShowPanel3Props.
            if (panel3PropsSpr[propsRefCount + i] != null)
            {
                objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
                if (levelMode == "Dress")
                {
                    CommonManager.SetSpriteG(objMngr.btn, panel3PropsSpr[propsRefCount + i], panel3, Panel3PropsParent, otherPropsObj);
                }
                // The global sprite index is written into both myID and the button name; EndDrag
                // parses the name back to pick modelPropsSpr, and RewardCheck and DragCheck match
                // on myID.
                objMngr.myID = propsRefCount + i;

                objMngr.btn.name = (propsRefCount + i).ToString();

                y += objMngr.GetComponent<RectTransform>().sizeDelta.y + propsGaps[curPartID];

                objMngr.btn.SetActive(true);
            }
        }
        CommonManager.checkHeight();
    }
    /// <summary>
    /// Each visible prop whose id is a still-locked reward gets the next pooled reward button. The
    /// button is placed over the prop, linked to it in both directions, and the prop cannot be
    /// dragged until RewardUnlock runs. The pool needs as many buttons as locked props can appear
    /// on one page.
    /// </summary>
    private void RewardCheck()
    {
        if (isRewardAvailable)
        {
            rewardBtnCount = 0;
            for (int i = 0; i < curItemCount; i++)
            {
                objMngr = panel3PropsImg[i].gameObject.GetComponent<ObjManager>();
                for (int j = 0; j < rewardIds.Length; j++)
                {
                    if (objMngr.myID == rewardIds[j])
                    {

                        if (rewardChecks[j] == 0)
                        {
                            GameObject rewardBtn = rewardBtns[rewardBtnCount];
                            if (isScrollAvailable)
                            {
                                rewardBtn.transform.SetParent(panel3Content.transform);
                            }
                            else
                            {
                                rewardBtn.transform.SetParent(Panel3PropsParent.transform);
                            }
                            rewardBtn.name = "Reward" + objMngr.myID;
                            rewardBtn.GetComponent<ObjManager>().myID = objMngr.myID;
                            rewardBtn.GetComponent<ObjManager>().myParts[0] = objMngr.btn;

                            rewardBtn.SetActive(true);
                            // Moving it to the last sibling draws it above the prop it covers.
                            rewardBtn.transform.SetAsLastSibling();
                            rewardBtn.transform.position = objMngr.btn.transform.position;

                            objMngr.btn.EnableDrag(false);
                            objMngr.myParts[0] = rewardBtns[rewardBtnCount];
                            rewardBtnCount++;
                        }
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Locks the listed ids among the visible slots; OnClick then only logs them instead of
    /// allowing a drag.
    /// </summary>
    private void DragCheck()
    {
        for (int i = 0; i < nonDragableIds.Length; i++)
        {
            for (int j = 0; j < curItemCount; j++)
            {
                objMngr = panel3PropsImg[j].gameObject.GetComponent<ObjManager>();
                if (objMngr.myID == nonDragableIds[i])
                {
                    objMngr.isDragable = false;
                    break;
                }
            }
        }
    }
    public void ShowPanel2Group(int n)
    {
        if (n == 0)
        {
            panel2G1.SetActive(true);
            panel2G2.SetActive(false);
        }
        else if (n == 1)
        {
            panel2G1.SetActive(false);
            panel2G2.SetActive(true);
        }
        settingsMngr.BtnClickSnd();
    }
    /// <summary>
    /// Jumps the content to the top (0) or to offset 500. scrollable stays false for 0.2 seconds so
    /// the scrollbar callbacks fired by this jump do not change the arrows set here. Invoke finds
    /// EnableScroll by its name string.
    /// </summary>
    public void ShowPanel2Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 0);
            p2BtnUp.SetActive(false);
            p2BtnDown.SetActive(true);
        }
        else
        {
            panel2Content.anchoredPosition = new Vector2(panel2Content.anchoredPosition.x, 500);
            p2BtnDown.SetActive(false);
            p2BtnUp.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }
    private void EnableScroll()
    {
        scrollable = true;
    }
    public void ShowPanel3Content(int n)
    {
        scrollable = false;
        if (n == 0)
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 0);
            p3BtnUpS.SetActive(false);
            p3BtnDownS.SetActive(true);
        }
        else
        {
            panel3Content.anchoredPosition = new Vector2(panel3Content.anchoredPosition.x, 470);
            p3BtnDownS.SetActive(false);
            p3BtnUpS.SetActive(true);
        }
        Invoke("EnableScroll", 0.2f);
        settingsMngr.BtnClickSnd();
    }
    
    /// <summary>
    /// The arrows follow the scrollbar: a value of 0.8 gives 0 and shows only the down arrow, 0.5
    /// shows both, and 0.2 gives 2 and shows only the up arrow.
    /// </summary>
    public void Scroll2(Scrollbar scrl)
    {
        if (scrollable)
        {
            if(ValueCheck(scrl.value) == 0)
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(false);
            }
            else if(ValueCheck(scrl.value) == 2)
            {
                p2BtnDown.SetActive(false);
                p2BtnUp.SetActive(true);
            }
            else
            {
                p2BtnDown.SetActive(true);
                p2BtnUp.SetActive(true);
            }
        }
        
    }
    public void Scroll3(Scrollbar scrl)
    {
        if (scrollable)
        {
            if (ValueCheck(scrl.value) == 0)
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(false);
            }
            else if(ValueCheck(scrl.value) == 2)
            {
                p3BtnDownS.SetActive(false);
                p3BtnUpS.SetActive(true);
            }
            else
            {
                p3BtnDownS.SetActive(true);
                p3BtnUpS.SetActive(true);
            }
        }
        
    }
    /// <summary>
    /// Maps a scrollbar value to 0 near the top (above 0.7), 2 near the bottom (below 0.3) and 1 in
    /// between.
    /// </summary>
    private int ValueCheck(float value)
    {
        if(value < 0.3f)
        {
            return 2;
        }
        else if(value > 0.7f)
        {
            return 0;
        }
        else
        {
            return 1;
        }
      
    }
    /// <summary>
    /// Draggable props are moved under the model while dragged; startPos records where to return
    /// them.
    /// </summary>
    public void BeginDrag(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();
        if (curObjMngr.isDragable)
        {
            startPos = obj.transform.position;
            curObj.transform.SetParent(model.transform);
        }
    }
    public void OnDrag()
    {
        if (curObjMngr.isDragable)
        {
            // The z of 100 sets how far in front of the camera the cursor point is placed.
            curObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        }
    }
    /// <summary>
    /// The prop goes back under whichever container the layout uses, and it is always returned to
    /// startPos, even after a successful drop. Only a release within hitValue of the current part's
    /// slot counts as a drop.
    /// </summary>
    public void EndDrag()
    {
        if (curObjMngr.isDragable)
        {
            if (isScrollAvailable)
            {
                curObj.transform.SetParent(panel3Content.transform);
            }
            else
            {
                curObj.transform.SetParent(Panel3PropsParent.transform);
            }
            settingsMngr.StopSounds();

            int n = int.Parse(curObj.name);

            float dist = Vector3.Distance(modelParts[curPartID].transform.position, curObj.transform.position);
           
            if (dist < hitValue)
            {
                modelParts[curPartID].GetComponent<Image>().sprite = modelPropsSpr[n];
                modelParts[curPartID].SetActive(true);

                particles[0].transform.position = modelParts[curPartID].transform.position;
                particles[0].gameObject.SetActive(false);
                particles[0].gameObject.SetActive(true);
                particles[0].Play();

                // Kept in CommonManager.dress, which SetModelSprites reads back when a level
                // starts.
                CommonManager.dress[curPartID] = modelParts[curPartID].GetComponent<Image>().sprite;
                settingsMngr.RevealSnd();
                LevelDoneCheck();
            }

            curObj.transform.position = startPos;
        }
    }
    public void OnClick(GameObject obj)
    {
        curObj = obj;
        curObjMngr = obj.GetComponent<ObjManager>();

       
        if (!curObjMngr.isDragable)
        {
            Debug.Log("On click " + curObjMngr.myID);
        }
    }
    /// <summary>
    /// Re-dressing a part that is already done does not raise the count; the level is done only
    /// when every entry in isPartsCompleted is set.
    /// </summary>
    private void LevelDoneCheck()
    {
        noOfPartCompleted = 0;
        isPartsCompleted[curPartID] = true;
        for (int i = 0; i < isPartsCompleted.Length; i++)
        {
            if (isPartsCompleted[i])
            {
                noOfPartCompleted++;
            }
        }
        if (noOfPartCompleted >= isPartsCompleted.Length)
        {
            LevelDone();
        }
    }
    /// <summary>
    /// Builds the slot list from the container for the chosen layout and shows the matching panel 2
    /// variant. It moves the reward-button pool under the matching panel 3 so RewardCheck can
    /// reparent buttons inside it.
    /// </summary>
    private void LevelInitiate()
    {
        if (isScrollAvailable)
        {
            panel3PropsImg = new Image[p3ContentPropsCount];

            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = panel3Content.transform.GetChild(i).GetComponent<Image>();
            }

            scrollable = true;
            panel2S.SetActive(true);
            panel2.SetActive(false);

            rewardBtnsParent.transform.SetParent(panel3S.transform);
        }
        else
        {
            panel3PropsImg = new Image[P3PropsCount];

            for (int i = 0; i < panel3PropsImg.Length; i++)
            {
                panel3PropsImg[i] = Panel3PropsParent.transform.GetChild(i).GetComponent<Image>();
            }

            panel2S.SetActive(false);
            panel2.SetActive(true);

            rewardBtnsParent.transform.SetParent(panel3.transform);
        }
        rewardBtns = new GameObject[rewardBtnsParent.transform.childCount];
        for (int i = 0; i < rewardBtns.Length; i++)
        {
            rewardBtns[i] = rewardBtnsParent.transform.GetChild(i).gameObject;
        }
        // Props without their own icon reuse the model sprite, so panel3PropsSpr needs at least as
        // many entries as modelPropsSpr.
        for (int i = 0; i < modelPropsSpr.Length; i++)
        {
            if(panel3PropsSpr[i] == null)
            {
                panel3PropsSpr[i] = modelPropsSpr[i];
            }
        }
        CommonManager.parentStartY = Panel3PropsParent.transform.localPosition.y;
        // Indexes the first four slots, so the layout needs at least four.
        CommonManager.Btns = new GameObject[4];
        for (int i = 0; i < CommonManager.Btns.Length; i++)
        {
            CommonManager.Btns[i] = panel3PropsImg[i].gameObject;
        }
        CommonManager.panel3 = panel3;
        CommonManager.resize = Panel3PropsParent;
        SetModelSprites();
    }
    private void SetModelSprites()
    {
        for (int i = 0; i < modelPartImgs.Length; i++)
        {
            if (CommonManager.dress[i] != null)
            {
                modelPartImgs[i].sprite = CommonManager.dress[i];
            }
        }
    }
    private void LevelDone()
    {
        Debug.Log("Level Done");
        if (Skip != null)
        {
            Skip.SetActive(false);
        }
        doneBtn.SetActive(true);
    }
    /// <summary>
    /// Plays the closing animations on whichever panel variants the layout activated.
    /// </summary>
    public void LevelFinished()
    {
        doneBtn.SetActive(false);
        nextBtn.SetActive(true);
        particles[2].gameObject.SetActive(true);
        settingsMngr.LevelFinishSnd();
        (isScrollAvailable ? panel2S : panel2).GetComponent<Animator>().Play("Pane2AnimR");
        (isScrollAvailable ? panel3S : panel3).GetComponent<Animator>().Play("Pane3AnimR");
        settingsMngr.BtnClickSnd();
        hAd.SetActive(true);
        moreBtn.SetActive(true);
    }
}
