// Stand-in for Qarth's UIClipImage: the highlight of a guide's clip panel, placed on a target.
using UnityEngine;

namespace Qarth
{
    public class UIClipImage : MonoBehaviour
    {
        /// <summary>
        /// Centres the clip on the target, moved by offset, and sizes it by value.
        /// </summary>
        public void ShowClip(RectTransform target, float value, Vector3 offset)
        {
            transform.position = target.position + offset;
            transform.localScale = Vector3.one * value;
        }
    }
}
