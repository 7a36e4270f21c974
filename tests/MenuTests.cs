/*
 * These tests drive the title, story, end and pause screens through typed lines and check the
 * results: the loaded level, text sizes and colours, and fade alpha read from Engine.screen. Most
 * tests call Game.Start or Game.Run first, because a click that loads another level leaves the
 * scenes unusable for the next check. Site sets the web-player fields before a single frame runs,
 * so the site check sees them on its first pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	static string Level { get { return Application.loadedLevelName; } }
	/// <summary>
	/// Gives the colour of the first on-screen entry keyed by text; First throws when nothing with
	/// that key is shown, so call it only after the text is known to be up.
	/// </summary>
	static Color Shown (string text) { return Engine.screen.First(s => s.Key == text).Value; }
	/// <summary>
	/// Game.Start comes first because it resets Engine, which would otherwise wipe the fields set
	/// here; Frames(1) then lets the title scene read them.
	/// </summary>
	static void Site (bool web, string url) {
		Game.Start();
		Application.isWebPlayer = web;
		Application.srcValue = "game.unity3d";
		Application.absoluteURL = url;
		Engine.Frames(1);
	}
	/// <summary>
	/// The 0.1 s wait gives the death handling time to load the end screen before the caller checks
	/// its text.
	/// </summary>
	static PlayerClass Die (System.Action<PlayerClass> how) {
		PlayerClass p = Game.Run();
		how(p);
		Game.Play("wait 0.1");
		return p;
	}

	[Fact]
	public void MenuNavigation () {
		Game.Start();
		GUIText play = Game.Get<GUIText>("Play");
		Game.Play("point Play");
		// A pointed entry grows to 48; pointing at another entry returns the first to white at 40.
		Assert.Equal(48, play.fontSize);
		Game.Play("point Story");
		Assert.Equal(Color.white, play.color);
		Assert.Equal(40, play.fontSize);
		Game.Play("click");
		Assert.Equal("Intro", Level);
		Game.Start();
		Game.Play("point Controls", "click", "point Home", "click");
		Assert.Equal("Title", Level);
		Game.Play("point Quit", "click");
		Assert.True(Application.quit);
		Game.Start();
		Game.Play("Escape");
		Assert.True(Application.quit);
		Game.Start();
		Game.Play("point Play", "click");
		Assert.True(Game.Shows("Loading"));
		Assert.Equal("Roguelike", Level);
	}

	[Fact]
	public void StoryScroll () {
		Game.Start();
		// At 10.5 s the story is still scrolling, around 3100 to 3200 up; half a second later it
		// has returned to Title on its own.
		Game.Play("point Story", "click", "wait 10.5");
		Assert.Equal("Intro", Level);
		Assert.InRange(Game.Find("Story").transform.localPosition.y, 3100, 3200);
		Game.Play("wait 0.5");
		Assert.Equal("Title", Level);
		// Return skips the story back to Title after only one second.
		Game.Play("point Story", "click", "wait 1", "Return");
		Assert.Equal("Title", Level);
	}

	[Fact]
	public void TypewriterText () {
		Game.Start();
		// Letters appear over time: one letter at 0.05 s and two at 0.15 s, and later the Shadow
		// copies both the finished text and a font size set while typing.
		Game.Play("point Play", "click", "wait 0.05");
		GUIText title = Game.Get<GUIText>("FloorTitle");
		Assert.Equal("F", title.text);
		Game.Play("wait 0.1");
		Assert.Equal("Fl", title.text);
		Assert.Single(Game.All<Fade>());
		title.fontSize = 70;
		Game.Play("wait 0.6");
		Assert.Equal("Floor 1", Game.Get<GUIText>("Shadow").text);
		Assert.Equal(70, Game.Get<GUIText>("Shadow").fontSize);
		Game.Play("wait 1.5");
		// The title fades after typing: it is partly transparent at 2.35 s and fully gone 0.6 s
		// later.
		Assert.InRange(title.material.color.a, 0.1f, 0.9f);
		Game.Play("wait 0.6");
		Assert.Equal(0, title.material.color.a);
	}

	[Fact]
	public void ScreenFades () {
		Game.Start();
		Game.Play("wait 0.4");
		// The black cover is opaque at 0.4 s and about half faded at 1 s, and the EyeOpen object
		// is removed by 2.2 s.
		Assert.Equal(1, Shown("#black").a);
		Game.Play("wait 0.6");
		Assert.InRange(Shown("#black").a, 0.3f, 0.7f);
		Game.Play("wait 1.2");
		Assert.Null(Game.Find("EyeOpen"));
		Game.Start();
		// With open set to false, the same fade runs on a shorter clock: half at 0.5 s and removed
		// by 1.1 s.
		Game.Get<EyeCloseOpen>("EyeOpen").open = false;
		Game.Play("wait 0.5");
		Assert.InRange(Shown("#black").a, 0.3f, 0.7f);
		Game.Play("wait 0.6");
		Assert.Null(Game.Find("EyeOpen"));
	}

	// Frame times are fixed at 1/60 s here, so only the green reading can be reached.
	[Fact]
	public void FpsCounter () {
		Game.Start();
		// Alpha0 toggles the counter, and a second press hides it again.
		Game.Play("Alpha0", "wait 0.6");
		Assert.Equal(Color.green, Shown("60"));
		Game.Play("Alpha0");
		Assert.False(Game.Shows("60"));
	}

	[Fact]
	public void SiteLock () {
		// The host check ignores letter case, so the upper-case address passes: no URL is opened,
		// and Quit is removed on the web player.
		Site(true, "HTTP://LOCALHOST/play/index.html");
		Assert.Null(Application.openedURL);
		Assert.Null(Game.Find("Quit"));
		// A foreign host opens the maker's page on the next frame and replaces the Play object.
		Site(true, "http://elsewhere/index.html");
		GameObject play = Game.Find("Play");
		Engine.Frames(1);
		Assert.Equal("http://maker.example", Application.openedURL);
		Assert.NotSame(play, Game.Find("Play"));
	}

	[Fact]
	public void EndScreen () {
		// Retry reloads the run with a Loading notice, and Home from a second death returns to
		// Title.
		Die(p => p.hit(999, false));
		Assert.True(Game.Shows("Struck down in the dark"));
		Game.Play("point Retry", "click");
		Assert.True(Game.Shows("Loading"));
		Assert.Equal("Roguelike", Level);
		Game.Play("wait 1", "Alpha2", "wait 0.5");
		Game.Get<PlayerClass>("_Game").hit(999, false);
		Game.Play("wait 0.1", "point Home", "click");
		Assert.Equal("Title", Level);
	}

	[Fact]
	public void Messages () {
		Game.Run();
		// Six messages are posted, the last in red; after a second the oldest is gone, and by 4.1
		// s the newest has expired as well.
		for (int i = 0; i < 6; i++) MessageList.Instance.AddMessage("Msg" + i, i == 5 ? MyColors.Red : MyColors.White);
		Game.Play("wait 1");
		Assert.False(Game.Shows("Msg0"));
		Assert.True(Game.Shows("Msg1"));
		Assert.Equal(MyColors.Red, Shown("Msg5"));
		Game.Play("wait 3.1");
		Assert.False(Game.Shows("Msg5"));
	}

	[Fact]
	public void PauseMenu () {
		Game.Run();
		// Tab pauses nearly all time and audio, blurs the weapon camera, asks to quit and hides
		// the crosshair; N resumes play.
		Game.Play("Tab");
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(AudioListener.pause);
		Assert.True(Game.Get<Blur>("WeaponCamera").enabled);
		Assert.True(Game.Shows("Quit to title? Y / N"));
		Assert.False(Game.Get<GUITexture>("Crosshair").enabled);
		Game.Play("N");
		Assert.Equal(1, Time.timeScale);
		// Freeing the cursor pauses again, and a click resumes; Escape then Y quits to Title with
		// time restored and the black cover shown.
		Screen.lockCursor = false;
		Game.Play("wait 0.1");
		Assert.True(Time.timeScale < 0.001f);
		Game.Play("mouse 100 40", "click");
		Assert.Equal(1, Time.timeScale);
		Game.Play("Escape", "Y", "wait 0.1");
		Assert.Equal("Title", Level);
		Assert.Null(Game.Find("_Player"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.Shows("#black"));
	}

	[Fact]
	public void DeathTitle_MessageByCause () {
		// The end title depends on the cause: a ranged killing blow and Finish each give their own
		// line.
		Die(p => p.hit(999, true));
		Assert.True(Game.Shows("Felled from afar"));
		Die(p => p.Finish());
		Assert.True(Game.Shows("The master of the dungeon is dead. You won"));
	}

	[Fact]
	public void Menu_LoadingAndStayColor () {
		Game.Start();
		GUIText story = Game.Get<GUIText>("Story");
		// An entry reading Loading does not grow when pointed at.
		story.text = "Loading";
		Game.Play("point Story");
		Assert.Equal(40, story.fontSize);
		story.text = "Story";
		// With stayColor set, the entry keeps its enlarged size after the pointer moves on.
		Game.Get<Menu>("Story").stayColor = true;
		Game.Play("wait 0.1", "point Quit");
		Assert.Equal(48, story.fontSize);
	}

	// Pause menu controls laid out at 1024x640: rows start at 640 / 3.5.
	[Fact]
	public void Options_Settings () {
		Game.Run();
		bool invert = vp_FPCamera.invert;
		// The first four clicks in the left column flip mouse inversion, set sensitivity to 6.5,
		// switch post-processing off and lower quality and volume to 0.
		Game.Play("Tab", "mouse 500 195", "click", "mouse 512 262", "click", "mouse 412 322", "click", "mouse 412 382", "click", "wait 0.1");
		Assert.NotEqual(invert, vp_FPCamera.invert);
		Assert.Equal(new Vector2(6.5f, 6.5f), vp_FPCamera.MouseSensitivity2);
		Assert.True(Game.Shows("Post-Processing: None"));
		Assert.False(Game.Get<Bloom>("WeaponCamera").enabled);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0, AudioListener.volume);
		// Clicks further right on the same two rows raise quality to 2 and volume to full and
		// enable motion blur.
		Game.Play("mouse 611 322", "click", "mouse 611 382", "click", "wait 0.1");
		Assert.True(Game.Get<CameraMotionBlur>("WeaponCamera").enabled);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.True(AudioListener.volume > 0.99f);
		// The top-right spot toggles fullscreen, so a second click in the same place turns it off
		// again.
		Game.Play("mouse 900 40", "click");
		Assert.True(Screen.fullScreen);
		Game.Play("click");
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void HarmlessInputs () {
		// Outside the web player the site lock opens nothing, and Escape on the Controls screen
		// neither quits nor leaves.
		Site(false, "http://elsewhere/index.html");
		Assert.Null(Application.openedURL);
		Game.Play("point Controls", "click", "Escape");
		Assert.Equal("Controls", Level);
		Assert.False(Application.quit);
	}
}
