/*
 * Places an image or a text beside another text so the pair together is centred on x 0 of their
 * shared parent. It uses preferred widths and changes only x positions.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class UICenterHelper
    {
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            float textWidth = text.preferredWidth;
            float imgWidth = img.preferredWidth;
            // E.g. text 100, image 40, offset 10: startX -75, image centre -55, text x -25 at its left
            // edge, so the text needs pivot x 0.
            float startX = -(textWidth + imgWidth + offset) * 0.5f;
            Vector3 imgPos = img.transform.localPosition;
            imgPos.x = startX + imgWidth * 0.5f;
            img.transform.localPosition = imgPos;
            Vector3 textPos = text.transform.localPosition;
            textPos.x = startX + imgWidth + offset;
            text.transform.localPosition = textPos;
        }

        /// <summary>
        /// For example, widths 80 and 60 with offset 10 give startX -75. The first text is centred
        /// at -35, and the second text's x of 15 marks its left edge, so the second text needs
        /// pivot x 0.
        /// </summary>
        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            float textOneWidth = textOne.preferredWidth;
            float textTwoWidth = textTwo.preferredWidth;
            float startX = -(textOneWidth + textTwoWidth + offset) * 0.5f;
            Vector3 textOnePos = textOne.transform.localPosition;
            textOnePos.x = startX + textOneWidth * 0.5f;
            textOne.transform.localPosition = textOnePos;
            Vector3 textTwoPos = textTwo.transform.localPosition;
            textTwoPos.x = startX + textOneWidth + offset;
            textTwo.transform.localPosition = textTwoPos;
        }
    }
}
