/*
 * Checks single rules under the jobs: which zone and guy score, how a flawless match ends, how the
 * AI's stamina follows the score and difficulty, which modifiers a round shows and sets, that
 * settings survive a restart, and how the menu acts when the rounds run out or its button is
 * pressed twice. Most tests set Game's static fields or PlayerPrefs directly to reach a state in
 * one step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: scoring, the match's end, the AI, modifiers, settings, the menu.</summary>
public class RuleTests {
	[Theory]
	[InlineData("HitLeft", "Guy1", 0, 1)]
	[InlineData("HitRight", "Guy2", 1, 0)]
	[InlineData("HitLeft", "Guy2", 0, 0)]
	[InlineData("HitRight", "Guy1", 0, 0)]
	[InlineData("Line", "Guy1", 0, 0)]
	public void OnlyAGuyInTheZoneOnHisOwnSideGivesTheOtherOnePoint(string zone, string guy, int p1wins, int p2wins) {
		Play.Start("2");
		// The same hit is sent twice, yet no expected score exceeds 1, so a repeated contact
		// scores once.
		Play.Run("hit " + zone + " " + guy + "/Torso", "hit " + zone + " " + guy + "/Torso", "wait 0.1");
		Assert.Equal(p1wins, Game.p1wins);
		Assert.Equal(p2wins, Game.p2wins);
	}

	[Fact]
	public void AFlawlessFiveNilEndsTheMatchWithoutANextRoundAndShowsTheBackButton() {
		Play.Start("1");
		string output = "";
		for (int i = 0; i < 5; i++) {
			// At 5-0 currentPrefab stops at 4, with no sixth round; without the portal callback no
			// stats are submitted, and the flawless banner comes without Congrats.
			output += Play.Point("HitRight", "Guy2");
		}
		output += Play.Run("wait 3");
		Assert.True(Game.matchOver);
		Assert.Equal(4, Game.currentPrefab);
		Assert.Contains("Flawless plays Flawless", output);
		Assert.Contains("analytics event \"Flawless against AI\"", output);
		Assert.Contains("Back plays Back", output);
		Assert.DoesNotContain("Congrats shows", output);
		Assert.DoesNotContain("kongregate.stats.submit", output);
		Assert.Equal(1, PlayerPrefs.GetInt("a13"));
	}

	[Theory]
	[InlineData(0, 0, 0, 3600f)]
	[InlineData(1, 0, 0, 4300f)]
	[InlineData(2, 0, 0, 4800f)]
	[InlineData(0, 1, 0, 3300f)]
	[InlineData(0, 2, 0, 2900f)]
	[InlineData(0, 0, 1, 6900f)]
	public void TheAiIsStrongerWhenBehindAndStrongerAndQuickerOnHard(int p1wins, int p2wins, int hard, float stamina) {
		Play.Launch();
		// Hard mode is stored before the match starts, and the scores are set after the key but
		// before the 0.45 s wait.
		PlayerPrefs.SetInt("hardaiOn", hard);
		Play.Run("key Alpha1 0.02");
		Game.p1wins = p1wins;
		Game.p2wins = p2wins;
		string output = Play.Run("wait 0.45");
		// From 3600 at 0-0, each point player one leads by raises the AI's stamina (4300, 4800),
		// each point the AI leads by lowers it (3300, 2900), and hard gives 6900; only on hard
		// does the AI hop within 0.45 s.
		Assert.Equal(stamina, Play.Get<float>(Play.Find("Guy2").GetComponent<Player>(), "staminaMaxAi"));
		Assert.Equal(hard == 1, output.Contains("sound hop"));
	}

	[Theory]
	[InlineData("Container", "")]
	[InlineData("ContainerTT", "Tiny Table")]
	[InlineData("ContainerMiniTT", "Mini")]
	[InlineData("ContainerLegs", "Long legs")]
	public void ARoundShowsHardThenAtMostThreeModifiersEachWithItsFlag(string prefab, string first) {
		string[] labels = { "Hard", "Tiny Table", "Mini", "Long legs", "Balls", "Slippery", "Big heads", "No heads", "Plank", "Reverse", "Dizzy", "One-Handed" };
		Play.Launch();
		PlayerPrefs.SetInt("hardaiOn", 1);
		Game.singleplayer = true;
		Game.p1wins = 1;
		for (int i = 0; i < 60; i++) {
			// Each round is instantiated straight from its prefab, 60 times, to sample the random
			// modifiers.
			GameObject round = (GameObject)Object.Instantiate(Resources.Load(prefab));
			Play.Run("wait 0.02");
			string shown = Play.Find("RandomText").GetComponent<tk2dTextMesh>().text;
			Assert.StartsWith("^9Hard", shown);
			// Substring(2) drops the leading ^9, so parts[0] is Hard and up to three modifiers
			// follow.
			string[] parts = shown.Substring(2).Split("^0 + ^4");
			Assert.InRange(parts.Length, 1, 4);
			// A special table's own label must come first after Hard.
			Assert.Equal(first.Length > 0, parts.Length > 1 && parts[1] == first);
			for (int mod = 1; mod <= 12; mod++) {
				// Get's flags include Static, so the new Game only supplies the type whose mod
				// fields are read.
				Assert.Equal(parts.Contains(labels[mod - 1]), Play.Get<bool>(new Game(), "mod" + mod));
			}
			Object.Destroy(round);
		}
	}

	[Fact]
	public void SettingsAreKeptAcrossARestart() {
		Play.Launch();
		Play.Run("send Main Camera menuMusic", "send Main Camera hardAI");
		// Launch(true) reuses the prefs file, so music1 must not start.
		string output = Play.Launch(true);
		Assert.DoesNotContain("sound music1", output);
		Assert.Equal(1, PlayerPrefs.GetInt("musicOff"));
		Assert.Equal(1, PlayerPrefs.GetInt("hardaiOn"));
	}

	[Fact]
	public void OnceAllNineRoundsAreUsedTheMenuOpensOnce() {
		Play.Start("2");
		Game.p1wins = 4;
		Game.p2wins = 4;
		// With index 8 as the current round, destroyGame must open the menu exactly once and leave
		// gameOn false.
		Game.currentPrefab = 8;
		string output = Play.Run("send Main Camera destroyGame", "wait 0.5");
		Assert.Single(output.Split('\n'), line => line.EndsWith("MenuItems plays ShowMenu"));
		Assert.False(Game.gameOn);
	}

	[Fact]
	public void ASecondOpenMenuButtonIsIgnoredWhileTheMenuLoads() {
		Play.Start("1");
		Play.Run("send Main Camera openMenuButton", "wait 0.5");
		// The second press must play menupop but not MenuMainInsta.
		string output = Play.Run("send Main Camera openMenuButton", "wait 0.5");
		Assert.Contains("sound menupop", output);
		Assert.DoesNotContain("MenuContainer plays MenuMainInsta", output);
	}
}
