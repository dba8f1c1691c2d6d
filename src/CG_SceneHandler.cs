/*
 * Keeps one object alive across scene loads that records the active scene's build index and name,
 * both in Awake and whenever LoadScene is called. It also starts the audio manager's first
 * background track each time the active scene after a load is SeaWorldTicket.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;
using Soomla.Store;
using EasyMobile;


public class CG_SceneHandler : MonoBehaviour
{
    public static CG_SceneHandler Instance;
    [HideInInspector]
    public int SceneNo;
    [HideInInspector]
    public string SceneName;
    void Awake()
    {        
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
        SceneNo = SceneManager.GetActiveScene().buildIndex;
        SceneName = SceneManager.GetActiveScene().name;
    }    
    public void LoadScene()
    {
        SceneNo = SceneManager.GetActiveScene().buildIndex;
        SceneName = SceneManager.GetActiveScene().name;
    }

    void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "SeaWorldTicket")
        {
            CG_AudioManager.Instance.PlayBgSnd(CG_AudioManager.Instance.bgSnd1);
        }
    }
}
