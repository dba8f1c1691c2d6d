/*
 * Runs a level in two phases: first objects are dragged onto doors, then a shower is dragged to a
 * hole. Start points the hand from objs to closeDoor. An object with myID 0 targets closeDoor, any
 * other myID targets closeDoor1, and each hit shows the objEnds entry named by the object. Once
 * enough hits land, the doors are hidden and the tab button is enabled. Tapping it runs
 * EnableCleanObjs, and a shower drop within 1 unit of the hole starts a five-second bar that ends
 * in LevelEnd.
 */
using UnityEngine;
using UnityEngine.UI;

public class LizardManager : MonoBehaviour {
    private int curID, curEndID, curStep;
    private float dist;
    private bool isCatched, isFirst;
    private Vector3 startPos;
    public SettingsManager settingsMngr;
    public GameObject nextBtn, moreBtn, flowerP;
    public GameObject arrow, hand;
    public GameObject progressBar, bar;
    public GameObject openDoor, openDoor1, closeDoor, closeDoor1;
    public GameObject objs, tabBtn, shawer, hole, waterAnim;
    public GameObject shawerPos, tabBtnPos, hAd;
    public GameObject[] objEnds;
    public GameObject curObj, hitObj, endObj, curCas;
    private ObjManager curObjMngr;
    private CanvasGroup tempCG;
    private Sprite curfoodSpr;
    // Use this for initialization
    void Start () {
        hand.arrowhandAnim(objs, closeDoor, 1);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void EnableCleanObjs()
    {
        tabBtn.SetPosition(tabBtnPos);
        shawer.EnableDrag(true);
        hand.arrowhandAnim(shawer, hole, 1);
        arrow.SetActive(false);
        tabBtn.EnableDrag(false);
        settingsMngr.BtnClickSnd();
    }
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
        dist = curObj.getDistance(hole);
        if (dist < 1f)
        {
            bar.SetScale(0.005f, 1, 1);
            // LevelEnd is passed here only by name along with this gameObject, so renaming that
            // method means changing this string too.
            bar.scaleTo(1, 1, 1, 5f, gameObject, "LevelEnd");
            waterAnim.SetActive(true);
            curObj.EnableDrag(false);
            curObj.SetPosition(shawerPos);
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

    /// <summary>
    /// Besides being public, this is named by the bar animation. It stops the shower sound, hides
    /// the bar and shower, and passes the saved CurLevel to CommonManager.UpdateLevels.
    /// </summary>
    public void LevelEnd()
    {
        settingsMngr.StopSounds();
        print("Levelfinished");
        hAd.SetActive(true);
        moreBtn.SetActive(true);
        progressBar.SetActive(false);
        shawer.SetActive(false);
        settingsMngr.LevelFinishSnd();
        flowerP.SetActive(true);
        nextBtn.SetActive(true);
        CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));
    }
    #endregion


    #region ObjsFun

    public void ObjBeginDrag(GameObject obj)
    {
        obj.transform.SetAsLastSibling();
        iTween.Stop(hand);
        hand.SetActive(false);
        curObjMngr = obj.GetComponent<ObjManager>();
        curID = curObjMngr.myID;
        // The object's name must be an integer index into objEnds; int.Parse throws on any other
        // name.
        curEndID = int.Parse(obj.name);
        curObj = obj;
        startPos = curObj.transform.position;
        if(curID == 0)
        {
            hitObj = closeDoor;
            endObj = openDoor;
        }
        else
        {
            hitObj = closeDoor1;
            endObj = openDoor1;
        }
    }

    public void ObjDrag()
    {
        curObj.getMousePosition();
    }

    public void ObjEndDrag()
    {
        dist = curObj.getDistance(hitObj);
        // curStep counts hits, not distinct ends. With four objEnds, the fourth hit hides all four
        // doors and unlocks the tab button.
        if (dist < 1f)
        {
            curStep++;
            settingsMngr.DropSnd();
            curObj.SetActive(false);
            objEnds[curEndID].SetActive(true);
            if (curStep >= objEnds.Length)
            {
                closeDoor.SetActive(false);
                openDoor.SetActive(false);
                closeDoor1.SetActive(false);
                openDoor1.SetActive(false);
                arrow.SetActive(true);
                tabBtn.EnableDrag(true);
            }
        }
        curObj.SetPosition(startPos);
    }

    #endregion
}
