/*
 * Drives the zoo mini-game managers (washing, feeding, bucket, crocodile, gerofy, hippo, seal,
 * whale, fish catching and fish cleaning) through scripted input, then checks what each one shows,
 * hides, locks or raises. Every test calls Begin first to load the level's settings into the
 * shared static field, then uses Build to create a manager. Build lays blank placeholders on the
 * manager, and the test's wiring lambda then fills the manager's fields through helpers such as
 * Tool, Kit, Wheel and Mouths. Drags, clicks and Host.Advance then play the level: drags run the
 * manager's own handlers, and Host.Advance lets timed steps finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;

public class WashFeedTests
{
	/// <summary>
	/// Shared by every helper through Build and replaced by Begin; a test that skips Begin would
	/// build on whatever an earlier test left here.
	/// </summary>
	static SettingsManager settings;

	/// <summary>
	/// Must run before any Build, because the placeholder step reads this settings object.
	/// </summary>
	static void Begin() { settings = Scene.Level("Zoo"); }

	/// <summary>T with the settings panel and blank placeholders (the finish ones and DoneBtn hidden), then wired.</summary>
	static T Build<T>(Action<T> wire) where T : MonoBehaviour
	{
		// Placeholders go in before wire, so objects the helpers read off the manager already
		// exist when wiring runs, such as tabBtn, wheelHit, water, bucket and cupPos.
		return Scene.Build<T>(m => { Scene.Placeholders(m, settings, "DoneBtn"); wire(m); });
	}

	/// <summary>A tool (ObjManager with its id) carrying a particle and a hidden part that touches the targets.</summary>
	static GameObject Tool(int id, float x, float y, GameObject parent = null)
	{
		GameObject t = Scene.Obj("tool" + id, x, y, parent);
		var m = t.AddComponent<ObjManager>();
		// Managers pick a tool's role from this id: the wash order below is by id, and the fish
		// tests read the hooked fish's id back from here.
		m.myID = id;
		m.myParticle = Scene.Obj("fx", x, y, t).AddComponent<ParticleSystem>();
		// Writes into an existing slot, so ObjManager must already hold a myParts array; the part
		// starts inactive and turns visible when the tool carries something.
		m.myParts[0] = Scene.Obj("part", x, y, t, false);
		return t;
	}

	static GameObject[] Drawn(GameObject[] objs, string name, float alpha = 1)
	{
		// Each sprite is named by prefix plus index (for example "chase1" or "tool0"), so tests
		// can tell objects apart by sprite name; alpha 0 makes dust, bubbles and drops start
		// unseen.
		for (int i = 0; i < objs.Length; i++) { objs[i].SetSprite(new Sprite(name + i)); objs[i].setAlpha(alpha); }
		return objs;
	}

	/// <summary>One drag holding the object over at for n pointer moves.</summary>
	static bool Rub(GameObject go, GameObject at, int n = 300)
	{
		// Every move sits on the same point, so the count sets how much work is done: 125 moves
		// over one patch leaves its drop at alpha 0.5, and 50 moves on a cleaning layer fills the
		// bar to 0.5. The result is false when the drag is not taken.
		return Host.Drag(go, Enumerable.Repeat(at.transform.position, n).ToArray());
	}

	/// <summary>Wash tools (ids 0..n-1) over two dust patches one unit apart, bubbles (and drops) dry.</summary>
	static void Kit(dynamic m, int n, bool drops = true)
	{
		// Tool i sits at (i, -4) with id i, so the first three ids act as shower, scrubber and
		// soap.
		m.cleanObjs = Enumerable.Range(0, n).Select(i => Tool(i, i, -4)).ToArray();
		m.dusts = Scene.Objs(2, 0, 2);
		m.bubbles = Drawn(Scene.Objs(2, 0, 2), "bubble", 0);
		// Drops are optional because the crocodile kit runs with two tools and no drops.
		if (drops) m.drops = Drawn(Scene.Objs(2, 0, 2), "drop", 0);
		// The foreach variable is fresh on each pass, so each tool's begin handler receives that
		// tool itself.
		foreach (GameObject t in m.cleanObjs) t.Drags(() => m.CleanBeginDrag(t), () => m.CleanDrag(), () => m.CleanEndDrag());
	}

	/// <summary>The five passes: shower, scrubber, shower, soap, shower.</summary>
	static void Wash(GameObject[] tools, GameObject at)
	{
		// Ids 0, 1, 0, 2, 0 give shower, scrubber, shower, soap, shower; each pass must be
		// accepted, so a tool used out of turn fails the test.
		foreach (int t in new[] { 0, 1, 0, 2, 0 }) Assert.True(Rub(tools[t], at));
	}

	/// <summary>The tool, n parts to carry to the wheel at (5, 0), and the tab button (locked) wired to EnableCleanObjs.</summary>
	static void Wheel(dynamic m, int n)
	{
		// Id 9 keeps the wheel tool apart from wash tool ids 0 to 2.
		GameObject tool = Tool(9, 0, -4), tab = m.tabBtn;
		m.toolMngr = tool.GetComponent<ObjManager>();
		m.chases = Drawn(Scene.Objs(n, -6, 0), "chase");
		// The wheel copies start hidden at (5, 0); one appears as each part is dropped on the
		// wheel.
		m.chasesWheel = Scene.Objs(n, 5, 0, active: false);
		((GameObject)m.wheelHit).SetPosition(5, 0, 0);
		// The tab starts locked, and its click reaches EnableCleanObjs only once the manager
		// unlocks it; clicking before every part is carried fails.
		tab.EnableDrag(false);
		tab.On(EventTriggerType.PointerClick, () => m.EnableCleanObjs());
		tool.Drags(() => m.ToolBeginDrag(), () => m.ToolDrag(), () => m.ToolEndDrag());
	}

	/// <summary>Each part picked up by the tool and dropped on the wheel in one drag.</summary>
	static void Carry(dynamic m)
	{
		// The tool's btn is dragged, so btn must be the tool object itself.
		GameObject tool = ((ObjManager)m.toolMngr).btn, wheel = m.wheelHit;
		foreach (GameObject part in m.chases)
			Assert.True(Host.Drag(tool, tool.transform.position, part.transform.position, wheel.transform.position));
	}

	/// <summary>Two mouths with their popups and bars, and the food sprites.</summary>
	static void Mouths(dynamic m, int foods)
	{
		m.foodSprs = Scene.Sprites("food", foods);
		m.mouths = new[] { Scene.Obj("mouth0", -3, 3, active: false), Scene.Obj("mouth1", 3, 3, active: false) };
		m.popups = Scene.Objs(2, active: false);
		m.popupImgs = Scene.Objs(2);
		m.progressBars = Scene.Objs(2, active: false);
		m.bars = Scene.Objs(2);
		// Bars start at x scale 0; each request served adds 0.2, so five rounds fill a bar.
		foreach (GameObject b in m.bars) b.SetScale(0, 1, 1);
		// The per-mouth state arrays are created here with length 2 because the managers index
		// them directly.
		m.eatStep = new int[2]; m.curEatIds = new int[2]; m.isEatings = new bool[2]; m.isEatFinished = new bool[2];
	}

	static dynamic Feeder(bool one, int max)
	{
		// maxFoodId also sets how many food sprites exist, so the ids in requests stay within
		// foodSprs.
		Action<dynamic> wire = f => { f.maxFoodId = max; Mouths(f, max); };
		// The cast lets both branches share one type; the caller gets the manager as dynamic.
		return one ? Build<FeedManager1>(f => wire(f)) : (MonoBehaviour)Build<FeedManager>(f => wire(f));
	}

	static SeelManager Seal()
	{
		return Build<SeelManager>(s =>
		{
			// Seals get three foods, ids 0 to 2, each with its own effect in the seal test.
			Mouths(s, 3);
			s.balls = Scene.Objs(2, active: false);
			s.rings = Scene.Objs(2, active: false);
		});
	}

	/// <summary>The food id that mouth m's popup shows.</summary>
	static int Asked(dynamic f, int m)
	{
		// Maps the popup's sprite back to its index in foodSprs; Array.IndexOf gives -1 when the
		// sprite is not among them.
		return Array.IndexOf((Sprite[])f.foodSprs, ((GameObject)f.popupImgs[m]).GetSprite());
	}

	/// <summary>A piece of food id (else the asked one), named by its id, dragged from the bucket to mouth m.</summary>
	static GameObject Give(dynamic f, int m, int id = -1)
	{
		// An id below zero means "whatever mouth m asks for now".
		if (id < 0) id = Asked(f, m);
		GameObject food = Scene.Obj(id.ToString(), 0, -3);
		food.SetSprite((Sprite)f.foodSprs[id]);
		food.Drags(() => f.FoodBeginDrag(food), () => f.FoodDrag(), () => f.FoodEndDrag());
		// The drag is only checked for having run; whether the food was taken is judged by the
		// caller through its visibility, the popup or eatStep.
		Assert.True(food.DragTo((GameObject)f.mouths[m]));
		return food;
	}

	/// <summary>Both mouths fed what they ask, 2 s a round, while they ask; the rounds.</summary>
	static int FeedAll(dynamic f)
	{
		int rounds = 0;
		// Loops while mouth 0's popup shows, counting rounds; only mouth 0 is checked, so both
		// mouths must finish together.
		for (; ((GameObject)f.popups[0]).activeSelf; rounds++)
		{
			Assert.False(Give(f, 0).activeSelf);
			Assert.False(Give(f, 1).activeSelf);
			// Two seconds lets both mouths finish eating; a mouth still eating sends food back.
			Host.Advance(2);
		}
		return rounds;
	}

	static CleanToolManager Clean()
	{
		return Build<CleanToolManager>(c => Kit(c, 3));
	}

	[Fact]
	public void WashRunsShowerScrubberShowerSoapShowerThenStartsFeeding()
	{
		Begin();
		CleanToolManager c = Clean();
		bool feed = false;
		c.StartFeed.AddListener(() => feed = true);
		c.StartClean();
		Wash(c.cleanObjs, c.dusts[0]);
		Assert.True(feed);
		Assert.False(c.cleanTools.activeSelf);
		Assert.All(c.dusts.Concat(c.bubbles), d => Assert.True(d.getAlpha() <= 0));
		Assert.All(c.cleanObjs, t => Assert.False(Host.TakesInput(t)));
	}

	[Fact]
	public void WashToolsWorkOnlyInTurnAndTheBarShowsTheSummedAlphas()
	{
		Begin();
		CleanToolManager c = Clean();
		Rub(c.cleanObjs[0], c.dusts[0]); // not switched on yet: does nothing
		Assert.Equal(0f, c.drops.getAlpha());
		c.StartClean();
		Assert.False(Rub(c.cleanObjs[1], c.dusts[0]));
		// At (-3, 2) only the first patch is in reach, and 125 moves wet it halfway.
		Rub(c.cleanObjs[0], Scene.Obj("left", -3, 2), 125); // only patch 0 in reach: half wet
		Assert.Equal(0.5f, c.drops[0].getAlpha(), 3);
		Assert.Equal(0f, c.drops[1].getAlpha());
		// The bar is the summed drop alpha over two patches: (0.5 + 0) / 2 = 0.25.
		Assert.Equal(0.25f, c.bar.transform.localScale.x, 3);
	}

	/// <summary>
	/// The requests run out at five rounds: maxFoodId 4 gives 4 rounds and a bar of 0.8, while 5
	/// and 6 both give 5 rounds and a full bar of 1.0.
	/// </summary>
	[Theory]
	[InlineData(false, 4, 4)]
	[InlineData(false, 5, 5)]
	[InlineData(false, 6, 5)]
	[InlineData(true, 4, 4)]
	[InlineData(true, 6, 5)]
	public void FeedingServesEachMouthItsTableOfRequestsThenEndsTheLevel(bool one, int maxFoodId, int foods)
	{
		Begin();
		dynamic f = Feeder(one, maxFoodId);
		bool ended = false;
		((UnityEvent)f.LevelEnd).AddListener(() => ended = true);
		f.StartFeeding();
		Assert.Equal(foods, FeedAll(f));
		Assert.True(ended);
		Assert.False(((GameObject)f.foodBuckets).activeSelf);
		Assert.Equal(0.2f * foods, ((GameObject)f.bars[1]).transform.localScale.x, 3);
	}

	[Theory]
	[InlineData("Feed")]
	[InlineData("Feed1")]
	[InlineData("Seal")]
	public void AWrongFoodOrABusyMouthSendsTheFoodBack(string kind)
	{
		Begin();
		// The seal manager is used without a StartFeeding call; its popups must already be asking.
		dynamic f = kind == "Seal" ? Seal() : Feeder(kind == "Feed1", 6);
		if (kind != "Seal") f.StartFeeding();
		int asked = Asked(f, 0), kinds = f.foodSprs.Length;
		// Adding one modulo the food count always gives a different id, wrapping at the end: asked
		// 5 of 6 gives 0.
		Give(f, 0, (asked + 1) % kinds); // wrong food
		Assert.True(((GameObject)f.popups[0]).activeSelf);
		Assert.False(((GameObject)f.runObj).activeSelf);
		Give(f, 0);
		// The first correct piece started eating, so this second one is sent back and eatStep
		// stays 1.
		Give(f, 0, asked); // right food, but the mouth is still eating
		Assert.Equal(1, (int)f.eatStep[0]);
		Host.Advance(2);
		Give(f, 0);
		Assert.Equal(2, (int)f.eatStep[0]);
	}

	static BucketManager Bucket()
	{
		return Build<BucketManager>(b =>
		{
			// Both mouths start active; bucketEnds are the hidden bucket-at-mouth images shown
			// while a mouth eats.
			b.mouths = new[] { Scene.Obj("mouth0", -3, 3), Scene.Obj("mouth1", 3, 3) };
			b.bucketEnds = Scene.Objs(2, 0, 3, active: false);
			b.bucket.SetActive(false);
			b.bucket.Drags(b.BucketBeginDrag, b.BucketDrag, b.BucketEndDrag);
		});
	}

	[Fact]
	public void BucketFeedsEachMouthForThreeSecondsThenGoesToNext()
	{
		Begin();
		BucketManager b = Bucket();
		bool next = false;
		b.GoToNext.AddListener(() => next = true);
		b.EnableBucket();
		foreach (int m in new[] { 0, 1 })
		{
			Assert.True(b.bucket.DragTo(b.mouths[m]));
			Assert.True(b.bucketEnds[m].activeSelf && !b.bucket.activeSelf);
			// Three seconds at each mouth brings the bucket back and hides that mouth's end image.
			Host.Advance(3);
			Assert.True(b.bucket.activeSelf && !b.bucketEnds[m].activeSelf);
		}
		Assert.True(next);
		Assert.False(Host.TakesInput(b.bucket));
	}

	[Fact]
	public void BucketOnAFedMouthOrOnNoMouthComesBackUnused()
	{
		Begin();
		BucketManager b = Bucket();
		b.EnableBucket();
		Vector3 start = b.bucket.transform.position;
		b.bucket.DragTo(b.mouths[0]);
		Host.Advance(3);
		b.bucket.DragTo(b.mouths[0]); // fed already
		b.bucket.DragTo(0, -5); // no mouth
		Assert.True(b.bucket.activeSelf && !b.bucketEnds[0].activeSelf);
		// A refused drop returns the bucket to its starting position.
		Assert.Equal(start, b.bucket.transform.position);
	}

	static CrocodileManager Croc()
	{
		// With two wash tools and no drops, the crocodile uses id 1 (soap) and then id 0 (shower).
		return Build<CrocodileManager>(c => { Wheel(c, 2); Kit(c, 2, false); });
	}

	[Fact]
	public void CrocodilePartsGoOnTheWheelThenSoapShowerAndFeedingToTheFinish()
	{
		Begin();
		CrocodileManager c = Croc();
		dynamic f = Feeder(false, 6);
		c.Feeding.AddListener(() => f.StartFeeding());
		((UnityEvent)f.LevelEnd).AddListener(c.LevelEnd);
		Carry(c);
		// Wheel copies take the carried parts' sprites in order, and a copy still hidden reads as
		// null.
		Assert.Equal(new[] { "chase0", "chase1" }, c.chasesWheel.Select(w => w.activeSelf ? w.GetSprite().name : null));
		Assert.True(Host.Click(c.tabBtn));
		Assert.True(Rub(c.cleanObjs[1], c.dusts[0]));
		Assert.True(Rub(c.cleanObjs[0], c.dusts[0]));
		FeedAll(f);
		Scene.Finished(c);
	}

	[Fact]
	public void CrocodileMissedPartStaysOnTheToolAndTheTabAndShowerWaitTheirTurn()
	{
		Begin();
		CrocodileManager c = Croc();
		GameObject tool = c.toolMngr.btn;
		tool.DragTo(c.chases[0]);
		tool.DragTo(0, 5); // misses the wheel
		// A missed drop leaves the tool at the part it picked up, still carrying it.
		Assert.Equal(c.chases[0].transform.position, tool.transform.position);
		Assert.True(c.toolMngr.myParts[0].activeSelf && !c.chasesWheel[0].activeSelf);
		Assert.False(Host.Click(c.tabBtn));
		tool.DragTo(c.wheelHit);
		Assert.True(c.chasesWheel[0].activeSelf);
		Carry(c);
		Assert.True(Host.Click(c.tabBtn));
		Assert.False(Rub(c.cleanObjs[0], c.dusts[0])); // soap first
	}

	static GerofyManager Gerofy(string level)
	{
		return Build<GerofyManager>(g =>
		{
			// The level name picks the ending: "Panda" raises NextStep and leaves nextBtn hidden,
			// while other names finish the level.
			g.levelName = level;
			Wheel(g, 3);
			Kit(g, 3);
			g.mouths = new[] { Scene.Obj("mouth", 0, 5, active: false) };
			g.grasses = Drawn(Scene.Objs(2, -3, -2), "grass");
			g.grasses.EnableDrag(false);
			// Each grass passes itself to GrassBeginDrag; the grasses start locked until the wash
			// is done.
			foreach (GameObject gr in g.grasses) gr.Drags(() => g.GrassBeginDrag(gr), g.GrassDrag, g.GrassEndDrag);
		});
	}

	[Theory]
	[InlineData("Gerofy")]
	[InlineData("Panda")]
	public void GerofyWheelWashAndGrassFinishOrHandOnToNextStepForPanda(string level)
	{
		Begin();
		GerofyManager g = Gerofy(level);
		bool next = false;
		g.NextStep.AddListener(() => next = true);
		Carry(g);
		Assert.All(g.chasesWheel, w => Assert.True(w.activeSelf));
		Assert.True(Host.Click(g.tabBtn));
		Wash(g.cleanObjs, g.dusts[0]);
		// Every grass goes to the single mouth, with two seconds of eating before the next.
		foreach (GameObject grass in g.grasses) { Assert.True(grass.DragTo(g.mouths[0])); Host.Advance(2); }
		Assert.Equal(level == "Panda", next);
		if (!next) Scene.Finished(g);
		else Assert.False(g.nextBtn.activeSelf);
	}

	[Fact]
	public void GerofyMissedGrassComesBackAndGrassWaitsWhileTheMouthEats()
	{
		Begin();
		GerofyManager g = Gerofy("Gerofy");
		// Moving the second part next to the first puts both within reach of one drag, yet only
		// the first is taken to the wheel.
		g.chases[1].SetPosition(-5.8f, 0, 0);
		GameObject tool = g.toolMngr.btn;
		Host.Drag(tool, tool.transform.position, new Vector3(-5.9f, 0, 0), g.wheelHit.transform.position); // two parts in reach
		Assert.True(g.chasesWheel[0].activeSelf && g.chases[1].activeSelf);
		Carry(g);
		Assert.True(Host.Click(g.tabBtn));
		Wash(g.cleanObjs, g.dusts[0]);
		g.grasses[0].DragTo(0, -5); // no mouth
		Assert.True(g.grasses[0].activeSelf && g.grasses[0].getAlpha() == 1);
		g.grasses[0].DragTo(g.mouths[0]);
		// A second grass is refused while the mouth is still eating the first.
		Assert.False(g.grasses[1].DragTo(g.mouths[0]));
		Host.Advance(2);
		Assert.True(g.grasses[1].DragTo(g.mouths[0]));
	}

	static HippoManager Hippo(string level, CleanToolManager clean, out GameObject[] hippos)
	{
		// A local is used because an out parameter cannot be captured inside a lambda; it is
		// copied to hippos after Build returns.
		GameObject[] hs = null;
		HippoManager h = Build<HippoManager>(m =>
		{
			m.levelName = level;
			Wheel(m, 2);
			m.water.SetPosition(0, 5, 0);
			m.shawer = Tool(0, -3, -3);
			m.shawer.SetActive(false);
			m.shawer.Drags(() => m.ShawerBeginDrag(m.shawer), m.ShawerDrag, m.ShawerEndDrag);
			// The hippoes container starts locked, and the two hippos are created as its children.
			m.hippoes.EnableDrag(false);
			hs = new[] { Tool(0, 3, -3, m.hippoes), Tool(1, 4, -3, m.hippoes) };
			foreach (GameObject hp in hs) hp.Drags(() => m.HippoBeginDrag(hp), m.HippoDrag, m.HippoEndDrag);
			m.hipposEnd = Scene.Objs(2, 0, 5, active: false);
			// The hippo manager's StartClean event starts the separate wash kit's pass sequence.
			m.StartClean.AddListener(clean.StartClean);
		});
		hippos = hs;
		return h;
	}

	[Fact]
	public void HippoShowerFillsTheWaterHipposGoInThenWashAndFeedToTheFinish()
	{
		Begin();
		CleanToolManager c = Clean();
		dynamic f = Feeder(false, 6);
		HippoManager h = Hippo("Hippo", c, out GameObject[] hippos);
		c.StartFeed.AddListener(() => f.StartFeeding());
		((UnityEvent)f.LevelEnd).AddListener(h.LevelEnd);
		Assert.True(Host.Click(h.tabBtn));
		Assert.True(h.shawer.DragTo(h.water));
		// Hippos are refused until the water has filled, which takes five seconds after the shower
		// reaches it.
		Assert.False(hippos[0].DragTo(h.water)); // the water is not filled yet
		Host.Advance(5);
		Assert.Equal(1f, h.water1.getAlpha(), 3);
		foreach (GameObject hp in hippos) Assert.True(hp.DragTo(h.water));
		Assert.All(h.hipposEnd, e => Assert.True(e.activeSelf));
		Assert.True(Host.Click(h.tabBtn));
		Carry(h);
		Assert.All(h.chasesWheel, w => Assert.True(w.activeSelf));
		Wash(c.cleanObjs, c.dusts[0]);
		FeedAll(f);
		Scene.Finished(h);
	}

	[Fact]
	public void RabitStartsTheWashAtOnceAndTheToolFillsTheWheel()
	{
		Begin();
		CleanToolManager c = Clean();
		// The "Rabit" level skips the hippo stage: the hippo end images show at once and the wash
		// begins with tool 0 only.
		HippoManager h = Hippo("Rabit", c, out _);
		Assert.All(h.hipposEnd, e => Assert.True(e.activeSelf));
		Assert.True(Host.TakesInput(c.cleanObjs[0]) && !Host.TakesInput(c.cleanObjs[1]));
		Carry(h);
		Assert.All(h.chasesWheel, w => Assert.True(w.activeSelf));
		Assert.True(Host.TakesInput(h.tabBtn));
	}

	[Fact]
	public void SealsEatFiveAskedFoodsEachWithTheFoodsEffectThenTheLevelFinishes()
	{
		Begin();
		SeelManager s = Seal();
		var seen = new HashSet<int>();
		for (int round = 0; round < 5; round++)
		{
			int[] ids = { Asked(s, 0), Asked(s, 1) };
			Give(s, 0); Give(s, 1);
			// After one second each mouth shows its food's effect: id 0 a ball, id 1 a ring, id 2
			// a mouth at half scale.
			Host.Advance(1);
			for (int m = 0; m < 2; m++)
			{
				seen.Add(ids[m]);
				Assert.Equal(ids[m] == 0, s.balls[m].activeSelf);
				Assert.Equal(ids[m] == 1, s.rings[m].activeSelf);
				Assert.Equal(ids[m] == 2 ? 0.5f : 1f, s.mouths[m].transform.localScale.x, 1);
			}
			Host.Advance(1);
		}
		// Over five rounds the requests must cover all three foods.
		Assert.Equal(3, seen.Count);
		Scene.Finished(s);
	}

	[Fact]
	public void WhaleBarFillsWithFiveDropsNearTheFishThenCompletes()
	{
		Begin();
		WhaleEating w = Build<WhaleEating>(e =>
		{
			e.Fish.SetPosition(0, 4, 0);
			e.Food.SetPosition(0, -4, 0);
			e.Bar.SetScale(0, 1, 1);
			e.closesprs = new Sprite("closed");
			e.Food.Drags(() => e.beginDrag(e.Food), e.onDrag, e.endDrag);
		});
		bool done = false;
		w.onComplete.AddListener(() => done = true);
		// A drop 3 units from the fish counts as a miss: the fish shows its closed sprite, Runobj
		// stays at the origin and the bar stays empty.
		w.Food.DragTo(3, 4); // 3 from the fish
		Assert.Equal("closed", w.Fish.GetSprite().name);
		Assert.Equal(Vector3.zero, w.Runobj.transform.position);
		Assert.Equal(0f, w.Bar.transform.localScale.x);
		for (int i = 1; i <= 5; i++)
		{
			Assert.False(done);
			Assert.True(w.Food.DragTo(w.Fish));
			// Each of the five drops on the fish adds 0.2 to the bar, reaching 1.0 on the fifth.
			Assert.Equal(0.2f * i, w.Bar.transform.localScale.x, 3);
		}
		Assert.True(done && !w.Food.activeSelf);
		Assert.Equal("levelFinishSrc", Scene.Played(a => a.levelFinishSrc));
	}

	static FishManager Fish()
	{
		return Build<FishManager>(f =>
		{
			f.cupFish = Drawn(Scene.Objs(2, -4, 0), "fish");
			f.startPoss = Scene.Objs(2, -4, 0);
			f.endPos = Scene.Objs(2, 4, 1);
			// Each fish id has its own tank: id 0 shows in tankSFish on the left, and id 1 in
			// tankBFish on the right.
			f.tankPos = new[] { Scene.Obj("tank0", -6, -4), Scene.Obj("tank1", 6, -4) };
			f.tankSFish = Scene.Objs(1, active: false);
			f.tankBFish = Scene.Objs(1, active: false);
			f.cupPos.SetPosition(0, 4, 0);
			f.dummyFish.SetActive(false);
			f.rewP = Scene.Obj("rewP").AddComponent<ParticleSystem>();
			f.tool = Tool(0, 0, -4);
			f.cupTool = Tool(0, 0, 3);
			f.cupTool.EnableDrag(false);
			f.cupTool.SetActive(false);
			f.tool.Drags(() => f.ToolBeginDrag(f.tool), f.ToolDrag, f.ToolEndDrag);
			// Both tools share the begin and move handlers but end differently: the first hooks a
			// fish at the cup, and the cup tool delivers it to a tank.
			f.cupTool.Drags(() => f.ToolBeginDrag(f.cupTool), f.ToolDrag, f.Tool1EndDrag);
		});
	}

	[Fact]
	public void FishAreHookedFromTheCupAndCarriedEachToItsTankThenTheLevelFinishes()
	{
		Begin();
		FishManager f = Fish();
		Vector3 at = f.cupFish[1].transform.position;
		Host.Advance(1);
		// The cup fish move without any input, so after one second their positions differ.
		Assert.NotEqual(at, f.cupFish[1].transform.position);
		for (int n = 0; n < 2; n++)
		{
			Assert.True(f.tool.DragTo(f.cupPos));
			// Hooking takes about four seconds; then the cup tool shows the fish and carries its
			// id in myID.
			Host.Advance(4.1f);
			Assert.True(f.cupToolFish.activeSelf);
			int id = f.cupTool.GetComponent<ObjManager>().myID;
			Assert.False(f.cupFish[id].activeSelf);
			Assert.True(f.cupTool.DragTo(f.tankPos[id]));
			GameObject shown = (id == 0 ? f.tankSFish : f.tankBFish)[0];
			Assert.Equal("fish" + id, shown.activeSelf ? shown.GetSprite().name : null);
		}
		Assert.False(f.tool.DragTo(f.cupPos)); // no fish is left to hook
		Scene.Finished(f);
	}

	[Fact]
	public void FishGoesOnlyIntoItsOwnTankAndTheCupToolWaitsForIt()
	{
		Begin();
		FishManager f = Fish();
		f.tool.DragTo(0, 0); // misses the cup
		Host.Advance(4.1f);
		Assert.True(f.tool.activeSelf && !f.cupTool.activeSelf);
		f.tool.DragTo(f.cupPos);
		// Until the hooked fish arrives, the cup tool takes no drag.
		Assert.False(f.cupTool.DragTo(f.tankPos[0])); // no fish on it yet
		Host.Advance(4.1f);
		int id = f.cupTool.GetComponent<ObjManager>().myID;
		// A drop on the other fish's tank shows nothing and leaves the cup tool holding the fish.
		Assert.True(f.cupTool.DragTo(f.tankPos[1 - id])); // the other tank
		Assert.False(f.tankSFish[0].activeSelf || f.tankBFish[0].activeSelf);
		Assert.True(f.cupTool.activeSelf);
	}

	[Fact]
	public void TheCupToolTakesNoDragUntilTheNextFishArrives()
	{
		Begin();
		FishManager f = Fish();
		f.tool.DragTo(f.cupPos);
		Host.Advance(4.1f);
		int id = f.cupTool.GetComponent<ObjManager>().myID;
		Assert.True(f.cupTool.DragTo(f.tankPos[id]));
		f.tool.DragTo(f.cupPos);
		Assert.False(f.cupTool.DragTo(f.tankPos[id]));
	}

	static FishCleaningManager FishClean()
	{
		return Build<FishCleaningManager>(f =>
		{
			f.Tools = Drawn(Scene.Objs(4, -2, -4), "tool");
			foreach (GameObject t in f.Tools)
			{
				Scene.Obj("fx", parent: t, active: false).AddComponent<ParticleSystem>();
				t.Drags(() => f.BeginDrag(t), f.OnDrag, f.EndDrag);
			}
			// Layers are cleaned in order; only the last one starts visible.
			f.DustOrder = Drawn(Scene.Objs(4, 0, 3), "dust", 0);
			f.DustOrder[3].setAlpha(1);
			f.dragSprs = Scene.Sprites("drag", 4);
		});
	}

	[Fact]
	public void FishCleaningToolsWorkInOrderThenDoneShows()
	{
		Begin();
		FishCleaningManager f = FishClean();
		for (int t = 0; t < 4; t++)
		{
			Assert.All(f.Tools.Skip(t + 1), later => Assert.False(Host.TakesInput(later)));
			// 110 moves are enough to finish one layer, after which that tool locks and the next
			// one unlocks.
			Assert.True(Rub(f.Tools[t], f.DustOrder[t], 110));
			Assert.False(Host.TakesInput(f.Tools[t]));
		}
		Assert.True(f.DoneBtn.activeSelf && !f.Panel.activeSelf);
	}

	[Fact]
	public void FishCleaningBarFollowsTheLayerAndTheToolComesBackAsItWas()
	{
		Begin();
		FishCleaningManager f = FishClean();
		Assert.True(Rub(f.Tools[0], f.DustOrder[0], 50));
		// 50 moves take the bar halfway; on release the tool returns to its start at (-2, -4) with
		// its first sprite and its particle child off.
		Assert.Equal(0.5f, f.Bar.transform.localScale.x, 3);
		Assert.Equal(new Vector3(-2, -4, 0), f.Tools[0].transform.position);
		Assert.Equal("tool0", f.Tools[0].GetSprite().name);
		Assert.False(f.Tools[0].transform.GetChild(0).gameObject.activeSelf);
	}
}
