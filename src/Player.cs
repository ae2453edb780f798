/*
 * Drives one ragdoll fighter in a table-pushing contest, using static Game flags shared with the
 * other fighter to coordinate readiness, round and match state. Each FixedUpdate reads keyboard or
 * touch input, or runs a random AI for the second fighter in single player. The jump method
 * switches hinge limits between a held pose and a free pose. On the first held step after a free
 * one it spends stored stamina as impulses on the hands and torso. When a round ends the loser is
 * thrown apart by the blowUp coroutine, and revive later widens its core joint limits.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	
	Transform t;
	
	Transform torsoT;
	
	Transform hand1T;
	Rigidbody hand1R;
	Transform hand2T;
	Rigidbody hand2R;
	
	Rigidbody torsoLoR;

	Rigidbody headR;
	
	Transform armLo1T;
	Transform armLo2T;

	/// <summary>
	/// Torso world rotation captured in Start; jump and doStandUp lerp the torso back toward it.
	/// </summary>
	Quaternion torsoQ;

	Rigidbody torsoR;
	
	string n;
	
	HingeJoint legHi1;
	HingeJoint legLo1;
	HingeJoint legHi2;
	HingeJoint legLo2;
	
	HingeJoint foot1;
	HingeJoint foot2;
	
	HingeJoint armHi1;
	HingeJoint armLo1;
	HingeJoint armHi2;
	HingeJoint armLo2;
	
	/// <summary>
	/// Pose limits built in Start with max equal to min plus 0.0001, so assigning one pins a hinge
	/// at almost a single angle. The Min set is the held pose and the Max set is the free pose.
	/// </summary>
	JointLimits legHiMin;
	JointLimits legHiMax;
	
	JointLimits armHiMin;
	JointLimits armHiMax;
	JointLimits armHiMinOne;
	JointLimits armHiMaxOne;
	JointLimits armLoMinOne;
	JointLimits armLoMaxOne;
	
	JointLimits legLoMin;
	JointLimits legLoMax;
	
	JointLimits armLoMin;
	JointLimits armLoMax;
	
	JointLimits footMin;
	JointLimits footMax;

	HingeJoint torsoLo;
	JointLimits torsoLoLim;
	
	/// <summary>
	/// Scratch limits that blowUp fills in and assigns to each core joint in turn.
	/// </summary>
	JointLimits jLim;
	
	static float timeDeadMax = 1f;
	
	/// <summary>
	/// Counted down by revive at 2 per second once blown, so the default of 1 runs out after about
	/// half a second.
	/// </summary>
	float timeDead = timeDeadMax;

	/// <summary>
	/// Limits for dead or match-over states, all copied from armHi1's limits in Start and then
	/// overwritten.
	/// </summary>
	JointLimits deadLim1;
	JointLimits deadLim2;

	JointLimits deadLim3;
	JointLimits deadLim3b;

	JointLimits deadLim4;

	JointLimits deadLim5;
	JointLimits deadLim6;
	
	JointLimits deadLimLegLo;
	JointLimits deadLimArmLo;

	HingeJoint hand1;
	HingeJoint hand2;

	
	bool layersChanged;
	
	public bool isDead;
	
	Player opponent;
	
	bool isP1;
	bool isMini;
	bool sidekick;
	
	bool hand1Broken;
	bool hand2Broken;
	
	bool pressed;
	bool pressedBefore;

	Transform button;
	Transform butvisu;

	float aiWait;
	float aiPressTime;

	Camera guiCamera;
	LayerMask mask;

	float staminaMax;
	float staminaMaxAi;

	float staminaAdjuster;
	float staminaAdjuster2;

	float staminaAdjusterX1;
	float staminaAdjusterX2;

	/// <summary>
	/// Stamina below this amount counts as nothing: realStamina is stamina minus 600, floored at
	/// zero.
	/// </summary>
	float staminaZeroer = 600f;
	float stamina;
	float realStamina;

	float staminaRecoverSpeed = 2500f;

	float staminaTimeMod = 1f;

	Transform table;

	bool blown;

	bool oneHanded;

	float resetDelay = 1f;

	Menu ms;

	// Use this for initialization
	void Start () {
	
		// Looks up body parts by child name; any missing child or component makes the lookups
		// below fail, so the prefab must contain every named part.
		t = transform;

		ms = GameObject.Find("Main Camera").GetComponent<Menu>();

		torsoT = t.FindChild("Torso");

		hand1T = t.FindChild("Hand1");
		hand1R = hand1T.rigidbody;
		hand2T = t.FindChild("Hand2");
		hand2R = hand2T.rigidbody;

		headR = t.FindChild("Head").rigidbody;
		torsoLoR = t.FindChild("TorsoLo").rigidbody;
		torsoQ = torsoT.rotation;

		torsoR = torsoT.rigidbody;
		
		armLo1T = t.FindChild("ArmLo1");
		armLo2T = t.FindChild("ArmLo2");

		table = GameObject.Find("Board").transform;

		aiWait = Random.Range(0.6f,0.85f);

		staminaMax = 3600f;
		staminaMaxAi = 3600f;

		staminaAdjuster = 700f;
		staminaAdjuster2 = 1200f;

		staminaAdjusterX1 = -700f;
		staminaAdjusterX2 = -300f;

		// Tunes the AI's maximum stamina by the score. With p1wins 3 and p2wins 0 the first two
		// tests fail, 0 < 2 holds, and the maximum becomes 3600 + 1200 = 4800. If p2 leads by two
		// or more it drops to 2900.
		if(Game.p2wins-1 > Game.p1wins){
			staminaMaxAi += staminaAdjusterX1;
		}else if(Game.p2wins > Game.p1wins){
			staminaMaxAi += staminaAdjusterX2;
		}else if(Game.p2wins < Game.p1wins-1){
			staminaMaxAi += staminaAdjuster2;
		}else if(Game.p2wins < Game.p1wins){
			staminaMaxAi += staminaAdjuster;
		}

		// Hard AI starts pressing sooner (first wait 0.1 to 0.35 s) and gets 3300 more maximum
		// stamina.
		if(PlayerPrefs.GetInt("hardaiOn") == 1){
			aiWait -= 0.5f;
			staminaMaxAi += 3300f;
		}

		n = t.name;

		if(n == "Guy1")
			isP1 = true;

		if(t.parent.name == "ContainerMiniTT(Clone)")
			isMini = true;

		if(t.tag == "Sidekick")
			sidekick = true;

		if(isP1){
			button = GameObject.Find("P1Button").transform;
			butvisu = button.FindChild("Visual");

			if(Game.singleplayer)
				button.FindChild("Col").GetComponent<BoxCollider>().size = new Vector3(150f, 30f, 3f);
			else
				button.FindChild("Col").GetComponent<BoxCollider>().size = new Vector3(23f, 30f, 3f);

		}else{
			button = GameObject.Find("P2Button").transform;
			butvisu = button.FindChild("Visual");

			if(Game.singleplayer)
				button.localPosition = new Vector3(button.localPosition.x,button.localPosition.y,-100f);
			else
				button.localPosition = new Vector3(button.localPosition.x,button.localPosition.y,8f);

			// Moves the second fighter's direct children from layers 8 and 10 to 15 and 16, so
			// each fighter's parts sit on separate layers.
			foreach(Transform st in t){
				if(st.gameObject.layer == 8)
					st.gameObject.layer = 15;
				else if(st.gameObject.layer == 10)
					st.gameObject.layer = 16;
			}
		}

		legHi1 = t.FindChild("LegHi1").GetComponent<HingeJoint>();
		legLo1 = t.FindChild("LegLo1").GetComponent<HingeJoint>();
		
		legHi2 = t.FindChild("LegHi2").GetComponent<HingeJoint>();
		legLo2 = t.FindChild("LegLo2").GetComponent<HingeJoint>();
		
		foot1 = t.FindChild("Foot1").GetComponent<HingeJoint>();
		foot2 = t.FindChild("Foot2").GetComponent<HingeJoint>();
		
		armHi1 = t.FindChild("ArmHi1").GetComponent<HingeJoint>();
		armLo1 = armLo1T.GetComponent<HingeJoint>();

		armHi2 = t.FindChild("ArmHi2").GetComponent<HingeJoint>();
		armLo2 = armLo2T.GetComponent<HingeJoint>();

		HingeJoint[] hinges = t.FindChild("Hand1").GetComponents<HingeJoint>();
		
		// Keeps the hand hinge whose connected body is named Board; breaking that joint with
		// breakForce 0 later frees the hand from the board.
		foreach(HingeJoint target in hinges){
			if(target.connectedBody.name == "Board"){
				hand1 = target;
			}
		}

		hinges = t.FindChild("Hand2").GetComponents<HingeJoint>();
		
		foreach(HingeJoint target in hinges){
			if(target.connectedBody.name == "Board"){
				hand2 = target;
			}
		}
		
		float offset = 0.0001f;
		
		deadLim1 = armHi1.limits;
		deadLim1.min = -90f;
		deadLim1.max = 20f;
		deadLim1.minBounce = 0f;
		deadLim1.maxBounce = 0.1f;

		deadLim2 = armHi1.limits;
		deadLim2.min = -60f;
		deadLim2.max = 10f;
		deadLim2.minBounce = 0f;
		deadLim2.maxBounce = 0.1f;

		deadLim3 = armHi1.limits;
		deadLim3.min = -90f;
		deadLim3.max = (-70f);
		deadLim3.minBounce = 0f;
		deadLim3.maxBounce = 0.1f;
		
		deadLim3b = armHi1.limits;
		deadLim3b.min = -100f;
		deadLim3b.max = (-80f);
		deadLim3b.minBounce = 0f;
		deadLim3b.maxBounce = 0.1f;

		deadLim4 = armHi1.limits;
		deadLim4.min = -70f;
		deadLim4.max = 20f;
		deadLim4.minBounce = 0f;
		deadLim4.maxBounce = 0.1f;

		deadLim5 = armHi1.limits;
		deadLim5.min = -350;
		deadLim5.max = 350f;
		deadLim5.minBounce = 0f;
		deadLim5.maxBounce = 10f;
		
		deadLim6 = armHi1.limits;
		deadLim6.min = 10f;
		deadLim6.max = 30f;
		deadLim6.minBounce = 0f;
		deadLim6.maxBounce = 10f;

		deadLimLegLo = armHi1.limits;
		deadLimLegLo.min = -60f;
		deadLimLegLo.max = 80f;
		deadLimLegLo.minBounce = 0f;
		deadLimLegLo.maxBounce = 10f;
		
		deadLimArmLo = armHi1.limits;
		deadLimArmLo.min = -55f;
		deadLimArmLo.max = 5f;
		deadLimArmLo.minBounce = 0f;
		deadLimArmLo.maxBounce = 10f;
		
		legHiMin = legHi1.limits;
		legHiMin.min = 40f;
		legHiMin.max = legHiMin.min + offset;
		legHiMin.minBounce = 0f;
		legHiMin.maxBounce = 0.1f;
		
		legHiMax = legHi1.limits;
		legHiMax.min = -65f;
		legHiMax.max = legHiMax.min + offset;
		legHiMax.minBounce = 0f;
		legHiMax.maxBounce = 0.1f;
		
		armHiMin = armHi1.limits;
		armHiMin.min = 35f;
		armHiMin.max = armHiMin.min + offset;
		armHiMin.minBounce = 0f;
		armHiMin.maxBounce = 0.1f;
		
		armHiMax = armHi1.limits;
		armHiMax.min = -30f;
		armHiMax.max = armHiMax.min + offset;
		armHiMax.minBounce = 0f;
		armHiMax.maxBounce = 0.1f;

		armHiMinOne = armHi1.limits;
		armHiMinOne.min = 55f;
		armHiMinOne.max = armHiMinOne.min + offset;
		armHiMinOne.minBounce = 0f;
		armHiMinOne.maxBounce = 0.1f;

		armHiMaxOne = armHi1.limits;
		armHiMaxOne.min = -5f;
		armHiMaxOne.max = armHiMaxOne.min + offset;
		armHiMaxOne.minBounce = 0f;
		armHiMaxOne.maxBounce = 0.1f;
		
		armLoMin = armLo1.limits;
		armLoMin.min = -30f;
		armLoMin.max = armLoMin.min + offset;
		armLoMin.minBounce = 0f;
		armLoMin.maxBounce = 0.1f;
		
		armLoMax = armLo1.limits;
		armLoMax.min = 5f;
		armLoMax.max = armLoMax.min + offset;
		armLoMax.minBounce = 0f;
		armLoMax.maxBounce = 0.1f;

		armLoMinOne = armHi1.limits;
		armLoMinOne.min = -15f;
		armLoMinOne.max = armLoMinOne.min + offset;
		armLoMinOne.minBounce = 0f;
		armLoMinOne.maxBounce = 0.1f;
		
		armLoMaxOne = armHi1.limits;
		armLoMaxOne.min = 10f;
		armLoMaxOne.max = armLoMaxOne.min + offset;
		armLoMaxOne.minBounce = 0f;
		armLoMaxOne.maxBounce = 0.1f;

		legLoMin = legLo1.limits;
		legLoMin.min = -60f;
		legLoMin.max = legLoMin.min + offset;
		legLoMin.minBounce = 0f;
		legLoMin.maxBounce = 0.1f;
		
		legLoMax = legLo1.limits;
		legLoMax.min = 80f;
		legLoMax.max = legLoMax.min + offset;
		legLoMax.minBounce = 0f;
		legLoMax.maxBounce = 0.1f;
		
		footMin = foot1.limits;
		footMin.min = 75f;
		footMin.max = footMin.min + offset;
		footMin.minBounce = 0f;
		footMin.maxBounce = 0.1f;

		footMax = foot1.limits;
		footMax.min = 0f;
		footMax.max = footMax.min + offset;
		footMax.minBounce = 0f;
		footMax.maxBounce = 0.1f;

		torsoLo = transform.FindChild("TorsoLo").GetComponent<HingeJoint>();

		// Starts the legs and feet in the free pose.
		legHi1.limits = legHiMax;
		legLo1.limits = legLoMax;
		
		legHi2.limits = legHiMax;
		legLo2.limits = legLoMax;
		
		foot1.limits = footMax;
		foot2.limits = footMax;

		guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		// Touch raycasts hit only layer 14, where the buttons' colliders are expected.
		mask = 1 << 14;

	}

	/// <summary>
	/// Breaks hand1's board joint at once; from then on jump drives arm 1 with the One limit sets.
	/// </summary>
	public void makeOneHanded(){

		oneHanded = true;

		hand1.breakForce = 0f;
		hand1Broken = true;

	}
	
	/// <summary>
	/// Holds the lower torso hinge in a 5 degree window tied to the torso's current tilt. For a
	/// torso z of 330 during play, val is 390, wraps to 30, and the limits become -30 to -25.
	/// </summary>
	void torsoLoLimits(){

		if(!isDead){

			torsoLoLim = torsoLo.limits;

			float val = torsoT.localRotation.eulerAngles.z;
	
			if(!Game.roundOver){
				val += 60;
			}else{
				val += 25;
			}
	
			if(val > 180){
				val -= 360;
			}

			if(val < 0){
				val += 360;
			}

			torsoLoLim.min = -val;
			torsoLoLim.max = -val + 5;
			torsoLoLim.minBounce = 0f;
			torsoLoLim.maxBounce = 0.1f;

			torsoLo.limits = torsoLoLim;

		}
		
	}
	
	/// <summary>
	/// Raises the power multiplier by 0.15 per second; from 1 it passes 1.7 after about 4.7 s and
	/// stops growing.
	/// </summary>
	void addStaminaOverTime(){

		if(staminaTimeMod < 1.7f)
			staminaTimeMod += 0.15f * Time.deltaTime;
		
	}
	
	/// <summary>
	/// Refills stamina only after both fighters have pressed once (jump sets the ready flags).
	/// Recovery is 2500 per second while held and 7500 while free, so a full 3600 refills in about
	/// 0.48 s if left free.
	/// </summary>
	void recoverStamina(){


		if(Game.p1ready && Game.p2ready){

			float maxValue;

			if(!isP1 && Game.singleplayer)
				maxValue = staminaMaxAi;
			else
				maxValue = staminaMax;
	
			float recoverMod = staminaRecoverSpeed;
	
			if(!pressed)
				recoverMod *= 3f;
			
			if(stamina < maxValue)
				stamina += recoverMod*Time.deltaTime;
			
			if(stamina > maxValue)
				stamina = maxValue;
	
			if(stamina < staminaZeroer){
				realStamina = 0f;
			}else{
				realStamina = stamina - staminaZeroer;
			}

		}
		
	}
	
	/// <summary>
	/// Moves the button visual down by 0.4 while the key is held; the argument is inverted, with
	/// false meaning held.
	/// </summary>
	public void jumpJustVisu(bool pressed){

		if(pressed){

			if(legHi1){
				butvisu.localPosition = Vector3.zero;
			}

		}else{

			if(legHi1){
				butvisu.localPosition = new Vector3(0f,-0.4f,0f);
			}

		}

	}

	/// <summary>
	/// The argument is true when the button is not held. Everything is skipped once the LegHi1
	/// hinge no longer exists, because Unity objects compare false when missing or destroyed.
	/// </summary>
	public void jump(bool pressed){
		
		if(pressed){
			
			if(legHi1){

				if(headR)
					headR.centerOfMass = new Vector3(-0.2f,0f,0f);
				torsoR.centerOfMass = new Vector3(-1.5f,1f,0f);

				if(!Game.matchOver){

					if(!oneHanded){
						armHi1.limits = armHiMax;
						armLo1.limits = armLoMax;
					}else{
						armHi1.limits = armHiMaxOne;
						armLo1.limits = armLoMaxOne;
					}

					armHi2.limits = armHiMax;
					armLo2.limits = armLoMax;
				}else{
					armHi1.limits = deadLim6;
					armHi2.limits = deadLim6;
				}

				// The free pose eases the torso toward its start rotation at 3 per second, twice
				// the rate used while held.
				torsoT.rotation = Quaternion.Lerp(torsoT.rotation, torsoQ, 3f * Time.deltaTime);
				
				// Marks a free step so the next held step fires the push exactly once.
				pressedBefore = true;
				
				legHi1.limits = legHiMax;
				legLo1.limits = legLoMax;
				
				legHi2.limits = legHiMax;
				legLo2.limits = legLoMax;
				
				foot1.limits = footMax;
				foot2.limits = footMax;
				
			}
			
		}else{
			
			if(legHi1){

				if(headR)
					headR.centerOfMass = new Vector3(0.2f,0f,0f);
				torsoR.centerOfMass = new Vector3(1.6f,-1.5f,0f);

				torsoT.rotation = Quaternion.Lerp(torsoT.rotation, torsoQ, 1.5f * Time.deltaTime);
			
				if(!Game.matchOver){

					if(!oneHanded){
						armHi1.limits = armHiMin;
						armLo1.limits = armLoMin;
					}else{
						armHi1.limits = armHiMinOne;
						armLo1.limits = armLoMinOne;
					}

					armHi2.limits = armHiMin;
					armLo2.limits = armLoMin;
				}else{
					armHi1.limits = deadLim3;
					armHi2.limits = deadLim3b;
				}

				int dir;
				if(isP1)
					dir = -1;
				else
					dir = 1;

				// Scales impulses by current gravity relative to Game.normalGravity, so pushes
				// stay proportional if gravity changes.
				float averageG = Mathf.Abs(Physics.gravity.y) / Game.normalGravity;

				float tableXPos = table.localPosition.x;

				// Mirrors the board's x for player 1, so one threshold of -3 gives either side its
				// 10% bonus.
				tableXPos *= dir;

				if(pressedBefore){

					// Pressing spends all stamina at once. With stamina 3600 and no bonus,
					// realStamina 3000 times 1 times 1.3 times 0.55 gives an impulse of 2145
					// before gravity scaling. During a round-over the impulse is zero, but the
					// sounds still play.
					float usedPower = realStamina;
					stamina = 0;

					if(Game.roundOver)
						usedPower = 1;

					if(tableXPos < -3f){
						usedPower *= 1.1f;
					}
					
					usedPower *= staminaTimeMod;

					usedPower *= 1.3f;

					if(Game.roundOver)
						usedPower = 0;

					Vector3 dirVec = Vector3.left;

					if(!isP1)
						dirVec = Vector3.right;

					usedPower *= 0.55f;

					hand1R.AddForce(dirVec * usedPower * averageG, ForceMode.Impulse);
					hand2R.AddForce(dirVec * usedPower * averageG, ForceMode.Impulse);

					torsoR.AddRelativeForce(Vector3.left * usedPower * averageG, ForceMode.Impulse);

					AudioManager.PlaySoundRandomPitchWithVolume(Random.Range(1,4), 0.2f, 0.55f);

					AudioManager.PlaySoundVoice(isMini);

				}

				pressedBefore = false;
				
				legHi1.limits = legHiMin;
				legLo1.limits = legLoMin;
				
				legHi2.limits = legHiMin;
				legLo2.limits = legLoMin;
				
				foot1.limits = footMin;
				foot2.limits = footMin;
				
				// The first press marks this fighter ready; recoverStamina waits for both flags.
				if(isP1)
					Game.p1ready = true;
				else
					Game.p2ready = true;
				 
			}
			
		}
		
	}
	
	/// <summary>
	/// Runs every physics step. The loser is marked dead and thrown apart. At a five-win match end
	/// the winner's hands are released from the board. Rigidbody drag also follows slow motion.
	/// </summary>
	void doRoundOver(){
		
		if(Game.roundOver){

			if(!sidekick){
				// && binds tighter than ||, so this reads as this fighter being the round's loser.
				if(isP1 && !Game.p1won || !isP1 && Game.p1won){
		
					isDead = true;
					StartCoroutine(blowUp());
	
					if(!isDead && !Game.slomo){
						armHi1.limits = deadLim1;
						armHi2.limits = deadLim1;
	
						armLo1.limits = deadLim2;
						armLo2.limits = deadLim2;
					}
					
				} else{
	
					if(Game.p1wins == 5 || Game.p2wins == 5){
						if(isP1 && Game.p1won || !isP1 && !Game.p1won){
	
							if(!Game.slomo){
								if(!hand1Broken || !hand2Broken){
									if(!hand1Broken){
										hand1.breakForce = 0f;
										hand1Broken = true;
									}
									if(!hand2Broken){
										hand2.breakForce = 0f;
										hand2Broken = true;
									}
									if(isP1){
										hand1T.gameObject.layer = 8;
										armLo1T.gameObject.layer = 8;
										hand2T.gameObject.layer = 8;
										armLo2T.gameObject.layer = 8;
									}else{
										hand1T.gameObject.layer = 15;
										armLo1T.gameObject.layer = 15;
										hand2T.gameObject.layer = 15;
										armLo2T.gameObject.layer = 15;
									}
								}
							}
							
						}
					}
					
				}
	
				// Runs once per fighter after a round ends, moving any detached hand and lower arm
				// onto this fighter's side layer, 8 or 15.
				if(!layersChanged){
					if(isP1){
						if(hand1Broken){
							hand1T.gameObject.layer = 8;
							armLo1T.gameObject.layer = 8;
						}
						if(hand2Broken){
							hand2T.gameObject.layer = 8;
							armLo2T.gameObject.layer = 8;
						}
					}else{
						if(hand1Broken){
							hand1T.gameObject.layer = 15;
							armLo1T.gameObject.layer = 15;
						}
						if(hand2Broken){
							hand2T.gameObject.layer = 15;
							armLo2T.gameObject.layer = 15;
						}
					}
					
					layersChanged = true;
				}

			}
			
		}

		// Slow motion gives living fighters very heavy drag (4000 angular, 10 linear) and dead
		// ones lighter drag; otherwise every part returns to 50 and 0.
		if(Game.slomo){
			foreach(Transform bp in transform){
				if(!isDead){
					bp.rigidbody.angularDrag = 4000f;
					bp.rigidbody.drag = 10f;
				}else{
					bp.rigidbody.angularDrag = 100f;
					bp.rigidbody.drag = 1f;
				}
			}
		}else{
			foreach(Transform bp in transform){
				bp.rigidbody.angularDrag = 50f;
				bp.rigidbody.drag = 0f;
			}
		}
		
	}

	/// <summary>
	/// Sets pressed when any touch that is not ending hits this fighter's own button. It never
	/// clears pressed, so FixedUpdate resets it before calling.
	/// </summary>
	void touchStuff(){

		int TouchCount = Input.touchCount;
		for(int i=0; i < TouchCount; i++){
		Touch touch = Input.GetTouch(i);

			Ray testRay = guiCamera.ScreenPointToRay(touch.position);
			RaycastHit hit;
			hit = new RaycastHit ();
			
			if(Physics.Raycast(testRay, out hit, float.PositiveInfinity, mask)){
	
				if(hit.collider.transform.parent.tag == "P1Button" && isP1 || hit.collider.transform.parent.tag == "P2Button" && !isP1){
					if(touch.phase != TouchPhase.Ended){
						pressed = true;
					}
				}
	
			}

			}

	}
	
	/// <summary>
	/// Reloads the main scene and clears the round flags held in static Game state, which survive
	/// the reload.
	/// </summary>
	void restartScene(){

		Application.LoadLevel("SceneMain");

		Game.randomColor();

		Game.p1won = false;
		Game.roundOver = false;

		Game.slomo = false;

	}
	
	/// <summary>
	/// Holds the button while aiPressTime runs or when aiWait expires, and otherwise releases. Hold
	/// length is long 10% of the time, medium 0.9 × 0.2 = 18%, and short for the remaining 72%.
	/// aiWait is redrawn on every held step, so the pause counts down only after the hold ends.
	/// </summary>
	void ai(){

		if(aiPressTime > 0f || aiWait <= 0f){

			if(aiWait <= 0f){

				if(!Game.matchOver){

					if(Random.value < 0.1f){
						aiPressTime = Random.Range(1.25f,1.8f);
					}else if(Random.value < 0.2f){
						aiPressTime = Random.Range(0.35f,0.8f);
					}else{
						aiPressTime = Random.Range(0.05f,0.25f);
					}

				}else{

						aiPressTime = Random.Range(0.35f,1.2f);

				}

			}

			aiWait = Random.Range(0.05f,0.9f);

			pressed = true;
			jump(false);

		}else{

			pressed = false;
			jump(true);

		}

		if(aiWait > 0)
			aiWait -= 1f * Time.deltaTime;
			
		if(aiPressTime > 0)
			aiPressTime -= 1f * Time.deltaTime;

	}

	/// <summary>
	/// At match end the winner's torso becomes heavy and slowly rotates back upright.
	/// </summary>
	void doStandUp(){

		if(Game.matchOver){

			if(isP1 && Game.p1won || !isP1 && !Game.p1won){

				torsoR.mass = 350f;

				torsoT.rotation = Quaternion.Lerp(torsoT.rotation, torsoQ, 0.6f * Time.deltaTime);

			}

		}

	}

	/// <summary>
	/// Coroutine guarded by blown so its body runs once. It may detach each hand (80% each), then
	/// after 0.05 s pushes the torso with a force that is huge 30% of the time. Each hinge then
	/// gets a fixed pose, and the head sometimes snaps off.
	/// </summary>
	IEnumerator blowUp(){

		if(!blown){

			blown = true;

			if(!hand1Broken && Random.value < 0.8f){
				hand1.breakForce = 0f;
				hand1Broken = true;
			}
			if(!hand2Broken && Random.value < 0.8f){
				hand2.breakForce = 0f;
				hand2Broken = true;
			}

			float miniAdd = 0f;

			if(isMini){
				miniAdd = 0.19f;
			}

			AudioManager.PlaySoundRandomPitchWithPitchWithVolume(28, -0.23f + miniAdd, 0.1f, 0.65f);

			float dir = 1f;

			if(isP1){
				dir = -1f;
			}

			// The waits let joints break in between, which destroys them; the repeated if(j)
			// checks skip joints that no longer exist.
			yield return new WaitForSeconds(0.05f);

			if(Random.value < 0.3f){
				torsoR.AddExplosionForce(Random.Range(100000f,1500000f)*dir,new Vector3(10f,-7f,0f), 0f);
			}else{
				torsoR.AddExplosionForce(Random.Range(2000f,7000f)*dir,new Vector3(10f,-7f,0f), 0f);
			}

			AudioManager.PlaySoundRandomPitchWithPitchDelayedVolume(30,-0.33f,0.13f,0.06f,0.9f);

			Component[] allHJ = gameObject.GetComponentsInChildren<HingeJoint>();

			foreach(HingeJoint j in allHJ){
				if(j){

					float fuckedUpRandom = Random.value;

					// A 21% chance per head hinge: after 0.03 s it moves to layer 0, its joint
					// breaks, and an upward explosion throws it.
					if(Random.value < 0.21f && j.transform.name == "Head"){

						yield return new WaitForSeconds(0.03f);

						j.gameObject.layer = 0;

						AudioManager.PlaySoundRandomPitchWithPitchDelayedVolume(32, -0f, 0.15f, 0f, 1f);

						j.breakForce = 0f;
						j.breakTorque = 0f;

						j.transform.rigidbody.AddExplosionForce(4800f, Vector3.zero, 0f, 1.5f);

					}

					if(j.transform.name != "Head" && j.transform.name != "Foot1" && j.transform.name != "Foot2" && j.transform.name != "Hand1" && j.transform.name != "Hand2" && j.transform.name != "ArmLo1" && j.transform.name != "ArmLo2" && j.transform.name != "LegLo1" && j.transform.name != "LegLo2"){
						
						float rand = 0f;
						
						if(fuckedUpRandom < 10.02f || (j.transform.name != "LegHi1" && j.transform.name != "LegHi2" && j.transform.name != "ArmHi1" && j.transform.name != "ArmHi2")){
							// Random.Range with int arguments gives an integer from -90 to 14, so
							// each core joint locks into a 1 degree window there.
							rand = Random.Range(-90,15);
						}else{
							rand = Random.Range(-5,5);
						}
						jLim.min = rand;
						jLim.max = rand + 1;
						jLim.minBounce = 0f;
						jLim.maxBounce = 0.1f;

						if(j)
							j.limits = jLim;

					}else if(j.transform.name == "ArmLo1" || j.transform.name == "ArmLo2"){
						j.limits = deadLimArmLo;
					}else if(j.transform.name == "LegLo1" || j.transform.name == "LegLo2"){
						j.limits = deadLimLegLo;
					}else if(j.transform.name != "Hand1" && j.transform.name != "Hand2" && j.transform.name != "Head" && j.transform.name != "Foot1" && j.transform.name != "Foot2"){

						jLim.min = -350;
						jLim.max = 350f;
						jLim.minBounce = 0f;
						jLim.maxBounce = 0.1f;

						if(j)
							j.limits = jLim;
					}

				}

			}

		}
		
	}
	
	/// <summary>
	/// After blowUp and the timeDead countdown, every step sets the core joints to the ±350 limits,
	/// letting the body go slack. Hands, head, feet and lower limbs are excluded.
	/// </summary>
	void revive(){

		if(blown){

			if(timeDead > 0f){
				timeDead -= 2f * Time.deltaTime;
			}else{

				Component[] allHJ = gameObject.GetComponentsInChildren<HingeJoint>();

				foreach(HingeJoint j in allHJ){

					if(j.transform.name != "Hand1" && j.transform.name != "Hand2" && j.transform.name != "Head" && j.transform.name != "Foot1" && j.transform.name != "Foot2" && j.transform.name != "ArmLo1" && j.transform.name != "ArmLo2" && j.transform.name != "LegLo1" && j.transform.name != "LegLo2"){
						j.limits = deadLim5;
					}

				}
			}
		}

	}

	/// <summary>
	/// Only player 1's instance opens the menu, so one key press opens it once.
	/// </summary>
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.M)){
			if(isP1){
				ms.openMenuButton();
			}
		}
	}

	/// <summary>
	/// Stamina is refilled before input is read, so a press in this step spends the refreshed
	/// amount. Fighters still in play (the round is running or they won it) take input. Human input
	/// is read only for player 1 or in two-player mode.
	/// </summary>
	void FixedUpdate () {

		recoverStamina();

		addStaminaOverTime();

		revive();
	
		if(!Game.slomo){

			if(!Game.roundOver || (isP1 && Game.p1won || !isP1 && !Game.p1won)){
	
				if(isP1 || !Game.singleplayer){

					pressed = false;
					touchStuff();
		
					// Player 1 uses Up Arrow, the other fighter W, and either can use touch; held
					// calls jump(false).
					if(Input.GetKey(KeyCode.UpArrow) && isP1 || Input.GetKey(KeyCode.W) && !isP1 || pressed){
						pressed = true;
						jump(false);
					}else{
						pressed = false;
						jump(true);
						}
		
				}
			
			}else if(!isDead){

				// A round loser outside slow motion, not yet dead, gets limp leg limits once and
				// is flagged dead.
				legHi1.limits = deadLim1;
				legHi2.limits = deadLim1;

				legLo1.limits = deadLim4;
				legLo2.limits = deadLim4;

				isDead = true;

			}

		}

		torsoLoLimits();
		
		doRoundOver();
		
		if(!Game.roundOver || (isP1 && Game.p1won || !isP1 && !Game.p1won)){

			// The AI drives the second fighter in single player unless slow motion or loading is
			// active.
			if(!isP1 && Game.singleplayer && !Game.slomo && !Game.loading){
				ai();
			}

		}

		if(resetDelay > 0)
			resetDelay -= 1f * Time.deltaTime;
	
		if(Input.GetKey(KeyCode.UpArrow) && isP1 || Input.GetKey(KeyCode.W) && !isP1){
			jumpJustVisu(false);
		}else{
			jumpJustVisu(true);
			}

		doStandUp();
		
	}
		
}
