/*
 * Runs a feeding level in which a food copy (Runobj) is dragged to the fish. beginDrag shows the
 * copy, remembers its position and opens the fish's mouth; endDrag counts a release within 2
 * units. Each hit adds 0.2 to countval and sets it as the bar's x scale; once countval passes
 * 0.98, the loader and food hide and onComplete fires.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using EasyMobile;

public class WhaleEating : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public GameObject Hand, Fish, Food, Loader, Bar, Runobj;
    public Sprite opensprs, closesprs;
    public UnityEvent onComplete;

    float scaleVal;
    GameObject curObj;
    Vector3 pos;
    float countval;

    // Start is called before the first frame update
    void Start()
    {
        Hand.arrowhandAnim(Food, Fish, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void beginDrag(GameObject obj)
    {
        Hand.HideHand();
        curObj = obj;
        Runobj.SetActive(true);
        // The passed object is replaced by Runobj, so the copy is what moves, hides and is
        // returned.
        curObj = Runobj;
        pos = curObj.transform.position;
        Fish.SetSprite(opensprs);

    }

    public void onDrag()
    {
        curObj.getMousePosition();
    }

    public void endDrag()
    {
        float distval = curObj.getDistance(Fish);
        if (distval < 2f)
        {
            settingsMngr.DropSnd();
            curObj.SetActive(false);
            countval = countval + 0.2f;
            Loader.SetActive(true);
            Bar.transform.localScale = new Vector3(countval, 1, 1);
            // Five float additions of 0.2 can land just under 1.0, so the check uses 0.98, and the
            // fifth hit completes the level.
            if (countval > 0.98f)
            {
                Loader.SetActive(false);
                Food.SetActive(false);
                onComplete.Invoke();
                settingsMngr.LevelFinishSnd();
            }
        }      
        // The mouth closes and the dragged food goes back after every drop, hit or miss.
        Fish.SetSprite(closesprs);
        curObj.transform.position = pos;
    }

}
