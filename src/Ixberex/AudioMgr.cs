using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Sounds and background music by name. The art is missing, so playing records what was
    /// played; nothing is played while the sound (or music) is switched off. The switches are
    /// kept in PlayerPrefs.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MUSIC_ENABLE_KEY = "AudioMgr_MusicEnable";
        private const string SOUND_ENABLE_KEY = "AudioMgr_SoundEnable";

        private string m_LastSound;
        private string m_BgName;

        public bool isMusicEnable
        {
            get { return PlayerPrefs.GetInt(MUSIC_ENABLE_KEY, 1) == 1; }
            set { PlayerPrefs.SetInt(MUSIC_ENABLE_KEY, value ? 1 : 0); }
        }

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(SOUND_ENABLE_KEY, 1) == 1; }
            set { PlayerPrefs.SetInt(SOUND_ENABLE_KEY, value ? 1 : 0); }
        }

        /// <summary>
        /// The last sound played.
        /// </summary>
        public string lastSound
        {
            get { return m_LastSound; }
        }

        /// <summary>
        /// The background music playing: the last one asked for, or null while music is off.
        /// </summary>
        public string playingBg
        {
            get { return isMusicEnable ? m_BgName : null; }
        }

        /// <summary>
        /// Plays a sound; callBack gets customEventID when it has played (at once, as no clip
        /// has a length).
        /// </summary>
        public void PlaySound(string soundName, bool loop = false, Action<int> callBack = null, int customEventID = -1)
        {
            if (!isSoundEnable || string.IsNullOrEmpty(soundName))
            {
                return;
            }
            m_LastSound = soundName;
            if (callBack != null && !loop)
            {
                callBack(customEventID);
            }
        }

        public void PlayBg(string bgName)
        {
            m_BgName = bgName;
        }
    }
}
