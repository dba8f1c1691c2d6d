/*
 * Runs a photo-matching round in which the player drags an object onto the fish whose numeric name
 * equals the index of the current popup sprite. That index is kept as PopupImg's name and read
 * back with int.Parse. Each fish keeps wandering between random children of MovePos. A match shows
 * the FinalProps sprite at the same index, then InvisiblePopup and OnCompletePhoto set up the next
 * target until eleven matches end the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class DolphinPhoto : MonoBehaviour
{
   public SettingsManager settingsMngr;
    public Sprite[] PopupSpr, FinalProps;
    public GameObject[] FishArr;
    public GameObject MovePos;
    public GameObject PopupImg,FinalPopup;
    public GameObject Scanner;
    public GameObject DoneBtn,FinalPart;
    public GameObject HandAnim,EndPos;
    private GameObject CurrObj;
    private int currId,PopupCount;
    void Start()
    {
        for (int i = 0; i < FishArr.Length; i++)
            OnComplete(i);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Awake()
    {
        Invoke("changeSnd", 1);
        // The upper bound is exclusive, so every sprite in PopupSpr can be picked.
        int num = Random.Range(0, PopupSpr.Length);
        PopupImg.GetComponent<Image>().sprite = PopupSpr[num];
        // For example, if sprite 3 is picked, the popup is renamed "3", and only a fish named "3"
        // matches it.
        PopupImg.name = string.Empty + num;
        ExtensionMethods.arrowhandAnim(HandAnim, Scanner, EndPos, 2);
    }

    void changeSnd()
    {
        settingsMngr.ChangeBGM(2);
    }

    void OnComplete(int n)
    {
        // As above, any child of MovePos can be chosen as a target.
        int num = Random.Range(0, MovePos.transform.childCount);

        // OnComplete and n are passed as the completion call, so each fish picks a new random
        // target every time it arrives.
        ExtensionMethods.moveTo(FishArr[n], FishArr[n].gameObject, MovePos.transform.GetChild(num).gameObject, 2f, gameObject, "OnComplete", n);
    }

    public void OnDrag()
    {
        ExtensionMethods.getMousePosition(CurrObj);
    }

    public void OnBeginDrag(GameObject obj)
    {
        ExtensionMethods.HideHand(HandAnim);
        // OnDrag and OnEndDrag both work on CurrObj, so this must run first.
        CurrObj = obj;
    }

    public void OnEndDrag()
    {
        for (int i = 0; i < FishArr.Length; i++)
        {
            var dist = Vector2.Distance(CurrObj.transform.position, FishArr[i].transform.position);            
            print("--------dist---------------:"+dist);
            if(dist < 1)
            {
                print("inside if");
                // FinalProps is indexed by the same number, so it must line up with PopupSpr.
                if(int.Parse(PopupImg.name) == int.Parse(FishArr[i].name))
                {
                    print("-------------------Correct-------");
                    settingsMngr.DropSnd();
                    FinalPopup.SetActive(true);
                    FinalPopup.GetComponent<Image>().sprite = FinalProps[int.Parse(PopupImg.name)];
                    ExtensionMethods.popUp(FinalPopup, 0, 1, 1);
                    CurrObj.SetActive(false);
                    PopupCount += 1;
                    Invoke("InvisiblePopup",2);
                }
            }
        }
    }

    void InvisiblePopup()
    {
       
        settingsMngr.BtnClickSnd();
        // The popup shrinks from 1 to 0, and the next target is set up only when that finishes.
        ExtensionMethods.popUp(FinalPopup, 1, 0, 1, gameObject,"OnCompletePhoto");
    }

    void OnCompletePhoto()
    {
        // The level finishes after 11 matches, and no next popup is set up after that.
        if(PopupCount > 10)
        {
            DoneBtn.SetActive(true);
            FinalPart.SetActive(true);
            settingsMngr.LevelFinishSnd();
            return;
        }
        settingsMngr.BtnClickSnd();
        Scanner.SetActive(true);
        int num = Random.Range(0, PopupSpr.Length);
        PopupImg.GetComponent<Image>().sprite = PopupSpr[num];
        ExtensionMethods.popUp(PopupImg, 0, 1, 1);
        PopupImg.name = string.Empty + num;
    }
}
