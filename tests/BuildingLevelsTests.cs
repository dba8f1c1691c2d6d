/*
 * Builds seven levels (Owl, Bison, Donkey, Monkey, Lizard, Tortoy, Pack) by wiring each manager's
 * pieces to its drag handlers inside Scene.Build, then plays them with simulated drags, clicks and
 * time steps. Each builder returns the wired manager. The tests assert which end objects show,
 * where pieces end up, and whether Scene.Finished accepts the result. Every level has a
 * playthrough test. The miss tests drop a piece off its target and expect it back at the spot
 * Scene.Objs gave it. A DragTo that returns false is read as a piece that took no drag, which is
 * how locked steps are checked.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BuildingLevelsTests
{
	/// <summary>
	/// Takes direct children only, in transform index order. Tests index into this array, so
	/// Kids(g)[i] is the i-th child under g.
	/// </summary>
	static GameObject[] Kids(GameObject g) => Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject).ToArray();

	/// <summary>An ObjManager on each piece, its myID read from its name (modulo n).</summary>
	static GameObject[] Ids(GameObject[] pieces, int n = 99)
	{
		// int.Parse throws if a name is not an integer, so only pieces with numeric names fit
		// here. With n = 2, the names 0 to 3 give myIDs 0, 1, 0, 1.
		foreach (GameObject p in pieces) p.AddComponent<ObjManager>().myID = int.Parse(p.name) % n;
		return pieces;
	}

	static void Drags(GameObject[] pieces, Action<GameObject> begin, Action drag, Action end)
	{
		// The begin handler receives the piece it was hooked on, while drag and end are shared by
		// all pieces. Each foreach iteration has its own p, so every lambda keeps its own piece.
		foreach (GameObject p in pieces) p.Drags(() => begin(p), drag, end);
	}

	/// <summary>The Owl level as its scene wires it: 10 woods, 2 owls and 10 pulue pieces dragged onto hitObj.</summary>
	static (OwlManager owl, GameObject[] woods, GameObject[] owls, GameObject[] pulues) Owl()
	{
		// The settings are handed to Scene.Placeholders inside the build callback.
		SettingsManager settings = Scene.Level("Owl");
		GameObject woodGroup = Scene.Obj("woods", -5, -3), puluesGroup = Scene.Obj("pulues", 5, -3);
		GameObject[] woods = Scene.Objs(10, -5, -3, woodGroup), owls = Scene.Objs(2, 0, -4), pulues = Scene.Objs(10, 5, -3, puluesGroup);
		// Owls and the pulue group start locked. The miss test shows the owls open only once all
		// ten woods are in, and the pulues stay shut while an owl is still out.
		owls.EnableDrag(false);
		puluesGroup.EnableDrag(false);
		OwlManager owl = Scene.Build<OwlManager>(o =>
		{
			o.owls = owls; o.woods = woodGroup; o.pulues = puluesGroup;
			o.hitObj = Scene.Obj("hitObj", 0, 3);
			// There are 22 end woods, one per piece (10 woods, 2 owls, 10 pulues). The finish test
			// expects all of them shown and curStep at 22.
			o.woodAsEnd = Scene.Objs(22, 0, 3, active: false);
			Scene.Placeholders(o, settings);
			Drags(woods.Concat(owls).Concat(pulues).ToArray(), o.WoodBeginDrag, o.WoodDrag, o.WoodEndDrag);
		});
		return (owl, woods, owls, pulues);
	}

	[Fact]
	public void OwlLevelPlaysToItsFinishAndUnlocksTheNextLevel()
	{
		var (owl, woods, owls, pulues) = Owl();
		// The order is woods, then owls, then pulues. Each group has to be complete before the
		// next takes a drag, so this order matters.
		foreach (GameObject piece in woods.Concat(owls).Concat(pulues))
			Assert.True(piece.DragTo(owl.hitObj));
		// Time moves 1.5 s before curStep and the end woods are read.
		Host.Advance(1.5f);

		Assert.Equal(22, owl.curStep);
		Assert.All(owl.woodAsEnd, w => Assert.True(w.activeSelf));
		Scene.Finished(owl);
	}

	[Fact]
	public void OwlMissGoesBackAndCountsNothingAndLockedPiecesTakeNoDrag()
	{
		var (owl, woods, owls, pulues) = Owl();
		// Owls are locked before any wood is placed.
		Assert.False(owls[0].DragTo(owl.hitObj));
		// (0, 1.9) lies short of hitObj at (0, 3). The drag is taken but counts nothing, and the
		// wood returns to its start at (-5, -3).
		Assert.True(woods[0].DragTo(0, 1.9f));
		Assert.Equal(new Vector3(-5, -3, 0), woods[0].transform.position);
		Assert.False(owl.woodAsEnd[0].activeSelf);
		foreach (GameObject w in woods.Skip(1)) w.DragTo(owl.hitObj);
		// With nine of ten woods in, the owls are still locked; placing the tenth opens them.
		Assert.False(owls[0].DragTo(owl.hitObj));
		Assert.True(woods[0].DragTo(owl.hitObj) && owls[0].DragTo(owl.hitObj));
		// Pulues stay locked while only one of the two owls is placed.
		Assert.False(pulues[0].DragTo(owl.hitObj));
	}

	/// <summary>Three sand spots under their wood slots, three fence slots, the pig; woods, fence and pig locked.</summary>
	static BisonManager Bison()
	{
		SettingsManager s = Scene.Level("Bison");
		return Scene.Build<BisonManager>(b =>
		{
			b.toolMngr = Scene.Obj("tool", -6, -3).AddComponent<ObjManager>();
			b.toolMngr.myParts[0] = Scene.Obj("scoop", -6, -3, b.toolMngr.btn, false);
			b.sands = Scene.Objs(3, -2, 0, active: false);
			b.woodsEnd = Scene.Objs(3, -2, 0, active: false);
			b.sandsEnd = Scene.Objs(3, 5, 3, active: false);
			b.barderEnds = Scene.Objs(3, -2, 2, active: false);
			Scene.Placeholders(b, s, "runObj pigEnd");
			// Woods, fence and pig start locked. The playthrough opens them in turn: digging, then
			// laying wood, then fencing.
			new[] { b.woods, b.border, b.pig }.EnableDrag(false);
			b.toolMngr.btn.Drags(b.ToolBeginDrag, b.ToolDrag, b.ToolEndDrag);
			// Woods get myIDs 0, 1, 2 from their names. WoodBeginDrag is given each piece's
			// ObjManager rather than the GameObject.
			Drags(Ids(Scene.Objs(3, -5, -5, b.woods)), w => b.WoodBeginDrag(w.GetComponent<ObjManager>()), b.WoodDrag, b.WoodEndDrag);
			b.border.Drags(b.BarderBeginDrag, b.BarderDrag, b.BarderEndDrag);
			b.pig.Drags(() => b.PigBeginDrag(b.pig), b.PigDrag, b.PigEndDrag);
		});
	}

	/// <summary>
	/// Drags the tool through three points: its own position, the sand spot, then drop. The tool
	/// passes over the sand before release, and the method returns what Host.Drag reports.
	/// </summary>
	static bool Scoop(BisonManager b, GameObject sand, Vector3 drop)
	{
		GameObject tool = b.toolMngr.btn;
		return Host.Drag(tool, tool.transform.position, sand.transform.position, drop);
	}

	[Fact]
	public void BisonLevelDigsLaysWoodFencesAndBringsThePigHome()
	{
		BisonManager b = Bison();
		// Every scoop is dropped on the first end spot, yet all three end spots show afterwards.
		// So the end spots appear one per scoop, not by where the tool lands.
		foreach (GameObject sand in b.sands) Assert.True(Scoop(b, sand, b.sandsEnd[0].transform.position));
		// The tool hides once all three sands are out.
		Assert.True(b.sandsEnd.All(e => e.activeSelf) && !b.toolMngr.btn.activeSelf);
		GameObject[] woods = Kids(b.woods);
		// Wood i goes to slot i.
		for (int i = 0; i < 3; i++) Assert.True(woods[i].DragTo(b.woodsEnd[i]));
		Assert.True(b.woodsEnd.All(e => e.activeSelf) && b.sands.All(e => !e.activeSelf));
		// The slots are 0, 0, 1; the repeated 0 is a drop on a slot that is already filled.
		foreach (int slot in new[] { 0, 0, 1 }) Assert.True(b.border.DragTo(b.barderEnds[slot]));
		Assert.False(b.pig.DragTo(b.pigEnd)); // a fence on a placed slot does not count
		Assert.True(b.border.DragTo(b.barderEnds[2]));
		// Only after the fourth drop, on slot 2, are all three fence ends shown and the fence
		// hidden.
		Assert.True(b.barderEnds.All(e => e.activeSelf) && !b.border.activeSelf);
		Assert.True(b.pig.DragTo(b.pigEnd));
		Assert.True(b.pigEnd.activeSelf && !b.pig.activeSelf);
		Scene.Finished(b);
	}

	[Fact]
	public void BisonMissedScoopGoesBackToItsSpotAndLockedPhasesTakeNoDrag()
	{
		BisonManager b = Bison();
		// Before any digging, wood, fence and pig all refuse drags. The || stops at the first
		// true, which fails the assert anyway.
		Assert.False(Kids(b.woods)[0].DragTo(b.woodsEnd[0]) || b.border.DragTo(b.barderEnds[0]) || b.pig.DragTo(b.pigEnd));
		Assert.True(Scoop(b, b.sands[0], new Vector3(0, 3, 0)));
		// A missed scoop leaves the tool at the sand it passed, not at its start (-6, -3). The
		// next drag starts from there.
		Assert.Equal(b.sands[0].transform.position, b.toolMngr.btn.transform.position);
		Assert.False(b.sandsEnd[0].activeSelf);
		Assert.True(b.toolMngr.btn.DragTo(b.sandsEnd[0]));
		// One scoop shows only the first end spot.
		Assert.True(b.sandsEnd[0].activeSelf && !b.sandsEnd[1].activeSelf);
	}

	/// <summary>4 circle woods, 3 walls of 8 woods, 16 nails, hammer, roof, bucket, 3 grasses, the donkey.</summary>
	static DonkeyManager Donkey()
	{
		SettingsManager s = Scene.Level("Donkey");
		return Scene.Build<DonkeyManager>(d =>
		{
			d.circles = Scene.Objs(4, -4, 0);
			d.circelWoods = Scene.Objs(4, -4, 0, active: false);
			// 47 end slots match the 47 pieces wired with Wood handlers below: 4 circle woods, 3 ×
			// 8 wall woods, 16 nails, hammer, top and donkey. The finish test expects every slot
			// past index 3 to be shown.
			d.woodAsEnd = Scene.Objs(47, -20, 4, active: false);
			d.houseHit = Scene.Obj("houseHit", 0, 4);
			d.mouth = Scene.Obj("mouth", 8, 0, active: false);
			Scene.Placeholders(d, s, "woodCs woodDs top bucket bucketEnd grassCup runObj hammerAnim progressbar");
			// Only the circle-wood group and the top are left draggable, and the top stays hidden
			// until the hammering ends.
			new[] { d.woodBs, d.woodCs, d.woodDs, d.nails, d.hammer, d.bucket, d.grassCup, d.donkey }.EnableDrag(false);
			// Circle woods end in CirclEndDrag. Every other wood-handled piece ends in
			// WoodEndDrag.
			Drags(Scene.Objs(4, 0, -5, d.woodAs), d.WoodBeginDrag, d.WoodDrag, d.CirclEndDrag);
			// Nails come 16 to a group; the three walls have 8 each.
			foreach (GameObject g in new[] { d.woodBs, d.woodCs, d.woodDs, d.nails })
				Drags(Scene.Objs(g == d.nails ? 16 : 8, 0, -5, g), d.WoodBeginDrag, d.WoodDrag, d.WoodEndDrag);
			Drags(new[] { d.hammer, d.top, d.donkey }, d.WoodBeginDrag, d.WoodDrag, d.WoodEndDrag);
			d.bucket.Drags(d.BucketBeginDrag, d.BucketDrag, d.BucketEndDrag);
			// The grasses are stored in the field and parented under grassCup in one step.
			Drags(d.grasses = Scene.Objs(3, 0, -5, d.grassCup), d.GrassBeginDrag, d.GrassDrag, d.GrassEndDrag);
		});
	}

	[Fact]
	public void DonkeyLevelBuildsTheHouseThroughItsTimedStepsAndFinishes()
	{
		DonkeyManager d = Donkey();
		// Each circle wood goes to the circle with the same index.
		for (int i = 0; i < 4; i++) Assert.True(Kids(d.woodAs)[i].DragTo(d.circles[i]));
		// Every piece of a group is dropped on the same target: the walls on end slots 7, 15 and
		// 25, the nails on houseHit.
		foreach (var (g, t) in new[] { (d.woodBs, d.woodAsEnd[7]), (d.woodCs, d.woodAsEnd[15]), (d.woodDs, d.woodAsEnd[25]), (d.nails, d.houseHit) })
			foreach (GameObject p in Kids(g)) Assert.True(p.DragTo(t));
		Assert.True(d.hammer.DragTo(d.houseHit));
		// One second after the hammer drop, the hammer animation sits at end slot 29.
		Host.Advance(1f);
		Assert.Equal(d.woodAsEnd[29].transform.position, d.hammerAnim.transform.position);
		// The top appears between 15.9 s and 16.1 s after the hammer drop, and at that point the
		// hammer animation is hidden.
		Host.Advance(14.9f);
		Assert.False(d.top.activeSelf);
		Host.Advance(0.2f);
		Assert.True(d.top.activeSelf && !d.hammerAnim.activeSelf);
		Assert.True(d.top.DragTo(d.houseHit) && d.bucket.DragTo(d.mouth) && d.bucketEnd.activeSelf);
		// Grass is refused 2.9 s after the bucket drop and taken by 3.1 s.
		Host.Advance(2.9f);
		Assert.False(d.grasses[0].DragTo(d.mouth));
		Host.Advance(0.2f);
		// A second grass dropped at once is taken as a drag but is not eaten. The loop below
		// therefore waits 2.1 s between grasses.
		Assert.True(d.grasses[0].DragTo(d.mouth) && d.grasses[1].DragTo(d.mouth));
		Assert.True(d.grasses[1].activeSelf);
		Host.Advance(2.1f);
		foreach (GameObject g in d.grasses.Skip(1)) { Assert.True(g.DragTo(d.mouth)); Host.Advance(2.1f); }
		// Eating all three grasses hides the progress bar, and the donkey then takes its drag.
		Assert.True(d.grasses.All(g => !g.activeSelf) && !d.progressbar.activeSelf);
		Assert.True(d.donkey.DragTo(d.houseHit));
		Assert.True(d.circelWoods.Concat(d.woodAsEnd.Skip(4)).All(w => w.activeSelf));
		Scene.Finished(d);
	}

	[Fact]
	public void DonkeyMissGoesBackAndCountsNothingAndLockedPiecesTakeNoDrag()
	{
		DonkeyManager d = Donkey();
		GameObject[] circleWoods = Kids(d.woodAs);
		// (2, 0) misses every circle, so the wood returns to its start at (0, -5).
		Assert.True(circleWoods[0].DragTo(2, 0));
		Assert.Equal(new Vector3(0, -5, 0), circleWoods[0].transform.position);
		for (int i = 0; i < 3; i++) Assert.True(circleWoods[i].DragTo(d.circles[i]));
		// With three of four circles filled, wall woods and nails are still locked.
		Assert.False(Kids(d.woodBs)[0].DragTo(d.woodAsEnd[7]) || Kids(d.nails)[0].DragTo(d.houseHit));
	}

	/// <summary>3 woods free; then the monkey, 2 swings, wood1 and monkey1, each unlocked in turn.</summary>
	static (MonkeyManager, GameObject[]) Monkey()
	{
		SettingsManager s = Scene.Level("Monkey");
		GameObject[] pieces = null;
		MonkeyManager monkey = Scene.Build<MonkeyManager>(m =>
		{
			m.woodAsEnd = Scene.Objs(8, -3, 3, active: false);
			m.hitObj = Scene.Obj("hitObj", -2, 3);
			m.wood1 = Scene.Obj("wood1", 4, -5);
			Scene.Placeholders(m, s);
			new[] { m.monkey, m.swing1, m.wood1, m.monkey1 }.EnableDrag(false);
			// Lists eight pieces in play order: three woods, the monkey, two swings, wood1,
			// monkey1. The eight end slots follow the same order.
			pieces = Scene.Objs(3, 0, -5, m.wood).Append(m.monkey).Concat(Scene.Objs(2, 0, -5, m.swing1)).Append(m.wood1).Append(m.monkey1).ToArray();
			Drags(pieces, m.WoodBeginDrag, m.WoodDrag, m.WoodEndDrag);
		});
		return (monkey, pieces);
	}

	[Fact]
	public void MonkeyLevelPlacesEightPiecesRaisesFeedingThenFinishes()
	{
		var (m, pieces) = Monkey();
		int fed = 0;
		m.Feeding.AddListener(() => fed++);
		for (int i = 0; i < 8; i++)
		{
			// The first four pieces (woods and monkey) go to hitObj and the rest to end slot 6.
			// Either way, placement i shows end slot i.
			Assert.True(pieces[i].DragTo(i < 4 ? m.hitObj : m.woodAsEnd[6]));
			Assert.True(m.woodAsEnd[i].activeSelf);
			// After the second swing, the hand points at wood1, the next piece.
			if (i == 5) Assert.Equal(m.wood1.transform.position, m.hand.transform.position);
		}
		// Feeding fires once over all eight placements.
		Assert.Equal(1, fed);
		// LevelEnd is called directly here, not reached through a drag.
		m.LevelEnd();
		Scene.Finished(m);
	}

	[Fact]
	public void MonkeyMissGoesBackAndLockedMonkeyTakesNoDrag()
	{
		var (m, pieces) = Monkey();
		// The monkey is locked while no wood is in.
		Assert.False(pieces[3].DragTo(m.hitObj));
		// The origin misses hitObj at (-2, 3). The wood returns to (0, -5) and no end slot shows.
		Assert.True(pieces[0].DragTo(0, 0));
		Assert.Equal(new Vector3(0, -5, 0), pieces[0].transform.position);
		Assert.False(m.woodAsEnd[0].activeSelf);
	}

	/// <summary>4 objects for the two doors (myID 0, 1, 0, 1), the locked tab button, the locked shower.</summary>
	static LizardManager Lizard()
	{
		SettingsManager s = Scene.Level("Lizard");
		return Scene.Build<LizardManager>(l =>
		{
			l.closeDoor = Scene.Obj("closeDoor", -3, 3);
			l.closeDoor1 = Scene.Obj("closeDoor1", 3, 3);
			l.hole = Scene.Obj("hole", 0, 3);
			l.objEnds = Scene.Objs(4, 0, 5, active: false);
			Scene.Placeholders(l, s, "arrow progressBar waterAnim");
			new[] { l.tabBtn, l.shawer }.EnableDrag(false);
			// Clicking the tab button calls EnableCleanObjs. The miss test shows it is locked
			// until every object has gone through its door.
			l.tabBtn.On(EventTriggerType.PointerClick, l.EnableCleanObjs);
			// n = 2 gives the four objects myIDs 0, 1, 0, 1, which Door maps to the two doors.
			Drags(Ids(Scene.Objs(4, -2, -5, l.objs), 2), l.ObjBeginDrag, l.ObjDrag, l.ObjEndDrag);
			// The shower's ObjManager carries a ParticleSystem on an inactive child named water.
			l.shawer.AddComponent<ObjManager>().myParticle = Scene.Obj("water", parent: l.shawer, active: false).AddComponent<ParticleSystem>();
			l.shawer.Drags(() => l.ShawerBeginDrag(l.shawer), l.ShawerDrag, l.ShawerEndDrag);
		});
	}

	/// <summary>
	/// myID 0 goes to closeDoor; any other id goes to closeDoor1.
	/// </summary>
	static GameObject Door(LizardManager l, GameObject o) => o.GetComponent<ObjManager>().myID == 0 ? l.closeDoor : l.closeDoor1;

	[Fact]
	public void LizardLevelTakesObjectsThroughTheDoorsThenShowersForFiveSeconds()
	{
		LizardManager l = Lizard();
		foreach (GameObject o in Kids(l.objs)) Assert.True(o.DragTo(Door(l, o)));
		// Getting all four objects through shows every end object and the arrow, and hides
		// closeDoor.
		Assert.True(l.objEnds.All(e => e.activeSelf) && l.arrow.activeSelf && !l.closeDoor.activeSelf);
		Assert.True(Host.Click(l.tabBtn));
		Assert.True(l.shawer.DragTo(l.hole));
		Assert.True(l.waterAnim.activeSelf && l.progressBar.activeSelf);
		// The shower runs five seconds. nextBtn is still hidden at 4.9 s, and by 5.1 s the shower
		// and progress bar are gone.
		Host.Advance(4.9f);
		Assert.False(l.nextBtn.activeSelf);
		Host.Advance(0.2f);
		Assert.False(l.shawer.activeSelf || l.progressBar.activeSelf);
		Scene.Finished(l);
	}

	[Fact]
	public void LizardWrongDoorOrMissedHoleGoesBackAndLockedStepsTakeNoInput()
	{
		LizardManager l = Lizard();
		GameObject[] objs = Kids(l.objs);
		// Object 0 has myID 0, so closeDoor1 is the wrong door and the object goes back to (-2,
		// -5).
		Assert.True(objs[0].DragTo(l.closeDoor1));
		Assert.Equal(new Vector3(-2, -5, 0), objs[0].transform.position);
		foreach (GameObject o in objs.Skip(1)) o.DragTo(Door(l, o));
		// With one object still out, the tab and the shower take no input.
		Assert.False(Host.Click(l.tabBtn) || l.shawer.DragTo(l.hole));
		objs[0].DragTo(l.closeDoor);
		Assert.True(Host.Click(l.tabBtn));
		// (2, 0) is off the hole at (0, 3). The shower ends at the origin and no progress bar
		// starts.
		Assert.True(l.shawer.DragTo(2, 0));
		Assert.True(l.shawer.transform.position == Vector3.zero && !l.progressBar.activeSelf);
	}

	/// <summary>Two tortoises (myID 0, 1) dragged to `empty`, gliding from catPos to their slots.</summary>
	static TortoyManager Tortoy()
	{
		SettingsManager s = Scene.Level("Tortoy");
		return Scene.Build<TortoyManager>(t =>
		{
			t.empty = Scene.Obj("empty", 0, 2);
			t.catPos = Scene.Obj("catPos", 0, 4);
			t.emptyies = Scene.Objs(2, -4, 5);
			Scene.Placeholders(t, s);
			// The default n = 99 leaves myIDs 0 and 1.
			Drags(Ids(Scene.Objs(2, 0, -6, t.cates)), t.HippoBeginDrag, t.HippoDrag, t.HippoEndDrag);
		});
	}

	[Fact]
	public void TortoisesGlideToTheirSlotsInASecondThenFeedingStarts()
	{
		TortoyManager t = Tortoy();
		int fed = 0;
		t.StartFeed.AddListener(() => fed++);
		GameObject[] c = Kids(t.cates);
		// (0, -1) misses empty at (0, 2), so the tortoise returns to (0, -6).
		Assert.True(c[0].DragTo(0, -1));
		Assert.Equal(new Vector3(0, -6, 0), c[0].transform.position);
		for (int i = 0; i < 2; i++)
		{
			// Dropped on empty, the tortoise jumps to catPos and then glides to its slot, arriving
			// between 0.9 s and 1.1 s later.
			Assert.True(c[i].DragTo(t.empty));
			Assert.Equal(t.catPos.transform.position, c[i].transform.position);
			Host.Advance(0.9f);
			Assert.Equal(0, fed);
			Host.Advance(0.2f);
			Assert.Equal(t.emptyies[i].transform.position, c[i].transform.position);
		}
		// StartFeed fires once, after the second tortoise lands.
		Assert.Equal(1, fed);
		t.LevelEnd();
		Scene.Finished(t);
	}

	/// <summary>The "dressup" mode: 3 items for BedHit, the first one draggable.</summary>
	static PackManager Pack()
	{
		SettingsManager s = Scene.Level("Pack");
		return Scene.Build<PackManager>(p =>
		{
			p.levelMode = "dressup";
			p.myCamera = Camera.main;
			p.BedHit = Scene.Obj("BedHit", 0, 4);
			// Items get myIDs 0, 1, 2 from their names.
			p.objs = Ids(Scene.Objs(3, -1, -5));
			p.endObjs = Scene.Objs(3, -1, 4, active: false);
			Scene.Placeholders(p, s, "dummyObj arrow hand");
			// Only the first item starts draggable; each placement opens the next.
			p.objs.Skip(1).ToArray().EnableDrag(false);
			Drags(p.objs, o => p.BeginDrag(o.GetComponent<ObjManager>()), p.Drag, p.EndDrag);
		});
	}

	[Fact]
	public void PackLevelTakesEachItemInTurnThenFinishes()
	{
		PackManager p = Pack();
		Assert.True(p.hand.activeSelf);
		for (int i = 0; i < 3; i++)
		{
			Assert.True(p.objs[i].DragTo(p.BedHit));
			Assert.False(p.objs[i].activeSelf);
			// The reward particles move to the placed item's end spot.
			Assert.Equal(p.endObjs[i].transform.position, p.rewP.transform.position);
			// Until the last item, the arrow moves to the x of the next item.
			if (i < 2) Assert.Equal(p.objs[i + 1].transform.position.x, p.arrow.transform.position.x);
		}
		Assert.True(p.endObjs[0].activeSelf && !p.Skippopup.activeSelf);
		// Particles emitted over all three placements come to 90.
		Assert.Equal(90, p.rewP.emitted);
		Scene.Finished(p, "1000000000000000000");
	}

	[Fact]
	public void PackMissShowsTheItemAgainAndLockedItemsTakeNoDrag()
	{
		PackManager p = Pack();
		// (0, 1.9) misses BedHit at (0, 4). The item shows again at full alpha and no particles
		// are emitted.
		Assert.True(p.objs[0].DragTo(0, 1.9f));
		Assert.True(p.objs[0].activeSelf && p.objs[0].GetComponent<CanvasGroup>().alpha == 1 && p.rewP.emitted == 0);
		Assert.True(p.objs[0].DragTo(p.BedHit));
		// Item 2 is still locked after item 0; item 1 is the one that opens next.
		Assert.False(p.objs[2].DragTo(p.BedHit));
		Assert.True(p.objs[1].DragTo(p.BedHit));
	}
}
