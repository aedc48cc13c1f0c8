/*
 * Two static music ID fields; nothing here assigns them, so both start at zero.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class AudioUnitID
	{
		public static int MUSIC_BGID;
        public static int MUSIC_MONSTERBATTLE;
    }
}
