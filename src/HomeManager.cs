using UnityEngine;

public class HomeManager : MonoBehaviour {
    public SettingsManager settingsMngr;
    // Use this for initialization
    void Start () {
        // The music change is delayed 0.4 seconds. The string must match the ChangeBGM method
        // name.
        Invoke("ChangeBGM", 0.4f);
    }


    void ChangeBGM()
    {
        settingsMngr.ChangeBGM(0);
    }
	
	// Update is called once per frame
	void Update () {
		
	}    
}
