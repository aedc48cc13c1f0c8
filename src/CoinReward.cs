/*
 * Animates a pooled coin-reward popup. ShowCoinRewardEffect fills the normal or critical count
 * text, resets the transform and calls a DigitJump overload, which tweens scale and an upward
 * relative move with DOTween. When the move completes, SetAlpha kills the text and image tweens
 * and returns the object to the pool through UILoader. Start swaps the perfect image for some
 * languages.
 */
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CoinReward : MonoBehaviour
    {
        [SerializeField] private Image m_MoneyImage;
        [SerializeField] private Text m_TextCoinNum;
        [SerializeField] private Text m_CriticCoinNumText;
        [SerializeField] private Image m_PerfectImg;

        private float m_ChangeTime = 0.3f;
        private float m_HideTime = 0.8f;

        private Vector3 m_V3ChangePos = Vector3.zero;
        private RectTransform m_RectTransform;
        private float m_EndScale;

        /// <summary>
        /// Start runs once per instance, so a pooled object gets the sprite swap and the 30-unit
        /// downward nudge only once, not on every reuse.
        /// </summary>
        private void Start()
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }

            // 多语言改动
            if (TSingleton<I18Mgr>.S.language == SystemLanguage.Italian ||
                TSingleton<I18Mgr>.S.language == SystemLanguage.Spanish)
            {
                m_PerfectImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("main_perfect_cut_en");
                m_PerfectImg.SetNativeSize();

                RectTransform rt = m_PerfectImg.GetComponent<RectTransform>();
                rt.anchoredPosition += new Vector2(0, -30f);
            }

            if (TSingleton<I18Mgr>.S.language == SystemLanguage.Japanese)
            {
                m_PerfectImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("main_perfect_cut_ja");
                m_PerfectImg.SetNativeSize();

                RectTransform rt = m_PerfectImg.GetComponent<RectTransform>();
                rt.anchoredPosition += new Vector2(0, -30f);
            }

        }

        /// <summary>
        /// 显示金币动画
        /// </summary>
        /// <param name="pos"> 金币的初始位置 </param>
        /// <param name="rewardSum"> 奖励的总数,单位需要转换该, </param>
        /// <param name="scale"> 金币缩放大小 </param>
        /// <param name="startScale"> 金币起始大小 </param>
        public void ShowCoinRewardEffect(Vector3 pos, double rewardSum, float scale, bool isCritic, float changeTime = 0, float startScale = 1f)
        {
            // Fetched here too because Show can be called on a freshly spawned object before its
            // Start has run.
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }

            if (isCritic)
            {
                m_TextCoinNum.gameObject.SetActive(false);
                m_CriticCoinNumText.gameObject.SetActive(true);
                m_CriticCoinNumText.text = StringHelper.MinifyFormat(rewardSum);
            }
            else
            {
                m_TextCoinNum.gameObject.SetActive(true);
                m_CriticCoinNumText.gameObject.SetActive(false);
                m_TextCoinNum.text = StringHelper.MinifyFormat(rewardSum);
            }

            // A recycled object keeps the position, scale and rotation of its last run, so all
            // three are reset before animating.
            m_RectTransform.localPosition = pos;
            m_RectTransform.localScale = new Vector3(startScale, startScale, startScale);
            m_RectTransform.localEulerAngles = Vector3.zero;

            // A zero changeTime picks the default 0.3-second jump with a 100 to 150 unit rise; any
            // other value uses that duration and a smaller rise.
            if (changeTime == 0)
            {
                DigitJump(scale);
            }
            else
            {
                DigitJump(scale, changeTime);
            }
        }

        private void DigitJump(float scale)
        {
            // The final scale is drawn around the requested one: with scale 2 it lands between 1.8
            // and 2.4.
            m_EndScale = Random.Range(0.9f * scale, 1.2f * scale);
            m_V3ChangePos = new Vector3(0f, Random.Range(100f, 150f), 0f);

            m_RectTransform.DOScale(m_EndScale, m_ChangeTime);
            // SetRelative makes the target an offset from pos, so the popup rises by the random
            // amount rather than moving to that point.
            m_RectTransform.DOLocalMove(m_V3ChangePos, m_ChangeTime).SetRelative().OnComplete(delegate
            {
                SetAlpha();
            });
        }

        private void DigitJump(float scale, float changeTime)
        {
            m_EndScale = Random.Range(0.9f * scale, 1.2f * scale);
            // The integer overload of Random.Range excludes its upper bound, so this rise is a
            // whole number from 50 to 69.
            m_V3ChangePos = changeTime == 0 ?
                new Vector3(0f, UnityEngine.Random.Range(100f, 150f), 0f) :
                new Vector3(0f, UnityEngine.Random.Range(50, 70), 0f);

            m_RectTransform.DOScale(m_EndScale, changeTime);
            m_RectTransform.DOLocalMove(m_V3ChangePos, changeTime).SetRelative().OnComplete(delegate
            {
                SetAlpha();
            });
        }

        private void SetAlpha()
        {
            // Stops tweens on the texts and image so none keep running after the object is reused
            // from the pool.
            m_TextCoinNum.DOKill();
            m_CriticCoinNumText.DOKill();
            m_MoneyImage.DOKill();
            RecycleSelf();
        }

        private void RecycleSelf()
        {
            UILoader.S.RecycleObj(gameObject);
        }
    }
}
