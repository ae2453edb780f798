/*
 * Plays all sounds and both music tracks through 35 AudioSource components that Start adds to this
 * object, one clip per index. Other scripts call the static methods with those indices, so Start
 * must run before any call. Each play method checks the musicOff or sfxOff PlayerPrefs flag, then
 * sets volume and pitch on the shared source, since earlier settings stay on it. Update runs
 * QuietMusic each frame to duck music2 under crowd, bell and menu sounds and ease it back
 * afterwards.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Null until Start runs; index N holds the clip Start loads into audioSources[N], e.g. 0 and
	/// 20 are the two music tracks.
	/// </summary>
	private static AudioSource[] audioSources;
	
	private static float m1vol = 0.67f;
	private static float m2vol = 0.8f;
	/// <summary>
	/// Added on top of curM2vol when nothing is ducking: 0, or 0.08 after ampM2vol.
	/// </summary>
	private static float m2volAdd = 0;

	private static float curM2vol = m2vol;
	
	private void Start () {
		// playOnAwake is off so no source sounds until a method calls Play.
		for(int i=0 ; i< 35 ;i++)
		{
			AudioSource audio = gameObject.AddComponent<AudioSource>();
			audio.playOnAwake = false;

		}
		audioSources = GetComponents<AudioSource> ();
		audioSources [0].clip = (AudioClip)Resources.Load("music1");

		audioSources [1].clip = (AudioClip)Resources.Load("karate1");
		audioSources [2].clip = (AudioClip)Resources.Load("karate2");
		audioSources [3].clip = (AudioClip)Resources.Load("karate3");
		audioSources [4].clip = (AudioClip)Resources.Load("bump");
		audioSources [5].clip = (AudioClip)Resources.Load("lamp");
		audioSources [6].clip = (AudioClip)Resources.Load("tennis");
		
		audioSources [7].clip = (AudioClip)Resources.Load("applause1");
		audioSources [8].clip = (AudioClip)Resources.Load("applause2");
		audioSources [9].clip = (AudioClip)Resources.Load("applause3");
		
		audioSources [10].clip = (AudioClip)Resources.Load("laugh1");
		audioSources [11].clip = (AudioClip)Resources.Load("laugh2");
		audioSources [12].clip = (AudioClip)Resources.Load("laugh3");
		audioSources [13].clip = (AudioClip)Resources.Load("laugh4");
		
		audioSources [14].clip = (AudioClip)Resources.Load("menupop");

		audioSources [15].clip = (AudioClip)Resources.Load("audience1");
		audioSources [16].clip = (AudioClip)Resources.Load("audience2");
		audioSources [17].clip = (AudioClip)Resources.Load("audience3");

		audioSources [18].clip = (AudioClip)Resources.Load("bell");
		audioSources [19].clip = (AudioClip)Resources.Load("bell3");

		audioSources [20].clip = (AudioClip)Resources.Load("music2");

		audioSources [21].clip = (AudioClip)Resources.Load("bowl");

		audioSources [22].clip = (AudioClip)Resources.Load("applauselong");

		audioSources [23].clip = (AudioClip)Resources.Load("hop1");
		audioSources [24].clip = (AudioClip)Resources.Load("hop2");
		audioSources [25].clip = (AudioClip)Resources.Load("hop3");
		audioSources [26].clip = (AudioClip)Resources.Load("hop4");

		audioSources [27].clip = (AudioClip)Resources.Load("die2");
		audioSources [28].clip = (AudioClip)Resources.Load("die3");

		audioSources [29].clip = (AudioClip)Resources.Load("yay1");
		audioSources [30].clip = (AudioClip)Resources.Load("punch");

		audioSources [31].clip = (AudioClip)Resources.Load("crack1");
		audioSources [32].clip = (AudioClip)Resources.Load("pop");
		audioSources [33].clip = (AudioClip)Resources.Load("electrocute");

		audioSources [34].clip = (AudioClip)Resources.Load("yay2");
	}

	/// <summary>
	/// Stops both music sources first so only one track plays, then restarts music1 from the
	/// beginning, looping at 0.67.
	/// </summary>
	public static void playMusic1()
	{
		// GetInt returns 0 for an unset key, so music plays until the flag is saved as 1.
		if (PlayerPrefs.GetInt("musicOff") != 1 )
		{      
			if (audioSources[0].isPlaying) {
				audioSources[0].Stop();
			}
			if (audioSources[20].isPlaying) {
				audioSources[20].Stop();
			}
			
			audioSources[0].Play();
			audioSources[0].volume = m1vol;
			audioSources[0].loop = true;
		}
	}

	/// <summary>
	/// Like playMusic1, but also clears the ampM2vol boost and resets curM2vol to 0.8 for
	/// QuietMusic.
	/// </summary>
	public static void playMusic2()
	{
		if (PlayerPrefs.GetInt("musicOff") != 1 )
		{      
			if (audioSources[0].isPlaying) {
				audioSources[0].Stop();
			}
			if (audioSources[20].isPlaying) {
				audioSources[20].Stop();
			}

			m2volAdd = 0;

			audioSources[20].Play();
			curM2vol = m2vol;
			audioSources[20].volume = curM2vol;
			audioSources[20].loop = true;
		}
	}

	/// <summary>
	/// Raises music2's resting level from 0.8 to 0.88; QuietMusic applies it gradually and
	/// playMusic2 clears it.
	/// </summary>
	public static void ampM2vol()
	{
		m2volAdd = 0.08f;
	}

	/// <summary>
	/// Not gated by musicOff, so music stops even with the flag set.
	/// </summary>
	public static void stopMusic()
	{
		if (audioSources[0].isPlaying) {
			audioSources[0].Stop();
		}
		if (audioSources[20].isPlaying) {
			audioSources[20].Stop();
		}
	}

	/// <summary>
	/// Volume and pitch go back to 1 because earlier calls may have left other values on this
	/// source; Play on a playing source restarts it.
	/// </summary>
	public static void PlaySound(int soundId)
	{     
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{      
			audioSources[soundId].volume = 1f;
			audioSources[soundId].pitch = 1f;
			audioSources[soundId].Play ();
		}
	}

	public static bool IsPlaying(int soundId)
	{
		return audioSources [soundId].isPlaying;
	}

	public static void PlaySoundWithVolume(int soundId, float vol)
	{     
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{           
			audioSources[soundId].volume = vol;
			audioSources[soundId].pitch = 1f;
			audioSources [soundId].Play ();
		}
	}

	/// <summary>
	/// Play's delay is in samples at 44.1 kHz, so seconds are multiplied by 44100, e.g. 0.5 s
	/// becomes 22050.
	/// </summary>
	public static void PlaySoundDelayed(int soundId, float sec)
	{     
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{      
			audioSources[soundId].volume = 1f;
			audioSources[soundId].pitch = 1f;
			audioSources[soundId].Play ((ulong)(sec*44100));
		}
	}

	public static void PlaySoundDelayedRandomPitch(int soundId, float sec, float randomAmount)
	{     
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{      		
			audioSources[soundId].volume = 1f;
			audioSources[soundId].pitch = UnityEngine.Random.Range(1f-randomAmount,1f+randomAmount);
			audioSources[soundId].Play((ulong)(sec*44100));
		}
	}

	public static void PlaySoundDelayedRandomPitchVolume(int soundId, float sec, float randomAmount, float vol)
	{     
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{      		
			audioSources[soundId].volume = vol;
			audioSources[soundId].pitch = UnityEngine.Random.Range(1f-randomAmount,1f+randomAmount);
			audioSources[soundId].Play((ulong)(sec*44100));
		}
	}

	public static void StopSound(int soundId)
	{           
		audioSources[soundId].Stop();
	}
		
	public static void PlaySoundWithPitch(int soundId, float pitchAmount)
	{ 
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{    
			audioSources [soundId].volume = 1f;
            audioSources[soundId].pitch = pitchAmount;
            audioSources[soundId].Play();
		}
	}

	/// <summary>
	/// Unlike most play methods, does nothing while this source is still playing, so repeated calls
	/// do not cut the sound off and restart it.
	/// </summary>
	public static void PlaySoundRandomPitch(int soundId, float randomAmount)
	{ 
		if (PlayerPrefs.GetInt("sfxOff") != 1 && !audioSources[soundId].isPlaying )
		{    
			audioSources[soundId].volume = 1f;
            audioSources[soundId].pitch = UnityEngine.Random.Range(1f - randomAmount,1f+randomAmount);
            audioSources[soundId].Play();
		}
	}

	/// <summary>
	/// Plays one of the hop clips at a low pitch, preferring an idle source so overlapping voices
	/// use different clips.
	/// </summary>
	public static void PlaySoundVoice(bool mini)
	{
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{ 
			// The int Random.Range excludes its maximum, so this yields 23 to 26.
			int sId = UnityEngine.Random.Range (23, 27);
			// Rerolls until an idle source is found; if all four are playing it stops and restarts
			// whichever index was drawn last.
			while (audioSources[sId].isPlaying)
			{
				sId = UnityEngine.Random.Range(23,27);

				if (	audioSources[23].isPlaying && audioSources[24].isPlaying
				    	&& audioSources[25].isPlaying && audioSources[26].isPlaying	)
				{
					break;
				}

			}

			audioSources [sId].volume = 0.55f;
			float miniMod = 0f;
			// The mini voice is quieter and 0.18 higher: pitch 0.96 to 1.01 instead of 0.78 to
			// 0.83.
			if (mini)
			{
				miniMod = 0.18f;
				audioSources[sId].volume = 0.45f;
			}

			audioSources [sId].pitch = UnityEngine.Random.Range(0.78f+miniMod,0.83f+miniMod);
			audioSources[sId].Play();
		}
	}

	public static void PlaySoundRandomPitchWithPitch(int soundId, float pitchAmount, float randomAmount)
	{ 
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{    
			audioSources[soundId].volume = 1f;
            // pitchAmount shifts the random range: pitchAmount 0.5 with randomAmount 0.1 gives 1.4
            // to 1.6.
            audioSources[soundId].pitch = UnityEngine.Random.Range(1f - randomAmount,1f+randomAmount) + pitchAmount;
            audioSources[soundId].Play();
		}
	}

	public static void PlaySoundRandomPitchWithPitchWithVolume(int soundId, float pitchAmount, float randomAmount, float vol)
	{ 
		if (PlayerPrefs.GetInt("sfxOff") != 1 && !audioSources[soundId].isPlaying )
		{    
			audioSources[soundId].volume = vol;
			audioSources[soundId].pitch = UnityEngine.Random.Range(1f - randomAmount,1f+randomAmount) + pitchAmount;
            audioSources[soundId].Play();
		}
	}

	public static void PlaySoundRandomPitchWithPitchDelayed(int soundId, float pitchAmount, float randomAmount, float sec)
	{     
        if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{
			audioSources[soundId].volume = 1f;
            audioSources[soundId].pitch = UnityEngine.Random.Range(1f - randomAmount, 1f + randomAmount) + pitchAmount;
            audioSources[soundId].Play((ulong)(sec * 44100));
		}
	}

	public static void PlaySoundRandomPitchWithPitchDelayedVolume(int soundId, float pitchAmount, float randomAmount, float sec, float vol)
	{     
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{
			audioSources[soundId].volume = vol;
			audioSources[soundId].pitch = UnityEngine.Random.Range(1f - randomAmount, 1f + randomAmount) + pitchAmount;
			audioSources[soundId].Play((ulong)(sec * 44100));
		}
	}

	public static void PlaySoundRandomPitchWithVolume(int soundId, float randomAmount, float vol)
	{ 
		if (PlayerPrefs.GetInt("sfxOff") != 1 )
		{    
			audioSources[soundId].volume = vol;
			audioSources[soundId].pitch = UnityEngine.Random.Range(1f - randomAmount,1f+randomAmount);
			audioSources[soundId].Play();
		}
	}

	private void QuietMusic()
	{
		if (audioSources[20].isPlaying)
		{
			if (curM2vol != 1)
			{
				// Ducks music2 while any applause, laugh, menupop, audience, bell, applauselong or
				// yay source plays; the return skips the recovery lerp in that frame.
				if (audioSources[7].isPlaying || audioSources[8].isPlaying || audioSources[9].isPlaying || audioSources[10].isPlaying 
					|| audioSources[11].isPlaying || audioSources[12].isPlaying || audioSources[13].isPlaying
					|| audioSources[14].isPlaying || audioSources[15].isPlaying || audioSources[16].isPlaying
					|| audioSources[17].isPlaying || audioSources[18].isPlaying || audioSources[19].isPlaying
					|| audioSources[22].isPlaying || audioSources[29].isPlaying || audioSources[34].isPlaying)
				{
					float vol = 0.6f;
					// Heads for 60% of curM2vol, 0.48 at 0.8; with t = 10 * deltaTime, about 0.17
					// at 60 fps, each frame closes about a sixth of the gap.
					audioSources[20].volume = Mathf.Lerp (audioSources[20].volume, (curM2vol*vol), (10f*Time.deltaTime));
					return;
				}
			}
			
			// With nothing ducking, eases back more slowly toward curM2vol plus any boost, 0.8 or
			// 0.88.
			audioSources [20].volume = Mathf.Lerp (audioSources [20].volume, curM2vol+ m2volAdd, (2f * Time.deltaTime));
		}
	}

	/// <summary>
	/// Pitch also changes playback speed; ignored while music2 is not playing. CameraFollow drives
	/// it during round-end slow motion.
	/// </summary>
	public static void musicSpeed(float mod)
	{
		if (audioSources [20].isPlaying) {
			audioSources[20].pitch = mod;
		}
	}

	private void Update () {
		QuietMusic();
	}

}
