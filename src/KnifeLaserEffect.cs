/*
 * Shows and hides a laser as the knife moves in and out. The component listens for the knife
 * move-in and move-out events from Awake until OnDestroy. On each event it tweens the laser's z
 * scale with DOTween.
 */
using UnityEngine;
using DG.Tweening;
namespace SydaTia.Game
{
    public class KnifeLaserEffect : MonoBehaviour
    {
        [SerializeField]
        private Transform m_Laser;

        void Awake()
        {
            Ixberex.TSingleton<Ixberex.EventSystem>.S.Register((int)EventID.OnKnifeMoveIn, HandleEvent);
            Ixberex.TSingleton<Ixberex.EventSystem>.S.Register((int)EventID.OnKnifeMoveOut, HandleEvent);
        }
        private void OnDestroy()
        {
            Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister((int)EventID.OnKnifeMoveIn, HandleEvent);
            Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister((int)EventID.OnKnifeMoveOut, HandleEvent);
        }
        /// <summary>
        /// Other event ids fall through and are ignored. The method is virtual, so a subclass can
        /// override it.
        /// </summary>
        protected virtual void HandleEvent(int key, params object[] param)
        {
            switch (key)
            {
                case (int)EventID.OnKnifeMoveIn:
                    ShowLaserInEffect();
                    break;
                case (int)EventID.OnKnifeMoveOut:
                    ShowLaserOutEffect();
                    break;
            }
        }

        private void ShowLaserInEffect()
        {
            // Stretches the laser to 1.5 on z over 0.3 seconds. The move-out tween shrinks it to 0
            // over the same time.
            m_Laser.DOScaleZ(1.5f, 0.3f);
        }
        private void ShowLaserOutEffect()
        {
            m_Laser.DOScaleZ(0f, 0.3f);
        }
    }
}
