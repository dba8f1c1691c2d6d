/*
 * Plays the food truck level through ZooFoodTruck. Truck wires ten ingredient sources, two plates,
 * two grill slots, the juicer and its cup. The helpers Make, Order, Juice and Serve compose a
 * whole serving from drags, clicks and time steps. Customers wait in slots 0 and 1, each with its
 * own plate, checklist and ticks. The tests follow customers to the level's finish and walk the
 * tutorial's hand hints. They also check grill slots, plate rules, checklists, the dustbin, the
 * juicer cycle and the fifty-second patience.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FoodTruckTests
{
	/// <summary>The food truck as its scene wires it: ingredient sources "Dish-&lt;id&gt;" under the counter, two plates, two cook
	/// slots over the grill, the juicer and its cup; the tutorial's hint steps run over the sources in the dishes' order.</summary>
	static (ZooFoodTruck t, GameObject[] dish) Truck(bool handStart = true)
	{
		Scene.Begin("FoodTruck");
		SettingsManager settings = Scene.Sounds();
		// Sources Dish-0 to Dish-9 stand in a row at y = -8, with x = id - 5.
		GameObject[] dish = Enumerable.Range(0, 10).Select(i => Scene.Obj("Dish-" + i, i - 5, -8)).ToArray();
		GameObject[] plates = { Scene.Obj("Plate-0", -3, 0), Scene.Obj("Plate-1", 3, 0) };
		// Two grill slots, each with two children, start hidden and locked.
		GameObject[] cook = Scene.Objs(2, 0, -4, active: false);
		foreach (GameObject c in cook) Scene.Objs(2, 0, -4, c);
		cook.EnableDrag(false);
		ZooFoodTruck truck = Scene.Build<ZooFoodTruck>(t =>
		{
			t.IsHandStart = handStart;
			t.settingsMngr = settings;
			t.Charecters = new[] { Scene.Obj("char0", -10, 5), Scene.Obj("char1", 10, 5) };
			t.startPos = Scene.Obj("startPos", -10, 5); t.MidPos = Scene.Obj("MidPos", -4, 5);
			t.Endpos = Scene.Obj("Endpos", 4, 5); t.finalEndpos = Scene.Obj("finalEndpos", 10, 5);
			t.Dishpopup = Scene.Objs(2); t.juiceOrder = Scene.Objs(2); t.CheckTopsPop = Scene.Objs(4);
			t.randomDishes1 = Scene.Objs(2); t.randomDishes2 = Scene.Objs(2);
			t.FoodTick = Scene.Objs(2, active: false); t.juicetick = Scene.Objs(2, active: false);
			t.P1Btick = Scene.Objs(10); t.P2Btick = Scene.Objs(10); t.P1Htick = Scene.Objs(10); t.P2Htick = Scene.Objs(10);
			t.RecipeHit = Scene.Objs(9, active: false).Append(null).ToArray();
			t.plate = plates; t.cook = cook;
			t.plate1Objects = Scene.Objs(6, parent: Scene.Obj("items", parent: plates[0]));
			t.plate2Objects = Scene.Objs(6, parent: Scene.Obj("items", parent: plates[1]));
			t.Loader = Scene.Objs(2); t.Bar = Scene.Objs(2); t.CharLoader = Scene.Objs(2); t.CharBar = Scene.Objs(2);
			t.GrillHit = Scene.Obj("grill", 0, -4); t.dustbinhit = Scene.Obj("dustbin", 9, -4);
			t.juicebutton = Scene.Obj("juicer", 6, -4).On(EventTriggerType.PointerClick, t.StartJuicer);
			t.juiceCup = Scene.Obj("Cup-0", 6, -2); t.juiceloader = Scene.Obj("juiceloader"); t.juicebar = Scene.Obj("juicebar");
			t.juiceParticle = Scene.Obj("juiceParticle"); t.arrow = Scene.Obj("arrow"); t.hand = Scene.Obj("hand");
			t.nextBtn = Scene.Obj("nextBtn", active: false); t.hAd = Scene.Obj("hAd", active: false); t.moreBtn = Scene.Obj("moreBtn", active: false);
			t.DargRecipeSpr = t.ToppingSpr = Scene.Sprites("top", 10); t.ToppingSpr2 = Scene.Sprites("dog", 10);
			t.CharSpr = Scene.Sprites("char", 4); t.CookSpr = Scene.Sprites("cook", 4);
			// These are two-entry arrays indexed by customer slot, 0 and 1.
			t.curRecipeOder = new int[2]; t.IsBunonplate = new bool[2]; t.GrillStatus = new bool[2];
			t.IsJuiceGiven = new bool[2]; t.IsFoodServed = new bool[2];
			// This is the burger hint path: 0, 3, 5, grill, 4, 2, 7, plate, then dish 8. Entry 9
			// is the dustbin hint where the wrong-plate test expects the hand.
			t.DishesOrder = t.itemstartpos = new[] { dish[0], dish[3], dish[5], cook[0], dish[4], dish[2], dish[7], plates[0], dish[8], Scene.Obj("binHint", 7, -1) };
			// This is the hot dog hint path: 8, 1, 3, 4, 6, grill, 9, plate.
			t.DishesOrder1 = t.dogmeatArr = new[] { dish[8], dish[1], dish[3], dish[4], dish[6], cook[0], dish[9], plates[0] };
			// Every end position is plate 0, as the tutorial only serves slot 0.
			t.itemEndpos = t.DogmeatEndpos = Enumerable.Repeat(plates[0], 8).ToArray();
			foreach (GameObject d in dish) d.Drags(() => t.DishBeginDrag(d), t.DishOnDrag, t.DishEndDrag);
			foreach (GameObject c in cook) c.Drags(() => t.MeatBeginDrag(c), t.MeatOnDrag, t.MeatEndDrag);
			foreach (GameObject p in plates) p.Drags(() => t.FinalPateBeginDrag(p), t.FinalPlateOnDrag, t.FinalPlateEndDrag);
			t.juiceCup.Drags(() => t.BeginJuiceDrag(t.juiceCup), t.JuiceOnDrag, t.JuiceEndDrag);
		});
		return (truck, dish);
	}

	/// <summary>
	/// Part ids in the order they are dropped. 5 and 6 are the grilled meats, so Make sends them
	/// through the grill.
	/// </summary>
	static readonly int[] Burger = { 0, 3, 5, 4, 2, 7 }, HotDog = { 1, 3, 4, 6, 9 };

	/// <summary>Drops the parts on plate p in turn; meat goes on the grill and comes off cooked after 3 s.</summary>
	static void Make(ZooFoodTruck t, GameObject[] dish, int p, params int[] ids)
	{
		foreach (int id in ids)
			if (id == 5 || id == 6) { dish[id].DragTo(t.GrillHit); Host.Advance(3); t.cook[0].DragTo(t.plate[p]); }
			else dish[id].DragTo(t.plate[p]);
	}

	/// <summary>
	/// If the first random dish is showing, the order is a burger; otherwise it is a hot dog.
	/// </summary>
	static int[] Order(ZooFoodTruck t, int s) => (s == 0 ? t.randomDishes1 : t.randomDishes2)[0].activeSelf ? Burger : HotDog;

	static void Juice(ZooFoodTruck t, int s)
	{
		// The juicer needs a click to start, 2 s, and a click to finish before the cup counts.
		Host.Click(t.juicebutton); Host.Advance(2); Host.Click(t.juicebutton);
		t.juiceCup.DragTo(t.Charecters[s]);
	}

	/// <summary>After 3 s, serves the customer waiting longest (in the tutorial, with no patience bar, slot 0); false when none waits.</summary>
	static bool Serve(ZooFoodTruck t, GameObject[] dish)
	{
		Host.Advance(3);
		// The smaller patience bar has waited longer. The <= sends a tie, such as two full bars in
		// the tutorial, to slot 0.
		int s = t.CharBar[0].GetScale().x <= t.CharBar[1].GetScale().x ? 0 : 1;
		// An empty slot means no customer waits, which ends the callers' loops.
		if (!t.CharOnScreen[s]) return false;
		Make(t, dish, s, Order(t, s));
		t.plate[s].DragTo(t.Charecters[s]); Juice(t, s);
		return true;
	}

	[Fact]
	public void CustomersAreServedAndTheLevelFinishesAfterFiveOnceBothSlotsAreEmpty()
	{
		var (t, dish) = Truck();
		// The sixth customer is already waiting when the fifth leaves served: the level waits for that slot to empty.
		for (int served = 0; served < 6; served++)
		{
			Assert.False(t.nextBtn.activeSelf);
			Host.Advance(3);
			// Here the strict < sends a tie to slot 1.
			int s = t.CharBar[0].GetScale().x < t.CharBar[1].GetScale().x ? 0 : 1;  // the one waiting longest
			// A waiting customer stands at MidPos in slot 0 and at Endpos in slot 1.
			Assert.Equal((s == 0 ? t.MidPos : t.Endpos).transform.position, t.Charecters[s].transform.position);
			int[] parts = (s == 0 ? t.randomDishes1 : t.randomDishes2)[0].activeSelf ? Burger : HotDog;
			Make(t, dish, s, parts);
			// The plate shows one object per part dropped.
			Assert.All((s == 0 ? t.plate1Objects : t.plate2Objects).Take(parts.Length), o => Assert.True(o.activeSelf));
			Assert.True(t.plate[s].DragTo(t.Charecters[s]) && t.FoodTick[s].activeSelf);
			Host.Click(t.juicebutton); Host.Advance(2); Host.Click(t.juicebutton);
			Assert.True(t.juiceCup.DragTo(t.Charecters[s]));
			// With food and juice both given, the customer leaves and the slot's ticks clear.
			Assert.False(t.CharOnScreen[s] || t.FoodTick[s].activeSelf || t.juicetick[s].activeSelf);
		}
		// Two more seconds pass before the finish buttons are read.
		Host.Advance(2);
		Assert.True(t.nextBtn.activeSelf && t.moreBtn.activeSelf && t.hAd.activeSelf);
		Assert.Equal("levelFinishSrc", Scene.Played(a => a.levelFinishSrc));
	}

	[Fact]
	public async Task TwoCustomersLeavingWithinASecondDoNotStopThePlay()
	{
		var (t, dish) = Truck();
		// Six seconds bring both customers in.
		Host.Advance(6);
		Make(t, dish, 0, Order(t, 0)); Make(t, dish, 1, Order(t, 1));
		// The order is food to 0, juice to 1, juice to 0, food to 1, so both leave within moments
		// of each other.
		t.plate[0].DragTo(t.Charecters[0]); Juice(t, 1); Juice(t, 0); t.plate[1].DragTo(t.Charecters[1]);
		Assert.False(t.CharOnScreen[0] || t.CharOnScreen[1]);
		// Serve runs on a worker with a ten-second limit, so a hang fails through TimeoutException
		// instead of blocking the run.
		await Task.Run(() => { while (Serve(t, dish)) { } }).WaitAsync(TimeSpan.FromSeconds(10));  // without the mend play never returns
		Assert.True(t.nextBtn.activeSelf);
	}

	[Fact]
	public void TutorialForcesABurgerThenAHotDogAndTheHandWalksTheirParts()
	{
		var (t, dish) = Truck(false);
		// Drops one part, then checks that the hand moved to the next step's object and that this
		// object takes input.
		void Walk(params (int id, GameObject next)[] steps)
		{
			foreach (var (id, next) in steps)
			{
				Make(t, dish, 0, id);
				Assert.Equal(next.transform.position, t.hand.transform.position);
				Assert.True(Host.TakesInput(next));
			}
		}
		Host.Advance(4);
		// After 4 s, the tutorial orders a burger and only its first part, the bun, takes input.
		Assert.True(t.randomDishes1[0].activeSelf && Host.TakesInput(dish[0]) && t.hand.activeSelf);
		Assert.False(Host.TakesInput(dish[3]));
		Walk((0, dish[3]), (3, dish[5]), (5, dish[4]), (4, dish[2]), (2, dish[7]), (7, t.plate[0]));
		Assert.Equal(Burger, t.plate1Ids);
		t.plate[0].DragTo(t.Charecters[0]);
		Host.Click(t.juicebutton); Host.Advance(2); Host.Click(t.juicebutton);
		// Once the juice is made, the hand points at the cup.
		Assert.Equal(t.juiceCup.transform.position, t.hand.transform.position);
		t.juiceCup.DragTo(t.Charecters[0]);
		Host.Advance(3);
		// The second order is a hot dog, and again only its bun takes input.
		Assert.True(t.randomDishes1[1].activeSelf && Host.TakesInput(dish[1]));
		Assert.False(Host.TakesInput(dish[3]));
		Walk((1, dish[3]), (3, dish[4]), (4, dish[6]), (6, dish[9]), (9, t.plate[0]));
		// Take(5) is used because the hot dog fills five of the six plate slots.
		Assert.Equal(HotDog, t.plate1Ids.Take(5));
		Assert.False(t.CharOnScreen[1]); // the tutorial only uses slot 0
	}

	[Fact]
	public void TutorialHintTakesTheCookedSausageToThePlate()
	{
		var (t, dish) = Truck(false);
		// Serve plays the tutorial burger, and the extra 3 s bring the hot dog order.
		Serve(t, dish); Host.Advance(3);
		Make(t, dish, 0, 1, 3, 4); dish[6].DragTo(t.GrillHit);
		Host.Advance(3.5f);
		// Half a second after cooking, the hand is halfway from the grill slot to the plate.
		Assert.Equal(Vector3.Lerp(t.cook[0].transform.position, t.plate[0].transform.position, 0.5f), t.hand.transform.position);
	}

	[Fact]
	public void AfterTheTutorialFiveCustomersAreServedBeforeTheLevelFinishes()
	{
		var (t, dish) = Truck(false);
		int n = 0;
		while (Serve(t, dish)) n++;
		Assert.True(t.nextBtn.activeSelf);
		Assert.Equal(2 + 6, n);  // the tutorial's two, then five counted and a sixth already waiting
	}

	[Fact]
	public void GrillCooksInTwoSlotsAndTheCookNameFreesItsSlot()
	{
		var (t, dish) = Truck();
		// A third meat finds both slots full and is not taken. Slot names read Cook-<id>-<slot>.
		foreach (int id in new[] { 5, 6, 6 }) dish[id].DragTo(t.GrillHit);
		Assert.Equal(new[] { "Cook-5-0", "Cook-6-1" }, t.cook.Select(c => c.name));
		// A slot takes no drag while its meat cooks.
		Assert.False(Host.TakesInput(t.cook[1]));
		Host.Advance(3);
		Make(t, dish, 1, 1, 3, 4);
		Assert.True(t.cook[1].DragTo(t.plate[1]));
		Assert.False(t.cook[1].activeSelf);
		// The dustbin takes cooked meat and hides the slot's first child.
		Assert.True(t.cook[0].DragTo(t.dustbinhit));
		Assert.False(t.cook[0].transform.GetChild(0).gameObject.activeSelf);
		// Freed slots fill in order, so 6 lands in slot 0 and 5 in slot 1.
		dish[6].DragTo(t.GrillHit); dish[5].DragTo(t.GrillHit);
		Assert.Equal(new[] { "Cook-6-0", "Cook-5-1" }, t.cook.Select(c => c.name));
		Assert.All(t.cook, c => Assert.True(c.transform.GetChild(0).gameObject.activeInHierarchy));
	}

	[Fact]
	public void RefusedMeatGoesBackToItsGrillSlot()
	{
		var (t, dish) = Truck();
		// A sausage offered to a burger plate is refused and returns to slot 0, where the dustbin
		// can still take it.
		Make(t, dish, 0, 0, 6);
		Assert.True(t.cook[0].DragTo(t.dustbinhit));
		dish[5].DragTo(t.GrillHit);
		Assert.Equal("Cook-5-0", t.cook[0].name);
	}

	[Fact]
	public void PlateRefusesDuplicatesASecondBunToppingsBeforeTheBunAndTheOtherDishsParts()
	{
		var (t, dish) = Truck();
		Make(t, dish, 0, 3, 0, 0, 1, 3, 3, 9);
		// 99 marks an empty entry. These are all refused: 3 before the bun, a second 0, the hot
		// dog bun 1, a second 3, and hot dog part 9.
		Assert.Equal(new[] { 0, 3, 99, 99, 99, 99 }, t.plate1Ids);
		Make(t, dish, 1, 1, 2, 7, 9);
		// On the hot dog plate, the burger parts 2 and 7 are refused.
		Assert.Equal(new[] { 1, 9, 99, 99, 99, 99 }, t.plate2Ids);
	}

	[Fact]
	public void ChecklistOpensOnTheBunAndClosesWhenEveryPartIsTicked()
	{
		var (t, dish) = Truck();
		Make(t, dish, 0, 0); Make(t, dish, 1, 1, 3);
		Host.Advance(1);
		// The checklist index is the plate number, plus two for a hot dog: 0 is plate 0's burger
		// list and 3 is plate 1's hot dog list. Tick arrays are indexed by part id.
		Assert.Equal(new[] { 1f, 0f, 0f, 1f }, t.CheckTopsPop.Select(p => p.GetScale().x));
		Assert.True(t.P1Btick[0].activeSelf && t.P2Htick[1].activeSelf && t.P2Htick[3].activeSelf && !t.P2Htick[4].activeSelf);
		Make(t, dish, 0, 3, 5, 4, 2, 7);
		Host.Advance(1);
		// Completing the burger closes its checklist and clears its ticks.
		Assert.Equal(0f, t.CheckTopsPop[0].GetScale().x);
		Assert.DoesNotContain(t.P1Btick, k => k.activeSelf);
	}

	[Fact]
	public void HotDogBunTakesTheHotDogSpriteAndTickSoItsChecklistCloses()
	{
		var (t, dish) = Truck();
		Make(t, dish, 0, HotDog); Make(t, dish, 1, 1);
		Host.Advance(1);
		// Index 2 is plate 0's hot dog checklist, which closes once the hot dog is complete.
		Assert.Equal(0f, t.CheckTopsPop[2].GetScale().x);
		// Both buns show hot dog sprite 1.
		Assert.All(new[] { t.plate1Objects[0], t.plate2Objects[0] }, o => Assert.Same(t.ToppingSpr2[1], o.GetSprite()));
	}

	[Fact]
	public void WrongPlateGetsTheDustbinHintAndTheDustbinClearsIt()
	{
		var (t, dish) = Truck();
		Host.Advance(4);
		Make(t, dish, 0, 0, 3);
		// A half-made burger is taken but not counted, and the hand points at the dustbin hint.
		Assert.True(t.plate[0].DragTo(t.Charecters[0]));
		Assert.False(t.FoodTick[0].activeSelf);
		Assert.Equal(t.itemstartpos[9].transform.position, t.hand.transform.position);
		Assert.True(t.plate[0].DragTo(t.dustbinhit));
		// The dustbin resets every plate id to 99 and hides every plate object.
		Assert.All(t.plate1Ids, id => Assert.Equal(99, id));
		Assert.DoesNotContain(t.plate1Objects, o => o.activeSelf);
	}

	[Fact]
	public void JuiceCountsOnlyAfterAFullJuicerCycle()
	{
		var (t, dish) = Truck();
		Host.Advance(4);
		// An empty cup is taken but earns no tick.
		Assert.True(t.juiceCup.DragTo(t.Charecters[0]));
		Assert.False(t.juicetick[0].activeSelf);
		Assert.True(Host.Click(t.juicebutton));
		// During the cycle, neither the cup nor the button takes input.
		Assert.False(t.juiceCup.DragTo(t.Charecters[0]) || Host.Click(t.juicebutton));
		Host.Advance(2);
		Assert.True(Host.Click(t.juicebutton) && t.juiceCup.DragTo(t.Charecters[0]) && t.juicetick[0].activeSelf);
		// A second drop, on slot 1, earns no tick.
		Assert.True(t.juiceCup.DragTo(t.Charecters[1]));
		Assert.False(t.juicetick[1].activeSelf);
	}

	[Fact]
	public void CustomerLeavesUnservedAfterFiftySeconds()
	{
		var (t, _) = Truck();
		while (t.CharBar[0].GetScale().x == 1) Host.Frame();
		// The customer is still there at 49.9 s and gone by 50.1 s.
		Host.Advance(49.9f);
		Assert.True(t.CharOnScreen[0]);
		Host.Advance(0.2f);
		Assert.False(t.CharOnScreen[0]);
	}
}
