// Stand-in for the Ixberex framework (in-house): AudioMgr, which plays nothing: it logs the sounds asked for.
using System;
using UnityEngine;

namespace Ixberex
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MusicKey = "audio_music_enable";
        private const string SoundKey = "audio_sound_enable";

        private int m_NextId;

        // Both switches are kept in PlayerPrefs, so they last across runs.
        public bool isMusicEnable
        {
            get { return PlayerPrefs.GetInt(MusicKey, 1) == 1; }
            set { PlayerPrefs.SetInt(MusicKey, value ? 1 : 0); }
        }

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(SoundKey, 1) == 1; }
            set { PlayerPrefs.SetInt(SoundKey, value ? 1 : 0); }
        }

        // A looping sound is music; the id is -1 when the matching switch is off.
        public int PlaySound(string name, bool loop = false, Action callback = null, int id = -1)
        {
            if (!(loop ? isMusicEnable : isSoundEnable))
            {
                return -1;
            }
            Log.i("sound " + name);
            return ++m_NextId;
        }

        public void PlaySoundShoot(string name)
        {
            if (isSoundEnable)
            {
                Log.i("sound " + name);
            }
        }
    }
}
