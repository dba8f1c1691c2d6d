/*
 * Runs a level where wood, monkeys and a swing are dragged onto a target in a fixed order, each
 * hit revealing the next woodAsEnd piece with a particle burst. curStep counts hits and decides
 * which object becomes draggable next. For the second half the target switches to woodAsEnd[6],
 * and the eighth hit raises Feeding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MonkeyManager : MonoBehaviour {
    private float dist;
    private bool isCatched;
    private Vector3 startPos;
    public SettingsManager settingsMngr;
    public GameObject nextBtn, moreBtn, flowerP;
    public GameObject arrow, hand, wood, wood1, monkey, monkey1, hAd, swing1;
    public GameObject hitObj;
    private GameObject curObj;
    public ParticleSystem revP;
    public int curStep;
    public GameObject[] woodAsEnd;
    public UnityEvent Feeding;
    // Use this for initialization
    void Start () {
        hand.arrowhandAnim(wood, woodAsEnd[2], 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region WoodFun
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
        // A hit reveals woodAsEnd[curStep] before the count rises, so the first hit shows index 0
        // and sets curStep to 1. Indexes up to 7 are used, so woodAsEnd needs at least eight
        // entries.
        if(dist < 2.5f)
        {
            settingsMngr.RevealSnd();
            woodAsEnd[curStep].SetActive(true);
            revP.gameObject.SetPosition(woodAsEnd[curStep]);
            curObj.SetActive(false);
            curStep++;
            revP.Play();            
            // Counts 1 and 5 enable nothing here; each other count unlocks the next object and
            // points the hand at its target.
            if (curStep == 2)
            {
                wood.EnableDrag(true);
                hand.arrowhandAnim(wood, woodAsEnd[2], 1);
            }
            else if (curStep == 3)
            {
                monkey.EnableDrag(true);
                hand.arrowhandAnim(monkey, woodAsEnd[2], 1);
            }
            else if (curStep == 4)
            {
                hitObj = woodAsEnd[6];
                swing1.EnableDrag(true);
                hand.arrowhandAnim(swing1, woodAsEnd[6], 1);
            }
            else if (curStep == 6)
            {
                wood1.EnableDrag(true);
                hand.arrowhandAnim(wood1, woodAsEnd[6], 1);
            }
            else if (curStep == 7)
            {
                monkey1.EnableDrag(true);
                hand.arrowhandAnim(monkey1, woodAsEnd[6], 1);
            }
            else if (curStep == 8)
            {
                Feeding.Invoke();
            }
        }        
        // Every drop sends the object back to where the drag began, even one just hidden by a hit.
        curObj.SetPosition(startPos);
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
        CommonManager.UpdateLevels(PlayerPrefs.GetInt("CurLevel"));
    }
}
