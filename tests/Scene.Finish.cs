using UnityEngine;
using Xunit;

public static partial class Scene
{
	/// <summary>"Level" once level 3 is done.</summary>
	public const string NextLevel = "1000100000000000000";

	/// <summary>What the player sees at a level's finish: the four buttons, the finish sound and the levels string.</summary>
	public static void Finished(MonoBehaviour m, string level = NextLevel)
	{
		foreach (string b in new[] { "hAd", "moreBtn", "flowerP", "nextBtn" })
			Assert.True(((GameObject)m.GetType().GetField(b).GetValue(m)).activeSelf, b);
		Assert.Equal("levelFinishSrc", Played(a => a.levelFinishSrc));
		Assert.Equal(level, PlayerPrefs.GetString("Level"));
	}
}
