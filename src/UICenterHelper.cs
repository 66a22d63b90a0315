/*
 * Lays out two UI elements side by side and centers the pair on x = 0 of their parent, keeping a
 * gap of offset between them. Widths come from preferredWidth, so the content must be set before
 * calling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UICenterHelper
    {
        /// <summary>
        /// The image is placed by its center and the text by its left edge. With an image of 40,
        /// text of 100 and offset 10, the total is 150 and the start is -75. The image center lands
        /// at -55 and the text's left edge at -35.
        /// </summary>
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            var textWidth = text.preferredWidth;
            var imgWidth = img.preferredWidth;
            var totalWidth = textWidth + imgWidth + offset;

            var posx = -totalWidth * 0.5f;

            var imgPos = img.transform.localPosition;
            imgPos.x = posx + imgWidth * 0.5f;
            img.transform.localPosition = imgPos;
            var textPos = text.transform.localPosition;
            textPos.x = posx + imgWidth + offset;
            text.transform.localPosition = textPos;
        }

        /// <summary>
        /// The first text is placed by its center and the second by its left edge, as in
        /// CenterImageWithText.
        /// </summary>
        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            var textOneWidth = textOne.preferredWidth;
            var textTwoWidth = textTwo.preferredWidth;
            var totalWidth = textOneWidth + textTwoWidth + offset;

            var posx = -totalWidth * 0.5f;

            var textOnePos = textOne.transform.localPosition;
            textOnePos.x = posx + textOneWidth * 0.5f;
            textOne.transform.localPosition = textOnePos;
            var textTwoPos = textTwo.transform.localPosition;
            textTwoPos.x = posx + textOneWidth + offset;
            textTwo.transform.localPosition = textTwoPos;
        }
    }
}
