using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ExampleProject : MonoBehaviour
{
    Camera camCache;
    public Transform Background, Background2, Background3;
    public Transform scrollButton,btn;
   
    public Transform BgParent;
    public Text debugText;
    public Transform nParent;
	Plane[] planes;

	void Awake()
	{
		// Caches Camera.main once; it is null when no camera is tagged MainCamera.
		camCache = Camera.main;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
