using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Run
{
	[Fact]
	public void SplashFadesInHoldsFadesOutThenLoadsTheMenu() {
		Image splash = Get<Image>("Canvas/Splash");
		Do("wait 0.5");
		Assert.Equal(.5f, splash.color.a, 1);
		Assert.False(Cursor.visible);
		Do("wait 1.5");
		Assert.Equal(0, splash.color.a, 1);
		Do("wait 1");
		Assert.Equal(.5f, splash.color.a, 1);
		Assert.Equal(0, Application.loadedLevel);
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
		Assert.False(loading);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuStartSetsTheFirstRunAndLaysTheLevels() {
		ToMenu();
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("ads"));
		Assert.Equal(1, PlayerPrefs.GetFloat("timeScale"));
		Assert.NotNull(Engine.Find("Menu Disk/Levels/50"));
		Assert.Null(Engine.Find("Menu Disk/Levels/51"));
		Assert.NotEqual(Get<SpriteRenderer>("Menu Disk/Levels/1").color, Get<SpriteRenderer>("Menu Disk/Levels/2").color);
		Assert.True(Engine.Find("Canvas/Quit").activeSelf);
		Assert.False(Engine.Find("Canvas/Leaderboards").activeSelf);

		PlayerPrefs.SetInt("unlocked", 3);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Application.LoadLevel("Menu");
		Do("wait 0.1");
		Assert.Equal(14.4f, Engine.Find("Menu Disk").transform.eulerAngles.z, 2);
		Assert.Equal("3", Get<Text>("Canvas/Selected").text);
		Assert.False(Engine.Find("Canvas/Quit").activeSelf);
		Assert.True(Engine.Find("Canvas/Leaderboards").activeSelf);
		Assert.Equal(1, Count("Music(Clone)"));
		Assert.Equal(1, Count("iAds"));
	}

	[Fact]
	public void WheelTurnsTheDiskThatSnapsToTheNearestLevelAndWraps() {
		ToMenu();
		Do("scroll 5", "wait 1");
		Assert.Equal(7.2f, Engine.Find("Menu Disk").transform.eulerAngles.z, 2);
		Assert.Equal("2", Get<Text>("Canvas/Selected").text);
		Do("scroll -4", "wait 1");
		Assert.Equal("1", Get<Text>("Canvas/Selected").text);
		Do("scroll -2", "wait 1");
		Assert.Equal("50", Get<Text>("Canvas/Selected").text);
	}

	[Fact]
	public void SwipeCarriesTheDiskOnWithInertia() {
		ToMenu();
		Transform disk = Engine.Find("Menu Disk").transform;
		Input.touches = new[] { new Touch { position = new Vector2(640, 360), deltaPosition = new Vector2(-100, 0) } };
		Engine.Frame();
		float swiped = disk.eulerAngles.z;
		Engine.Frame();
		Assert.True(disk.eulerAngles.z > swiped);
		Do("wait 3");
		Assert.Equal(0, disk.eulerAngles.z % 7.2f, 2);
	}

	[Fact]
	public void PlayOpensOnlyUnlockedLevelsAndIconsTakeClicksNotDrags() {
		ToMenu();
		Do("scroll 5", "wait 1", "call playButton Menu Disk");
		Assert.True(Get<AudioSource>("Menu Disk").isPlaying);
		Assert.Equal(1, Application.loadedLevel);

		Do("call onDown Menu Disk/Levels/1", "drag Menu Disk/Levels/1 3 3", "call onUp Menu Disk/Levels/1");
		Assert.Equal(1, Application.loadedLevel);
		SpriteRenderer icon = Get<SpriteRenderer>("Menu Disk/Levels/1");
		Color color = icon.color;
		Do("call onHover Menu Disk/Levels/1");
		Assert.Equal(color.r + .2f, icon.color.r, 3);

		PlayerPrefs.SetInt("unlocked", 2);
		Do("call playButton Menu Disk", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, Get<LevelManager>("Levels").currentLevel);
	}

	[Fact]
	public void QuitEndsTheRunAndLogsTheTime() {
		ToMenu();
		Do("call quit Menu Disk");
		Assert.True(Engine.quit);
		Assert.Contains("Warning: Quit game at", log);
	}

	[Fact]
	public void MusicFadesInTogglesAndKeepsItsChoiceThroughScenes() {
		ToMenu();
		AudioSource music = Get<AudioSource>("Music(Clone)");
		Image button = Get<Image>("Canvas/Music");
		Do("wait 1");
		Assert.True(music.isPlaying);
		Assert.InRange(music.volume, .2f, .3f);
		Do("key m");
		Assert.False(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(.5f, button.color.a);

		Do("call onDown Menu Disk/Levels/1", "call onUp Menu Disk/Levels/1", "wait 0.1", "call menu Levels", "wait 0.1");
		Assert.Same(music.gameObject, Engine.Find("Music(Clone)"));
		Assert.False(music.isPlaying);
		Assert.Equal(.5f, Get<Image>("Canvas/Music").color.a);

		Do("call buttonToggle Music(Clone)");
		Assert.True(music.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Do("call musicHover Music(Clone)");
		Assert.Equal(.8f, Get<Image>("Canvas/Music").color.r, 3);
	}

	[Fact]
	public void StarsFlyInEachSendingTheNextAndGoFiftyUnitsOut() {
		ToMenu();
		GameObject first = Engine.Find("Stars").transform.GetChild(0).gameObject;
		Assert.InRange(Mathf.Abs(first.transform.position.x), 9, 10);
		Do("wait 0.5");
		Assert.Equal(2, Engine.Find("Stars").transform.children.Count);
		Do("wait 20");
		Assert.False(first);
		Assert.All(Engine.Find("Stars").transform.children, star => Assert.True(star.position.magnitude <= 50.2f));
	}
}
