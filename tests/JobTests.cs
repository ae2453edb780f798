/*
 * Drives whole jobs of the game through Play: the launch to the menu, one- and two-player matches,
 * pushes by key and by touch, points, a match's end, going back, settings, links, sign-in and the
 * portal API. Each test starts from a launch with a new PlayerPrefs file. It runs typed commands,
 * then checks the printed lines of sound, animation and text along with object and field state.
 * Nothing is simulated, so a nonzero velocity shows that a script applied a force.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, each run from the host's typed commands.</summary>
public class JobTests {
	/// <summary>
	/// The AudioManager's sources in component order; the tests pick two of them by index, 0 and
	/// 20.
	/// </summary>
	static AudioSource[] Sources() {
		return Play.Find("AudioManager").GetComponents<AudioSource>();
	}

	[Fact]
	public void LaunchOpensTheMenuWithNineRoundsPrepared() {
		string output = Play.Launch();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(Game.web);
		Assert.False(Game.everyplayEnabled);
		// Thirty-five of the manager's sources must hold a clip after launch.
		Assert.Equal(35, Sources().Count(s => s.clip != null));
		// gameContainers is read by reflection; the first round must be the plain Container, and
		// each of the others may be any of the four kinds.
		GameObject[] rounds = Play.Get<GameObject[]>(Play.Find("Main Camera").GetComponent<Menu>(), "gameContainers");
		Assert.Equal("Container(Clone)", rounds[0].name);
		Assert.All(rounds, r => Assert.Matches("^Container(MiniTT|TT|Legs)?\\(Clone\\)$", r.name));
		// No match has started, so no table exists yet.
		Assert.Null(GameObject.Find("Board"));
		Assert.Contains("Buildings/Building/Container plays Building", output);
		Assert.Contains("ConfettiX particles cleared", output);
		Assert.Contains("sound music1", output);
		Assert.Contains("MenuItems plays ShowMenu", output);
	}

	[Fact]
	public void OnePlayerMatchStartsAndTheUpArrowPushesGuy1WhileTheAiDrivesGuy2() {
		Play.Launch();
		// Alpha1 starts a one-player match, shown by the analytics and music2 lines, and Guy1 is
		// placed in the first round's container.
		string output = Play.Run("key Alpha1 0.2");
		Assert.Contains("analytics event \"Started: 1P\"", output);
		Assert.Contains("sound music2", output);
		Assert.Contains("Scores plays ShowScores", output);
		Assert.Contains("InGameButtons plays ShowButtons", output);
		Assert.Equal("Container(Clone)", Play.Find("Guy1").transform.parent.name);
		Rigidbody board = Play.Find("Board").rigidbody;
		// The first push readies the player: the button check, the bell and the title appear, yet
		// the table stays kinematic.
		output = Play.Run("key UpArrow 0.1", "wait 0.5");
		Assert.Contains("InGameButtons/P1Button plays ButtonCheck", output);
		Assert.Contains("Ready plays ReadyOut", output);
		Assert.Contains("sound bell", output);
		// The title may read either way, so the pattern allows both.
		Assert.Matches("Tug shows \"(Tug|Hug) the Table\"", output);
		Assert.True(board.isKinematic);
		// A push after the ready sets the leg hinge to 40 (it is -65 before, as the touch test
		// shows), frees the table and moves Guy1's hand toward +x.
		output = Play.Run("wait 0.3", "key UpArrow 0.1");
		Assert.Equal(40f, Play.Find("Guy1/LegHi1").GetComponent<HingeJoint>().limits.min);
		Assert.False(board.isKinematic);
		Assert.Contains("sound hop", output);
		Assert.True(Play.Find("Guy1/Hand1").rigidbody.velocity.x > 0f);
		// Two seconds later Guy2's hand must be moving toward -x, though no command pushed him.
		Play.Run("wait 2");
		Assert.True(Play.Find("Guy2/Hand1").rigidbody.velocity.x < 0f);
	}

	[Fact]
	public void TwoPlayerMatchFreesTheTableOnlyOnceBothHavePushed() {
		Play.Launch();
		// In two-player mode one player's push alone rings no bell, keeps the table held and
		// leaves Guy2's hand at exactly 0, since nothing moves a body unless a script does.
		string output = Play.Run("key Alpha2 0.2", "key UpArrow 0.1", "wait 1.5");
		Assert.Contains("analytics event \"Started: 2P\"", output);
		Assert.DoesNotContain("sound bell", output);
		Assert.True(Play.Find("Board").rigidbody.isKinematic);
		Assert.Equal(0f, Play.Find("Guy2/Hand1").rigidbody.velocity.x);
		// W readies and then pushes player two; only then does the bell ring and the table move.
		output = Play.Run("key W 0.1", "wait 0.8", "key W 0.1");
		Assert.Contains("sound bell", output);
		Assert.False(Play.Find("Board").rigidbody.isKinematic);
		Assert.True(Play.Find("Guy2/Hand1").rigidbody.velocity.x < 0f);
	}

	[Fact]
	public void APointElectrocutesTheLoserSlowsTimeAndStartsTheNextRound() {
		Play.Start("1");
		GameObject[] rounds = Play.Get<GameObject[]>(Play.Find("Main Camera").GetComponent<Menu>(), "gameContainers");
		// Guy1's torso in HitLeft gives player two the point, as RuleTests also checks.
		string output = Play.Run("hit HitLeft Guy1/Torso", "wait 0.5");
		Assert.Equal(0, Game.p1wins);
		Assert.Equal(1, Game.p2wins);
		Assert.Contains("LightFloor/FloorL plays FloorLight", output);
		Assert.Contains("sound electrocute", output);
		Assert.Contains("RedScores plays Scores", output);
		Assert.Contains("sound die3", output);
		// The loser's sprite turns red, time slows, the camera tilts, source 20 drops in pitch and
		// the table is thrown upward.
		Assert.True(Play.Find("Guy1/Torso/Sprite").GetComponent<tk2dSprite>().color.r > 0.9f);
		Assert.True(Game.slomo);
		Assert.True(Play.Find("Main Camera").transform.rotation.z > 0f);
		Assert.True(Sources()[20].pitch < 1f);
		Assert.True(Play.Find("Board").rigidbody.velocity.y > 0f);
		// Three more seconds reach the next round: player two's first star fills, the first
		// round's object must now test false, and Guy1 and the camera's field b move to round two.
		output = Play.Run("wait 3");
		Assert.Contains("Scores/P2Score/Stars/Star1 plays ScoreAdd", output);
		Assert.False(rounds[0]);
		Assert.Equal(1, Game.currentPrefab);
		Assert.Same(rounds[1], Play.Find("Guy1").transform.parent.gameObject);
		Assert.Same(Play.Find("Board").transform, Play.Get<Transform>(Play.Find("Main Camera").GetComponent<CameraFollow>(), "b"));
	}

	[Fact]
	public void TheSecondRoundShowsItsModifiersAndAppliesThem() {
		Play.Start("1");
		// Player one's point brings round two, whose modifiers print on RandomText.
		string output = Play.Point("HitRight", "Guy2");
		string shown = Regex.Match(output, "RandomText shows \"(.*)\"").Groups[1].Value;
		// An empty text means no modifiers, since Split would give one empty label; otherwise the
		// ^4 markers are dropped and the labels split on "^0 + ".
		string[] labels = shown.Length == 0 ? new string[0] : shown.Replace("^4", "").Split("^0 + ");
		Assert.InRange(labels.Length, 0, 3);
		// Each label must agree with its effect in the scene or in Game.upsideDown, whether it was
		// shown or not.
		Assert.Equal(labels.Contains("Balls"), GameObject.Find("RandomTennis") != null);
		Assert.Equal(labels.Contains("Plank"), GameObject.Find("Legs1") == null);
		Assert.Equal(labels.Contains("No heads"), Play.Find("Guy1/Head") == null);
		Assert.Equal(labels.Contains("Slippery"), GameObject.Find("Ground") == null);
		Assert.Equal(labels.Contains("Reverse"), Game.upsideDown);
	}

	[Fact]
	public void FiveWinsEndTheMatchWithBannersCheersAndAchievements() {
		Play.Start("1");
		string output = "";
		// Four points each bring the score to 4-4, so this match cannot end flawless.
		for (int i = 0; i < 4; i++) {
			output += Play.Point("HitRight", "Guy2") + Play.Point("HitLeft", "Guy1");
		}
		// The fifth point wins for player one; the two further seconds let the end sequence print.
		output = Play.Point("HitRight", "Guy2") + Play.Run("wait 2");
		Assert.Contains("BlueWins plays Wins", output);
		Assert.Matches("Congrats shows \"[A-Z][a-z]+( Nice)?!\"", output);
		Assert.Contains("Confetti1 particles burst", output);
		Assert.Contains("ConfettiX particles burst", output);
		Assert.Contains("sound applauselong", output);
		Assert.Contains("sound bell3", output);
		Assert.Contains("sound yay1", output);
		Assert.Contains("analytics event \"Won against AI\"", output);
		Assert.Contains("Back plays Back", output);
		// Source 20's volume ends above 0.8, and achievement a15 is stored as 1.
		Assert.True(Sources()[20].volume > 0.8f);
		Assert.Equal(1, PlayerPrefs.GetInt("a15"));
	}

	[Fact]
	public void EscapeGoesBackToTheMenuWithFreshRounds() {
		Play.Start("1");
		Play.Point("HitRight", "Guy2");
		// ToArray copies the rounds now, so the check below still sees these objects if the field
		// is replaced.
		GameObject[] before = Play.Get<GameObject[]>(Play.Find("Main Camera").GetComponent<Menu>(), "gameContainers").ToArray();
		string output = Play.Run("key Escape 0.1", "wait 0.5");
		Assert.Contains("WhiteLoading plays LoadingIn", output);
		Assert.Contains("MenuItems plays ShowMenu", output);
		Assert.Equal(0, Game.p1wins);
		Assert.False(Game.gameOn);
		// Every old round must test false after the return to the menu.
		Assert.All(before, r => Assert.False(r));
		Assert.Null(GameObject.Find("Board"));
	}

	[Fact]
	public void SettingsToggleMusicSoundAndHardAiAndTheirChecksFollow() {
		Play.Launch();
		// All four messages go to the camera in one run; music stops at once and each setting is
		// stored as 1.
		string output = Play.Run("send Main Camera menuSettings", "send Main Camera menuMusic", "send Main Camera menuSFX", "send Main Camera hardAI", "wait 0.1");
		Assert.Contains("MenuContainer plays MenuSettings", output);
		Assert.Contains("sound music1 stopped", output);
		Assert.Equal(1, PlayerPrefs.GetInt("musicOff"));
		Assert.Equal(1, PlayerPrefs.GetInt("sfxOff"));
		Assert.Equal(1, PlayerPrefs.GetInt("hardaiOn"));
		// Each setting's check shows through which of its two Visu children renders.
		Assert.True(Play.Find("Music/Visu/0").GetComponent<Renderer>().enabled);
		Assert.False(Play.Find("Music/Visu/1").GetComponent<Renderer>().enabled);
		Assert.True(Play.Find("SFX/Visu/0").GetComponent<Renderer>().enabled);
		Assert.True(Play.Find("HardAI/Visu/1").GetComponent<Renderer>().enabled);
		// With both music and effects off, starting a match must print no sound line at all.
		output = Play.Run("send Main Camera menuMain", "key Alpha1 0.1", "wait 1");
		Assert.Contains("analytics event \"Started: 1P\"", output);
		Assert.DoesNotContain("sound ", output);
	}

	[Theory]
	[InlineData("email", "mailto:feedback@studio.example")]
	[InlineData("menuWWW", "http://www.studio.example")]
	[InlineData("openFacebook", "http://www.facebook.com/000000000000000")]
	[InlineData("openAppStore", "https://itunes.apple.com/us/app/tug-the-table/id632184023?mt=8")]
	public void LinksOpenTheirUrl(string message, string url) {
		Play.Launch();
		// The newline makes the URL end its printed line, so a URL that only began with it would
		// fail.
		Assert.Contains("open URL " + url + "\n", Play.Run("send Main Camera " + message));
	}

	[Fact]
	public void TheSignInReportsTheStoredAchievementsAndGameCenterShowsThem() {
		Play.Launch();
		// These prefs go to the first launch's file, which Launch(true) reuses for the second.
		PlayerPrefs.SetInt("a1", 1);
		PlayerPrefs.SetInt("a13", 1);
		string output = Play.Launch(true);
		Assert.Contains("signed in as the local player", output);
		Assert.Contains("achievement ttt_a1 reported at 100%", output);
		Assert.Contains("achievement ttt_a13 reported at 100%", output);
		// The trailing space keeps a longer ID that begins ttt_a2 from matching.
		Assert.DoesNotContain("ttt_a2 ", output);
		Assert.Matches("achievements shown: .*ttt_a13", Play.Run("send Main Camera openGameCenter"));
	}

	[Theory]
	[InlineData("1", 200f, 600f, true)]
	[InlineData("2", 1100f, 100f, true)]
	[InlineData("2", 640f, 360f, false)]
	public void ATouchOnOnesOwnButtonPushesLikeTheKey(string players, float x, float y, bool pushes) {
		// The cases are a one-player touch at (200, 600), a two-player touch at (1100, 100), and
		// the centre of the 1280 by 720 screen in two-player, which must push no one.
		Play.Start(players);
		string touch = "touch " + x + " " + y + " 0.1";
		Play.Run(touch, "wait 0.8");
		// 0.8 s after the first touch the leg hinge sits at -65; the next touch is checked at
		// once, when a push shows 40.
		Assert.Equal(-65f, Play.Find("Guy1/LegHi1").GetComponent<HingeJoint>().limits.min);
		Play.Run(touch);
		Assert.Equal(pushes, Play.Find("Guy1/Hand1").rigidbody.velocity.x > 0f);
		Assert.Equal(pushes, Play.Find("Guy1/LegHi1").GetComponent<HingeJoint>().limits.min == 40f);
	}

	[Fact]
	public void InTwoPlayerATouchOnTheLeftHalfReadiesAndPushesPlayerTwo() {
		Play.Launch();
		// A touch at x 80, in the left half, readies player two once the match has started.
		Play.Run("key Alpha2 0.1", "wait 0.5", "touch 80 360 0.1", "wait 0.8");
		Assert.True(Game.p2ready);
		// After player one readies by key, two left-half touches 0.8 s apart push Guy2 toward -x
		// with his hinge at 40.
		Play.Run("key UpArrow 0.1", "touch 80 360 0.1", "wait 0.8", "touch 80 360 0.1");
		Assert.True(Play.Find("Guy2/Hand1").rigidbody.velocity.x < 0f);
		Assert.Equal(40f, Play.Find("Guy2/LegHi1").GetComponent<HingeJoint>().limits.min);
	}

	[Fact]
	public void OnceThePageLoadsThePortalApiAWinAgainstTheAiIsReported() {
		string output = Play.Start("1");
		// The launch asks the page to load the portal API with a callback to Kong; the test then
		// sends that callback itself.
		Assert.Contains("web page eval if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('Kong', 'OnKongregateAPILoaded'); };", output);
		output = Play.Run("send Kong OnKongregateAPILoaded");
		// Five straight points to player one make a flawless win, so both stats are submitted;
		// RuleTests checks that none are without the callback.
		for (int i = 0; i < 5; i++) {
			output += Play.Point("HitRight", "Guy2");
		}
		Assert.Contains("web page call kongregate.stats.submit(Wins, 1)", output);
		Assert.Contains("web page call kongregate.stats.submit(FlawlessWins, 1)", output);
	}

	[Fact]
	public void TheArenaTakesOnePaletteAndTheHudAndPropsFollowTheView() {
		Play.Start("1");
		// The back wall and the lamp take rColor raised by 0.01 and 0.02 in red and green, while
		// the mist takes rColor4.
		Assert.Equal(Game.rColor + new Color(0.01f, 0.01f, 0f), Play.Find("Arena/BWall").GetComponent<tk2dSprite>().color);
		Assert.Equal(Game.rColor4, Play.Find("Arena/Mist").GetComponent<tk2dSprite>().color);
		Assert.Equal(Game.rColor + new Color(0.02f, 0.02f, 0f), Play.Find("Lamp/Root").GetComponent<tk2dSprite>().color);
		Assert.Equal(Color.white, Play.Find("Board/Top").GetComponent<tk2dSprite>().color);
		Color blue = Play.Find("Guy1/Torso/Sprite").GetComponent<tk2dSprite>().color;
		Color orange = Play.Find("Guy2/Torso/Sprite").GetComponent<tk2dSprite>().color;
		// Player one's torso is bluish and player two's reddish.
		Assert.True(blue.b > blue.r && orange.r > orange.b);
		Assert.NotEqual(0f, Play.Find("Buildings/RotateRays").transform.localRotation.z);
		Assert.NotEqual(0f, Play.Find("Scores/P1Score/Stars/Star1/Star").transform.localRotation.z);
		// 7 × 1280 / 720 × 1.11 ≈ 13.813, so the button's x follows the screen's aspect ratio.
		Assert.Equal(7f * 1280f / 720f * 1.11f, Play.Find("InGameButtons/P1Button").transform.localPosition.x, 3);
		Transform cam = Play.Find("Main Camera").transform;
		Assert.NotEqual(10f, cam.GetComponent<Camera>().orthographicSize);
		Assert.True(cam.position.y < 6f);
		// The shadow sits 1 to the left of the torso, and the table legs shift by the camera's x /
		// 85.
		Assert.Equal(Play.Find("Guy1/Torso").transform.position.x - 1f, Play.Find("Guy1Shadow").transform.position.x, 3);
		Assert.Equal(cam.position.x / 85f, Play.Find("Board/Legs1/Legs").transform.localPosition.x, 3);
		Assert.Equal(0f, Play.Find("WhiteShade").GetComponent<tk2dSprite>().color.a);
		Assert.Null(GameObject.Find("AppStore"));
	}

	[Fact]
	public void LampsSwingAndPropsSoundWhenHit() {
		Play.Start("1");
		Rigidbody lamp = Play.Find("Lamp").rigidbody;
		// The lamp already has an x velocity at match start, and its center of mass must be (-0.7,
		// -0.2, 0).
		Assert.NotEqual(0f, lamp.velocity.x);
		Assert.Equal(new Vector3(-0.7f, -0.2f, 0f), lamp.centerOfMass);
		Assert.Contains("sound lamp", Play.Run("hit Board Lamp"));
		// The tennis balls are switched on by hand, since the round may lack the Balls modifier.
		Play.Find("Container(Clone)/RandomTennis").SetActiveRecursively(true);
		Assert.Contains("sound tennis", Play.Run("hit Tennis1 Board"));
		// Volume prints to two decimals, so this is the bowl's volume as rounded.
		Assert.Contains("sound bowl volume 0.22", Play.Run("hit Bowling Board"));
		// At least one ball's sprite must be rotated.
		Assert.True(Play.Find("Tennis1/Sprite").transform.localRotation.z != 0f || Play.Find("Tennis2/Sprite").transform.localRotation.z != 0f);
	}

	[Fact]
	public void TheTwoMusicsNeverPlayTogetherAndMusic2DucksUnderTheCrowd() {
		Play.Start("1");
		Assert.False(Sources()[0].isPlaying);
		Assert.True(Sources()[20].isPlaying);
		Play.Run("hit HitRight Guy2/Torso", "wait 0.5");
		// After a point source 20 drops below 0.6 volume.
		Assert.True(Sources()[20].volume < 0.6f);
		Play.Run("key Escape 0.1", "wait 0.5");
		Assert.True(Sources()[0].isPlaying);
		Assert.False(Sources()[20].isPlaying);
	}
}
