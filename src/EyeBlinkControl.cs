/*
 * Shows this object's Image for 0.25 seconds at random 1–3 second gaps, forever, and, if clipIds
 * is not empty, plays a random clip ID through the SettingsManager on the "SettingPanel" object
 * every 10–15 seconds after a first 5–10 second wait.
 */
using UnityEngine.UI;
using UnityEngine;

public class EyeBlinkControl : MonoBehaviour
{
		public int[] clipIds;
		SettingsManager settingMngr;
		// Use this for initialization
		void Start ()
		{
				settingMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();
				GetComponent<Image> ().enabled = false;
				// Invoke finds its target by method name, so renaming EyeOpen, EyeClose or
				// AnimalSound silently ends the loop; EyeOpen and EyeClose keep scheduling each
				// other.
				Invoke ("EyeOpen", UnityEngine.Random.Range (1f, 3f));
				if (clipIds.Length > 0) {
						Invoke ("AnimalSound", UnityEngine.Random.Range (5f, 10f));
				}
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		void EyeOpen ()
		{
				GetComponent<Image> ().enabled = true;
				Invoke ("EyeClose", 0.25f);
		}

		void EyeClose ()
		{
				GetComponent<Image> ().enabled = false;
				Invoke ("EyeOpen", UnityEngine.Random.Range (1f, 3f));
		}

		void AnimalSound ()
		{
				if (clipIds.Length > 0) {
						// The int overload of Range excludes its upper bound, so rand is always a
						// valid index from 0 to Length - 1.
						int rand = UnityEngine.Random.Range (0, clipIds.Length);
						settingMngr.PlayAtOnce1 (clipIds [rand]);
						Invoke ("AnimalSound", UnityEngine.Random.Range (10f, 15f));
				}
		}
}
