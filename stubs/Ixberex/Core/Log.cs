// Stand-in for the Ixberex framework (in-house): Log, which writes through UnityEngine.Debug.
using UnityEngine;

namespace Ixberex
{
    public static class Log
    {
        public static void i(string message)
        {
            Debug.Log(message);
        }

        public static void w(string message)
        {
            Debug.LogWarning(message);
        }

        public static void e(string message)
        {
            Debug.LogError(message);
        }
    }
}
