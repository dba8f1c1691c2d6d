using UnityEngine;

/// <summary>
/// The settings panel ("SettingPanel"): plays the game's sounds through the AudioManager kept
/// across scenes (tag "Player"), and its music and sound buttons mute and unmute it.
/// </summary>
public class SettingsManager : MonoBehaviour
{
	/// <summary>
	/// Shown while the music or the sound is off.
	/// </summary>
	public GameObject musicOff, soundOff;

	AudioManager audioMngr;

	void Start()
	{
		if (AudioMngr != null)
		{
			ShowState(!AudioMngr.bgmSrc.mute, !AudioMngr.btnClickSrc.mute);
		}
	}
	/// <summary>
	/// The AudioManager is looked up when first needed and again once it is gone; the first one
	/// tagged "Player" is the one that stays, since a later copy destroys itself.
	/// </summary>
	AudioManager AudioMngr
	{
		get
		{
			if (audioMngr == null)
			{
				GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");
				for (int i = 0; i < objs.Length && audioMngr == null; i++)
				{
					audioMngr = objs[i].GetComponent<AudioManager>();
				}
			}
			return audioMngr;
		}
	}
	void ShowState(bool musicOn, bool soundOn)
	{
		if (musicOff != null)
			musicOff.SetActive(!musicOn);
		if (soundOff != null)
			soundOff.SetActive(!soundOn);
	}

	//// Panel buttons
	public void MusicBtn()
	{
		if (AudioMngr != null)
			ShowState(AudioMngr.BGMControl(1), AudioMngr.SoundControl(0));
	}
	public void SoundBtn()
	{
		if (AudioMngr != null)
			ShowState(AudioMngr.BGMControl(0), AudioMngr.SoundControl(1));
	}

	//// Sounds
	public void BtnClickSnd()
	{
		if (AudioMngr != null)
			AudioMngr.btnClickSrc.Play();
	}
	public void DropSnd()
	{
		if (AudioMngr != null)
			AudioMngr.dropSrc.Play();
	}
	public void RevealSnd()
	{
		if (AudioMngr != null)
			AudioMngr.revealSrc.Play();
	}
	public void LevelFinishSnd()
	{
		if (AudioMngr != null)
			AudioMngr.levelFinishSrc.Play();
	}
	public void PlayAtOnce(int n)
	{
		if (AudioMngr != null)
			AudioMngr.PlayAtOnce(n);
	}
	public void PlayAtOnce1(int n)
	{
		if (AudioMngr != null)
			AudioMngr.PlayAtOnce1(n);
	}
	public void PlayParticleSnd(int n)
	{
		if (AudioMngr != null)
			AudioMngr.PlayParticle1Snd(n);
	}
	public void PlayPartSnd(int n)
	{
		if (AudioMngr != null)
			AudioMngr.PlayPartSnd(n);
	}
	public void StopSounds()
	{
		if (AudioMngr != null)
			AudioMngr.StopSounds();
	}
	public void ChangeBGM(int n)
	{
		if (AudioMngr != null)
			AudioMngr.ChangeBGM(n);
	}
}
