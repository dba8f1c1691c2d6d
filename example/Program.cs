/*
 * Builds the menu, registers a SceneManager.sceneLoaded handler that builds the Owl level's
 * objects only when a scene named "Owl" loads, then clicks the icon, drags every piece onto the
 * hit object and prints the active scene, whether the level finished and the saved "Level" string.
 * The handler is the only place that fills owl and pieces, which the closing lines read, so those
 * stay null unless the Owl scene has loaded by then.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part for one run: the main menu, a click on the Owl icon, then the Owl level, built
// when its scene loads, played through its 22 wood drops.
Scene.Begin("Menu");
GameObject owlIcon = Scene.Obj("Owl_3", 3, 0);
MenuManager menu = Scene.Build<MenuManager>(m =>
{
	m.dummy = Scene.Obj("dummy");
	m.menues = Scene.Objs(3);
	m.animals = Scene.Objs(18);
	m.animals[3] = owlIcon;
	owlIcon.On(UnityEngine.EventSystems.EventTriggerType.PointerClick, () => m.LoadLevel("Owl_3"));
});

OwlManager owl = null;
GameObject[] pieces = null;
SceneManager.sceneLoaded += (scene, mode) =>
{
	if (scene.name != "Owl") return;
	Scene.Camera();
	SettingsManager settings = Scene.Sounds();
	GameObject woods = Scene.Obj("woods", -5, -3), pulues = Scene.Obj("pulues", 5, -3);
	GameObject[] owls = Scene.Objs(2, 0, -4);
	// 10 woods plus 2 owls plus 10 pulues make 22 pieces, one for each of woodAsEnd's 22 slots.
	pieces = Scene.Objs(10, -5, -3, woods).Concat(owls).Concat(Scene.Objs(10, 5, -3, pulues)).ToArray();
	// EnableDrag(false) clears blocksRaycasts on each object's CanvasGroup, adding the group if it
	// is missing.
	owls.EnableDrag(false);
	pulues.EnableDrag(false);
	owl = Scene.Build<OwlManager>(o =>
	{
		o.settingsMngr = settings;
		o.owls = owls; o.woods = woods; o.pulues = pulues;
		o.hitObj = Scene.Obj("hitObj", 0, 3);
		o.hand = Scene.Obj("hand"); o.arrow = Scene.Obj("arrow");
		o.nextBtn = Scene.Obj("nextBtn", active: false); o.moreBtn = Scene.Obj("moreBtn", active: false);
		o.flowerP = Scene.Obj("flowerP", active: false); o.hAd = Scene.Obj("hAd", active: false);
		o.woodAsEnd = Scene.Objs(22, 0, 3, active: false);
		foreach (GameObject piece in pieces)
			piece.Drags(() => o.WoodBeginDrag(piece), o.WoodDrag, o.WoodEndDrag);
	});
};

Host.Click(owlIcon);
Host.Advance(2f);
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
foreach (GameObject piece in pieces)
	piece.DragTo(owl.hitObj);
Host.Advance(1.5f);
Console.WriteLine("Owl level finished: " + owl.nextBtn.activeSelf + " after " + owl.curStep + " drops");
Console.WriteLine("Level: " + PlayerPrefs.GetString("Level"));
