using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays one-shot sound effects through the first AudioSource on this object. GameSfx must be
/// ordered to match the Sfx enum.
/// </summary>
public class SfxManager : Singleton<SfxManager>
{
    private AudioSource Audio;
    /// <summary>
    /// Holds one alternation counter per glass kind, which allows kinds 0 to 6.
    /// </summary>
    private int[] TargSfxCounter = new int[7];
    [SerializeField]
    protected List<AudioClip> GameSfx = new List<AudioClip>();


    // Awake
    void Awake()
    {
        Audio = GetComponents<AudioSource>()[0]; Audio.enabled = true;
    } // Awake

    /// <summary>
    /// Process the script
    /// </summary>
	void Start ()
    {
        if (!Singleton<DataManager>.I.PROFILE.Sfx) SetMute(true);
	}

    /// <summary>
    /// Process the script
    /// </summary>
    void Update ()
    {
		
	}


    /// <summary>
    /// Set Sfx enabled
    /// </summary>
    /// <param name="Enabled">Enabled</param>
    public void SetEnabled(bool Enabled) { Audio.enabled = Enabled; }
    /// <summary>
    /// Check if enabled
    /// </summary>
    /// <returns>True if enabled</returns>
    public bool IsEnabled() { return Audio.enabled; }
    /// <summary>
    /// Get Sfx volume
    /// </summary>
    public float GetVolume() { return Audio.volume; }
    /// <summary>
    /// Set Sfx volume
    /// </summary>
    /// <param name="vol">Volume</param>
    public void SetVolume(float vol) { Audio.volume = vol; }
    /// <summary>
    /// Mute or unmute Sfx
    /// </summary>
    /// <param name="IsMute">True if mute</param>
    public void SetMute(bool IsMute) { Audio.mute = IsMute; }
    /// <summary>
    /// Check if Sfx is mute
    /// </summary>
    /// <returns>True if mute</returns>
    public bool IsMute() { return Audio.mute; }
    // Get Sfx by name
    public AudioClip GetSfx(string clip) {
        // Returns null when no clip has that name.
        return GameSfx.Find(ac => ac.name == clip);
    } // GetSfx
    // Get Sfx by enum
    public AudioClip GetSfx(Sfx clip) { return GetSfx(clip.ToString()); } // GetSfx

    /// <summary>
    /// Play Sfx
    /// </summary>
    public void PlaySfx(Sfx clip, float vol = 1.0f) { if (Audio.enabled) Audio.PlayOneShot(GameSfx[(int)clip], vol); }
    /// <summary>
    /// Play glass sound according to its type
    /// </summary>
    public void PlayGlassSfx(int GlassKind, float vol = 1.0f) {
        if (Audio.enabled) {
            // Each glass kind has two clips stored one after another starting at Glass1. For
            // example, kind 2 plays clip Glass1+4 and then Glass1+5 on the next call.
            Audio.PlayOneShot(GameSfx[(int)Sfx.Glass1 + GlassKind * MAIN.SFX_PER_TARGET + TargSfxCounter[GlassKind]], vol);
            TargSfxCounter[GlassKind] = (TargSfxCounter[GlassKind] < 1) ? (TargSfxCounter[GlassKind] + 1) : 0;
        }
    } // PlayGlassSfx
} // SfxManager
