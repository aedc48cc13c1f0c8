/*
 * Static helpers that build DOTween scale animations on a Transform. One helper makes a chain of
 * uniform scale steps, and another makes a grow-then-shrink breathe.
 */
using DG.Tweening;
using UnityEngine;

public class DoTweenAnimExtern
{

    public static Sequence PlayScaleAnimQuence(Transform target, float delay, float duration, params float[] allScale)
    {
        Sequence sequence = DOTween.Sequence();
        // A delay of zero or below adds no wait.
        if (delay > 0)
        {
            sequence.AppendInterval(delay);
        }
        // Each value becomes one linear step of the same duration. For example, a 0.2 delay, a 0.1
        // duration and scales 1.2 and 1 give a 0.4-second sequence.
        for (int i = 0; i < allScale.Length; i++)
        {
            Vector3 clearnScaleVector = new Vector3(allScale[i], allScale[i], allScale[i]);
            sequence = sequence.Append(target.DOScale(clearnScaleVector, duration).SetEase(Ease.Linear));
        }
        return sequence;
    }

    public static Tweener DoScale(Transform target, Vector3 targetScale, float duration)
    {

        return target.DOScale(targetScale, duration);
    }

    /// <summary>
    /// Swings between 1+scaleFactor and 1-scaleFactor, so 0.1 gives 1.1 then 0.9, repeated for 100
    /// cycles when loop is set, else played once.
    /// </summary>
    public static Sequence DoScaleBreathe(Transform target,float scaleFactor, float duration,bool loop = false)
    {
        // Each cycle ends at 1-scaleFactor, not at 1.
        var seq = DOTween.Sequence()
                    .Append(DoScale(target, scaleFactor * Vector3.one + Vector3.one, duration))
                    .Append(DoScale(target, Vector3.one - scaleFactor * Vector3.one, duration))
                    .SetLoops(loop ? 100 : 1);
        return seq;
    }
}
