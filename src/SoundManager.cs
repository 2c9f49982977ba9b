/*
 * Plays the game's audio through two AudioSources: sourceBg for background music, and sourceEffect
 * for one-shot effects. Each effect clip is found by casting its enum to an index into
 * clipsGamePlay or clipsCell, so the arrays must follow the enum order. Awake sets Instance.
 */
using UnityEngine;

public enum SoundGamePlayID
{
    hint_click,
    final_success
}

public enum SoundCellID
{
    FocusCell,
    RemoveLine
}

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource sourceBg;
    public AudioSource sourceEffect;
    /// <summary>
    /// Indexed by SoundGamePlayID and SoundCellID.
    /// </summary>
    public AudioClip[] clipsGamePlay;
    public AudioClip[] clipsCell;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// true keeps the background music playing, false stops it.
    /// </summary>
    public void PlaySoundBg(bool isPlay)
    {
        if (!isPlay)
        {
            sourceBg.Stop();
        }
        else if (!sourceBg.isPlaying)
        {
            // Plays only when the music is stopped, so a repeated call does not restart it.
            sourceBg.Play();
        }
    }

    public void PlaySoundGamePlay(SoundGamePlayID id)
    {
        sourceEffect.PlayOneShot(clipsGamePlay[(int)id]);
    }

    public void PlaySoundCell(SoundCellID id)
    {
        sourceEffect.PlayOneShot(clipsCell[(int)id]);
    }
}
