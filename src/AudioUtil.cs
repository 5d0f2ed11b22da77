using UnityEngine;

public class AudioUtil
{
    public static void PlaySoundEffect(AudioClip clip)
    {
        NGUITools.PlaySound(clip, NGUITools.soundVolume);
    }

    /// <summary>Plays the scene's background music when the music is on, else stops it.</summary>
    public static void PlayBackgroundMusic()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("SoundBackground");
        if (obj != null)
        {
            if (GameSettings.MusicSwitch == 1)
            {
                obj.audio.Play();
            }
            else
            {
                obj.audio.Stop();
            }
        }
    }
}
