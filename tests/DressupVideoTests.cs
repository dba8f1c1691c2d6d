/*
 * Builds the dress-up screen around DressupManager, with CG_MediationHandler and VideoAdHandler as
 * its ad side, and drives it by clicks, drags and scrollbar values. Dress wires part buttons, four
 * item slots, one reward button, two popups and the paging arrows. Its arguments pick the scroll
 * panel, whether a video can load, and a PlayerPrefs key set beforehand. The dress tests check
 * model sprites, page contents, arrow states, the reward lock and the kept dress. The last three
 * tests call the video handlers directly.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DressupVideoTests
{
	/// <summary>The kept ad side: the mediation (it loads the first video at its start) and VideoAdHandler.</summary>
	static void Ads()
	{
		// Reset runs before the mediation is built, because the mediation loads the first video
		// when it starts.
		RewardBasedVideoAd.Reset();
		Scene.Build<CG_MediationHandler>();
		Scene.Build<VideoAdHandler>();
	}

	/// <summary>The dress-up: 2 model parts, 4 item slots, p3Groups "32" and "23" of 5 sprites a part, item 4 behind a reward, item 1 click-only.</summary>
	static (DressupManager d, GameObject[] parts, GameObject[] items) Dress(bool scroll = false, bool video = true, string unlocked = null)
	{
		Scene.Begin("Dressup");
		Ads();
		// With the mediation gone no video is ready, so a reward click opens the noVideo popup.
		if (!video) Object.Destroy(CG_MediationHandler.Instance.gameObject);
		// The key is set before the manager is built, so the reward item starts unlocked.
		if (unlocked != null) PlayerPrefs.SetInt(unlocked, 1);
		// items is filled inside the build callback and returned after it.
		GameObject[] parts = Scene.Objs(2, 10, 0), items = null;
		DressupManager d = Scene.Build<DressupManager>(d =>
		{
			d.settingsMngr = Scene.Sounds();
			d.myCamera = Camera.main;
			d.model = Scene.Obj("model");
			d.modelParts = new[] { Scene.Obj("top", 0, 5), Scene.Obj("skirt", 0, 8) };
			d.modelPartImgs = d.modelParts.Select(p => p.GetComponent<Image>()).ToArray();
			// The panel fields are set by name through reflection. Each gets an Animator, whose
			// state the scroll test reads.
			foreach (string f in new[] { "panel2", "panel2S", "panel3", "panel3S" })
				typeof(DressupManager).GetField(f).SetValue(d, Scene.Obj(f).With<Animator>().gameObject);
			// Items sit under the scroll panel or the plain one, depending on scroll.
			GameObject props = Scene.Obj("props", -10, -5, scroll ? d.panel3S : d.panel3);
			d.Panel3PropsParent = props;
			d.panel3Content = props.GetComponent<RectTransform>();
			items = Scene.Objs(4, -10, -5, props);
			foreach (GameObject item in items)
			{
				item.With<ObjManager>();
				// Each item takes drags and also clicks, which go to OnClick.
				item.Drags(() => d.BeginDrag(item), d.OnDrag, d.EndDrag).On(EventTriggerType.PointerClick, () => d.OnClick(item));
			}
			d.rewardBtnsParent = Scene.Obj("rewards");
			GameObject reward = Scene.Obj("Reward", parent: d.rewardBtnsParent);
			reward.With<ObjManager>();
			reward.On(EventTriggerType.PointerClick, () => d.UnlockReward(reward));
			d.popups = new[] { Scene.Obj("video", active: false), Scene.Obj("noVideo", active: false) };
			d.popups[0].On(EventTriggerType.PointerClick, d.PlayVideoAds);
			d.videoAdObj = Scene.Obj("videoAd");
			var ads = d.videoAdObj.AddComponent<VideoAdsManager>();
			ads.onVideoAvailable.AddListener(d.VideoAdAvailable);
			ads.onVideoComplete.AddListener(d.VideoAdComplete);
			// From the tests: the down arrow's -1 shows a part's next page and the up arrow's -2
			// the one before. The part buttons pass their part index.
			d.p3BtnUp = Scene.Obj("up").On(EventTriggerType.PointerClick, () => d.ShowPanel3Props(-2));
			d.p3BtnDown = Scene.Obj("down").On(EventTriggerType.PointerClick, () => d.ShowPanel3Props(-1));
			d.p3BtnUpS = Scene.Obj("upS").On(EventTriggerType.PointerClick, () => d.ShowPanel3Content(0));
			d.p3BtnDownS = Scene.Obj("downS").On(EventTriggerType.PointerClick, () => d.ShowPanel3Content(1));
			// n copies i so each lambda keeps its own index. A for loop's variable is shared by
			// every closure and would read 2 after the loop.
			for (int i = 0; i < 2; i++) { int n = i; parts[i].On(EventTriggerType.PointerClick, () => d.ShowPanel3Props(n)); }
			d.doneBtn = Scene.Obj("doneBtn", active: false).On(EventTriggerType.PointerClick, d.LevelFinished);
			d.nextBtn = Scene.Obj("nextBtn", active: false); d.hAd = Scene.Obj("hAd", active: false); d.moreBtn = Scene.Obj("moreBtn", active: false);
			d.particles = Scene.Objs(3, active: false).Select(p => p.With<ParticleSystem>()).ToArray();
			d.panel3PropsCount = 5; d.hitValue = 1; d.levelMode = "Dress";
			d.isRewardAvailable = true; d.isScrollAvailable = scroll;
			// Each digit is how many items one page of a part shows: part 0 shows 3 then 2, and
			// part 1 shows 2 then 3.
			d.p3Groups = new[] { "32", "23" }; d.propsGaps = new[] { 10f, 10f };
			// Item 4 sits behind a reward, and item 1 only answers clicks.
			d.rewardIds = new[] { 4 }; d.nonDragableIds = new[] { 1 };
			d.modelPropsSpr = Scene.Sprites("model", 10);
			d.panel3PropsSpr = Scene.Sprites("icon", 10);
			// With its icon null, item 2 is expected to show the model sprite of the same index.
			d.panel3PropsSpr[2] = null;
		});
		return (d, parts, items);
	}

	/// <summary>
	/// Returns the names of the active items in order; the tests expect the slots to carry the prop
	/// index they show.
	/// </summary>
	static string[] Shown(GameObject[] items) => items.Where(i => i.activeSelf).Select(i => i.name).ToArray();

	[Fact]
	public void DressingEveryPartShowsDoneFinishingShowsNextAndTheDressIsKept()
	{
		var (d, parts, items) = Dress();
		Host.Click(parts[0]);
		// Item 0 on part 0 puts model sprite 0 on it.
		Assert.True(items[0].DragTo(d.modelParts[0]));
		Assert.Same(d.modelPropsSpr[0], d.modelPartImgs[0].sprite);
		Assert.False(d.doneBtn.activeSelf);
		Host.Click(parts[1]);
		Assert.True(items[0].DragTo(d.modelParts[1]));
		// Part 1's first item is model sprite 5, five (panel3PropsCount) past part 0's, and the
		// choice is kept in CommonManager.dress.
		Assert.Same(d.modelPropsSpr[5], CommonManager.dress[1]);
		// Done shows only once both parts are dressed.
		Assert.True(d.doneBtn.activeSelf);

		Host.Click(d.doneBtn);
		Assert.True(d.nextBtn.activeSelf && d.hAd.activeSelf && d.moreBtn.activeSelf && !d.doneBtn.activeSelf);
		Assert.Equal("levelFinishSrc", Scene.Played(a => a.levelFinishSrc));
		Sprite top = d.modelPropsSpr[0], skirt = d.modelPropsSpr[5];
		// Rebuilding the screen shows the dress chosen before.
		d = Dress().d;
		Assert.Same(top, d.modelPartImgs[0].sprite);
		Assert.Same(skirt, d.modelPartImgs[1].sprite);
	}

	[Fact]
	public void ArrowsPageThroughAPartsGroupsAndOnlyADraggableItemDroppedOnItsPartDresses()
	{
		var (d, parts, items) = Dress();
		Host.Click(parts[0]);
		Assert.Equal(new[] { "0", "1", "2" }, Shown(items));
		Assert.Same(d.modelPropsSpr[2], items[2].GetComponent<Image>().sprite);
		Assert.True(d.p3BtnDown.activeSelf && !d.p3BtnUp.activeSelf);
		// Content height follows the page: 300 for three items, 200 for two.
		Assert.Equal(300, d.panel3Content.sizeDelta.y);
		Host.Click(d.p3BtnDown);
		Assert.Equal(new[] { "3", "4" }, Shown(items));
		Assert.Equal(200, d.panel3Content.sizeDelta.y);
		Assert.True(!d.p3BtnDown.activeSelf && d.p3BtnUp.activeSelf);
		Host.Click(d.p3BtnUp);
		Assert.Equal(new[] { "0", "1", "2" }, Shown(items));

		Vector3 start = items[1].transform.position;
		// Item 1 is click-only, so when dropped on its part it stays where it was.
		items[1].DragTo(d.modelParts[0]);
		Assert.Equal(start, items[1].transform.position);
		Host.Click(parts[1]);
		Assert.Equal(new[] { "5", "6" }, Shown(items));
		// (2, 8) is off the skirt at (0, 8). The item goes back to (-10, -5) and neither part
		// changes.
		items[0].DragTo(2, 8);
		Assert.Equal(new Vector3(-10, -5, 0), items[0].transform.position);
		Assert.NotSame(d.modelPropsSpr[5], d.modelPartImgs[1].sprite);
		Assert.NotSame(d.modelPropsSpr[1], d.modelPartImgs[0].sprite);
		// Changed after the build, the groups take effect on the next part click, and a single
		// page shows no arrows.
		d.p3Groups[1] = "4"; // one page
		Host.Click(parts[1]);
		Assert.False(d.p3BtnDown.activeSelf || d.p3BtnUp.activeSelf);
	}

	[Fact]
	public void ScrollPanelShowsAWholePartAndItsArrowsFollowTheScrollbarOnceSettled()
	{
		var (d, parts, items) = Dress(scroll: true);
		Host.Click(parts[1]);
		Assert.True(d.panel3S.activeSelf && !d.panel3.activeSelf);
		// The scroll panel shows the part's items all at once rather than a page.
		Assert.Equal(new[] { "4", "5", "6", "7" }, Shown(items));
		Assert.True(d.rewardBtns[0].activeInHierarchy);
		Host.Click(d.p3BtnDownS);
		Assert.Equal(470, d.panel3Content.anchoredPosition.y);
		Assert.True(!d.p3BtnDownS.activeSelf && d.p3BtnUpS.activeSelf);
		var bar = new Scrollbar { value = 0.5f };
		// Right after the down step, the arrows do not follow the bar yet. After 0.2 s, the same
		// value of 0.5 shows both arrows.
		d.Scroll3(bar);
		Assert.False(d.p3BtnDownS.activeSelf);
		Host.Advance(0.2f);
		d.Scroll3(bar);
		Assert.True(d.p3BtnDownS.activeSelf && d.p3BtnUpS.activeSelf);
		Assert.True(items[1].DragTo(d.modelParts[1]));
		Host.Click(parts[0]);
		Assert.True(items[0].DragTo(d.modelParts[0]) && Host.Click(d.doneBtn));
		Assert.Equal("Pane3AnimR", d.panel3S.GetComponent<Animator>().state); // the panels on screen go
		Assert.Equal("Pane2AnimR", d.panel2S.GetComponent<Animator>().state);
	}

	[Fact]
	public void ARewardItemIsLockedUntilItsVideoIsWatchedThenStaysUnlocked()
	{
		var (d, parts, items) = Dress();
		Host.Click(parts[0]);
		Host.Click(d.p3BtnDown);
		GameObject reward = d.rewardBtns[0];
		Assert.True(reward.activeInHierarchy);
		// On part 0's second page the reward button covers items[1], which shows item 4.
		Assert.Equal(items[1].transform.position, reward.transform.position);
		// While locked, the reward item takes no drag.
		Assert.False(items[1].DragTo(d.modelParts[0]));

		Host.Click(reward);
		Assert.True(d.popups[0].activeSelf && !d.popups[1].activeSelf);
		// Playing the video closes the popup, hides the reward button and saves Dress0 as 1.
		Host.Click(d.popups[0]);
		Assert.False(d.popups[0].activeSelf || reward.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Dress0"));
		Assert.True(items[1].DragTo(d.modelParts[0]));
		Assert.Same(d.modelPropsSpr[4], d.modelPartImgs[0].sprite);
		Host.Click(d.p3BtnUp);
		Host.Click(d.p3BtnDown);
		// Paging away and back keeps the reward button hidden.
		Assert.False(reward.activeSelf);
	}

	[Fact]
	public void WithoutAVideoTheOtherPopupOpensAndTheItemStaysLocked()
	{
		var (d, parts, items) = Dress(video: false);
		Host.Click(parts[0]);
		Host.Click(d.p3BtnDown);
		Host.Click(d.rewardBtns[0]);
		// With no video, the second popup opens instead and nothing is unlocked.
		Assert.True(d.popups[1].activeSelf && !d.popups[0].activeSelf);
		Assert.False(items[1].DragTo(d.modelParts[0]));
	}

	/// <summary>
	/// Either the game-wide key or the item's own reward key frees the item before the screen
	/// opens.
	/// </summary>
	[Theory]
	[InlineData("GAME_UNLOCK")]
	[InlineData("Dress0")]
	public void ARewardItemIsFreeWithTheGameUnlockedOrItsRewardSaved(string unlocked)
	{
		var (d, parts, items) = Dress(unlocked: unlocked);
		Host.Click(parts[0]);
		Host.Click(d.p3BtnDown);
		Assert.False(d.rewardBtns[0].activeSelf);
		Assert.True(items[1].DragTo(d.modelParts[0]));
		Assert.Same(d.modelPropsSpr[4], d.modelPartImgs[0].sprite);
	}

	[Fact]
	public void VideoAdHandlerShowsTheLoadedVideoRewardsOnceLetsGoOnCloseAndLoadsTheNext()
	{
		Scene.Begin();
		Ads();
		int rewarded = 0;
		// With a video already loaded, the callback runs once straight away, and another video is
		// loaded after it.
		VideoAdHandler.Instance.ShowRewardVideo(() => rewarded++);
		Assert.Equal(1, rewarded);
		Assert.True(VideoAdHandler.Instance.IsRewardedVideoAvailable());
		CG_MediationHandler.Instance.ShowRewardBasedVideo(); // another show: no handler of its left to reload
		// Once a video is shown this way, nothing reloads and the earlier callback is not run
		// again.
		Assert.False(VideoAdHandler.Instance.IsRewardedVideoAvailable());
		Assert.Equal(1, rewarded);
	}

	[Fact]
	public void VideoAdHandlerWithNoVideoAsksForOneAndCallsNobodyAndWithoutMediationHasNone()
	{
		Scene.Begin();
		Ads();
		// Uses up the video loaded at start.
		CG_MediationHandler.Instance.ShowRewardBasedVideo();
		int rewarded = 0;
		// With none loaded, the callback is not run, but a load is asked for, so a video is ready
		// afterwards.
		VideoAdHandler.Instance.ShowRewardVideo(() => rewarded++);
		Assert.Equal(0, rewarded);
		Assert.True(VideoAdHandler.Instance.IsRewardedVideoAvailable());
		// Without the mediation, neither handler reports a video.
		Object.Destroy(CG_MediationHandler.Instance.gameObject);
		Assert.False(VideoAdHandler.Instance.IsRewardedVideoAvailable());
		Assert.False(VideoAdHandlerExample.IsRewardedVideoAvailable());
	}

	[Fact]
	public void VideoAdHandlerExampleShowsTheLoadedVideoOnceAndWithNoneAsksForOne()
	{
		Scene.Begin();
		Ads();
		int rewarded = 0;
		// The example handler shows the loaded video once but does not load the next one.
		VideoAdHandlerExample.ShowRewardVideo(() => rewarded++);
		Assert.Equal(1, rewarded);
		Assert.False(VideoAdHandlerExample.IsRewardedVideoAvailable());
		// A second call finds no video, runs nothing and asks for one.
		VideoAdHandlerExample.ShowRewardVideo(() => rewarded++);
		Assert.Equal(1, rewarded);
		Assert.True(VideoAdHandlerExample.IsRewardedVideoAvailable());
	}
}
