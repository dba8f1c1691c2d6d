/*
 * Drives the level-select menu. Start seeds the saved "Level" string and then opens one of three
 * menu pages, chosen from the saved CurLevel. Picking a level either plays a short rise-and-fall
 * animation on that level's animal icon before loading its scene (LoadLevel), or loads the scene
 * at once (LoadLevel2).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
    public GameObject dummy;
    public ParticleSystem rewP;
	// Use this for initialization
	void Start () {
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run stores
        // eighteen '0' characters.
        if (PlayerPrefs.GetString("Level") == string.Empty)
        {
            PlayerPrefs.SetString("Level", "000000000000000000");
            print("bbbb " + PlayerPrefs.GetString("Level"));
        }
        if (PlayerPrefs.GetString("Level").Length <= 18)
        {
            CommonManager.AddLevels("Level", 1);
        }
        print("11111 " + PlayerPrefs.GetString("Level"));
        CheckLevels();
	}

    void CheckLevels()
    {
        curLevel = PlayerPrefs.GetInt("CurLevel");
        // Each page holds six levels: CurLevel below 6 opens page 0, 6 to 11 opens page 1, and
        // anything higher opens page 2. For example, 7 opens page 1.
        if (curLevel < 6)
        {
            curMenu = 0;
        }
        else if (curLevel < 12)
        {
            curMenu = 1;
        }
        else
        {
            curMenu = 2;
        }
        ShowMenu(curMenu);
    }

    public GameObject[] menues, levels, animals, pos;
    string curLevelName;
    int curMenu, curLevel;
   
    public void LoadLevel(string str)
    {
        // The argument has the form "SceneName_index": "Hippo_3" loads scene Hippo and animates
        // animals[3]. Without an underscore, parts[1] does not exist.
        string[] parts = str.Split(new string[] { "_" }, System.StringSplitOptions.None);
        curLevel = int.Parse(parts[1]);
        curLevelName = parts[0];
        PlayerPrefs.SetInt("CurLevel", curLevel);
        dummy.EnableDrag(true);
        IconMove();
    }

    public void LoadLevel2(string str)
    {
        dummy.EnableDrag(true);
        curLevelName = str;
        EnableLevels();
    }

    void ShowMenu(int n)
    {
        for (int i=0;i<menues.Length;i++)
        {
            menues[i].SetActive(false);
        }
        menues[n].SetActive(true);
    }

    /// <summary>
    /// Moves the icon toward a point 2 units above it over 1 second while scaling it to 1.5 over
    /// 0.5 seconds. The scale step names ScaleOut to continue, and ScaleOut in turn names
    /// EnableLevels, which loads the scene.
    /// </summary>
    void IconMove()
    {
        GameObject obj = new GameObject();
        obj.SetPosition(animals[curLevel].transform.position.x, animals[curLevel].transform.position.y + 2, animals[curLevel].transform.position.z);
        animals[curLevel].moveTo(animals[curLevel], obj, 1f);
        animals[curLevel].scaleTo(1.5f, 1.5f, 1.5f, 0.5f, gameObject, "ScaleOut");
    }

    void ScaleOut()
    {
        GameObject obj = new GameObject();
        obj.SetPosition(animals[curLevel].transform.position.x, animals[curLevel].transform.position.y - 2, animals[curLevel].transform.position.z);
        animals[curLevel].scaleTo(1f, 1f, 1f, 0.5f, gameObject, "EnableLevels");
        animals[curLevel].moveTo(animals[curLevel], obj, 1f);
    }

    void EnableLevels()
    {
        dummy.EnableDrag(false);
        SceneManager.LoadScene(curLevelName);
    }
}
