/*
 * Carries a background image name, title text and content image name as one object, and its single
 * constructor sets all three.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class EffectActivePanelData
    {
        /// <summary>
        /// The empty-string defaults are always overwritten by the constructor, so a null argument
        /// stays null.
        /// </summary>
        public string bgImageName = string.Empty;
        public string titleText = string.Empty; 
        public string contentImageName = string.Empty;
        public EffectActivePanelData(string bgImageName, string titleText, string contentImageName)
        {
            this.bgImageName = bgImageName;
            this.titleText = titleText;
            this.contentImageName = contentImageName;
        }
    }
}
