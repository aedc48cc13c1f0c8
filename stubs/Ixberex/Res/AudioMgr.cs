// Stand-in for the Ixberex framework (in-house): AudioMgr, which plays nothing: it logs and remembers the sounds asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MusicKey = "audio_music_enable";
        private const string SoundKey = "audio_sound_enable";
        private const int KeptSounds = 20;

        private readonly List<string> m_RecentSounds = new List<string>();
        private int m_NextId;

        // The names of the last sounds played, oldest first.
        public IReadOnlyList<string> recentSounds
        {
            get { return m_RecentSounds; }
        }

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
            Record(name);
            return ++m_NextId;
        }

        public void PlaySoundShoot(string name)
        {
            if (isSoundEnable)
            {
                Record(name);
            }
        }

        private void Record(string name)
        {
            Log.i("sound " + name);
            m_RecentSounds.Add(name);
            if (m_RecentSounds.Count > KeptSounds)
            {
                m_RecentSounds.RemoveAt(0);
            }
        }
    }
}
