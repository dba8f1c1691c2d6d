/*
 * Drives the shop and the timer through their scene behaviours and checks what the player sees and
 * what PlayerPrefs keeps. Shop resets the store, its two prices and the static store controller,
 * can write an earlier no-ads purchase, then builds the mediation handler and one shop visit
 * through Visit. A purchase is a click on a popup's yes button after StoreStandIn.SetPaying(true).
 * Log captures console output so failures are checked by their messages. Timer clears
 * TimerManager's static pending action before building one, and the last test answers the time
 * fetch with a local HTTP server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using CompleteProject;
using elvara;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTimerTests
{
	/// <summary>The shop as its scene wires it: Purchaser and PurchaseCoins on one object, each popup's yes button buys, the ad mediation running.</summary>
	static PurchaseCoins Shop(int noAdsDaysAgo = -1, bool iOS = false)
	{
		Scene.Begin();
		StoreStandIn.Reset();
		StoreStandIn.SetPrice(Purchaser.PRODUCT_NOADS, 1.99m, "USD");
		StoreStandIn.SetPrice(Purchaser.PRODUCT_UNLOCK, 4.99m, "USD");
		// m_StoreController is static, so without nulling it a controller from an earlier test
		// would carry into this test's Purchaser.
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		CommonManager.isClaimed = false;
		if (noAdsDaysAgo >= 0)
		{
			PlayerPrefs.SetInt("GAME_NOADS", 1);
			// Stores the purchase time as noAdsDaysAgo days before now, in the Convert string form
			// the first Fact parses back; for example, 8 puts the purchase past the seven days.
			PlayerPrefs.SetString("7DAYSCHECK", Convert.ToString(DateTime.Now.AddDays(-noAdsDaysAgo)));
		}
		RewardBasedVideoAd.Reset();
		// Built before the visit; tests read CG_MediationHandler.Instance to see whether a
		// purchase removed it.
		Scene.Build<CG_MediationHandler>();
		return Visit(iOS);
	}

	/// <summary>The Purchaser and PurchaseCoins of one visit to the shop, the store left as it is.</summary>
	static PurchaseCoins Visit(bool iOS)
	{
		PurchaseCoins shop = null;
		// Everything is wired inside the build callback while the object is still inactive, so
		// Purchaser and PurchaseCoins find their fields set when they wake and start.
		Scene.Build<Purchaser>(p =>
		{
			p.isIOS = iOS; p.BundleIdIOS = "bundle";
			p.PrizeTxts = new[] { new GameObject("price1").AddComponent<Text>(), new GameObject("price2").AddComponent<Text>() };
			shop = p.gameObject.AddComponent<PurchaseCoins>();
			shop.info_txt = new[] { new GameObject("info1").AddComponent<Text>(), new GameObject("info2").AddComponent<Text>() };
			// Objs names each row's two buttons "0" and "1"; the ok buttons start hidden and
			// appear only after a purchase succeeds.
			shop.okBtn = Scene.Objs(2, active: false); shop.yesBtn = Scene.Objs(2); shop.noBtn = Scene.Objs(2);
			shop.removeAdsBtn = Scene.Obj("removeAdsBtn"); shop.unlockall_btn = Scene.Obj("unlockall_btn");
			shop.yesBtn[0].On(EventTriggerType.PointerClick, shop.buyNoAds);
			shop.yesBtn[1].On(EventTriggerType.PointerClick, shop.buyUnlockAll);
		});
		return shop;
	}

	/// <summary>What the game writes to the console while the action runs.</summary>
	static string Log(Action action)
	{
		TextWriter was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// The finally puts the old writer back even when the action throws, so later tests still
		// write to the real console.
		try { action(); } finally { Console.SetOut(was); }
		return log.ToString();
	}

	[Fact]
	public void PaidNoAdsPurchaseRemovesAdsForSevenDays()
	{
		PurchaseCoins shop = Shop();
		// Each price label reads currency code, a space, then the price.
		Assert.Equal("USD 1.99", shop.GetComponent<Purchaser>().PrizeTxts[0].text);
		Assert.Equal("USD 4.99", shop.GetComponent<Purchaser>().PrizeTxts[1].text);
		Assert.True(shop.removeAdsBtn.activeSelf);

		StoreStandIn.SetPaying(true);
		// Click reports whether the button took the click.
		Assert.True(Host.Click(shop.yesBtn[0]));

		Assert.Equal(1, PlayerPrefs.GetInt("GAME_NOADS"));
		// The saved 7DAYSCHECK must lie within the last minute, so the seven days count from the
		// purchase.
		Assert.InRange(DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("7DAYSCHECK")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
		Assert.False(shop.removeAdsBtn.activeSelf);
		Assert.True(shop.okBtn[0].activeSelf);
		Assert.Equal("Ads Removed Successfully for 7 Days.", shop.info_txt[0].text);
		// Compared with == instead of Assert.Null, which lets a destroyed Unity object count as
		// null.
		Assert.True(CG_MediationHandler.Instance == null);
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_UNLOCK"));
	}

	[Theory]
	[InlineData(6, true)]
	[InlineData(8, false)]
	public void NoAdsLastsSevenDaysThenTheButtonComesBack(int daysAgo, bool stillNoAds)
	{
		PurchaseCoins shop = Shop(daysAgo);
		// Six days after the purchase the flag stays 1 and the button stays hidden; after eight
		// the flag is back to 0 and the button shows again.
		Assert.Equal(stillNoAds ? 1 : 0, PlayerPrefs.GetInt("GAME_NOADS"));
		Assert.Equal(!stillNoAds, shop.removeAdsBtn.activeSelf);
	}

	[Fact]
	public void PaidUnlockAllUnlocksEverything()
	{
		PurchaseCoins shop = Shop();
		StoreStandIn.SetPaying(true);
		Assert.True(Host.Click(shop.yesBtn[1]));

		Assert.Equal(1, PlayerPrefs.GetInt("GAME_UNLOCK"));
		Assert.False(shop.unlockall_btn.activeSelf);
		Assert.Equal("Unlocked All Successfully.", shop.info_txt[1].text);
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_NOADS"));
		Assert.True(shop.removeAdsBtn.activeSelf);
	}

	[Fact]
	public void UnpaidPurchasesFailAndGrantNothing()
	{
		PurchaseCoins shop = Shop();
		// No SetPaying(true) here, so the store refuses both purchases.
		string log = Log(() => { Host.Click(shop.yesBtn[0]); Host.Click(shop.yesBtn[1]); });

		// Splitting yields one more piece than the message occurs, so the subtraction counts it:
		// two clicks, two failures.
		Assert.Equal(2, log.Split("Inside Purchase Manager : FAILED").Length - 1);
		Assert.False(PlayerPrefs.HasKey("GAME_NOADS") || PlayerPrefs.HasKey("GAME_UNLOCK") || PlayerPrefs.HasKey("7DAYSCHECK"));
		Assert.True(shop.removeAdsBtn.activeSelf && shop.unlockall_btn.activeSelf);
		Assert.False(shop.okBtn[0].activeSelf || shop.okBtn[1].activeSelf);
		Assert.True(CG_MediationHandler.Instance != null);
	}

	[Fact]
	public void UnknownProductFailsAndRestoreOffAppleIsNotSupported()
	{
		Purchaser store = Shop().GetComponent<Purchaser>();
		StoreStandIn.SetPaying(true);
		// RestorePurchases runs with isIOS false, Shop's default.
		string log = Log(() => { store.BuyConsumable(); store.RestorePurchases(); });

		Assert.Contains("BuyProductID: FAIL", log);
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log);
		Assert.False(PlayerPrefs.HasKey("GAME_NOADS") || PlayerPrefs.HasKey("GAME_UNLOCK"));
	}

	[Fact]
	public void PaidPurchasesOnASecondVisitUpdateTheShopOnScreenAlsoOnIOS()
	{
		// The first visit sets up the store with isIOS true; after Menu loads, Visit builds a
		// second Purchaser and PurchaseCoins on the same store state.
		Shop(iOS: true);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
		PurchaseCoins shop = Visit(true);
		StoreStandIn.SetPaying(true);
		Host.Click(shop.yesBtn[0]);
		Host.Click(shop.yesBtn[1]);
		Purchaser.PRODUCT_NOADS = "no_ads"; Purchaser.PRODUCT_UNLOCK = "unlock_all";
		// Both bought products must show on this second visit's buttons.
		Assert.False(shop.removeAdsBtn.activeSelf || shop.unlockall_btn.activeSelf);
		Assert.True(shop.okBtn[0].activeSelf && shop.okBtn[1].activeSelf);
	}

	static TimerManager Timer()
	{
		Scene.Begin();
		// delayedAction is static and would otherwise hold an action queued by an earlier test.
		TimerManager.delayedAction = null;
		return Scene.Build<TimerManager>();
	}

	[Fact]
	public void KeptTimerRunsTheActionOnceAfterItsDelay()
	{
		TimerManager timer = Timer();
		int runs = 0;
		timer.Reset(() => runs++, 1f);
		Host.Advance(0.9f);
		Assert.Equal(0, runs);

		// Loading another scene leaves the pending action in place: at 1.1 s it has run once, and
		// two more seconds do not repeat it.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Zoo");
		Host.Advance(0.2f);
		Assert.Equal(1, runs);
		Host.Advance(2f);
		Assert.Equal(1, runs);
		Assert.True(TimerManager.instance == timer);
	}

	[Fact]
	public void SecondTimerDestroysItselfAndResetClearsThePendingAction()
	{
		TimerManager timer = Timer();
		// Build returns the second component, which is == null because it destroyed itself; the
		// first stays the instance.
		Assert.True(Scene.Build<TimerManager>() == null);
		Assert.True(TimerManager.instance == timer);

		int runs = 0;
		timer.Reset(() => runs++, 0.5f);
		// Reset with no arguments drops the 0.5 s action before it is due.
		timer.Reset();
		Host.Advance(1f);
		Assert.Equal(0, runs);
	}

	[Fact]
	public async Task LeaveAppIsClearedOnlyWhenTheTimeServerAnswers()
	{
		TimerManager timer = Timer();
		// Port 0 asks the system for a free port; the listener stops at once, so the URL points at
		// a port with nothing answering.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		UniversalTimeFetcher.Instance.timeServerUrl = url;

		TimerManager.isLeaveApp = true;
		// With no server the call returns zero and isLeaveApp stays set.
		Assert.Equal(TimeSpan.Zero, timer.GetTimeInternetAvailable());
		Assert.True(TimerManager.isLeaveApp);

		using (var server = new HttpListener())
		{
			server.Prefixes.Add(url);
			server.Start();
			Task answer = server.GetContextAsync().ContinueWith(c => c.Result.Response.Close());  // HttpListener sends the Date header
			// The call returns zero even while the server is up, so the clearing is checked only
			// after the server's answer has been sent.
			Assert.Equal(TimeSpan.Zero, timer.GetTimeInternetAvailable());
			await answer.WaitAsync(TimeSpan.FromSeconds(5));
		}
		Assert.False(TimerManager.isLeaveApp);
	}
}
