/*
 * Runs a drag-and-drop cleaning level as a chain of phases gated by the tab button. With levelName
 * "Hippo" play opens with the arrow on the tab button. EnableCleanObjs then shows the shower, and
 * a shower drop near water plays a five-second bar whose end runs ShowHippoes. Dropping each hippo
 * near water fills hipposEnd until the tab button is offered again. In the tool phase the tool
 * picks up active chases and carries each one to wheelHit, filling chasesWheel in order. Each
 * BeginDrag sets curObj and startPos for its Drag and EndDrag, and the hippo and tool phases share
 * curStep, each resetting it to 0 when done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HippoManager : MonoBehaviour {
    /// <summary>
    /// tapCount 0 means the tab button has not been used yet; the "Rabit" level starts it at 1, so
    /// its first tap goes straight to StartClean.
    /// </summary>
    private int curID, tapCount;
    private float dist;
    private bool isCatched, isFirst;
    private Vector3 startPos;
    public SettingsManager settingsMngr;
    public GameObject nextBtn, moreBtn, flowerP;
    public GameObject arrow, hand;
    public GameObject progressBar, bar, empty, wheelHit;
    public GameObject cleanTools, cup, tabBtn, water, water1, hippoes, shawer, cups, hAd;
    public GameObject cupPos, tabBtnPos;
    private GameObject curObj, hitObj, endObj, curCas;
    public ObjManager toolMngr;
    private ObjManager curObjMngr;
    public ParticleSystem revP;
    public int curStep, showerMode;
    private CanvasGroup tempCG;   
    public string levelName;
    private Sprite curfoodSpr;
    public GameObject[] chases, chasesWheel, emptyiesm, hipposEnd;
    private int[] hitVals = new int[4] { 2, 2, 2, 2 };
    public UnityEvent StartClean;
    // Use this for initialization
    void Start () {
        if (levelName == "Hippo")
        {
            arrow.SetPosition(tabBtn);
            arrow.SetActive(true);
            tabBtn.EnableDrag(true);
        }
        else if(levelName == "Rabit")
        {
            tapCount = 1;
            StartClean.Invoke();
            for (int i = 0; i < hipposEnd.Length; i++)
            {
                hipposEnd[i].SetActive(true);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    public void EnableCleanObjs()
    {
        // On the first tap the arrow is hidden, the shower is shown and the hand points from it to
        // the water; every later tap docks the tab button at tabBtnPos and raises StartClean.
        if (tapCount == 0)
        {
            arrow.SetActive(false);
            tapCount++;
            shawer.SetActive(true);
            hand.arrowhandAnim(shawer, water, 1);
        }
        else
        {
            tabBtn.SetPosition(tabBtnPos);
            StartClean.Invoke();
        }        
        // Both branches lock the tab button until a phase ends by calling EnableDrag(true) on it
        // again.
        tabBtn.EnableDrag(false);
        settingsMngr.BtnClickSnd();
    }
    #region HippoFun

    public void HippoBeginDrag(GameObject obj)
    {        
        obj.transform.SetAsLastSibling();
        iTween.Stop(hand);
        hand.SetActive(false);
        // The ObjManager id indexes hipposEnd, so it must be below hipposEnd.Length.
        curObjMngr = obj.GetComponent<ObjManager>();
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
        dist = curObj.getDistance(water);
        // A drop closer than 5 units to water counts. With three hipposEnd entries, the third
        // counted drop brings curStep to 3, resets it to 0 and hands control back to the tab
        // button.
        if (dist < 5f)
        {
            curStep++;
            settingsMngr.DropSnd();
            curObj.SetActive(false);
            hipposEnd[curID].SetActive(true);
            if (curStep >= hipposEnd.Length)
            {
                curStep = 0;
                arrow.SetActive(true);
                tabBtn.EnableDrag(true);
            }
        }
        curObj.SetPosition(startPos);
    }
    #endregion

    #region ShawerFun

    public void ShawerBeginDrag(GameObject obj)
    {
        obj.transform.SetAsLastSibling();
        iTween.Stop(hand);
        hand.SetActive(false);
        curObjMngr = obj.GetComponent<ObjManager>();
        curID = curObjMngr.myID;
        curObj = obj;
        startPos = curObj.transform.position;
    }

    public void ShawerDrag()
    {
        curObj.getMousePosition();
    }

    public void ShawerEndDrag()
    {
        dist = curObj.getDistance(water);
        if (dist < 5f)
        {
            // The bar is squashed to 0.005 width and grows to full width over 5 seconds.
            // ShowHippoes is passed here only by name, so renaming the method means changing this
            // string too.
            bar.SetScale(0.005f, 1, 1);
            bar.scaleTo(1, 1, 1, 5f,gameObject,"ShowHippoes");
            water1.SetActive(true);
            water1.FadeTo(0, 1, 5f);
            // The shower is locked at the water so it cannot be dragged again while the bar runs.
            curObj.EnableDrag(false);
            curObj.SetPosition(water);
            progressBar.SetActive(true);
            settingsMngr.PlayParticleSnd(2);
            curObjMngr.myParticle.gameObject.SetActive(true);
        }
        else
        {
            curObj.SetPosition(startPos);
            curObjMngr.myParticle.gameObject.SetActive(false);
        }
    }

    void ShowHippoes()
    {
        progressBar.SetActive(false);
        settingsMngr.StopSounds();
        curObj.SetActive(false);
        curObjMngr.myParticle.gameObject.SetActive(false);
        hippoes.EnableDrag(true);
        hand.arrowhandAnim(hippoes, water, 1);
    }
    #endregion

    #region ToolFun
    public void ToolBeginDrag()
    {
        hand.SetActive(false);
        // The tool phase always drags toolMngr.btn, and its first part is the held piece that is
        // tested against chases and wheelHit.
        curObj = toolMngr.btn;
        hitObj = toolMngr.myParts[0];
        startPos = curObj.transform.position;
    }

    public void ToolDrag()
    {
        curObj.getMousePosition();
        // Only one chase is held at a time. While isCatched is set no chase is checked, and the
        // loop stops at the first active chase within 0.5 units.
        if (!isCatched)
        {
            for (int i = 0; i < chases.Length; i++)
            {
                if (chases[i].activeSelf)
                {
                    dist = hitObj.getDistance(chases[i]);
                    if (dist < 0.5f)
                    {
                        isCatched = true;
                        if (!isFirst)
                        {
                            isFirst = true;
                            hand.arrowhandAnim(chases[i], wheelHit, 1);
                        }
                        // The caught chase's position becomes the return point, so a missed drop
                        // leaves the tool where that chase was.
                        startPos = chases[i].transform.position;
                        chases[i].SetActive(false);
                        hitObj.SetActive(true);
                        settingsMngr.DropSnd();
                        break;
                    }
                }
            }
        }
    }

    public void ToolEndDrag()
    {
        if (isCatched)
        {
            dist = hitObj.getDistance(wheelHit);
            // Within 1.5 units of wheelHit the held chase is placed: the tool snaps back to its
            // local start and the next chasesWheel slot is shown. After the last slot the tool is
            // hidden and the tab button is offered again.
            if (dist < 1.5f)
            {
                hand.SetActive(false);
                isCatched = false;
                curObj.transform.localPosition = toolMngr.myStartPos;
                hitObj.SetActive(false);
                chasesWheel[curStep].SetActive(true);
                curStep++;
                if (curStep >= chasesWheel.Length)
                {
                    print("Success");
                    curStep = 0;
                    curObj.EnableDrag(false);
                    curObj.SetActive(false);
                    arrow.SetPosition(tabBtn);
                    arrow.SetActive(true);
                    tabBtn.EnableDrag(true);
                }
            }
            else
            {
                curObj.SetPosition(startPos);
            }
        }
        else
        {
            curObj.SetPosition(startPos);
        }
    }
    #endregion

    public void LevelEnd()
    {
        print("Levelfinished");
        hAd.SetActive(true);
        moreBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        flowerP.SetActive(true);
        nextBtn.SetActive(true);
        // A CurLevel that was never stored reads as 0 here.
        CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));
    }
}
