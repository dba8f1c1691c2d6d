using UnityEngine;

/// <summary>
/// Background music player kept across scenes; a second copy destroys itself.
/// </summary>
public class CG_AudioManager : MonoBehaviour
{
	public static CG_AudioManager Instance;
	public AudioClip bgSnd1;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	/// <summary>
	/// Plays clip from the start as the background music, on this object's AudioSource.
	/// </summary>
	public void PlayBgSnd(AudioClip clip)
	{
		AudioSource src = GetComponent<AudioSource>();
		if (src == null)
		{
			src = gameObject.AddComponent<AudioSource>();
			src.loop = true;
		}
		src.clip = clip;
		src.Play();
	}
}
