using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers for the levels' objects: the hint hand, dragging, position, scale, alpha and
/// sprite, and iTween shortcuts whose callbacks go by method name to a target object.
/// </summary>
public static class ExtensionMethods
{
	//// Hint hand

	/// <summary>
	/// Shows the hand at from and moves it to to in a straight line, starting over every time
	/// seconds until it is stopped.
	/// </summary>
	public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, float time)
	{
		hand.SetActive(true);
		iTween.Stop(hand);
		hand.transform.position = from.transform.position;
		iTween.MoveTo(hand, iTween.Hash("position", to.transform.position, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop, "time", time));
	}
	public static void HideHand(this GameObject hand)
	{
		iTween.Stop(hand);
		hand.SetActive(false);
	}

	//// Dragging

	/// <summary>
	/// Puts the object under the pointer, 100 units in front of the main camera.
	/// </summary>
	public static void getMousePosition(this GameObject obj)
	{
		obj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
	}
	/// <summary>
	/// Distance between the two objects on the screen plane (z is left out).
	/// </summary>
	public static float getDistance(this GameObject obj, GameObject other)
	{
		return Vector2.Distance(obj.transform.position, other.transform.position);
	}
	/// <summary>
	/// Whether the object (and everything under it) takes clicks and drags, through its
	/// CanvasGroup, which is added when missing.
	/// </summary>
	public static void EnableDrag(this GameObject obj, bool enable = true)
	{
		GetCanvasGroup(obj).blocksRaycasts = enable;
	}
	public static void EnableDrag(this GameObject[] objs, bool enable = true)
	{
		for (int i = 0; i < objs.Length; i++)
		{
			objs[i].EnableDrag(enable);
		}
	}
	/// <summary>
	/// Shows or hides the object through its CanvasGroup's alpha; it stays active, so a drag on it
	/// goes on.
	/// </summary>
	public static void VisibleObj(this GameObject obj, bool visible)
	{
		GetCanvasGroup(obj).alpha = visible ? 1 : 0;
	}
	static CanvasGroup GetCanvasGroup(GameObject obj)
	{
		CanvasGroup group = obj.GetComponent<CanvasGroup>();
		if (group == null)
		{
			group = obj.AddComponent<CanvasGroup>();
		}
		return group;
	}

	//// Position, rotation and scale

	public static void SetPosition(this GameObject obj, Vector3 pos)
	{
		obj.transform.position = pos;
	}
	public static void SetPosition(this GameObject obj, GameObject target)
	{
		obj.transform.position = target.transform.position;
	}
	public static void SetPosition(this GameObject obj, float x, float y, float z)
	{
		obj.transform.position = new Vector3(x, y, z);
	}
	/// <summary>
	/// Puts the object on target and turns it on or off.
	/// </summary>
	public static void SetPositionAndVisible(this GameObject obj, GameObject target, bool visible)
	{
		obj.transform.position = target.transform.position;
		obj.SetActive(visible);
	}
	public static void SetRotation(this GameObject obj, GameObject target)
	{
		obj.transform.rotation = target.transform.rotation;
	}
	public static void SetScale(this GameObject obj, float scale)
	{
		obj.transform.localScale = new Vector3(scale, scale, scale);
	}
	public static void SetScale(this GameObject obj, float x, float y, float z)
	{
		obj.transform.localScale = new Vector3(x, y, z);
	}
	public static void SetScale(this GameObject obj, GameObject target)
	{
		obj.transform.localScale = target.transform.localScale;
	}
	public static Vector3 GetScale(this GameObject obj)
	{
		return obj.transform.localScale;
	}

	//// Image

	/// <summary>
	/// Alpha of the object's Image colour.
	/// </summary>
	public static float getAlpha(this GameObject obj)
	{
		return obj.GetComponent<Image>().color.a;
	}
	/// <summary>
	/// Sum of the objects' alphas: with n objects, n means all fully shown and 0 all hidden.
	/// </summary>
	public static float getAlpha(this GameObject[] objs)
	{
		float sum = 0;
		for (int i = 0; i < objs.Length; i++)
		{
			sum += objs[i].getAlpha();
		}
		return sum;
	}
	public static void setAlpha(this GameObject obj, float a)
	{
		Image img = obj.GetComponent<Image>();
		Color c = img.color;
		c.a = a;
		img.color = c;
	}
	public static Sprite GetSprite(this GameObject obj)
	{
		return obj.GetComponent<Image>().sprite;
	}
	public static void SetSprite(this GameObject obj, Sprite spr)
	{
		obj.GetComponent<Image>().sprite = spr;
	}
	/// <summary>
	/// Shows spr in a box of size UI units: a size x size square, or, with keepAspect, the box's
	/// own proportions with its longer side made size. The callers pass 100.
	/// </summary>
	public static void SetSprite(this GameObject obj, Sprite spr, int size, bool keepAspect = false)
	{
		obj.SetSprite(spr);
		RectTransform rect = obj.GetComponent<RectTransform>();
		if (rect == null)
		{
			return;
		}
		Vector2 box = rect.sizeDelta;
		float longer = box.x > box.y ? box.x : box.y;
		if (keepAspect && longer > 0)
		{
			rect.sizeDelta = box * (size / longer);
		}
		else
		{
			rect.sizeDelta = new Vector2(size, size);
		}
	}

	//// Tweens (iTween); callback is a method name sent to target when the tween ends

	public static void scaleTo(this GameObject obj, float x, float y, float z, float time, GameObject target = null, string callback = null, object param = null)
	{
		Hashtable args = iTween.Hash("scale", new Vector3(x, y, z), "time", time, "easetype", iTween.EaseType.linear);
		AddCallback(args, target, callback, param);
		iTween.ScaleTo(obj, args);
	}
	/// <summary>
	/// Scales to (x, y, z) and back, over and over, until iTween.Stop.
	/// </summary>
	public static void scaleToLoop(this GameObject obj, float x, float y, float z, float time)
	{
		iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(x, y, z), "time", time, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}
	/// <summary>
	/// Scales evenly from from to to.
	/// </summary>
	public static void popUp(this GameObject obj, float from, float to, float time, GameObject target = null, string callback = null)
	{
		obj.SetScale(from);
		obj.scaleTo(to, to, to, time, target, callback);
	}
	/// <summary>
	/// Moves the object from from's position to to's position.
	/// </summary>
	public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time = 1f, GameObject target = null, string callback = null, object param = null)
	{
		obj.transform.position = from.transform.position;
		Hashtable args = iTween.Hash("position", to.transform.position, "time", time, "easetype", iTween.EaseType.linear);
		AddCallback(args, target, callback, param);
		iTween.MoveTo(obj, args);
	}
	/// <summary>
	/// Fades the Image's alpha from from to to.
	/// </summary>
	public static void FadeTo(this GameObject obj, float from, float to, float time)
	{
		obj.setAlpha(from);
		iTween.FadeTo(obj, iTween.Hash("alpha", to, "time", time, "easetype", iTween.EaseType.linear));
	}
	/// <summary>
	/// Runs a value from from to to; target gets onUpdate with each value, then onComplete.
	/// </summary>
	public static void ValueUpdate(this GameObject obj, float from, float to, float time, GameObject target, string onUpdate, string onComplete)
	{
		iTween.ValueTo(obj, iTween.Hash("from", from, "to", to, "time", time, "easetype", iTween.EaseType.linear,
			"onupdate", onUpdate, "onupdatetarget", target, "oncomplete", onComplete, "oncompletetarget", target));
	}
	static void AddCallback(Hashtable args, GameObject target, string callback, object param)
	{
		if (callback == null)
		{
			return;
		}
		args["oncomplete"] = callback;
		if (target != null)
		{
			args["oncompletetarget"] = target;
		}
		if (param != null)
		{
			args["oncompleteparams"] = param;
		}
	}

	//// Others

	/// <summary>
	/// Whether the object's name is a whole number, as int.Parse reads it.
	/// </summary>
	public static bool NameCheck(this GameObject obj)
	{
		int n;
		return int.TryParse(obj.name, out n);
	}
	/// <summary>
	/// Fills the first n places with 0 to n - 1 in random order and returns the array.
	/// </summary>
	public static int[] GenerateRandArray(this int[] arr, int n)
	{
		int count = System.Math.Min(n, arr.Length);
		for (int i = 0; i < count; i++)
		{
			arr[i] = i;
		}
		for (int i = count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int temp = arr[i];
			arr[i] = arr[j];
			arr[j] = temp;
		}
		return arr;
	}
}
