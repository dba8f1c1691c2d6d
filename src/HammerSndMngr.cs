using UnityEngine;

public class HammerSndMngr : MonoBehaviour {
    public SettingsManager setingMngr;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Plays sound clip 2 through the shared settings manager.
    /// </summary>
    public void PlayHammerSnd() {
        setingMngr.PlayAtOnce(2);
    }
}
