/*
 * Holds global static state that any script reads or writes, covering round and match flags,
 * device capability, random palette colors, gravity values and the twelve mod toggles. randomColor
 * fills the four shared colors. reset clears per-round flags and every mod but leaves win counts,
 * mode, colors and device settings untouched.
 */
using UnityEngine;

public class Game {
//! Boards and Settings
public static bool roundOver = false;
public static Vector3 cfp = Vector3.zero;
public static bool p1won = false;
public static bool slomo = false;

//device capability settings
public static bool lowend = false;
public static bool web = false;

//recording settings
public static bool everyplayEnabled = false;
public static bool isRecording = false;

//color settings
public static Color rColor = Color.white;
public static Color rColor2 = Color.white;
public static Color rColor3 = Color.white;
public static Color rColor4 = Color.white;

//for gameplay
public static bool singleplayer = true;
public static int p1wins = 0;
public static int p2wins = 0;
public static bool upsideDown = false;
public static bool gameOn = false;
public static bool settingsOn = false;
public static int currentPrefab = 0;
public static bool p1ready = false;
public static bool p2ready = false;

public static bool slipperyLastTime = false;
public static bool intenseLastTime = false;
public static bool matchOver = false;
public static bool loading = false;

//for customized mods
public static float normalGravity = -22f;
public static float lowGravity = -12f;

//mods!
public static bool mod1 = false; //HIGHLY MAGNETIC
public static bool mod2 = false; //HUGE CUE BALL
public static bool mod3 = false; //THE GRID
public static bool mod4 = false; //PLAYER STRETCH
public static bool mod5 = false; //LOW GRAVITY
public static bool mod6 = false; //RANDOM ANGLE
public static bool mod7 = false; //ERRATIC GRAVITY
public static bool mod8 = false; //ELECTRIC BOARD
public static bool mod9 = false; //NO RAIL BOUNCINESS
public static bool mod10 = false; //NO RAIL
public static bool mod11 = false; //THICK RAIL
public static bool mod12 = false; //NO RAIL FREEZING

public static Transform ft;
public static Transform ftGuy;



public static void randomColor() {
 // Saturation lies between 1 and 5, and is forced to exactly 1 about one time in five.
 float s = Random.Range(1.0f, 5.0f);
 if (Random.value < 0.2f) {
  s = 1.0f;
 }
 float v = Random.Range(90.0f, 97.0f);
 float h;
 float range1 = 70.0f;
 //from red to yellow
 h = Random.Range(0.0f, range1);
 rColor = new ColorHSV(h, s, v).ToColor();
 h = Random.Range(0.0f, range1);
 // The second and third colors use a fixed value of 100 instead of the random v.
 rColor2 = new ColorHSV(h, s, 100f).ToColor();
 h = Random.Range(0.0f, range1);
 rColor3 = new ColorHSV(h, s, 100f).ToColor();

 //floor color is blue
 s = Random.Range(20.0f, 30.0f);
 v = Random.Range(60.0f, 80.0f);
 // The integer overload of Random.Range excludes the max, so the hue is 190 to 199.
 rColor4 = new ColorHSV(Random.Range(190,200), s, v).ToColor();
 // Only the alpha changes here, to 0.2, while the RGB from the HSV conversion is kept.
 rColor4 = new Color(rColor4.r, rColor4.g, rColor4.b, 0.2f);
}

 
 /// <summary>
 /// Leaves p1wins, p2wins, singleplayer, gameOn, settingsOn, currentPrefab, the LastTime flags and
 /// the colors as they are.
 /// </summary>
 public static void reset() {
 	roundOver = false;
 	cfp = Vector3.zero;
	p1won = false;
	slomo = false;
	upsideDown = false;
	p1ready = false;
	p2ready = false;
	matchOver = false;
	loading = false;
	mod1 = false;
	mod2 = false;
	mod3 = false;
	mod4 = false;
	mod5 = false;
	mod6 = false;
	mod7 = false;
	mod8 = false;
	mod9 = false;
	mod10 = false;
	mod11 = false;
	mod12 = false;
 }
}
