// Stand-in for DOTween (DG.Tweening): control of a running tween (Kill, Pause, Restart, IsPlaying).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            t.killed = true;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        // Back to the start values and playing again; a killed tween stays dead.
        public static void Restart(this Tween t)
        {
            t.Rewind();
            t.playing = true;
        }

        public static bool IsPlaying(this Tween t)
        {
            return !t.killed && t.playing;
        }
    }
}
