// Each test builds the scene through the start (Host.Build) and drives it with the start's commands.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests must not run in parallel, because Host, Engine, PlayerPrefs, Menu and the game's statics
/// are shared.
/// </summary>
public class GameTests {

	/// <summary>
	/// Run's result is ignored here, so commands after a level load still run; tests that need the
	/// false call Host.Run directly.
	/// </summary>
	private static void Play (params string[] lines){
		foreach(var line in lines) Host.Run(line);
	}

	/// <summary>
	/// Engine.drawn is cleared before each frame's OnGUI, so this sees only the last frame's calls,
	/// and the text must match exactly.
	/// </summary>
	private static bool Drawn (string kind, string text){
		return Engine.drawn.Any(d => d.kind == kind && d.text == text);
	}

	/// <summary>
	/// Destroyed objects leave Engine.objects, so this returns null for them.
	/// </summary>
	private static GameObject Find (string name){
		return Engine.objects.FirstOrDefault(o => o.name == name);
	}

	[Fact]
	public void StartsAsTheChosenCharacter (){
		Host.Build("pers=odd");
		// One frame runs Awake and Start; after it, the character not chosen is gone.
		Play("frames 1");
		Assert.Null(Find("ulrich"));
		Assert.Equal(-0.6f, Find("odd").transform.localPosition.z);
		Assert.Equal(1, PVs.ps);
		Host.Build("pers=ulrich");
		Play("frames 1");
		Assert.Null(Find("odd"));
		Assert.Equal(-0.3f, Find("ulrich").transform.localPosition.z);
		Assert.Equal(2, PVs.ps);
	}

	[Fact]
	public void DrawsTheHudInTheSkinOfMult (){
		Host.Build("pers=odd");
		Play("frames 1");
		Assert.True(Drawn("Box", "PV : 100") && Drawn("Box", "Points : 0 | x1"));
		Assert.Same(Host.game.normal, GUI.skin);
		Host.Build("pers=odd", "mult=2");
		Play("frames 1");
		Assert.Same(Host.game.x2, GUI.skin);
	}

	[Fact]
	public void PausesResumesAndLoadsTheMenu (){
		Host.Build("pers=odd");
		// A click answers only the next frame's OnGUI, and a button matches when its text starts
		// with the clicked words, so each click needs a frame after it.
		Play("frames 1", "click Menu", "frames 1");
		Assert.True(PVs.pause);
		Play("click Annuler", "frames 1");
		Assert.False(PVs.pause);
		Play("click Menu", "frames 1", "click Valider");
		// Valider loads the level on this frame, so Run reports false.
		Assert.False(Host.Run("frames 1"));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ShowsUlrichsShieldsOnlyWithBcu (){
		// ssbc goes to PlayerPrefs and bcu to Menu; the shield box needs both.
		Host.Build("pers=ulrich", "ssbc=2", "bcu=true");
		Play("frames 1");
		Assert.True(Drawn("Box", "PV Bouclier : 5"));
		Host.Build("pers=ulrich", "ssbc=2");
		Play("frames 1");
		Assert.DoesNotContain(Engine.drawn, d => d.text.StartsWith("PV Bouclier"));
	}

	[Fact]
	public void FiresOddsLaserOnATouchFor1Point5Seconds (){
		Host.Build("pers=odd", "flu=true", "ssfl=1");
		var beam = Find("fl");
		// 90 frames at 60 a second is 1.5 seconds: the laser is still on after them and off after
		// the 91st.
		Play("frames 1", "touch", "frames 90");
		Assert.True(beam.GetComponent<Renderer>().enabled && beam.GetComponent<Collider>().enabled);
		Play("frames 1");
		Assert.False(beam.GetComponent<Renderer>().enabled || beam.GetComponent<Collider>().enabled);
		Assert.True(Drawn("Box", "Lasers : 19"));
		// Outside m1 the laser needs ssfl; in m1 it does not.
		Host.Build("pers=odd", "flu=true");
		Play("frames 1", "touch", "frames 1");
		Assert.False(Find("fl").GetComponent<Renderer>().enabled);
		Host.Build("pers=odd", "flu=true", "m1=true");
		Play("frames 1", "touch", "frames 1");
		Assert.True(Find("fl").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void DropsTheBombAndBringsItBackAfter3Seconds (){
		Host.Build("pers=ulrich", "ssdc=1");
		var bomb = Find("dc").transform;
		// The drop happens on the frame after the click.
		Play("frames 1", "click Destructions", "frames 1");
		Assert.Null(bomb.parent);
		Assert.Equal(Find("ulrich").transform.position.z + 30, bomb.position.z);
		Assert.False(bomb.rigidbody.isKinematic);
		// 180 frames is 3 seconds, and the bomb is back under Player.
		Play("frames 180");
		Assert.Same(Find("Player").transform, bomb.parent);
		Assert.Equal(new Vector3(0, 0, 0), bomb.localPosition);
		Assert.True(bomb.rigidbody.isKinematic && Drawn("Box", "Destructions : 19"));
		// The button returns on the 360th frame after the bomb's return, 540 frames (9 seconds)
		// after the drop.
		Play("frames 359");
		Assert.False(Drawn("Button", "Destructions : 19"));
		Play("frames 1");
		Assert.True(Drawn("Button", "Destructions : 19"));
	}

	[Fact]
	public void RaisesUlrichsMultiplierOnceAt1000Points (){
		Host.Build("pers=ulrich");
		// Two frames at 1000 points still give 3, so the raise happens only once.
		Play("frames 1", "set pts 1000", "frames 2");
		Assert.Equal(3, PVs.ps);
	}

	[Fact]
	public void EndsM1At7500PointsWithoutCoins (){
		Host.Build("pers=odd", "m1=true");
		Play("frames 1", "set pts 7500", "frames 1");
		Assert.True(PVs.fin);
		Assert.Equal(1, PlayerPrefs.GetInt("ssdc"));
		Assert.Equal(Host.game.fmusic, Host.game.source.played.Last());
		// The best score is stored only 60 frames (1 second) after the end.
		Play("frames 60");
		Assert.Equal(7500, PlayerPrefs.GetInt("bs"));
		Assert.False(PlayerPrefs.HasKey("coins"));
	}

	[Fact]
	public void EndsTheRunAtPv0 (){
		Host.Build("pers=odd");
		Play("frames 1", "set pvs 0", "frames 1");
		Assert.True(PVs.fin && PVs.ped);
		Assert.NotNull(Find("odd").GetComponent<Rigidbody>());
		Host.Build("pers=ulrich");
		Play("frames 1", "set pvs 0", "frames 90");
		Assert.NotNull(Find("ulrich").GetComponent<Rigidbody>());
		Assert.False(PVs.ped);
		Play("frames 1");
		Assert.True(PVs.ped);
	}

	[Fact]
	public void TalliesTheRunStoresItAndLoadsTheMenuOnRelease (){
		Host.Build("pers=odd", "coins=100");
		// The PV box slides for 32 frames, then 3500 at x2 counts up by 500 a frame to 7000.
		Play("frames 1", "set ps 2", "set pts 3500", "set pvs 0", "frames 32");
		Assert.Equal(3500, PVs.pts);
		Play("frames 7");
		Assert.Equal(7000, PVs.pts);
		Play("frames 1");
		Assert.Equal(7000, PlayerPrefs.GetInt("bs"));
		Assert.Equal(1500, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("mnt"));
		// hold keeps the button held from frame to frame until release.
		Play("hold Nouveau Monde !", "frames 2");
		Assert.Contains(Engine.drawn, d => d.text == "Nouveau Monde !" && d.rect.width > 250);
		Play("release");
		Assert.False(Host.Run("frames 10"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Host.Build("pers=odd");
		// At 21000 points, three worlds are unlocked.
		Play("frames 1", "set pts 21000", "set pvs 0", "frames 60");
		Assert.True(new[] { "mnt", "banq", "foret" }.All(PlayerPrefs.HasKey));
	}

	[Fact]
	public void DrainsTheShownPvAndFadesTheFlash (){
		Host.Build("pers=odd");
		// From 100 the shown PV reaches 98 after two frames and 97 after two more, then stops at
		// the new value.
		Play("frames 1", "set pvs 97", "frames 2");
		Assert.True(Drawn("Box", "PV : 98"));
		Play("frames 2");
		Assert.True(Drawn("Box", "PV : 97"));
		// The flash alpha rises above 1 within 3 frames, then falls below 0 within 5 more, when ft
		// returns to 0.
		Play("set ft 1", "frames 3");
		Assert.True(Host.game.flash.color.a > 1);
		Play("frames 5");
		Assert.True(PVs.ft == 0 && Host.game.flash.color.a < 0);
	}

	[Fact]
	public void MovesTheOtherPlatformAheadWithItsPickups (){
		Host.Build("pers=odd");
		// A second pickup on Cube1: each pickup of the platform that moves is placed and shown again.
		Host.Make("Pickup3", Find("Cube1").transform, 0, typeof(Ppos), typeof(Renderer));
		Play("frames 1", "enter Pickup1");
		// Each moved cube lands 108 past the other: Cube1 goes from 0 to 216 beyond Cube2 at 108,
		// then Cube2 goes to 324.
		foreach(var (enter, moved, z) in new[] { ("Trigger2", "1", 216), ("Trigger1", "2", 324) }){
			var pickups = Engine.objects.Where(o => o.GetComponent<Ppos>() != null && o.transform.parent.name == "Cube" + moved).ToList();
			// The pickups are first moved out to x = 100, so the range check shows they were
			// placed again.
			foreach(var p in pickups) p.transform.position = new Vector3(100, 0, 0);
			Play("enter " + enter, "frames 1");
			Assert.Equal(z, Find("Cube" + moved).transform.position.z);
			Assert.Equal("Cube" + moved, Plats.mpn);
			Assert.All(pickups, p => {
				Assert.InRange(p.transform.position.x, -45, 44);
				Assert.True(p.GetComponent<Renderer>().enabled);
			});
		}
	}

	[Fact]
	public void PickupsRaiseTheMultiplierSpinAndLeaveAtTheEnd (){
		Host.Build("pers=odd");
		var pickup = Find("Pickup1");
		// A second enter on the same pickup neither raises ps again nor plays the sound twice.
		Play("frames 2", "enter Pickup1", "enter Pickup1");
		Assert.Equal(2, PVs.ps);
		Assert.False(pickup.GetComponent<Renderer>().enabled);
		Assert.Equal(pickup.GetComponent<Ppos>().sound, pickup.GetComponent<AudioSource>().played.Single());
		Assert.Equal(2, pickup.transform.eulerAngles.z);
		Play("set pvs 0", "frames 1");
		Assert.Equal(10000, pickup.GetComponent<Rigidbody>().force.z);
		// 1 + 59 frames leave it alive; it is destroyed on the 60th frame, one second after the
		// end.
		Play("frames 59");
		Assert.NotNull(Find("Pickup1"));
		Play("frames 1");
		Assert.Null(Find("Pickup1"));
	}

	[Theory]
	[InlineData("desert", 255, 186, 110)]
	[InlineData("mnt", 213, 169, 255)]
	[InlineData("banq", 110, 164, 255)]
	[InlineData("foret", 195, 255, 150)]
	public void ColoursTheSkyAndGroundByWorld (string ws, byte r, byte g, byte b){
		Host.Build("ws=" + ws);
		Play("frames 1");
		// The expected colour goes through the same Color32 to Color conversion, with alpha 5.
		Assert.Equal((Color)new Color32(r, g, b, 5), Find("Camera").GetComponent<Camera>().backgroundColor);
		Assert.Equal(ws, Find("Ground").GetComponent<Renderer>().material.name);
	}
}
