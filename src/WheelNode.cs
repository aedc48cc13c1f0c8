using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One sector of the lucky wheel: the icon and the value of a LuckyWheel row.
    /// </summary>
    public class WheelNode : MonoBehaviour
    {
        [SerializeField] private Image m_Icon;
        [SerializeField] private Text m_ValueText;

        public void Init(TDLuckyWheel data)
        {
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(data.resName);
            if (data.itemContent.EndsWith("Lv"))
            {
                m_ValueText.text = string.Format(TDLanguageTable.Get("lucky_property_text"), data.itemValue);
            }
            else
            {
                m_ValueText.text = StringHelper.MinifyFormat(data.GetRewardValue);
            }
        }
    }
}
