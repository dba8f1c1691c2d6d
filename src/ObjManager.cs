using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Data of a draggable item or a tool: its id, the parts it carries or is linked to, its particle
/// effect and where it started.
/// </summary>
public class ObjManager : MonoBehaviour
{
	public int myID;
	/// <summary>
	/// Linked objects: a tool's part that touches the targets, or, in the dress-up, the reward
	/// button over a locked item and the item under a reward button.
	/// </summary>
	public GameObject[] myParts = new GameObject[1];
	public ParticleSystem myParticle;
	/// <summary>
	/// False for dress-up items that can only be clicked.
	/// </summary>
	public bool isDragable = true;
	/// <summary>
	/// Its local position when the scene starts; tools go back there.
	/// </summary>
	[HideInInspector]
	public Vector3 myStartPos;

	public GameObject btn { get { return gameObject; } }
	public Image myImg { get { return GetComponent<Image>(); } }

	void Awake()
	{
		myStartPos = transform.localPosition;
	}
}
