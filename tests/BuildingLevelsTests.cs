using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingLevelsTests
{
	/// <summary>The Owl level as its scene wires it: 10 woods, 2 owls and 10 pulue pieces dragged onto hitObj.</summary>
	static (OwlManager owl, GameObject[] woods, GameObject[] owls, GameObject[] pulues) Owl()
	{
		Scene.Begin("Owl");
		PlayerPrefs.SetString("Level", "1000000000000000000");
		PlayerPrefs.SetInt("CurLevel", 3);
		SettingsManager settings = Scene.Sounds();
		GameObject woodGroup = Scene.Obj("woods", -5, -3), puluesGroup = Scene.Obj("pulues", 5, -3);
		GameObject[] woods = Scene.Objs(10, -5, -3, woodGroup), owls = Scene.Objs(2, 0, -4), pulues = Scene.Objs(10, 5, -3, puluesGroup);
		owls.EnableDrag(false);
		puluesGroup.EnableDrag(false);
		OwlManager owl = Scene.Build<OwlManager>(o =>
		{
			o.settingsMngr = settings;
			o.owls = owls; o.woods = woodGroup; o.pulues = puluesGroup;
			o.hitObj = Scene.Obj("hitObj", 0, 3);
			o.hand = Scene.Obj("hand"); o.arrow = Scene.Obj("arrow");
			o.nextBtn = Scene.Obj("nextBtn", active: false); o.moreBtn = Scene.Obj("moreBtn", active: false);
			o.flowerP = Scene.Obj("flowerP", active: false); o.hAd = Scene.Obj("hAd", active: false);
			o.woodAsEnd = Scene.Objs(22, 0, 3, active: false);
			foreach (GameObject piece in woods.Concat(owls).Concat(pulues))
				piece.Drags(() => o.WoodBeginDrag(piece), o.WoodDrag, o.WoodEndDrag);
		});
		return (owl, woods, owls, pulues);
	}

	[Fact]
	public void OwlLevelPlaysToItsFinishAndUnlocksTheNextLevel()
	{
		var (owl, woods, owls, pulues) = Owl();
		foreach (GameObject piece in woods.Concat(owls).Concat(pulues))
			Assert.True(piece.DragTo(owl.hitObj));
		Host.Advance(1.5f);

		Assert.Equal(22, owl.curStep);
		Assert.All(owl.woodAsEnd, w => Assert.True(w.activeSelf));
		Assert.True(owl.nextBtn.activeSelf && owl.moreBtn.activeSelf && owl.flowerP.activeSelf && owl.hAd.activeSelf);
		Assert.Equal("1000100000000000000", PlayerPrefs.GetString("Level"));
		Assert.Equal("levelFinishSrc", Scene.Played(a => a.levelFinishSrc));
	}
}
