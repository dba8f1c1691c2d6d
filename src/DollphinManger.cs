/*
 * Runs a dolphin play sequence over tools numbered 0 to 3, where only the tool at Tools[ToolId]
 * can be dragged at a time. ObjClk reacts to a tool by the number in its object name, and most
 * stages end by raising ToolId and calling EnableTool. The ball stage does this at once, the bell
 * stage after BellAnim's one-second animation, and the fish stage after six drops in FishEndDrag.
 * The ring stage ends instead in CallNextClick with the finish screen. Delayed steps go through
 * Invoke with method names as strings, so renaming AnimEnds, InVisObj or CallNextClick silently
 * stops the sequence.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class DollphinManger : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public GameObject Ball, BEll,Ball1;
    public GameObject FishBasket,FishEatAnim;
    public GameObject DragObj,DummyFish;
    public GameObject FishHit;
    public GameObject[] Tools, AnimObj, PosArr;
    public GameObject HandAnim;
    public GameObject RingClickObj,RingAnimLeft,RingAnimRight;
    public GameObject DoneBtn,FinalPart;
    /// <summary>
    /// ToolId indexes Tools and only moves forward; RingVal alternates between 0 and 1 to pick the
    /// left or right ring animation.
    /// </summary>
    public int ToolId, FishCount,RingCount,RingVal;
    private GameObject CurrObj;
    void Start()
    {
        
        // Every tool is locked first so that EnableTool leaves exactly the one at ToolId
        // draggable.
        for (int i = 0; i < Tools.Length; i++)
        {
            ExtensionMethods.EnableDrag(Tools[i], false);
        }

        EnableTool();
        
    }

    void EnableTool()
    {
        ExtensionMethods.EnableDrag(Tools[ToolId], true);
        Tools[ToolId].transform.GetComponent<Animator>().enabled = true;

    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void ObjClk(GameObject obj)
    {
        ExtensionMethods.EnableDrag(obj, false);
        obj.transform.GetComponent<Animator>().enabled = false;
        // The tool number comes from the object's name, so tools must be named "0" to "3";
        // int.Parse throws on any other name.
        int id = int.Parse(obj.name);
        settingsMngr.BtnClickSnd();
        if (id == 0)
        {
            Ball.SetActive(true);
            // The ball has no follow-up step, so the next tool is unlocked right away.
            ToolId += 1;
            EnableTool();
        }
        if (id == 1)
        {
            // The bell stage advances only later, through BellAnim and AnimEnds.
            BEll.SetActive(true);
        }
        if(id == 2)
        {
            FishBasket.SetActive(true);
            FishEatAnim.SetActive(true);
            ExtensionMethods.arrowhandAnim(HandAnim, FishBasket, FishHit, 2);

        }
        if(id == 3)
        {
            print("-------------------------call-----------");
            RingClickObj.SetActive(true);
            // The first ring always appears at PosArr[0], and RingCount counts it as the first
            // placement.
            RingClickObj.transform.position = PosArr[0].transform.position;
            RingCount += 1;

        }

    }

    public void BellAnim(GameObject obj)
    {
        obj.SetActive(false);
        Ball.SetActive(false);
        settingsMngr.PlayAtOnce(31);
        AnimObj[0].SetActive(true);
        Invoke("AnimEnds", 1); 
    }

    void AnimEnds()
    {
        AnimObj[0].SetActive(false);
        Ball1.SetActive(true);
        ToolId += 1;
        EnableTool();
    }

    public void FishOnDrag()
    {
        ExtensionMethods.getMousePosition(DragObj);
    }

    public void FishBeginDrag(GameObject Obj)
    {
        ExtensionMethods.HideHand(HandAnim);
        DragObj.SetActive(true);
    }

    public void FishEndDrag()
    {
        var dist = Vector2.Distance( DragObj.transform.position,FishHit.transform.position);
        print("-----------------call  111111111111111111111111----------------" + dist);
        if (dist < 1)
        {
            print("-----------------call  222222222222222222----------------");
            // Turning it off and on again restarts it, so its effect replays on every drop.
            DummyFish.SetActive(false);
            DummyFish.SetActive(true);
            FishCount += 1;
            settingsMngr.DropSnd();
            // For example, starting from 0, drops one to five show the hint again, and drop six
            // hides the basket; one second later InVisObj unlocks the next tool.
            if (FishCount > 5)
            {
                FishBasket.SetActive(false);
                Invoke("InVisObj",1);

            }
            else
            {
                ExtensionMethods.arrowhandAnim(HandAnim, FishBasket, FishHit, 2); 
            }
        }
        // The drag proxy is hidden after a hit and after a miss alike.
        DragObj.SetActive(false);
    }

    void InVisObj()
    {
        FishEatAnim.SetActive(false);
        ToolId += 1;
        EnableTool();
    }

    public void PlayRingAnim()
    {
        settingsMngr.PlayAtOnce1(34);
        // RingVal flips on each tap, so the left and right animations alternate; any other value
        // only plays the first sound.
        if (RingVal == 0)
        {
            RingVal = 1;
            settingsMngr.PlayAtOnce(31);
            RingClickObj.SetActive(false);
            RingAnimLeft.SetActive(false);
            RingAnimLeft.SetActive(true);
           
        }
        else if(RingVal == 1)
        {
            settingsMngr.PlayAtOnce(31);
            RingVal = 0;
            RingClickObj.SetActive(false);
            RingAnimRight.SetActive(false);
            RingAnimRight.SetActive(true);
        }

        Invoke("CallNextClick", 2);
    }

    void CallNextClick()
    {
        // Trace from 0: ObjClk sets RingCount to 1 and each call adds 1 after this check, so the
        // eleventh call sees 11 and finishes, after eleven ring taps.
        if (RingCount > 10)
        {
            print("finish");
            DoneBtn.SetActive(true);
            FinalPart.SetActive(true);
            settingsMngr.LevelFinishSnd();
        }
        else
        {
           
            RingClickObj.SetActive(true);
            // The upper bound is exclusive, so the value is 0, 1 or 2, and PosArr needs at least
            // three entries.
            int num = Random.Range(0, 3);
            RingClickObj.transform.position = PosArr[num].transform.position;

            RingCount += 1;
        }
    }


}
