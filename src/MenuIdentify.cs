using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuIdentify : MonoBehaviour {
    

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void MenuBtnClick(int n)
    {
        // The chosen level number is stored under "LevelNo" before the scene loads.
        PlayerPrefs.SetInt("LevelNo", n);
        SceneManager.LoadScene("DolphinTicket");
    }
}
