/*
 * Places two UI elements side by side so the pair, including a gap, is centered on x = 0 of their
 * shared parent. Both methods sum preferred widths and the offset, then set only the x of each
 * local position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// unity ui居中相关API
    /// </summary>
    public class UICenterHelper
    {
        //img左到右排序, text居中
        /// <summary>
        /// img左到右排序, text居中
        /// </summary>
        /// <param name="img"></param>
        /// <param name="text"></param>
        /// <param name="offset"></param>
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            //假设img和text在一个容器
            //震惊！居然需要用preferredWidth，在iPhoneX的时候原来的方式会出bug!!!!
            float textWidth = text.preferredWidth;
            // preferredWidth gives the content's own size rather than the rect's width.
            float imgWidth = img.preferredWidth;

            float totalWidth = textWidth + imgWidth + offset;

            float halfWidth = -totalWidth * 0.5f;

            //设置img的位置
            Vector3 pos = img.transform.localPosition;
            // With text 100, image 40 and offset 10, the total is 150 and halfWidth is -75; the
            // image x becomes -55, its center, and the text x becomes -25, its left edge, so this
            // math assumes a centered image pivot and a left text pivot.
            pos.x = halfWidth + imgWidth * 0.5f;
            img.transform.localPosition = pos;

            //设置text的位置
            Vector3 txtpos = text.transform.localPosition;
            txtpos.x = halfWidth + imgWidth + offset;
            text.transform.localPosition = txtpos;

        }

        //textOne左到右排序, textTwo居中
        /// <summary>
        /// textOne左到右排序, textTwo居中
        /// </summary>
        /// <param name="textOne"></param>
        /// <param name="textTwo"></param>
        /// <param name="offset"></param>
        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            float textOneWidth = textOne.preferredWidth;
            float textTwoWidth = textTwo.preferredWidth;

            float totalWidth = textOneWidth + textTwoWidth + offset;

            float halfWidth = -totalWidth * 0.5f;

            //设置第一个text的位置
            Vector3 pos = textOne.transform.localPosition;
            // Same placement as CenterImageWithText: textOne is placed by its center and textTwo
            // by its left edge, so the pair only looks centered when the pivots match that.
            pos.x = halfWidth + textOneWidth * 0.5f;
            textOne.transform.localPosition = pos;

            //设置第二个text的位置
            Vector3 txtpos = textTwo.transform.localPosition;
            txtpos.x = halfWidth + textOneWidth + offset;
            textTwo.transform.localPosition = txtpos;
        }
    }
}
