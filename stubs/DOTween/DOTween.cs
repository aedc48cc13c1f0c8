// Stand-in for DOTween (DG.Tweening): the DOTween entry class and the hidden updater that runs the tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenRunner s_Runner;

        static DOTween()
        {
            EngineHost.ResetHooks += Clear;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            }
            tween.createdFrame = Time.frameCount;
            s_Tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Only tweens whose target is this exact object are killed, and tweens nested in a
        /// sequence are left alone. DOTween's own Kill(targetOrId) also kills tweens whose id
        /// equals the object.
        /// </summary>
        internal static int KillTarget(object target)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (!tween.killed && !tween.nested && ReferenceEquals(tween.target, target))
                {
                    tween.killed = true;
                    count++;
                }
            }
            return count;
        }

        // A tween waits for the frame after the one it was made in; then it moves every frame.
        internal static void Update()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.killed || tween.nested || !tween.playing)
                {
                    continue;
                }
                if (!tween.started && tween.createdFrame == Time.frameCount)
                {
                    continue;
                }
                if (tween.TargetDestroyed())
                {
                    tween.killed = true;
                    continue;
                }
                tween.Step(Time.deltaTime);
            }
            s_Tweens.RemoveAll(t => t.killed || t.nested);
        }

        private static void Clear()
        {
            s_Tweens.Clear();
            s_Runner = null;
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }
}
