/*
 * Plays the sea-world menus and levels through their behaviours as a player would: each test
 * builds a scene with Scene.Begin and Scene.Build, wires the Inspector's click and drag entries,
 * then drives it with Host.Click, DragTo and Host.Advance. Results are read from the active
 * scene's name, PlayerPrefs, object visibility and the clip each source of the Player-tagged
 * AudioManager last played. Menu and Ticket build shared scenes; in the ticket scene one coin
 * panel belongs to both SeaWorldTicket and CoinDropManager, and CoinDropManager's startLevel event
 * calls SeaWorldTicket.ShowTicket, joining the two behaviours.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SeaWorldMenuTests
{
	/// <summary>
	/// The name of the scene Host has loaded.
	/// </summary>
	static string Active => SceneManager.GetActiveScene().name;
	/// <summary>
	/// The AudioManager built by Scene.Sounds, found by its Player tag.
	/// </summary>
	static AudioManager Audio => GameObject.FindWithTag("Player").GetComponent<AudioManager>();
	/// <summary>
	/// Builds an object that starts hidden.
	/// </summary>
	static GameObject Off(string name, float x = 0, float y = 0, GameObject parent = null) => Scene.Obj(name, x, y, parent, false);
	/// <summary>
	/// Returns the object so setup can go on, as the dolphin tools add an Animator.
	/// </summary>
	static GameObject Clicks(GameObject go, System.Action call) => go.On(EventTriggerType.PointerClick, call);
	static Text Txt(string name, bool active = true) => Scene.Obj(name, active: active).AddComponent<Text>();
	/// <summary>Objects named 0..n-1, four units apart.</summary>
	static GameObject[] Row(int n, float y, GameObject parent = null) => Enumerable.Range(0, n).Select(i => Scene.Obj(i.ToString(), i * 4 - 6, y, parent)).ToArray();

	/// <summary>
	/// CurLevel is written before the build, so MenuManager sees it when it starts.
	/// </summary>
	static MenuManager Menu(int curLevel)
	{
		Scene.Begin("Menu");
		PlayerPrefs.SetInt("CurLevel", curLevel);
		return Scene.Build<MenuManager>(m =>
		{
			m.dummy = Scene.Obj("dummy");
			m.dummy.EnableDrag(false);
			m.menues = Scene.Objs(3, active: false);
			// Eighteen icons named 0..17, from x -9 to 8.
			m.animals = Scene.Objs(18, -9, 0);
			// Icon 3 loads through LoadLevel with a name and level joined by "_", icon 17 through
			// LoadLevel2 with a plain scene name.
			Clicks(m.animals[3], () => m.LoadLevel("Owl_3"));
			Clicks(m.animals[17], () => m.LoadLevel2("Dressup"));
		});
	}

	[Fact]
	public void MenuIconRisesThenLoadsItsLevel()
	{
		MenuManager menu = Menu(0);
		GameObject owl = menu.animals[3];
		// With no progress saved, starting the menu writes a Level string of all zeros.
		Assert.Equal("0000000000000000000", PlayerPrefs.GetString("Level"));
		Assert.True(menu.menues[0].activeSelf);
		// The click stores 3 from "Owl_3" as CurLevel and lets the dummy take input; at 0.5 s the
		// icon is at scale 1.5 and above y 0.9, and Owl loads only after the full second.
		Assert.True(Host.Click(owl));
		Assert.Equal(3, PlayerPrefs.GetInt("CurLevel"));
		Assert.True(Host.TakesInput(menu.dummy));
		Host.Advance(0.5f);
		Assert.Equal(1.5f, owl.transform.localScale.x, 2);
		Assert.True(owl.transform.position.y > 0.9f);
		Assert.Equal("Menu", Active);
		Host.Advance(0.5f);
		Assert.Equal("Owl", Active);
	}

	[Theory]
	[InlineData(5, 0)]
	[InlineData(6, 1)]
	[InlineData(12, 2)]
	public void MenuShowsThePageOfTheCurrentLevelAndDressupLoadsAtOnce(int curLevel, int page)
	{
		MenuManager menu = Menu(curLevel);
		// Worked: CurLevel 5 shows page 0, 6 shows page 1 and 12 shows page 2, with only one page
		// active.
		Assert.Equal(page, System.Array.FindIndex(menu.menues, m => m.activeSelf));
		Assert.Single(menu.menues, m => m.activeSelf);
		// Dressup loads on the click itself, with no Advance.
		Host.Click(menu.animals[17]);
		Assert.Equal("Dressup", Active);
	}

	[Fact]
	public void HomeTurnsBackToTrackZeroAndASeaWorldButtonOpensTheTicket()
	{
		Scene.Begin("Home");
		SettingsManager settings = Scene.Sounds();
		// Track 2 still plays 0.35 s after HomeManager builds; by 0.45 s track 0 has taken over.
		settings.ChangeBGM(2);
		Scene.Build<HomeManager>(h => h.settingsMngr = settings);
		Host.Advance(0.35f);
		Assert.Equal("bgm2", Scene.Played(a => a.bgmSrc));
		Host.Advance(0.1f);
		Assert.Equal("bgm0", Scene.Played(a => a.bgmSrc));
		MenuIdentify menu = Scene.Build<MenuIdentify>();
		// MenuBtnClick(2) saves LevelNo 2 and opens DolphinTicket.
		Host.Click(Clicks(Scene.Obj("dolphinBtn"), () => menu.MenuBtnClick(2)));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelNo"));
		Assert.Equal("DolphinTicket", Active);
	}

	/// <summary>The ticket scene: the girl, the shop button, and the coin panel whose ticket starts the handing over.</summary>
	static (SeaWorldTicket, CoinDropManager) Ticket(int levelNo)
	{
		Scene.Begin("DolphinTicket");
		PlayerPrefs.SetInt("LevelNo", levelNo);
		SettingsManager settings = Scene.Sounds();
		// coinBG goes to both behaviours below, so the panel the shop button opens is the one the
		// coin ticket closes.
		GameObject coinBG = Off("coinBG"), shop = Scene.Obj("ShopBtn", 5, -4);
		shop.EnableDrag(false);
		SeaWorldTicket sea = Scene.Build<SeaWorldTicket>(s =>
		{
			s.settingmngr = settings; s.coinBG = coinBG; s.ShopBtn = shop;
			s.startPos = Scene.Obj("start", -8, 0); s.midPos = Scene.Obj("mid"); s.endPos = Scene.Obj("end", 8, 0);
			s.girl = Scene.Obj("girl", -8, 0); s.GirlAni = s.girl.AddComponent<Animator>();
			s.arrow = Off("arrow"); s.hand = Off("hand"); s.ticket = Off("ticket", 4, -4);
			Clicks(shop, s.BuyTickets);
			s.ticket.Drags(s.TicketBeginDrag, s.TicketDrag, s.TicketEndDrag);
		});
		CoinDropManager coins = Scene.Build<CoinDropManager>(c =>
		{
			c.settingMngr = settings; c.panel1 = coinBG;
			c.popup1 = Scene.Obj("popup1", parent: coinBG); c.popup2 = Off("popup2");
			c.infoTxt = Txt("infoTxt"); c.revP = Scene.Obj("revP").AddComponent<ParticleSystem>();
			c.coinObj = Off("coin"); c.coinSpr = new Sprite("coin"); c.parent = Scene.Obj("coins", -5, -3).transform;
			c.dropBtn = Scene.Obj("dropBtn", 5, 3); c.ticket = Off("coinTicket");
			Clicks(c.popup1, c.CoinCheck);
			Clicks(c.ticket, c.StartLevel);
			// Clicking the panel's ticket runs StartLevel, whose startLevel event shows
			// SeaWorldTicket's ticket.
			c.startLevel.AddListener(sea.ShowTicket);
		});
		return (sea, coins);
	}

	[Theory]
	[InlineData(1, "PhotoShoot")]
	[InlineData(2, "Dollphin")]
	[InlineData(3, "KillerWhale")]
	[InlineData(4, "DolphinTicket")]
	public void FiveCoinsBuyTheTicketAndTheGirlTakesItToTheChosenLevel(int levelNo, string scene)
	{
		var (sea, coins) = Ticket(levelNo);
		// While the girl walks in, the shop button refuses clicks; after 2 s she is idle and it
		// takes them.
		Assert.False(Host.Click(sea.ShopBtn));
		Host.Advance(2f);
		Assert.Equal("GirlIdle", sea.GirlAni.state);
		Assert.True(Host.Click(sea.ShopBtn));
		Assert.True(sea.coinBG.activeSelf);
		// popup1's click runs CoinCheck, which puts five coins under parent.
		Host.Click(coins.popup1);
		GameObject[] coin = coins.parent.Cast<Transform>().Select(t => t.gameObject).ToArray();
		Assert.Equal(5, coin.Length);
		Assert.All(coin, c => Assert.Equal("coin", c.GetSprite().name));
		// The coins exist only after that click, so their drag entries are attached here instead
		// of in Ticket.
		foreach (GameObject c in coin)
			c.Drags(() => coins.StartDrag(c), coins.Drag, coins.EndDrag);
		Vector3 from = coin[0].transform.position;
		// A drop away from dropBtn sends the coin back to where it started.
		coin[0].DragTo(-9, 3);
		Assert.Equal(from, coin[0].transform.position);
		// The ticket appears only after the fifth coin reaches dropBtn, and each coin dropped
		// there hides.
		foreach (GameObject c in coin)
		{
			Assert.False(coins.ticket.activeSelf);
			c.DragTo(coins.dropBtn);
		}
		Assert.True(coins.ticket.activeSelf && coin.All(c => !c.activeSelf));
		Host.Click(coins.ticket);
		Assert.False(sea.coinBG.activeSelf);
		// Dropped away from the girl, the ticket returns to (4, -4); on the girl it hides and the
		// reveal sound plays.
		sea.ticket.DragTo(-4, -4);
		Assert.Equal(new Vector3(4, -4, 0), sea.ticket.transform.position);
		sea.ticket.DragTo(sea.girl);
		Assert.False(sea.ticket.activeSelf);
		Assert.Equal("revealSrc", Scene.Played(a => a.revealSrc));
		// The chosen level loads 5 s after the hand-over, not at 4.9 s; LevelNo 1 to 3 map to
		// PhotoShoot, Dollphin and KillerWhale, and 4 leaves DolphinTicket active.
		Host.Advance(4.9f);
		Assert.Equal("DolphinTicket", Active);
		Host.Advance(0.1f);
		Assert.Equal(scene, Active);
	}

	[Fact]
	public void CoinsStartAt300AndTheLabelFollowsAddsAndRemovals()
	{
		Scene.Begin();
		CoinUpdate coins = Scene.Build<CoinUpdate>(u =>
		{
			u.coinTxt = Txt("coinTxt"); u.animTxt = Txt("animTxt", false);
			u.pos = Scene.Obj("pos", 5, 5); u.pos1 = Scene.Obj("pos1");
		});
		// With no CoinCount saved, the label starts at 300.
		Assert.Equal("300", coins.coinTxt.text);
		// The +50 shows at once, but the label counts up only after a second and the animated text
		// then hides; RemoveCoin likewise shows 250 after a second and saves it as CoinCount.
		coins.UpdateCoin(50, true);
		Assert.Equal("+50", coins.animTxt.text);
		Assert.Equal("300", coins.coinTxt.text);
		Host.Advance(1f);
		Assert.Equal("350", coins.coinTxt.text);
		Assert.False(coins.animTxt.gameObject.activeSelf);
		coins.RemoveCoin(100);
		Host.Advance(1f);
		Assert.Equal("250", coins.coinTxt.text);
		Assert.Equal(250, PlayerPrefs.GetInt("CoinCount"));
	}

	[Fact]
	public void DolphinToolsUnlockInTurnUntilTheRingsFinish()
	{
		Scene.Begin("Dollphin");
		SettingsManager settings = Scene.Sounds();
		// Replaces the 20 clips Scene.Sounds gives with 40.
		Audio.clips = Scene.Clips("clip", 40);
		DollphinManger d = Scene.Build<DollphinManger>(m =>
		{
			m.settingsMngr = settings;
			// Four tools named 0..3 at x -3 to 0; each opens only after the one before is done.
			m.Tools = Scene.Objs(4, -3, -4);
			foreach (GameObject t in m.Tools)
				Clicks(t, () => m.ObjClk(t)).AddComponent<Animator>();
			m.Ball = Off("Ball"); m.BEll = Off("BEll"); m.Ball1 = Off("Ball1"); m.AnimObj = new[] { Off("bellAnim") };
			m.FishBasket = Off("FishBasket", -5, 0); m.FishEatAnim = Off("FishEatAnim"); m.FishHit = Scene.Obj("FishHit", 5, 0);
			m.DragObj = Off("DragObj"); m.DummyFish = Off("DummyFish"); m.HandAnim = Off("hand"); m.PosArr = Row(3, 3);
			m.RingClickObj = Off("ring"); m.RingAnimLeft = Off("left"); m.RingAnimRight = Off("right");
			m.DoneBtn = Off("DoneBtn"); m.FinalPart = Off("FinalPart");
			m.FishBasket.Drags(() => m.FishBeginDrag(m.FishBasket), m.FishOnDrag, m.FishEndDrag);
			Clicks(m.RingClickObj, m.PlayRingAnim);
		});
		// Tool 1 is refused before tool 0; tool 0 shows the ball and tool 1 the bell.
		Assert.False(Host.Click(d.Tools[1]));
		Host.Click(d.Tools[0]);
		Assert.True(d.Ball.activeSelf);
		Host.Click(d.Tools[1]);
		Assert.True(d.BEll.activeSelf);
		d.BellAnim(d.BEll); // the bell animation's event
		// After the bell's animation event, tool 2 stays locked until a second has passed.
		Assert.False(Host.Click(d.Tools[2]));
		Host.Advance(1f);
		Assert.True(Host.Click(d.Tools[2]));
		// A basket dropped at the centre, away from FishHit, feeds no fish; six drops on FishHit
		// then unlock tool 3 a second later.
		d.FishBasket.DragTo(0, 0);
		Assert.Equal(0, d.FishCount);
		for (int i = 0; i < 6; i++)
			d.FishBasket.DragTo(d.FishHit);
		Assert.False(Host.Click(d.Tools[3]));
		Host.Advance(1f);
		Assert.True(Host.Click(d.Tools[3]));
		// Eleven ring clicks 2 s apart: the 1st, 3rd and other even-index clicks play the left
		// animation, the rest the right, and only after the eleventh do DoneBtn and FinalPart show
		// with the finish sound.
		for (int i = 0; i < 11; i++)
		{
			Assert.False(d.DoneBtn.activeSelf);
			Assert.True(Host.Click(d.RingClickObj));
			Assert.True((i % 2 == 0 ? d.RingAnimLeft : d.RingAnimRight).activeSelf);
			Host.Advance(2f);
		}
		Assert.True(d.DoneBtn.activeSelf && d.FinalPart.activeSelf);
		Assert.Equal("levelFinishSrc", Scene.Played(a => a.levelFinishSrc));
	}

	[Fact]
	public void FishSwimAndTheScannerOnTheAskedFishTakesElevenPhotos()
	{
		Scene.Begin("PhotoShoot");
		SettingsManager settings = Scene.Sounds();
		GameObject move = Scene.Obj("MovePos");
		// Four spots at x -6, -2, 2 and 6, y 3, under MovePos.
		Vector3[] spots = Row(4, 3, move).Select(s => s.transform.position).ToArray();
		DolphinPhoto p = Scene.Build<DolphinPhoto>(d =>
		{
			d.settingsMngr = settings; d.PopupSpr = Scene.Sprites("popup", 3); d.FinalProps = Scene.Sprites("photo", 3);
			// Three fish at x -6, -2 and 2, y -3; PopupImg's name carries the asked fish's index,
			// which the test reads with int.Parse.
			d.FishArr = Row(3, -3); d.MovePos = move; d.PopupImg = Scene.Obj("popup"); d.FinalPopup = Off("FinalPopup");
			d.Scanner = Scene.Obj("Scanner", 0, -6); d.HandAnim = Off("hand"); d.EndPos = Scene.Obj("EndPos");
			d.DoneBtn = Off("DoneBtn"); d.FinalPart = Off("FinalPart");
			d.Scanner.Drags(() => d.OnBeginDrag(d.Scanner), d.OnDrag, d.OnEndDrag);
		});
		// Worked: if fish 1 is asked, the scanner goes to fish 2; no photo is taken and the
		// scanner stays.
		p.Scanner.DragTo(p.FishArr[(int.Parse(p.PopupImg.name) + 1) % 3]);
		Assert.False(p.FinalPopup.activeSelf);
		Assert.True(p.Scanner.activeSelf);
		Host.Advance(1f);
		// A second in, the level's music is track 2.
		Assert.Equal("bgm2", Scene.Played(a => a.bgmSrc));
		for (int lap = 0; lap < 2; lap++)
		{
			// The fish swim in laps: after one more second, and again after two more, each fish
			// stands on a MovePos spot.
			Host.Advance(lap == 0 ? 1f : 2f);
			Assert.All(p.FishArr, f => Assert.Contains(f.transform.position, spots));
		}
		var seen = new System.Collections.Generic.HashSet<int>();
		for (int n = 0; n < 11; n++)
		{
			Assert.False(p.DoneBtn.activeSelf);
			int asked = int.Parse(p.PopupImg.name);
			seen.Add(asked);
			// The asked fish gives its own photo sprite and the scanner hides for the 3 s until
			// the next question; eleven photos finish the level.
			p.Scanner.DragTo(p.FishArr[asked]);
			Assert.Equal("photo" + asked, p.FinalPopup.GetSprite().name);
			Assert.False(p.Scanner.activeSelf);
			Host.Advance(3f);
		}
		Assert.True(p.DoneBtn.activeSelf && p.FinalPart.activeSelf);
		Assert.Contains(2, seen); // the last sprite is asked too
	}

	[Fact]
	public void DeerPopupsOpenInOrderAndTheLastFinishesTheLevel()
	{
		Scene.Begin("Deer");
		// Only level 0 is unlocked, and level 5 is being played.
		PlayerPrefs.SetString("Level", "1000000000000000000");
		PlayerPrefs.SetInt("CurLevel", 5);
		SettingsManager settings = Scene.Sounds();
		DeerPopup d = Scene.Build<DeerPopup>(m =>
		{
			m.settingsMngr = settings;
			m.btns = Scene.Objs(2, -5, 4);
			m.btns.EnableDrag(false);
			m.popups = new[] { Off("earPopup"), Off("eyePopup") };
			// Two rows under the ear popup: bugs to click, and hidden parts that show as the bugs
			// are hit.
			m.earBugs = Row(3, 0, m.popups[0]); m.earBugsParts = Row(3, 0, m.popups[0]).Select(o => { o.SetActive(false); return o; }).ToArray();
			m.eyeReds = new[] { Scene.Obj("eyeL", -2, 1, m.popups[1]), Scene.Obj("eyeR", 2, 1, m.popups[1]) };
			m.drop = Off("drop", 0, -4, m.popups[1]); m.runObj = Off("runObj"); m.animDrop = Off("animDrop"); m.earBuds = Off("earBuds");
			m.arrow = Off("arrow"); m.arrow1 = Off("arrow1"); m.hand = Off("hand");
			m.hAd = Off("hAd"); m.moreBtn = Off("moreBtn"); m.flowerP = Off("flowerP"); m.nextBtn = Off("nextBtn");
			Clicks(m.btns[0], () => m.ShoePopup(0));
			Clicks(m.btns[1], () => { m.ShoePopup(1); m.EnableDrop(); });
			// Copying i into n gives each click its own bug index instead of the loop's last
			// value.
			for (int i = 0; i < 3; i++) { int n = i; Clicks(m.earBugs[n], () => m.EarBugHit(n)); }
			Clicks(m.earBuds, m.NextStep);
			m.drop.Drags(() => m.BeginDragRunObj(m.drop), m.DragRunObj, m.EndDragDrops);
		});
		// The eye button stays locked until the ear popup is done.
		Assert.False(Host.Click(d.btns[1]));
		Assert.True(Host.Click(d.btns[0]));
		// earBuds shows only after the third bug.
		foreach (GameObject bug in d.earBugs)
		{
			Assert.False(d.earBuds.activeSelf);
			Host.Click(bug);
		}
		Assert.True(d.earBugsParts.All(o => o.activeSelf) && d.earBuds.activeSelf);
		Host.Click(d.earBuds);
		Assert.False(d.popups[0].activeSelf);
		Assert.True(Host.Click(d.btns[1]));
		// A drop that misses the eyes comes back shown and fully opaque.
		d.drop.DragTo(0, 4);
		Assert.True(d.drop.activeSelf && d.drop.getAlpha() == 1f);
		Assert.True(d.drop.DragTo(d.eyeReds[0]));
		// Worked: a hit eye fades over two seconds, about half alpha at 1 s and none at 2 s; the
		// finish waits for the second eye.
		Host.Advance(1f);
		Assert.InRange(d.eyeReds[0].getAlpha(), 0.4f, 0.6f);
		Host.Advance(1f);
		Assert.Equal(0f, d.eyeReds[0].getAlpha());
		Assert.False(d.nextBtn.activeSelf);
		Assert.True(d.drop.DragTo(d.eyeReds[1]));
		Host.Advance(2f);
		// Finishing level 5 sets index 6 of the Level string, leaving "1" at 0 and 6, as NextLevel
		// shows level 3 setting index 4.
		Scene.Finished(d, "1000001000000000000");
	}

	[Fact]
	public void EyeBlinksAndTheAnimalCallsNowAndThen()
	{
		Scene.Begin("Home");
		SettingsManager settings = Scene.Sounds();
		// The eye image has one call clip, id 7.
		Image eye = Scene.Build<EyeBlinkControl>(e => { e.gameObject.AddComponent<Image>(); e.clipIds = new[] { 7 }; }).GetComponent<Image>();
		int blinks = 0, shown = 0;
		// Frames are counted as 0.02 s each, so 500 frames make about 10 s.
		for (int f = 1; f <= 500; f++)
		{
			bool was = eye.enabled;
			Host.Frame();
			if (eye.enabled) shown++;
			if (eye.enabled && !was) blinks++;
			// At frame 245 no call has played yet; by frame 500 clip 7 has.
			if (f == 245) Assert.Null(Scene.Played(a => a.specialSrc2));
		}
		// Three to eight blinks, each keeping the image enabled about a quarter second on average.
		Assert.InRange(blinks, 3, 8);
		Assert.InRange(shown * 0.02f / blinks, 0.22f, 0.28f);
		Assert.Equal("clip7", Scene.Played(a => a.specialSrc2));
		// PlayAtOnce1(0) puts clip 0 on specialSrc2; within 15 s the eye's call replaces it with
		// clip 7 again.
		settings.PlayAtOnce1(0);
		Host.Advance(15f);
		Assert.Equal("clip7", Scene.Played(a => a.specialSrc2));
	}

	[Fact]
	public void HammerPlaysClipTwo()
	{
		Scene.Begin("Donkey");
		SettingsManager settings = Scene.Sounds();
		// The hammer sound goes through the settings panel to specialSrc1.
		Scene.Build<HammerSndMngr>(h => h.setingMngr = settings).PlayHammerSnd();
		Assert.Equal("clip2", Scene.Played(a => a.specialSrc1));
	}

	[Fact]
	public void EachSoundPlaysOnItsSourceAndTheMusicChangesOnlyToAnotherTrack()
	{
		Scene.Begin("Home");
		SettingsManager s = Scene.Sounds();
		AudioManager a = Audio;
		// ChangeBGM(0) right after the build plays nothing; ChangeBGM(1) does.
		s.ChangeBGM(0);
		Assert.Null(a.bgmSrc.lastPlayed);
		s.ChangeBGM(1); s.BtnClickSnd(); s.DropSnd(); s.RevealSnd(); s.LevelFinishSnd(); s.PlayAtOnce(3); s.PlayAtOnce1(4);
		s.PlayParticleSnd(5);
		// PlayPartSnd(6) right after PlayParticleSnd(5) leaves particle5 as particleSrc1's last
		// clip; after StopSounds the same call plays particle6.
		s.PlayPartSnd(6);
		Assert.Equal(new[] { "bgm1", "btnClickSrc", "dropSrc", "revealSrc", "levelFinishSrc", "clip3", "clip4", "particle5" },
			new[] { a.bgmSrc, a.btnClickSrc, a.dropSrc, a.revealSrc, a.levelFinishSrc, a.specialSrc1, a.specialSrc2, a.particleSrc1 }.Select(src => src.lastPlayed.name));
		s.StopSounds();
		s.PlayPartSnd(6);
		Assert.Equal("particle6", a.particleSrc1.lastPlayed.name);
	}

	static (SettingsManager, GameObject music, GameObject sound) Panel()
	{
		// The off indicators start hidden; the buttons' click entries call MusicBtn and SoundBtn.
		SettingsManager s = Scene.Build<SettingsManager>(p => { p.musicOff = Off("musicOff"); p.soundOff = Off("soundOff"); }, "SettingPanel");
		return (s, Clicks(Scene.Obj("MusicBtn"), s.MusicBtn), Clicks(Scene.Obj("SoundBtn"), s.SoundBtn));
	}

	[Fact]
	public void MusicAndSoundButtonsMuteAndShowItAndOneAudioManagerIsKept()
	{
		Scene.Begin("Home");
		Scene.Sounds();
		AudioManager a = Audio;
		var (s, music, sound) = Panel();
		Assert.False(s.musicOff.activeSelf || s.soundOff.activeSelf);
		// Music mutes only bgmSrc; Sound mutes all ten effect sources listed below, and each
		// button shows its off indicator.
		Host.Click(music);
		Assert.True(a.bgmSrc.mute && s.musicOff.activeSelf);
		Assert.False(a.dropSrc.mute || s.soundOff.activeSelf);
		Host.Click(sound);
		Assert.True(new[] { a.btnClickSrc, a.settingClickSrc, a.revealSrc, a.dropSrc, a.fireSrc, a.levelFinishSrc, a.particleSrc1, a.particleSrc2, a.specialSrc1, a.specialSrc2 }.All(src => src.mute));
		Assert.True(s.soundOff.activeSelf);
		// After Menu loads and Scene.Sounds runs again, one Player-tagged AudioManager remains,
		// the first one; a new panel shows both off indicators, so mute carries across scenes, and
		// clicking both again unmutes.
		SceneManager.LoadScene("Menu");
		Scene.Sounds();
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Same(a, Audio);
		(s, music, sound) = Panel();
		Assert.True(s.musicOff.activeSelf && s.soundOff.activeSelf);
		Host.Click(music);
		Host.Click(sound);
		Assert.False(a.bgmSrc.mute || a.dropSrc.mute || s.musicOff.activeSelf || s.soundOff.activeSelf);
	}

	[Fact]
	public void AFirstStartPlaysMusicAndSoundsWhenThePanelStartsBeforeTheAudioManager()
	{
		Scene.Begin("Home");
		// Added to an active object, so this panel wakes before the AudioManager is built.
		var s = new GameObject("SettingPanel").AddComponent<SettingsManager>();
		s.musicOff = Off("musicOff"); s.soundOff = Off("soundOff");
		Scene.Sounds(); // the AudioManager wakes, then both start in one frame, this panel first
		// On a first start nothing is muted and neither off indicator shows, and the music button
		// still mutes.
		Assert.False(Audio.bgmSrc.mute || Audio.dropSrc.mute || s.musicOff.activeSelf || s.soundOff.activeSelf);
		s.MusicBtn();
		Assert.True(Audio.bgmSrc.mute && s.musicOff.activeSelf);
	}

	[Fact]
	public void SceneHandlerKeepsTheSceneAndTheTicketSceneStartsItsMusic()
	{
		Scene.Begin("Splash");
		CG_AudioManager music = Scene.Build<CG_AudioManager>(m => m.bgSnd1 = new AudioClip("bgSnd1"));
		CG_SceneHandler h = Scene.Build<CG_SceneHandler>();
		// The handler records the name and build index of the scene it started in.
		Assert.Equal("Splash", h.SceneName);
		Assert.Equal(SceneManager.GetActiveScene().buildIndex, h.SceneNo);
		SceneManager.LoadScene("Menu");
		// On Menu the music object has no AudioSource; on SeaWorldTicket one is added and plays
		// bgSnd1.
		Assert.Null(music.GetComponent<AudioSource>());
		SceneManager.LoadScene("SeaWorldTicket");
		Assert.Equal("bgSnd1", music.GetComponent<AudioSource>().lastPlayed.name);
		// After LoadScene the handler holds the name and index of the scene active at that point.
		h.LoadScene();
		Assert.Equal("SeaWorldTicket", h.SceneName);
		Assert.Equal(SceneManager.GetActiveScene().buildIndex, h.SceneNo);
	}
}
