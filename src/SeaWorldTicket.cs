/*
 * Plays the ticket scene. The girl walks from startPos to midPos, and InitLevel makes the shop
 * button draggable and shows an arrow. BuyTickets shows the coin panel, ShowTicket shows the
 * ticket with a hint hand toward the girl, and dropping the ticket within 1 unit of her hides it
 * and sends her walking to endPos. playNext then loads the scene that matches the saved LevelNo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using EasyMobile;

public class SeaWorldTicket : MonoBehaviour
{
    public SettingsManager settingmngr;
    public GameObject startPos, endPos, midPos;
    public GameObject girl, arrow;
    public GameObject ShopBtn;
    public GameObject coinBG;
    public GameObject ticket,hand;
    public GameObject Skip;
    public Animator GirlAni;
    /// <summary>
    /// Index 1 is the walk played during each move, index 0 the idle played once she arrives.
    /// </summary>
    string[] aniStr = new string[2] { "GirlIdle", "GirlWalk" };
    float dist;
    Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        CommonManager.curLevel = 0;
        // InitLevel is named here on this object and has no other caller in this class.
        girl.moveTo(startPos, midPos,  2, gameObject, "InitLevel");
        GirlAni.Play(aniStr[1]);
    }

    void InitLevel()
    {
        arrow.SetActive(true);
        ShopBtn.EnableDrag(true);
        GirlAni.Play(aniStr[0]);
    }
    public void BuyTickets()
    {
        arrow.SetActive(false);
        coinBG.SetActive(true);

        settingmngr.BtnClickSnd(); 
    }
    public void ShowTicket()
    {
        ticket.SetActive(true);
        hand.arrowhandAnim(ticket, girl, 1);
    }
    public void TicketBeginDrag()
    {
        hand.SetActive(false);
        // The start position is kept so a missed drop can put the ticket back.
        pos = ticket.transform.position;
    }
    public void TicketDrag()
    {
        ticket.getMousePosition();
    }
    public void TicketEndDrag()
    {
        dist = ticket.getDistance(girl);
        print(dist);
        if (dist < 1f)
        {
            ticket.SetActive(false);
            settingmngr.RevealSnd();
            enterPark();
            
        }else
        {
            ticket.SetPosition(pos);
        }

        
    }
    void enterPark()
    {
        ShopBtn.EnableDrag(false);

        // Skip may be unassigned, hence the null check.
        if(Skip != null)
        {
            Skip.SetActive(false);
        }
        girl.moveTo(midPos, endPos, 5, gameObject, "playNext");
        GirlAni.Play(aniStr[1]);
    }
    void playNext()
    {
        // LevelNo values 1, 2 and 3 each pick a scene; any other value, including 0 for a missing
        // key, loads nothing.
        if(PlayerPrefs.GetInt("LevelNo") == 1)
        {
            SceneManager.LoadScene("PhotoShoot");
        }
        if (PlayerPrefs.GetInt("LevelNo") == 2)
        {
            SceneManager.LoadScene("Dollphin");
        }
        if (PlayerPrefs.GetInt("LevelNo") == 3)
        {
            SceneManager.LoadScene("KillerWhale");
        }
    }
}
