/*
 * Connects the shop buttons to the Purchaser on the same GameObject and applies the results it
 * reports back. buyNoAds and buyUnlockAll only start a purchase. Purchaser.ProcessPurchase later
 * calls PurchaseNonConsumableCompleted with 0 for no-ads or 1 for unlock-all, and failures arrive
 * at PurchaseFailed. The no-ads purchase lasts seven days: dayCheck stamps the purchase time under
 * "7DAYSCHECK" and deletes GAME_NOADS once that stamp is seven or more days old.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CompleteProject;

public class PurchaseCoins : MonoBehaviour
{
    Purchaser purchase;
    public GameObject[] buyBtns;
    int curPanel;
    public Text[] info_txt;
    public GameObject[] okBtn, yesBtn, noBtn;
    public GameObject removeAdsBtn, unlockall_btn;
    int[] coinsValue = new int[4] { 500, 1500, 2500, 5000 };

    void Start()
    {
        purchase = gameObject.GetComponent<Purchaser>();
        dayCheck();
        if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
        {
            unlockall_btn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("GAME_NOADS", 0) == 1)
        {
            removeAdsBtn.SetActive(false);
        }
    }

    public void buyNoAds()
    {
        purchase.BuyNoAds();
    }
    public void buyUnlockAll()
    {
        purchase.BuyUnlockAll();
    }
    
    public void PurchaseCompleted(int n)
    {
        print("cc " + n);
    }

    public void PurchaseFailed()
    {
        print("Inside Purchase Manager : FAILED");
    }

    public void PurchaseNonConsumableCompleted(int a)
    {
        if (a == 0)
        {
            PlayerPrefs.SetInt("GAME_NOADS", 1);
            info_txt[0].text = "Ads Removed Successfully for 7 Days.";
            removeAdsBtn.SetActive(false);
            okBtn[0].SetActive(true);
            yesBtn[0].SetActive(false);
            noBtn[0].SetActive(false);
            removeAdsBtn.SetActive(false);            
            print("Purchased - NO ADS Successfully");

            CommonManager.isClaimed = true;
            dayCheck();

            // After a no-ads purchase, the mediation handler's GameObject is destroyed if an
            // instance exists.
            if (CG_MediationHandler.Instance != null)
            {
                Destroy(CG_MediationHandler.Instance.gameObject);
            }
        }
        else if(a == 1)
        {
            PlayerPrefs.SetInt("GAME_UNLOCK", 1);
            okBtn[1].SetActive(true);
            yesBtn[1].SetActive(false);
            noBtn[1].SetActive(false);
            unlockall_btn.SetActive(false);
            info_txt[1].text = "Unlocked All Successfully.";
            print("Purchased - UNLOCK ALL Successfully");
        }        
    }

    public void dayCheck()
    {
        // The stamp is written with Convert.ToString and read back with Convert.ToDateTime.
        // TimeSpan.Days counts whole days, so at six days and 23 hours the no-ads state is kept.
        string getStr = PlayerPrefs.GetString("7DAYSCHECK");
        if (getStr.Length > 0)
        {
            System.DateTime getOldDate = System.Convert.ToDateTime(getStr);
            if (System.DateTime.Now.Subtract(getOldDate).Days >= 7)
            {
                removeAdsBtn.SetActive(true);
                PlayerPrefs.DeleteKey("GAME_NOADS");
            }
        }
        else if (!CommonManager.isClaimed)
        {
            removeAdsBtn.SetActive(true);
            PlayerPrefs.DeleteKey("GAME_NOADS");
        }

        // isClaimed is set just before this call on a no-ads purchase. It makes this run store the
        // current time and then clear the flag, so later checks only compare against that stamp.
        if (CommonManager.isClaimed)
        {
            System.DateTime today = System.DateTime.Now;
            CommonManager.isClaimed = false;
            string setTime = System.Convert.ToString(today);
            PlayerPrefs.SetString("7DAYSCHECK", setTime);
            removeAdsBtn.SetActive(false);
        }
    }
}
