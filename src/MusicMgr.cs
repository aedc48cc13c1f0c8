using Ixberex;

namespace SydaTia.Game
{
    public class MusicMgr : TSingleton<MusicMgr>
    {
        /// <summary>
        /// Starts the background loop unless the player turned music off.
        /// </summary>
        public void PlayBgMusic()
        {
            if (TMonoSingleton<AudioMgr>.S.isMusicEnable)
            {
                AudioUnitID.MUSIC_BGID = TMonoSingleton<AudioMgr>.S.PlaySound("Music_Bg", true, null, -1);
            }
        }
    }
}
