/*
 * Drags a bucket to mouths: a drop within 1 unit of an unfed mouth marks it fed, hides the bucket
 * and shows the matching bucketEnds entry. Three seconds later EnableGrass restores the bucket,
 * and once every mouth is fed it fires GoToNext instead of re-enabling dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class BucketManager : MonoBehaviour
{
	public SettingsManager settingsMngr;
	public GameObject hand, progressBar, bar;
	public GameObject bucket;
	public int clipID;
	public GameObject[] mouths;
	public GameObject[] bucketEnds;
	public UnityEvent GoToNext;
	int feedCount;
	float dist;
	Vector3 startPos;
	GameObject curObj;
	/// <summary>
	/// One flag per mouth, sized in Start, so each mouth counts toward feedCount only once.
	/// </summary>
	bool[] isEatsComplete;
	// Use this for initialization
	void Start () {
		isEatsComplete = new bool[mouths.Length];
	}
	
	// Update is called once per frame
	void Update () {}
	public void EnableBucket () {
		hand.arrowhandAnim (bucket, bucketEnds[0], 1);
		bucket.SetActive (true);
	}
	public void BucketBeginDrag () {
		iTween.Stop (hand);
		hand.SetActive (false);
		startPos = bucket.transform.position;
	}
	public void BucketDrag () {
		bucket.getMousePosition ();
	}
	public void BucketEndDrag () {
		for (int i = 0; i < mouths.Length; i++) {
			dist = bucket.getDistance (mouths [i]);
			if (dist < 1 && !isEatsComplete [i]) {
				isEatsComplete [i] = true;
				feedCount++;
				settingsMngr.PlayParticleSnd (clipID);
				bucket.EnableDrag (false);
				bucket.SetActive (false);
				bucketEnds [i].SetActive (true);
				Invoke ("EnableGrass", 3);
			}
		}
		// Runs on hit or miss, so the bucket is back at its drag start when EnableGrass shows it
		// again.
		bucket.SetPosition (startPos);
	}
	void EnableGrass () {
		settingsMngr.StopSounds ();
		bucket.SetActive (true);
		for (int i = 0; i < bucketEnds.Length; i++) {
			bucketEnds [i].SetActive (false);
		}
		if (feedCount >= mouths.Length) {
			bucket.EnableDrag (false);
			GoToNext.Invoke ();
		} else {
			bucket.EnableDrag (true);
		}
	}
}
