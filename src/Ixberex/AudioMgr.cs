using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Sounds and background music by name, switched on and off in PlayerPrefs. The art is
    /// missing, so playing records what was played; nothing plays while switched off.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MUSIC_ENABLE_KEY = "AudioMgr_MusicEnable";
        private const string SOUND_ENABLE_KEY = "AudioMgr_SoundEnable";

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

        public string lastSound { get; private set; }

        /// <summary>
        /// The background music playing, or null while music is off.
        /// </summary>
        public string playingBg
        {
            get { return isMusicEnable ? m_BgName : null; }
        }

        public void PlaySound(string soundName, bool loop = false, Action<int> callBack = null, int customEventID = -1)
        {
            if (isSoundEnable)
            {
                lastSound = soundName;
            }
        }

        public void PlayBg(string bgName)
        {
            m_BgName = bgName;
        }
    }
}
