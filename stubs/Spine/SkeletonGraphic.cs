// Stand-in for Spine runtime for Unity (Spine.Unity): SkeletonGraphic and SkeletonAnimation, which advance their AnimationState each frame.
using UnityEngine;

namespace Spine.Unity
{
    // The stand-in's common part of the two skeleton components.
    public abstract class SkeletonComponent : MonoBehaviour
    {
        [System.NonSerialized] private AnimationState m_AnimationState;

        public AnimationState AnimationState
        {
            get
            {
                if (m_AnimationState == null)
                {
                    m_AnimationState = new AnimationState();
                }
                return m_AnimationState;
            }
        }

        private void Update()
        {
            if (m_AnimationState != null)
            {
                m_AnimationState.Update(Time.deltaTime);
            }
        }
    }

    public class SkeletonGraphic : SkeletonComponent
    {
    }

    public class SkeletonAnimation : SkeletonComponent
    {
    }
}
