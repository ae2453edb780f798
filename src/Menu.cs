/*
 * Drives the menu and match flow. Start looks up scene objects by name, loads four round-container
 * prefabs and opens the menu. openMenu resets the interface and builds nine inactive containers.
 * Each frame, Update lets keys 1 and 2 start a game and calls nextRound, which activates the
 * container at Game.currentPrefab whenever none is active. destroyGame ends a round and advances
 * that index, and the menu reopens when it reaches 9. Settings toggles are stored in PlayerPrefs
 * and shown by updateChecks, with match state shared through static Game fields.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {
	Transform mc;
	
	/// <summary>
	/// Stays true only until the first openMenu run completes; while true, openMenu skips hiding
	/// the in-game buttons and scores, the loading-in animation and the start sound.
	/// </summary>
	private bool justLaunched = true;
	private bool started = false;
	
	/// <summary>
	/// Nine inactive containers created by openMenu and picked in order by nextRound using
	/// Game.currentPrefab as the index.
	/// </summary>
	private GameObject[] gameContainers;
	/// <summary>
	/// The active round's container, or null between rounds; nextRound activates a new one only
	/// while this is null.
	/// </summary>
	private GameObject gameContainer;
	/// <summary>
	/// Prefabs loaded from Resources in Start; openMenu instantiates from these four to fill
	/// gameContainers.
	/// </summary>
	private Object gameContainerPrefab;
	private Object gameContainerMiniTTPrefab;
	private Object gameContainerTTPrefab;
	private Object gameContainerLegs;
	
	public Transform redscores;
	public Transform bluescores;
	
	public Transform redwins;
	public Transform bluewins;
	
	public Transform textT;
	
	public Transform tugText;
	public tk2dTextMesh tugTextText;
	
	public Transform congrats;
	public tk2dTextMesh congratsText;
	
	public Transform flawless;
	
	public Transform ready;
	
	public Transform scores;
	public Transform p1score;
	public Transform p2score;
	
	public Transform tutorial;
	
	public Transform butt1;
	public Transform butt2;

	public Buildings bs;
	
	public Transform white;
	public Transform whiteLoading;
	public Transform back;
	
	public ParticleSystem confetti1;
	public ParticleSystem confetti2;
	public ParticleSystem confettiX;
	public ParticleSystem confettiF;
	
	public Transform lightFloorR;
	public Transform lightFloorL;
	
	private Transform buttonSFX;
	private Transform buttonMusic;
	private Transform buttonHardAI;
	
	public Transform cam;
	public Transform cam2;
	
	private Transform gameButtons;
	private Transform menuItems;
	
	/// <summary>
	/// Each name must exist in the scene, since a failed Find returns null and the following
	/// .transform or GetComponent call then throws. Public fields set in the Inspector are
	/// overwritten here.
	/// </summary>
	void Start(){
		mc = GameObject.Find("MenuContainer").transform;
		kong = GameObject.Find("Kong").GetComponent<Kong>();
		
		buttonSFX = GameObject.Find("SFX").transform;
		buttonMusic = GameObject.Find("Music").transform;
		buttonHardAI = GameObject.Find("HardAI").transform;
		
		redscores = GameObject.Find("RedScores").transform;
		bluescores = GameObject.Find("BlueScores").transform;
		
		redwins = GameObject.Find("RedWins").transform;
		bluewins = GameObject.Find("BlueWins").transform;
		
		tugText = GameObject.Find("Tug").transform;
		tugTextText = tugText.GetComponent<tk2dTextMesh>();
	
		flawless = GameObject.Find("Flawless").transform;
		
		congrats = GameObject.Find("Congrats").transform;
		congratsText = congrats.GetComponent<tk2dTextMesh>();
		
		ready = GameObject.Find("Ready").transform;
		
		scores = GameObject.Find("Scores").transform;
		p1score = GameObject.Find("P1Score").transform;
		p2score = GameObject.Find("P2Score").transform;
		
		tutorial = GameObject.Find("Tutorial").transform;
		
		textT = GameObject.Find("RandomText").transform;
		
		gameButtons = GameObject.Find("InGameButtons").transform;
		
		butt1 = GameObject.Find("P1Button").transform;
		butt2 = GameObject.Find("P2Button").transform;
		
		menuItems = GameObject.Find("MenuItems").transform;
		
		white = GameObject.Find("WhiteShade").transform;
		whiteLoading = GameObject.Find("WhiteLoading").transform;
		back = GameObject.Find("Back").transform;
		
		confetti1 = GameObject.Find("Confetti1").GetComponent<ParticleSystem>();
		confetti2 = GameObject.Find("Confetti2").GetComponent<ParticleSystem>();
		confettiX = GameObject.Find("ConfettiX").GetComponent<ParticleSystem>();
		confettiF = GameObject.Find("ConfettiF").GetComponent<ParticleSystem>();
		
		lightFloorL = GameObject.Find("LightFloor").transform.FindChild("FloorL");
		lightFloorR = GameObject.Find("LightFloor").transform.FindChild("FloorR");
		
		// openMenu checks the same flag before calling bs, so bs is only used when it was assigned
		// here.
		if(!Game.lowend){
			bs = GameObject.Find("Buildings").GetComponent<Buildings>();
		}
		
		cam = GameObject.Find("Main Camera").transform;
		cam2 = GameObject.Find("Main Camera2").transform;
		
		gameContainerPrefab = Resources.Load("Container");
		gameContainerMiniTTPrefab = Resources.Load("ContainerMiniTT");
		gameContainerTTPrefab = Resources.Load("ContainerTT");
		gameContainerLegs = Resources.Load("ContainerLegs");
		
		// The size of nine matches the loops in openMenu and the >= 9 test in nextRound.
		gameContainers = new GameObject[9];
		
		// ProcessAuthentication is the callback and receives whether sign-in succeeded.
		Social.localUser.Authenticate(ProcessAuthentication);
		
		// First run, with justLaunched true, builds the containers without the hide animations or
		// start sound.
		StartCoroutine(openMenu());
	}
	
	/// <summary>
	/// The mode flag is set even during a game, but a game is only started when none is running.
	/// </summary>
	public void start1P(){
		Lumos.Event("Started: 1P");	
		
		Game.singleplayer = true;
		
		if(!Game.gameOn){
			startThings();
		}
	}
	
	public void start2P(){
		Lumos.Event("Started: 2P");
		
		Game.singleplayer = false;
		
		if(!Game.gameOn){
			startThings();
		}
	}
	
	public void email(){
		string email = "feedback@studio.example";
 
		string subject = "Tug the Table feedback";
		string body = "My feedback";
 
		Application.OpenURL("mailto:feedback@studio.example");
	}
	
	/// <summary>
	/// Setting gameOn first stops Update polling the start keys and lets nextRound begin activating
	/// containers on the next frame.
	/// </summary>
	private void startThings(){
		Game.gameOn = true;
		
		hideMenu();

		// Integer Random.Range excludes its upper bound, so this picks sound 1, 2 or 3.
		AudioManager.PlaySoundRandomPitchWithPitch(Random.Range(1, 4), -0.2f, 0.1f);
		
		// Picks 7, 8 or 9; the loop below redraws sound2 until it differs, so the two queued
		// sounds are never the same clip, e.g. 8 then 7 or 9.
		int sound1 = Random.Range(7, 10);
		AudioManager.PlaySoundDelayedRandomPitchVolume(sound1, 0.0f, 0.07f, 1.0f);
		
		int sound2 = Random.Range(7, 10);
		
		if(sound2 == sound1){
			while(sound2 == sound1){
				sound2 = Random.Range(7, 10);
			}
		}
		
		AudioManager.PlaySoundDelayedRandomPitchVolume(sound2, 1.0f, 0.05f, 0.8f);
		
		AudioManager.playMusic2();
		
		scores.animation.Play("ShowScores");
		
		gameButtons.animation.Play("ShowButtons");
		
		back.animation.Play("BackStop");
	}
	
	/// <summary>
	/// Runs every frame from Update. While both win counts are zero, currentPrefab is forced to 0.
	/// When no container is active it enables gameContainers[currentPrefab]; at index 9 it reopens
	/// the menu instead, unless a load is already under way.
	/// </summary>
	private void nextRound(){
		if(Game.gameOn){
			if(Game.p1wins == 0 && Game.p2wins == 0){
				Game.currentPrefab = 0;
			}
			
			if(gameContainer == null){
				if(Game.currentPrefab >= 9){
					if(!Game.loading){
						StartCoroutine(openMenu());
					}
				}else{
					gameContainer = gameContainers[Game.currentPrefab];
					gameContainer.SetActiveRecursively(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing when no round is active. Incrementing currentPrefab and nulling the field
	/// together let the next nextRound call enable the following container.
	/// </summary>
	public void destroyGame(){
		if(gameContainer != null){
			Game.currentPrefab++;
			Destroy(gameContainer);
			gameContainer = null;
		}
	}
	
	/// <summary>
	/// StopAllCoroutines cancels any openMenu already running on this component before a new one
	/// starts; nothing happens while Game.loading is set.
	/// </summary>
	public void openMenuButton(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		if(!Game.loading){
			StopAllCoroutines();
			
			StartCoroutine(openMenu());
		}
	}
	
	/// <summary>
	/// Clearing settingsOn re-enables the start keys in Update and stops updateChecks refreshing
	/// the toggle sprites.
	/// </summary>
	public void menuMain(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		Game.settingsOn = false;
		mc.animation.Play("MenuMain");
	}
	
	public void menuSettings(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		Game.settingsOn = true;
		mc.animation.Play("MenuSettings");
	}
	
	public void menuWWW(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		Application.OpenURL ("http://www.studio.example");
	}
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so music counts as on until first toggled;
	/// the same default makes sound effects on and hard AI off.
	/// </summary>
	public void menuMusic(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		if(PlayerPrefs.GetInt("musicOff") == 1){
			PlayerPrefs.SetInt("musicOff", 0);
			AudioManager.playMusic1();
		}else{
			PlayerPrefs.SetInt("musicOff", 1);
			AudioManager.stopMusic();
		}
	}
	
	/// <summary>
	/// Unlike the other toggles, the click sound here plays after the flag has flipped.
	/// </summary>
	public void menuSFX(){
		if(PlayerPrefs.GetInt("sfxOff") == 1){
			PlayerPrefs.SetInt("sfxOff", 0);
		}else{
			PlayerPrefs.SetInt("sfxOff", 1);
		}
		
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
	}
	
	public void hardAI(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		if(PlayerPrefs.GetInt("hardaiOn") == 1){
			PlayerPrefs.SetInt("hardaiOn", 0);
		}else{
			PlayerPrefs.SetInt("hardaiOn", 1);
		}
	}
	
	/// <summary>
	/// Only while settings are shown, each button's "Visu" child gets exactly one of its sprites
	/// "0" and "1" enabled; in all three cases "1" means the feature is on, e.g. musicOff 1 shows
	/// "0".
	/// </summary>
	private void updateChecks(){
		if(Game.settingsOn){
			if(PlayerPrefs.GetInt("sfxOff") == 1){
				buttonSFX.FindChild("Visu").FindChild("0").GetComponent<tk2dSprite>().renderer.enabled = true;
				buttonSFX.FindChild("Visu").FindChild("1").GetComponent<tk2dSprite>().renderer.enabled = false;
			}else{
				buttonSFX.FindChild("Visu").FindChild("0").GetComponent<tk2dSprite>().renderer.enabled = false;
				buttonSFX.FindChild("Visu").FindChild("1").GetComponent<tk2dSprite>().renderer.enabled = true;
			}
			
			if(PlayerPrefs.GetInt("musicOff") == 1){
				buttonMusic.FindChild("Visu").FindChild("0").GetComponent<tk2dSprite>().renderer.enabled = true;
				buttonMusic.FindChild("Visu").FindChild("1").GetComponent<tk2dSprite>().renderer.enabled = false;
			}else{
				buttonMusic.FindChild("Visu").FindChild("0").GetComponent<tk2dSprite>().renderer.enabled = false;
				buttonMusic.FindChild("Visu").FindChild("1").GetComponent<tk2dSprite>().renderer.enabled = true;
			}
			
			if(PlayerPrefs.GetInt("hardaiOn") == 1){
				buttonHardAI.FindChild("Visu").FindChild("0").GetComponent<tk2dSprite>().renderer.enabled = false;
				buttonHardAI.FindChild("Visu").FindChild("1").GetComponent<tk2dSprite>().renderer.enabled = true;
			}else{
				buttonHardAI.FindChild("Visu").FindChild("0").GetComponent<tk2dSprite>().renderer.enabled = true;
				buttonHardAI.FindChild("Visu").FindChild("1").GetComponent<tk2dSprite>().renderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Sets Game.loading, snaps all match text and effects hidden and starts the white loading
	/// shade, then after a 0.16 s wait rebuilds the containers and resets wins, gameOn, confetti
	/// and score stars.
	/// </summary>
	public IEnumerator openMenu(){
		Game.settingsOn = false;
		mc.animation.Play("MenuMainInsta");
		
		
		if(!justLaunched){
			gameButtons.animation.Play("HideButtons");
			scores.animation.Play("HideScores");
		}
		
		Game.loading = true;
	
		// Global gravity is reset to Game.normalGravity before a new set of rounds.
		Physics.gravity = new Vector3(0f, Game.normalGravity, 0f);
		
		back.animation.Play("BackStop");
		cam.animation.Play("InstaStop");
		cam2.animation.Play("InstaStop");
		
		redscores.animation.Play("InstaHide");
		bluescores.animation.Play("InstaHide");
		
		redwins.animation.Play("InstaHide");
		bluewins.animation.Play("InstaHide");
		
		tugText.animation.Play("InstaHide");
		flawless.animation.Play("InstaHide");
		congrats.animation.Play("InstaHide");
		
		textT.animation.Play("InstaHide");
		
		ready.animation.Play("InstaHide");
		
		tutorial.animation.Play("InstaHide");
		
		white.animation.Play("WhiteLoading");
		if(!justLaunched){
			whiteLoading.animation.Play("LoadingIn");
		}
		
		// Containers are destroyed and rebuilt only after this pause, once the white shade
		// animation has begun.
		yield return new WaitForSeconds(0.16f);
		
		// These two are hidden a second time after the wait.
		textT.animation.Play("InstaHide");
		
		ready.animation.Play("InstaHide");
		
		// Removes the previous set, including containers never reached in the last match.
		for(int i = 0; i<9; i++){
			Destroy(gameContainers[i]);
		}
		
		Game.currentPrefab = 0;
		
		// Slot 0 is always the standard container. Other slots use one Random.value draw: below
		// 0.65 standard (65%), below 0.77 legs (12%), below 0.87 ContainerTT (10%), otherwise
		// ContainerMiniTT (13%).
		for(int i = 0; i<9; i++){
			float rand = Random.value;
			
			if(i == 0){
				gameContainers[i] = (GameObject)Instantiate(gameContainerPrefab);
			}else{
				if(rand < 0.65f){
					gameContainers[i] = (GameObject)Instantiate(gameContainerPrefab);
				}else if(rand < 0.77f){
					gameContainers[i] = (GameObject)Instantiate(gameContainerLegs);
				}else if(rand < 0.87f){
					gameContainers[i] = (GameObject)Instantiate(gameContainerTTPrefab);
				}else{
					gameContainers[i] = (GameObject)Instantiate(gameContainerMiniTTPrefab);
				}
			}
			
			// Each stays inactive until nextRound enables it for its round.
			gameContainers[i].SetActiveRecursively(false);
		}
		
		if(!Game.lowend){
			bs.changeMaterial();
		}
		
		// Emission is disabled, playback stopped and live particles cleared, so no confetti from
		// the last match remains.
		confetti1.enableEmission = false;
		confetti2.enableEmission = false;
		confettiX.enableEmission = false;
		confettiF.enableEmission = false;
		
		confetti1.Stop();
		confetti2.Stop();
		confettiX.Stop();
		confettiF.Stop();
		
		confetti1.Clear();
		confetti2.Clear();
		confettiX.Clear();
		confettiF.Clear();
		
		if(!justLaunched){
			AudioManager.PlaySoundRandomPitchWithPitch(Random.Range(1, 4), -0.2f, 0.1f);
		}
		
		AudioManager.playMusic1();
		
		menuItems.animation.Play("ShowMenu");
		
		// With both wins at zero, nextRound resets currentPrefab to 0 when the next match begins.
		Game.p1wins = 0;
		Game.p2wins = 0;
		
		Game.gameOn = false;
		
		// Clears gameContainer, which still refers to a container from the old set destroyed
		// above.
		destroyGame();
		
		justLaunched = false;
		
		// Stops the five star animations on each player's score panel.
		p1score.FindChild("Stars").FindChild("Star1").animation.Play("ScoreStop");
		p1score.FindChild("Stars").FindChild("Star2").animation.Play("ScoreStop");
		p1score.FindChild("Stars").FindChild("Star3").animation.Play("ScoreStop");
		p1score.FindChild("Stars").FindChild("Star4").animation.Play("ScoreStop");
		p1score.FindChild("Stars").FindChild("Star5").animation.Play("ScoreStop");
		
		p2score.FindChild("Stars").FindChild("Star1").animation.Play("ScoreStop");
		p2score.FindChild("Stars").FindChild("Star2").animation.Play("ScoreStop");
		p2score.FindChild("Stars").FindChild("Star3").animation.Play("ScoreStop");
		p2score.FindChild("Stars").FindChild("Star4").animation.Play("ScoreStop");
		p2score.FindChild("Stars").FindChild("Star5").animation.Play("ScoreStop");
		
		whiteLoading.animation.Play("LoadingOut");
	}
	
	/// <summary>
	/// On successful sign-in, reports 100% progress for each achievement "ttt_a1" to "ttt_a15"
	/// whose PlayerPrefs flag "a1" to "a15" equals 1. Locally stored unlocks are resent on every
	/// launch, and the result callbacks ignore the outcome.
	/// </summary>
	private void ProcessAuthentication(bool success){
		if(success){
			if(PlayerPrefs.GetInt("a1") == 1){
				Social.ReportProgress("ttt_a1", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a2") == 1){
				Social.ReportProgress("ttt_a2", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a3") == 1){
				Social.ReportProgress("ttt_a3", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a4") == 1){
				Social.ReportProgress("ttt_a4", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a5") == 1){
				Social.ReportProgress("ttt_a5", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a6") == 1){
				Social.ReportProgress("ttt_a6", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a7") == 1){
				Social.ReportProgress("ttt_a7", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a8") == 1){
				Social.ReportProgress("ttt_a8", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a9") == 1){
				Social.ReportProgress("ttt_a9", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a10") == 1){
				Social.ReportProgress("ttt_a10", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a11") == 1){
				Social.ReportProgress("ttt_a11", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a12") == 1){
				Social.ReportProgress("ttt_a12", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a13") == 1){
				Social.ReportProgress("ttt_a13", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a14") == 1){
				Social.ReportProgress("ttt_a14", 100f, delegate(bool result){ if(result){ } });
			}
			
			if(PlayerPrefs.GetInt("a15") == 1){
				Social.ReportProgress("ttt_a15", 100f, delegate(bool result){ if(result){ } });
			}
		}
	}
	
	private void hideMenu(){
		menuItems.animation.Play("HideMenu");
	}
	
	public void openAppStore(){
		Application.OpenURL("https://itunes.apple.com/us/app/tug-the-table/id632184023?mt=8");
	}
	
	public void openFacebook(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		Lumos.Event("Opened FB");	
		Application.OpenURL("http://www.facebook.com/000000000000000");
	}
	
	/// <summary>
	/// The achievements screen opens only for a signed-in user; otherwise only the click sound and
	/// event log happen.
	/// </summary>
	public void openGameCenter(){
		AudioManager.PlaySoundRandomPitchWithVolume(14, 0.1f, 0.8f);
		
		Lumos.Event("Opened GC");
		
		if(Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}
	}
	
	public Kong kong;
	
	/// <summary>
	/// Keys 1 and 2 start a game only when none is running and settings are hidden; nextRound and
	/// updateChecks run every frame regardless.
	/// </summary>
	void Update(){
		if(!Game.gameOn && !Game.settingsOn){
			if(Input.GetKeyDown(KeyCode.Alpha1)){
				start1P();
			}else if(Input.GetKeyDown(KeyCode.Alpha2)){
				start2P();
			}
		}
		
		nextRound();
		
		updateChecks();
	}
	
	
}
