/*
 * Handles a trigger zone in the arena. An object named HitLeft or HitRight scores a round when the
 * matching player's body part enters it, and any other name makes the zone a line that only plays
 * sounds. Start copies UI, effect and light references from the Menu on the main camera. A scoring
 * contact runs victory, which updates the shared Game tallies and flags, records achievements,
 * plays effects, and starts updateScore plus either nextRound or wins; wins calls congratulate at
 * match end. Game.roundOver, set in victory, stops any later contact from counting.
 */
using System.Collections;
using UnityEngine;

public class HitZone : MonoBehaviour
{
	private Transform t;
	/// <summary>
	/// True for HitLeft, where a contact from Guy1 gives player 2 the round; false for HitRight.
	/// </summary>
	private bool isLeft;
	private Transform scores;
	private Transform p1score;
	private Transform p2score;
	private Transform redscores;
	private Transform bluescores;
	private Transform redwins;
	private Transform bluewins;
	private ParticleSystem confetti1;
	private ParticleSystem confetti2;
	private ParticleSystem confettiX;
	private ParticleSystem confettiF;
	private Transform back;
	private tk2dTextMesh st;
	/// <summary>
	/// Set for any object not named HitLeft or HitRight, so such a zone only plays sounds.
	/// </summary>
	private bool isLine;
	private Transform congrats;
	private tk2dTextMesh congratsText;
	private Transform flawless;
	private Transform lightFloorR;
	private Transform lightFloorL;
	private bool flash1;
	private bool flash2;
	private Transform white;
	private Kong kong;
	/// <summary>
	/// Messages drawn at random by congratulate for a match win that is not 5-0.
	/// </summary>
	private string[] allGrats;
	private Menu ms;

	void Start()
	{
		t = transform;
		if (t.name == "HitLeft")
		{
			isLeft = true;
		}
		else if (t.name == "HitRight")
		{
			isLeft = false;
		}
		else
		{
			isLine = true;
		}
		// Needs an object named Main Camera that carries a Menu; every reference below is copied
		// from it once.
		ms = GameObject.Find("Main Camera").GetComponent<Menu>();
		scores = ms.scores;
		p1score = ms.p1score;
		p2score = ms.p2score;
		redscores = ms.redscores;
		bluescores = ms.bluescores;
		redwins = ms.redwins;
		bluewins = ms.bluewins;
		confetti1 = ms.confetti1;
		confetti2 = ms.confetti2;
		confettiX = ms.confettiX;
		confettiF = ms.confettiF;
		back = ms.back;
		congrats = ms.congrats;
		congratsText = ms.congratsText;
		flawless = ms.flawless;
		lightFloorL = ms.lightFloorL;
		lightFloorR = ms.lightFloorR;
		white = ms.white;
		kong = ms.kong;
		// Both score banners start hidden; victory plays Scores on the winner's banner only while
		// the match goes on.
		redscores.animation.Play("InstaHide");
		bluescores.animation.Play("InstaHide");
		allGrats = new string[]
		{
			"Awesome!", "Very Nice!", "Great!", "Excellent!", "Outstanding!", "Brilliant!", "Fantastic!", "Amazing!", "Wonderful!", "Perfect!", "Super!", "Smashing!", "Beautiful!", "Classic!", "Marvelous!", "Sensational!", "Stellar!", "Terrific!", "Premium!", "Crazy!", "Supreme!", "Royal!", "Gorgeous!", "Exquisite!", "Glorious!", "Impressive!", "Splendid!", "Epic!"
		};
	}

	/// <summary>
	/// OnTriggerEnter checks Game.roundOver before calling this, and this method sets it, so one
	/// call happens per round. p1win names the round's winner, and the entering collider c supplies
	/// the x of the new Game.cfp.
	/// </summary>
	void victory(bool p1win, Collider c)
	{
        #region achis
		// Each mod flag set on a single-player win stores its own key. On a device not marked low
		// end, with a signed-in user, it also reports full progress, so several flags can be
		// recorded at once.
		if (p1win && Game.singleplayer)
		{
			if (Game.mod2)
			{	
				PlayerPrefs.SetInt("a2", 1);
				if (!Game.lowend && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ttt_a2", 100, delegate(bool result) { });
                }
			}
			if (Game.mod3)
			{
				PlayerPrefs.SetInt("a3", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a3", 100, delegate (bool result) { });
				}
			}
			if (Game.mod4)
			{
				PlayerPrefs.SetInt("a4", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a4", 100, delegate (bool result) { });
				}
			}
			if (Game.mod5)
			{
				PlayerPrefs.SetInt("a5", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a5", 100, delegate (bool result) { });
				}
			}
			if (Game.mod6)
			{
				PlayerPrefs.SetInt("a6", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a6", 100, delegate (bool result) { });
				}
			}
			if (Game.mod7)
			{
				PlayerPrefs.SetInt("a7", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a7", 100, delegate (bool result) { });
				}
			}
			if (Game.mod8)
			{
				PlayerPrefs.SetInt("a8", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a8", 100, delegate (bool result) { });
				}
			}
			if (Game.mod9)
			{
				PlayerPrefs.SetInt("a9", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a9", 100, delegate (bool result) { });
				}

			}
			if (Game.mod10)
			{
				PlayerPrefs.SetInt("a10", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a10", 100, delegate (bool result) { });
				}
			}
			if (Game.mod11)
			{
				PlayerPrefs.SetInt("a11", 1);
				if (!Game.lowend && Social.localUser.authenticated)
				{
					Social.ReportProgress("ttt_a11", 100, delegate (bool result) { });
				}
			}
			if (Game.mod12)
			{
				PlayerPrefs.SetInt("a12", 1);
				if (!Game.lowend && Social.localUser.authenticated) 
				{
					Social.ReportProgress("ttt_a12", 100, delegate(bool result) {});
				}
			}
		}
        #endregion
		AudioManager.PlaySoundRandomPitchWithPitchWithVolume(33, 0f, 0.1f, 0.45f);
		Transform guy1 = GameObject.Find("Guy1").transform;
		Transform guy2 = GameObject.Find("Guy2").transform;
		if (p1win)
		{
			// The winner's torso goes to Game.ftGuy, and every child of the loser's object must
			// carry a GuySprite, which is electrocuted.
			Game.ftGuy = guy1.FindChild("Torso");
			// A player 1 win lights the right floor, and a player 2 win lights the left.
			lightFloorR.animation.Play("FloorLight");
			foreach (Transform part in guy2)
			{
				part.GetComponent<GuySprite>().electrocute();
			}
		}
		else
		{
			Game.ftGuy = guy2.FindChild("Torso");
			lightFloorL.animation.Play("FloorLight");
			foreach (Transform part in guy1)
			{
				part.GetComponent<GuySprite>().electrocute();
			}
		}
        #region sounds
		// Game.intenseLastTime forces the common sound after an intense one, so the intense pick,
		// taken about one round in five otherwise, never plays twice in a row. Integer
		// Random.Range excludes its top, so this branch picks 10 or 11 and the other branch always
		// picks 13.
		if (Random.value < 0.8f || Game.intenseLastTime)
		{
			AudioManager.PlaySoundRandomPitchWithPitchDelayedVolume(Random.Range(10, 12), -0.09f, 0.15f, 0.1f, Random.Range(0.55f, 0.8f));
			Game.intenseLastTime = false;
		}
		else
		{
			AudioManager.PlaySoundRandomPitchWithPitchDelayedVolume(Random.Range(13, 14), -0.12f, 0.08f, 0.3f, Random.Range(0.5f, 0.7f));
			Game.intenseLastTime = true;
		}
		AudioManager.PlaySoundRandomPitchWithPitchDelayedVolume(34, -0.08f, 0.05f, 0f, 0.7f);
        #endregion
		float yOffset = -1.4f;
		if (p1win)
		{
			Game.p1wins++;
			// Tallies are checked after the increment, so a 5th win skips the banner and wins
			// shows the result instead.
			if (Game.p1wins < 5 && Game.p2wins < 5)
			{
				bluescores.animation.Play("Scores");
			}
			// updateScore reads this flag after its delay to choose which star row to light.
			Game.p1won = true;
		}
		else
		{
			Game.p2wins++;
			if (Game.p1wins < 5 && Game.p2wins < 5)
			{
				redscores.animation.Play("Scores");
			}
			Game.p1won = false;
		}
		StartCoroutine(updateScore());
		Game.roundOver = true;
		// Only x comes from the collider; y moves 1.4 below its current value and z keeps its
		// value, e.g. a y of 0 becomes -1.4.
		Game.cfp = new Vector3(c.transform.position.x, Game.cfp.y + yOffset, Game.cfp.z);
		int firstSound = Random.Range(7, 10);
		AudioManager.PlaySoundDelayedRandomPitchVolume(firstSound, 0.2f, 0.07f, 1f);
		int secondSound = Random.Range(7, 10);
		// Draws from 7, 8 and 9 until the second pick differs from the first, so the two sounds,
		// delayed 0.2 s and 1.1 s, never repeat.
		if (secondSound == firstSound)
		{
			while (secondSound == firstSound)
			{
				secondSound = Random.Range(7, 10);
			}
		}
		AudioManager.PlaySoundDelayedRandomPitchVolume(secondSound, 1.1f, 0.07f, 0.8f);
		// The first player to reach 5 ends the match; otherwise nextRound tears the round down
		// after a delay.
		if (Game.p1wins < 5 && Game.p2wins < 5)
		{
			StartCoroutine(nextRound());
		}
		else
		{
			StartCoroutine(wins());
		}
	}

	/// <summary>
	/// Waits 3.4 s in total before Menu.destroyGame. If both tallies are zero after the first 1.1
	/// s, they were reset elsewhere and the teardown is skipped.
	/// </summary>
	IEnumerator nextRound()
	{
		yield return new WaitForSeconds(1.1f);
		if (Game.p1wins == 0 && Game.p2wins == 0)
		{
			yield break;
		}
		yield return new WaitForSeconds(2.3f);
		ms.destroyGame();
        yield break;
	}

	/// <summary>
	/// Plays the match-end celebration. wins calls it for any player 1 win and, in two-player
	/// games, for a player 2 win too, so the single-player keys here only follow player 1 wins.
	/// </summary>
	void congratulate()
	{
	    #region achis
		// A 5-0 result either way counts as flawless and gets its own animation and confetti
		// instead of a random message.
		if ((Game.p1wins == 5 && Game.p2wins == 0) || (Game.p1wins == 0 && Game.p2wins == 5))
		{
			flawless.animation.Play("Flawless");
			confettiX.enableEmission = true;
			confettiX.Play();
			confettiF.enableEmission = true;
			confettiF.Play();
			if (Game.p1wins == 5 && Game.singleplayer)
			{
				PlayerPrefs.SetInt("a13", 1);
				if (!Game.lowend && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ttt_a13", 100, delegate(bool result) { });
                }
				Lumos.Event("Flawless against AI");
				kong.report("FlawlessWins", 1);
				if (PlayerPrefs.GetInt("hardaiOn") == 1)
				{
					kong.report("HardFlawlessWins", 1);
				}
			}
		}
		else
		{
			// Integer Random.Range excludes the upper bound, so index always falls within
			// allGrats.
			int index = Random.Range(0, allGrats.Length);
			congratsText.text = allGrats[index];
			// Commit makes the tk2d text mesh show the new text.
			congratsText.Commit();
			congrats.animation.Play("Congrats");
			if (Game.p1wins > Game.p2wins)
			{
				confetti1.enableEmission = true;
				confetti1.Play();
			}
			else
			{
				confetti2.enableEmission = true;
				confetti2.Play();
			}
			confettiX.enableEmission = true;
			confettiX.Play();
		}
		// Every two-player match that reaches this point stores a14.
		if (!Game.singleplayer)
		{
			PlayerPrefs.SetInt("a14", 1);
			if (!Game.lowend && Social.localUser.authenticated)
            {
                Social.ReportProgress("ttt_a14", 100, delegate(bool result) { });
            }
		}
		if (Game.singleplayer)
		{
			if (Game.mod1 && Game.p1wins == 5)
			{
				PlayerPrefs.SetInt("a1", 1);
				if (!Game.lowend && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ttt_a1", 100, delegate(bool result) { });
                }
			}
			// Winning 5-4 against the AI stores a15.
			if (Game.p2wins == 4 && Game.p1wins == 5)
			{
				PlayerPrefs.SetInt("a15", 1);
				if (!Game.lowend && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ttt_a15", 100, delegate(bool result) { });
                }
			}
		}
        #endregion
	}

	/// <summary>
	/// Runs once a player reaches 5 wins. It sets Game.matchOver, waits 1 s, hides both banners and
	/// plays the winner's Wins animation, then plays sounds and shows the back button after two
	/// more seconds.
	/// </summary>
	IEnumerator wins()
	{
		Game.matchOver = true;
		yield return new WaitForSeconds(1f);
		bluescores.animation.Play("InstaHide");
		redscores.animation.Play("InstaHide");
		if (Game.p1wins > Game.p2wins)
		{
			bluewins.animation.Play("Wins");
			congratulate();
			if (Game.singleplayer)
			{
				Lumos.Event("Won against AI");
				kong.report("Wins", 1);
				if (PlayerPrefs.GetInt("hardaiOn") == 1)
				{
					kong.report("HardWins", 1);
				}
			}
		}
		else
		{
			redwins.animation.Play("Wins");
			// A single-player loss to the AI gets no celebration, only an event.
			if (!Game.singleplayer)
			{
				congratulate();
			}
			else
			{
				Lumos.Event("Lost against AI");
			}
		}
		AudioManager.PlaySoundDelayedRandomPitchVolume(22, 0.3f, 0.07f, 0.75f);
		yield return new WaitForSeconds(1f);
		AudioManager.PlaySoundDelayed(19, 0.6f);
		AudioManager.PlaySoundRandomPitchWithPitchDelayedVolume(29, -0.08f, 0.05f, 0.1f, 0.8f);
		AudioManager.ampM2vol();
		yield return new WaitForSeconds(1f);
		// Tallies reset during the waits never show the back button here.
		if (Game.p1wins == 0 && Game.p2wins == 0)
		{
			yield break;
		}
		back.animation.Play("Back");
		yield break;
	}

	/// <summary>
	/// After 1.2 s, plays ScoreAdd on the star that matches the winner's new tally, e.g. player 2's
	/// third win animates Star3 under p2score's Stars. A tally outside 1 to 5 animates nothing.
	/// </summary>
	IEnumerator updateScore()
	{
		yield return new WaitForSeconds(1.2f);
		if (Game.p1won)
		{
			if (Game.p1wins == 1)
			{
				p1score.FindChild("Stars").FindChild("Star1").animation.Play("ScoreAdd");
			}
			else if (Game.p1wins == 2)
			{
				p1score.FindChild("Stars").FindChild("Star2").animation.Play("ScoreAdd");
			}
			else if (Game.p1wins == 3)
			{
				p1score.FindChild("Stars").FindChild("Star3").animation.Play("ScoreAdd");
			}
			else if (Game.p1wins == 4)
			{
				p1score.FindChild("Stars").FindChild("Star4").animation.Play("ScoreAdd");
			}
			else if (Game.p1wins == 5)
			{
				p1score.FindChild("Stars").FindChild("Star5").animation.Play("ScoreAdd");
			}
		}
		else if (Game.p2wins == 1)
		{
			p2score.FindChild("Stars").FindChild("Star1").animation.Play("ScoreAdd");
		}
		else if (Game.p2wins == 2)
		{
			p2score.FindChild("Stars").FindChild("Star2").animation.Play("ScoreAdd");
		}
		else if (Game.p2wins == 3)
		{
			p2score.FindChild("Stars").FindChild("Star3").animation.Play("ScoreAdd");
		}
		else if (Game.p2wins == 4)
		{
			p2score.FindChild("Stars").FindChild("Star4").animation.Play("ScoreAdd");
		}
		else if (Game.p2wins == 5)
		{
			p2score.FindChild("Stars").FindChild("Star5").animation.Play("ScoreAdd");
		}
		yield break;
	}

	/// <summary>
	/// Contacts count only while Game.roundOver is false. A Guy1 part entering HitLeft gives player
	/// 2 the round, a Guy2 part entering HitRight gives player 1 the round, and any other parent
	/// scores nothing.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		if (!Game.roundOver)
		{
			if (isLine)
			{
				// Half of all line contacts play one of sounds 15, 16 or 17.
				if (Random.value < 0.5f)
				{
					AudioManager.PlaySoundRandomPitchWithPitchWithVolume(Random.Range(15, 18), -0.03f, 0.07f, Random.Range(0.35f, 0.5f));
				}
			}
			else if (isLeft && c.transform.parent.name == "Guy1")
			{
				victory(false, c);
			}
			else if (!isLeft && c.transform.parent.name == "Guy2")
			{
				victory(true, c);
			}
			// Every contact before the round ends, scoring or not, updates Game.ft, including the
			// contact that has just ended the round.
			Game.ft = c.transform;
		}
	}
}
