using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GalleryTests : GameTest
{
	const int Gorilla = 1;
	const int Coconuts = 17;
	const int Fish = 22;
	const int Hidden = 1;  // the game's hidden layer

	// A new saved game past the map tutorial (level 1 won) with these acorns, the gorilla's level and its elite levels;
	// then the map, from the Loader as after choosing the slot.
	static void OpenMap(int acorns, int gorillaLv = 0, int gorillaElite = 0)
	{
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		DataManager.levelDataList[1]["status"] = 1;
		DataManager.acornAC = acorns;
		DataManager.unitDataList[Array.IndexOf(DataManager.unitList, Gorilla)]["lv"] = gorillaLv;
		DataManager.unlockDataList[Array.IndexOf(DataManager.unlockList, Gorilla)]["amount"] = gorillaElite;
		DataManager.instance.SaveData();
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
	}

	static void OpenGallery()
	{
		Assert.True(Host.Tap("galleryButton"));
		Host.Wait(2f);
		Assert.True(GuiManager.instance.galleryWindowOpen);
	}

	// The thumbnail of that item (every thumbnail is a copy of one template).
	static GameObject Thumb(int type)
	{
		return GuiManager.instance.buttonList.Values.First(b => b != null && b.name == "sliderItemPrefab(Clone)" && (int)b.objectType == type).gameObject;
	}

	// Drags the shown strip by dx through the touch code: pressed on a thumbnail, moved, held, let go.
	static void DragStrip(GameObject from, float dx)
	{
		Camera camera = GuiManager.instance.touchCamera;
		Vector3 start = camera.WorldToScreenPoint(from.transform.position);
		Vector3 end = camera.WorldToScreenPoint(from.transform.position + new Vector3(dx, 0f, 0f));
		for (int i = 0; i <= 10; i++)
		{
			Input.SetMouse(new Vector3(start.x + (end.x - start.x) * i / 10f, start.y, 0f), true);
			Host.Wait(1f / 30f);
		}
		Host.Wait(1f);
		Input.SetMouse(new Vector3(end.x, end.y, 0f), false);
		Host.Wait(1f);
	}

	static GalleryManager Gallery { get { return GalleryManager.instance; } }

	static int UnitLv(int type) { return DataManager.unitDataList[Array.IndexOf(DataManager.unitList, type)]["lv"]; }

	static int EliteLv(int type) { return DataManager.unlockDataList[Array.IndexOf(DataManager.unlockList, type)]["amount"]; }

	static bool Shown(Component c) { return c.gameObject.layer != Hidden; }

	[Fact]
	public void TabsItemsAnUnlockAndAnEliteLevelPaidInAcorns()
	{
		OpenMap(1000);
		OpenGallery();
		Assert.Equal("Coco", Gallery.title.text);
		Assert.Equal("ANIMALS RESCUED", Gallery.ProgressText.text);

		// A locked animal: its price on the unlock button, its thumbnail marked locked.
		Assert.True(Host.Tap(Thumb(Gorilla)));
		Assert.Equal("Smashback Gorilla", Gallery.title.text);
		Assert.Equal("120", Gallery.unlockButton.textMesh.text);
		Assert.True(Shown(Thumb(Gorilla).GetComponent<ButtonController>().thisMesh2));
		Assert.True(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(1, UnitLv(Gorilla));
		Assert.Equal(880, DataManager.acornAmount);
		Assert.False(Shown(Gallery.unlockButton));
		Assert.False(Shown(Thumb(Gorilla).GetComponent<ButtonController>().thisMesh2));

		Assert.True(Host.Tap("galleryTabActions"));
		Assert.Equal("SKILLS UNLOCKED", Gallery.ProgressText.text);
		Assert.Equal("Coconut Boost", Gallery.title.text);
		Assert.True(Host.Tap(Thumb(Coconuts)));
		Assert.Equal("Coconut Ammo", Gallery.title.text);
		Assert.True(Host.Tap("galleryTabEnemies"));
		Assert.Equal("ENEMIES DEFEATED", Gallery.ProgressText.text);
		Assert.Equal(GalleryManager.enemyText[0]["title"], Gallery.title.text);

		Assert.True(Host.Tap("galleryTabUnits"));
		Assert.True(Host.Tap(Thumb(Gorilla)));
		// Its elite skill: the first level for 300 acorns.
		Assert.True(Host.Tap(Gallery.specialButton.gameObject));
		Assert.Equal("SHOW NORMAL", Gallery.specialButton.textMesh.text);
		Assert.Equal("300", Gallery.unlockButton.textMesh.text);
		Assert.True(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(1, EliteLv(Gorilla));
		Assert.Equal(580, DataManager.acornAmount);

		// The back key closes it, after a purchase too (the purchase made without a window left the back key with
		// that window's procedure); what was bought is saved.
		Host.Back();
		Host.Wait(2f);
		Assert.False(GuiManager.instance.galleryWindowOpen);
		Assert.Contains("\"unitLv\":[1,0,1,", PlayerPrefs.GetString("SaveSlot1"));
	}

	// Too few acorns, for an animal or for an elite level: nothing is spent and the buy-acorn window shows.
	[Fact]
	public void NotEnoughAcornsShowsTheBuyAcornWindow()
	{
		const int Crocodile = 5;
		OpenMap(100, gorillaLv: 1);
		OpenGallery();
		Transform buyAcorn = PrefabManager.instance.windowBuyAcorn.transform.parent;
		Assert.Equal(Hidden, buyAcorn.gameObject.layer);
		Assert.True(Host.Tap(Thumb(Crocodile)));
		Assert.Equal("180", Gallery.unlockButton.textMesh.text);
		Assert.True(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(0, UnitLv(Crocodile));
		Assert.Equal(100, DataManager.acornAmount);
		Assert.Equal(27, buyAcorn.gameObject.layer);

		Host.Back();
		Assert.Equal(Hidden, buyAcorn.gameObject.layer);
		Assert.True(Host.Tap(Thumb(Gorilla)));
		Assert.True(Host.Tap(Gallery.specialButton.gameObject));
		Assert.True(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(0, EliteLv(Gorilla));
		Assert.Equal(100, DataManager.acornAmount);
		Assert.Equal(27, buyAcorn.gameObject.layer);
		// Its cancel button closes it as the back key does: the thumbnails take taps again.
		Assert.True(Host.Tap("windowBuyAcornCancel"));
		Assert.Equal(Hidden, buyAcorn.gameObject.layer);
		Assert.True(Host.Tap(Thumb(Crocodile)));
		Assert.Equal("Backbite Crocodile", Gallery.title.text);
	}

	// Unlock() after a purchase in the gallery: a skill has no normal portrait (it threw after the acorns were spent,
	// and the touch code died with it), the fish plays its own "hit" clip, and the top elite level has no buy button.
	[Fact]
	public void GalleryUnlocksSkillsAndStopsSellingEliteLevelsAtTheTop()
	{
		OpenMap(2000, gorillaLv: 1, gorillaElite: 2);
		OpenGallery();

		Assert.True(Host.Tap("galleryTabActions"));
		// The fish is the last skill, beyond the strip's view until the strip is dragged.
		DragStrip(Thumb(Coconuts), -8f);
		Assert.True(Host.Tap(Thumb(Fish)));
		Assert.Equal("Smelly Fish", Gallery.title.text);
		// The "hit" it played when chosen ends after its 1 s.
		Host.Wait(1.2f);
		int cost = DataManager.actionDataList[Array.IndexOf(DataManager.actionList, Fish)]["unlockCost"];
		Assert.True(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(2000 - cost, DataManager.acornAmount);
		Assert.False(Shown(Thumb(Fish).GetComponent<ButtonController>().thisMesh2));
		Assert.False(Shown(Gallery.unlockButton));
		Animation portrait = Gallery.portraitContainer.Cast<Transform>().First(t => t.gameObject.layer == 25).GetComponent<Animation>();
		Assert.True(portrait["hit"].enabled);
		Assert.False(portrait["demo"].enabled);

		// The touch code still runs: the animals' tab opens, and the gorilla's third and last elite level is bought.
		Assert.True(Host.Tap("galleryTabUnits"));
		Assert.True(Host.Tap(Thumb(Gorilla)));
		Assert.True(Host.Tap(Gallery.specialButton.gameObject));
		float price = SManager.GetP(Gorilla);
		Assert.True(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(3, EliteLv(Gorilla));
		Assert.Equal(2000 - cost - (int)price, DataManager.acornAmount);
		Assert.Equal(TextManager.GetText("max epic effect"), Gallery.specialTitle.text);
		Assert.False(Shown(Gallery.unlockButton));
		Assert.False(Host.Tap(Gallery.unlockButton.gameObject));
		Assert.Equal(3, EliteLv(Gorilla));
	}
}
