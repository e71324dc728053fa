/*
 * Covers the scenes before play: the timed splash, the loading text, the level disk menu,
 * quitting, the music toggle and the star field. Every test begins in Splash via Run's
 * constructor; ToMenu moves on to the menu, and PlayerPrefs and Application.platform are set
 * between steps to alter what the menu shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Run
{
	[Fact]
	public void SplashFadesInHoldsFadesOutThenLoadsTheMenu() {
		Image splash = Get<Image>("Canvas/Splash");
		// Checks fall at 0.5, 2.0, 3.0 and 3.6 s after start; the menu is scene 1.
		Do("wait 0.5");
		Assert.Equal(.5f, splash.color.a, 1);
		Assert.False(Cursor.visible);
		Do("wait 1.5");
		Assert.Equal(0, splash.color.a, 1);
		Do("wait 1");
		Assert.Equal(.5f, splash.color.a, 1);
		Do("wait 0.6");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LoadingShowsDotsByTheSecondThenLogsAndGoes() {
		Text loading = Get<Text>("Canvas/Loading");
		Do("wait 2", "button Submit");
		Assert.Equal("Loading..", loading.text);
		Assert.Contains("Loaded:  1", log);
		Do("wait 0.1");
		// The Loading text object has been destroyed, so it tests false.
		Assert.False(loading);
	}

	[Fact]
	public void MenuStartSetsTheFirstRunAndLaysTheLevels() {
		ToMenu();
		Assert.Equal(new float[] { 1, 1, 1 }, new float[] { PlayerPrefs.GetInt("unlocked"), PlayerPrefs.GetInt("ads"), PlayerPrefs.GetFloat("timeScale") });
		Assert.Equal(50, Engine.Find("Menu Disk/Levels").transform.children.Count);
		Assert.NotEqual(Get<SpriteRenderer>("Menu Disk/Levels/1").color, Get<SpriteRenderer>("Menu Disk/Levels/2").color);
		Assert.True(Active("Canvas/Quit") && !Active("Canvas/Leaderboards"));

		// Reloading the menu as iPhone swaps Quit for Leaderboards and shows the highest unlocked
		// level; Music and iAds must each still exist only once.
		PlayerPrefs.SetInt("unlocked", 3);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Application.LoadLevel("Menu");
		Do("wait 0.1");
		Assert.Equal("3", TextOf("Canvas/Selected"));
		Assert.True(!Active("Canvas/Quit") && Active("Canvas/Leaderboards"));
		Assert.Single(Engine.objects, g => g.name == "Music(Clone)");
		Assert.Single(Engine.objects, g => g.name == "iAds");
	}

	[Fact]
	public void WheelAndSwipeTurnTheDiskThatSnapsToTheNearestLevelAndWraps() {
		ToMenu();
		Do("scroll 5", "wait 1");
		// Fifty icons share 360 degrees, so one step is 7.2 degrees; scroll -4 snaps back to level
		// 1 and -2 more wraps to 50.
		Assert.Equal(7.2f, Engine.Find("Menu Disk").transform.eulerAngles.z, 2);
		Assert.Equal("2", TextOf("Canvas/Selected"));
		Do("scroll -4", "wait 1");
		Assert.Equal("1", TextOf("Canvas/Selected"));
		Do("scroll -2", "wait 1");
		Assert.Equal("50", TextOf("Canvas/Selected"));

		// A leftward swipe at the screen centre, held for 3 s, turns the disk on to level 3.
		Input.touches = new[] { new Touch { position = new Vector2(640, 360), deltaPosition = new Vector2(-100, 0) } };
		Do("wait 3");
		Assert.Equal("3", TextOf("Canvas/Selected"));
	}

	[Fact]
	public void PlayOpensOnlyUnlockedLevelsAndIconsTakeClicksNotDrags() {
		ToMenu();
		// Level 2 is selected but locked, so Play only plays the disk's sound.
		Do("scroll 5", "wait 1", "call playButton Menu Disk");
		Assert.True(Get<AudioSource>("Menu Disk").isPlaying);
		// A drag between the down and the up cancels the click, so the menu stays loaded.
		Do("call onDown Menu Disk/Levels/1", "drag Menu Disk/Levels/1 3 3", "call onUp Menu Disk/Levels/1");
		Assert.Equal(1, Application.loadedLevel);
		SpriteRenderer icon = Get<SpriteRenderer>("Menu Disk/Levels/1");
		float red = icon.color.r;
		Do("call onHover Menu Disk/Levels/1");
		Assert.Equal(red + .2f, icon.color.r, 3);

		PlayerPrefs.SetInt("unlocked", 2);
		Do("call playButton Menu Disk", "wait 0.1");
		Assert.Equal(2, Get<LevelManager>("Levels").currentLevel);
	}

	[Fact]
	public void QuitEndsTheRunAndLogsTheTime() {
		ToMenu();
		// Setting Engine.quit also ends the example's input loop.
		Do("call quit Menu Disk");
		Assert.True(Engine.quit);
		Assert.Contains("Warning: Quit game at", log);
	}

	[Fact]
	public void MusicFadesInTogglesAndKeepsItsChoiceThroughScenes() {
		ToMenu();
		AudioSource music = Get<AudioSource>("Music(Clone)");
		Do("wait 1");
		Assert.InRange(music.volume, .2f, .3f);
		// "key m" mutes the music; the choice is still in force after a round trip through level
		// 1.
		Do("key m");
		Click(1);
		Do("call menu Levels", "wait 0.1");
		Assert.False(music.isPlaying);
		Assert.Equal(.5f, Get<Image>("Canvas/Music").color.a);
		Do("call buttonToggle Music(Clone)", "call musicHover Music(Clone)");
		Assert.True(music.isPlaying);
		Assert.Equal(.8f, Get<Image>("Canvas/Music").color.r, 3);
	}

	[Fact]
	public void StarsFlyInEachSendingTheNextAndGoFiftyUnitsOut() {
		ToMenu();
		Transform stars = Engine.Find("Stars").transform, first = stars.GetChild(0);
		Assert.InRange(Mathf.Abs(first.position.x), 9, 10);
		Do("wait 0.5");
		// After 0.5 s the first star has started a second one; after 20 s it is destroyed.
		Assert.Equal(2, stars.children.Count);
		Do("wait 20");
		Assert.False(first);
	}
}
