/*
 * Plays game audio through separate AudioSources, with each method picking a clip by index from
 * BGMClips, clips or particleClips. Music runs on bgmSrc alone, so StopSounds and the two mute
 * toggles can treat it apart from the effect sources. Both toggles start on in Start.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	public AudioSource bgmSrc, btnClickSrc, settingClickSrc, revealSrc, dropSrc, fireSrc, levelFinishSrc, particleSrc1, particleSrc2, specialSrc1, specialSrc2;
	public AudioClip[] BGMClips, clips, particleClips;
    /// <summary>
    /// Index of the music last set by ChangeBGM. Asking for the same index again leaves the track
    /// playing instead of restarting it, so while this holds 0, ChangeBGM(0) does nothing.
    /// </summary>
    public int curBGMId;

	bool isBGMPlaying, isSoundPlaying;
	void Awake () {
		// DontDestroyOnLoad keeps this object, and so the music, across scene loads.
		DontDestroyOnLoad(gameObject);
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("Player");
		if (objs.Length > 1) {
			for (int i = 0; i < objs.Length; i++) {
				if (i != 0)
					Destroy (gameObject);
			}
		}
	}
	void Start () {
		isBGMPlaying = isSoundPlaying = true;
	}
	public void ChangeBGM (int n) {
		if (curBGMId != n) {
			bgmSrc.clip = BGMClips[n];
			bgmSrc.Play ();
			curBGMId = n;
		}
	}
	//BtnClick Sounds
	public void PlayBtnClickSnd(int n) {
		btnClickSrc.PlayOneShot(clips [n]);	
	}
	public void PlayAtOnce (int n) {
		specialSrc1.PlayOneShot(clips [n]);
	}
	public void PlayAtOnce1 (int n) {
		specialSrc2.PlayOneShot(clips [n]);
	}
	//SandParticles Sounds
	public void PlayParticle1Snd(int n) {
		particleSrc1.clip = particleClips [n];
		particleSrc1.Play();	
	}
	//SandParticles Sounds
	public void PlayParticle2Snd(int n) {
		particleSrc2.clip = particleClips [n];
		particleSrc2.Play();	
	}
	/// <summary>
	/// Ignored while particleSrc1 is playing, so repeated calls do not restart the clip as
	/// PlayParticle1Snd would.
	/// </summary>
	public void PlayPartSnd(int n) {
		if (!particleSrc1.isPlaying) {
			particleSrc1.clip = particleClips [n];
			particleSrc1.Play ();
		}	
	}
	public void StopSounds () {
		btnClickSrc.Stop ();
		particleSrc1.Stop ();
		particleSrc2.Stop ();
		specialSrc1.Stop ();
		specialSrc2.Stop ();
	}
	/// <summary>
	/// n of 0 only reapplies and returns the stored state; any other n flips it first. E.g. with
	/// music on, BGMControl(1) mutes bgmSrc and returns false.
	/// </summary>
	public bool BGMControl(int n) {
		if (n != 0)
			isBGMPlaying = !isBGMPlaying;
		if (isBGMPlaying) {
			bgmSrc.mute = false;	
		} else {
			bgmSrc.mute = true;	
		}
		return isBGMPlaying;
	}
	/// <summary>
	/// Same rule as BGMControl, applied to every source except bgmSrc.
	/// </summary>
	public bool SoundControl(int n) {
		if (n != 0)
			isSoundPlaying = !isSoundPlaying;
		if (isSoundPlaying) {
			btnClickSrc.mute = false;
			settingClickSrc.mute = false;
			dropSrc.mute = false;
			revealSrc.mute = false;
			fireSrc.mute = false;
			levelFinishSrc.mute = false;
			particleSrc1.mute = false;
			particleSrc2.mute = false;
			specialSrc1.mute = false;
			specialSrc2.mute = false;
		} else {
			btnClickSrc.mute = true;
			settingClickSrc.mute = true;
			dropSrc.mute = true;
			revealSrc.mute = true;
			fireSrc.mute = true;
			levelFinishSrc.mute = true;
			particleSrc1.mute = true;
			particleSrc2.mute = true;
			specialSrc1.mute = true;
			specialSrc2.mute = true;
		}
		return isSoundPlaying;
	}
}
