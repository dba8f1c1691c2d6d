using UnityEngine;

/// <summary>
/// State shared across scenes (level unlocks, the dress-up choices, the no-ads claim) and helpers
/// the levels share. "Level" in PlayerPrefs holds one char a level, '1' meaning unlocked.
/// </summary>
public static class CommonManager
{
	public static int curLevel;
	/// <summary>
	/// Set by a no-ads purchase until PurchaseCoins.dayCheck dates it.
	/// </summary>
	public static bool isClaimed;
	/// <summary>
	/// The sprite chosen for each model part of the dress-up, by part index (up to 20 parts); null
	/// where nothing was chosen.
	/// </summary>
	public static Sprite[] dress = new Sprite[20];

	// The dress-up's item panel: the items checkHeight measures, the panel, the items' parent and
	// that parent's starting local y.
	public static GameObject[] Btns;
	public static GameObject panel3, resize;
	public static float parentStartY;

	/// <summary>
	/// Appends n locked levels to the string in PlayerPrefs under key.
	/// </summary>
	public static void AddLevels(string key, int n)
	{
		PlayerPrefs.SetString(key, PlayerPrefs.GetString(key) + new string('0', n));
	}
	/// <summary>
	/// Level n is done: unlocks level n + 1, lengthening "Level" with locked levels if it is too
	/// short.
	/// </summary>
	public static void UpdateLevels(int n)
	{
		char[] levels = PlayerPrefs.GetString("Level").PadRight(n + 2, '0').ToCharArray();
		levels[n + 1] = '1';
		PlayerPrefs.SetString("Level", new string(levels));
	}
	/// <summary>
	/// A copy of prefab under parent at position, shown and showing sprite.
	/// </summary>
	public static GameObject CreateGameObject(GameObject prefab, Sprite sprite, Vector3 position, Transform parent)
	{
		GameObject obj = Object.Instantiate(prefab, parent);
		obj.transform.position = position;
		obj.SetSprite(sprite);
		obj.SetActive(true);
		return obj;
	}
	public static void SetSprite(GameObject obj, Sprite sprite, int size)
	{
		obj.SetSprite(sprite, size);
	}
	/// <summary>
	/// Shows sprite on the dress-up item btn, one of the page's items (others), which sit under
	/// parent in panel3; checkHeight then measures that page.
	/// </summary>
	public static void SetSpriteG(GameObject btn, Sprite sprite, GameObject panel, GameObject parent, GameObject[] others)
	{
		btn.SetSprite(sprite);
		panel3 = panel;
		resize = parent;
		Btns = others;
	}
	/// <summary>
	/// Makes the items' parent as tall as its shown items together and puts it back at its
	/// starting height, so a new page starts at the top.
	/// </summary>
	public static void checkHeight()
	{
		float height = 0;
		for (int i = 0; i < Btns.Length; i++)
		{
			if (Btns[i] != null && Btns[i].activeSelf)
			{
				height += Btns[i].GetComponent<RectTransform>().sizeDelta.y;
			}
		}
		RectTransform rect = resize.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
		Vector3 pos = resize.transform.localPosition;
		resize.transform.localPosition = new Vector3(pos.x, parentStartY, pos.z);
	}
}
