/*
 * On open, passes a target's RectTransform, a float and a position to the child UIClipImage that
 * was found at UI init.
 */
using Qarth;
using UnityEngine;

public class UIClipPanel : AbstractPanel
{
    private UIClipImage m_ClipImage;
    
    protected override void OnUIInit()
    {
        base.OnUIInit();
        m_ClipImage = GetComponentInChildren<UIClipImage>();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        // args must hold a Transform, a float and a Vector3 in that order, or the index or casts
        // here throw.
        Transform target = (Transform)args[0];
        float value = (float)args[1];
        Vector3 pos = (Vector3) args[2];

        var targetRect = target.GetComponent<RectTransform>();
        m_ClipImage.ShowClip(targetRect, value, pos);
    }
}
