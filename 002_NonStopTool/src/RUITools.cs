/*
 * Null-tolerant helpers for Unity objects and NGUI widgets that toggle activity and enabling, set
 * color, alpha, sprites, fill amounts, label and input text, send messages, play tweens, change
 * layers and turn world positions into UI coordinates. Most members check their target for null
 * first and then do nothing or return a neutral value such as false, 0, transparent black, null or
 * Vector2.zero. Overloads taking a Transform, Behaviour, MonoBehaviour or GameObject reduce the
 * target to one core overload, so a change in behaviour belongs there. The class keeps no state,
 * and several setters compare before assigning so that unchanged values are not written again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


//! 게임에서 쓰는 툴.
public static class RUITools
{
    public static void SetActive(Transform t, bool bActive)
    {
        if (t != null)
            SetActive(t.gameObject, bActive);
    }

    public static void SetActive(this Behaviour b, bool bActive)
    {
        if (b != null)
            SetActive(b.gameObject, bActive);
    }

    public static void SetActive(GameObject go, bool bActive)
    {
        if (go != null)
        {
            // A write happens when either flag differs from bActive. Example: bActive false,
            // activeSelf true, parent inactive: activeInHierarchy is already false and matches,
            // but activeSelf differs, so the object is still deactivated and stays off when the
            // parent is switched back on.
            if (go.activeInHierarchy != bActive)
                go.SetActive(bActive);
            else if (go.activeSelf != bActive)
                go.SetActive(bActive);
        }
    }

    /// <summary>
    /// Writes the flag without comparing it to the current state first.
    /// </summary>
    public static void SetActiveNoCheck(Transform t, bool bActive)
    {
        if (t != null)
            t.gameObject.SetActive(bActive);
    }

    public static void SetActiveNoCheck(Behaviour b, bool bActive)
    {
        if (b != null)
            b.gameObject.SetActive(bActive);
    }

    public static void SetActiveNoCheck(GameObject go, bool bActive)
    {
        if (go != null)
            go.SetActive(bActive);
    }

    public static bool GetActive(Transform t)
    {
        // A null target counts as inactive.
        if (t == null)
            return false;

        return GetActive(t.gameObject);
    }

    public static bool GetActive(Behaviour b)
    {
        if (b == null)
            return false;

        return GetActive(b.gameObject);
    }

    public static bool GetActive(GameObject go)
    {
        if (go == null)
            return false;

        // activeInHierarchy can be true only when activeSelf is also true, so the result equals
        // activeSelf; an object switched on under an inactive parent reports true.
        return go.activeInHierarchy || go.activeSelf;
    }

    public static void SetEnable(Behaviour b, bool bEnable)
    {
        if (b != null)
        {
            if (b.enabled != bEnable)
                b.enabled = bEnable;
        }
    }

    public static void SetEnable(UIButton btn, bool bEnable)
    {
        if (btn != null)
        {
            // With a tween target the button's own isEnabled property is used; otherwise the
            // collider and the button component are switched together. A button with neither a
            // tween target nor a collider is left unchanged.
            if (btn.tweenTarget != null)
            {
                btn.isEnabled = bEnable;
            }
            else
            {
                Collider col = btn.GetComponent<Collider>();
                if (col != null)
                {
                    col.enabled = bEnable;
                    btn.enabled = bEnable;
                }
            }
        }
    }

    public static bool GetEnable(Behaviour b)
    {
        if (b == null)
            return false;

        return b.enabled;
    }

    public static bool GetEnable(UIButton btn)
    {
        // A null button reads as disabled.
        if (btn == null)
            return false;

        return btn.isEnabled;
    }

    public static Color GetColor(UIWidget widget)
    {
        if (widget != null)
        {
            return widget.color;
        }

        // A missing widget reads as fully transparent black, not white.
        return new Color(0f, 0f, 0f, 0f);
    }

    public static void SetColor(UIWidget widget, Color color)
    {
        if (widget != null)
        {
            widget.color = color;
        }

        return;
    }

    // true면 회색으로, false면 원래(흰색) 색으로 표시한다.
    public static void GrayScale(this UISprite sprite, bool bGray)
    {
        SetColor(sprite, bGray ? Color.gray : Color.white);
    }

    public static float GetAlpha(UIRect uiRect)
    {
        if (uiRect != null)
        {
            return uiRect.alpha;
        }

        // A missing rect reads as alpha 0, the same value a fully transparent rect returns.
        return 0f;
    }

    public static void SetAlpha(UIRect uiRect, float fAlpha)
    {
        if (uiRect != null)
        {
            if (uiRect.alpha != fAlpha)
                uiRect.alpha = fAlpha;
        }

        return;
    }

    public static void SetAlpha(MonoBehaviour mb, float fAlpha)
    {
        if (mb != null)
        {
            // Looks for a UIRect on the same object only; when there is none, the UIRect overload
            // receives null and does nothing.
            SetAlpha(mb.GetComponent<UIRect>(), fAlpha);
        }
        return;
    }

    public static void SetAlpha(Transform trans, float fAlpha)
    {
        if (trans != null)
            SetAlpha(trans.GetComponent<UIRect>(), fAlpha);

        return;
    }

    public static void SetAlpha(GameObject go, float fAlpha)
    {
        if (go != null)
            SetAlpha(go.GetComponent<UIRect>(), fAlpha);
        return;
    }

    /// <summary>
    /// Sets alpha on this widget and on every UIWidget among its descendants.
    /// Ancestors are not visited.
    /// </summary>
    public static void SetAlphaWithChild(UIWidget uiWidget, float fAlpha)
    {
        if (uiWidget == null)
            return;

        // Passing true includes widgets on inactive objects, so hidden descendants also take the
        // new alpha.
        UIWidget[] widgets = uiWidget.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (w != null)
                w.alpha = fAlpha;
        }
    }

    public static void SetSprite(UISprite sprite, string spriteName, bool bSnap = false)
    {
        if (sprite != null)
        {
            // The name is assigned as given; with bSnap, MakePixelPerfect runs after the name
            // change so the size follows the new sprite.
            sprite.spriteName = spriteName;

            if (bSnap)
                sprite.MakePixelPerfect();
        }
    }

    public static void SetSprite(UISprite sprite, string spriteName, int nDepth, bool bSnap = false)
    {
        if (sprite != null)
        {
            sprite.spriteName = spriteName;
            sprite.depth = nDepth;

            if (bSnap)
                sprite.MakePixelPerfect();
        }
    }

    public static void SetSprite(UISprite sprite, UIAtlas atlas, string spriteName, bool bSnap = false)
    {
        if (sprite != null)
        {
            // A null atlas keeps the sprite's current atlas, so only the name changes.
            if (atlas != null)
                sprite.atlas = atlas;
            sprite.spriteName = spriteName;

            if (bSnap)
                sprite.MakePixelPerfect();
        }
    }

    public static void SetSprite(UISprite sprite, UIAtlas atlas, string spriteName, int nDepth, bool bSnap = false)
    {
        if (sprite != null)
        {
            if (atlas != null)
                sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            sprite.depth = nDepth;

            if (bSnap)
                sprite.MakePixelPerfect();
        }
    }

    public static void SetSprite(UISprite sprite, string spriteName, int nWidth, int nHeight)
    {
        if (sprite != null)
        {
            // Width and height are set explicitly here and no pixel-perfect snap is offered, so
            // the given size is not replaced by the sprite's native size.
            sprite.spriteName = spriteName;
            sprite.width = nWidth;
            sprite.height = nHeight;
        }
    }

    public static void SetSprite(UISprite sprite, string strSpriteName, int nWidth, int nHeight, int nDepth)
    {
        if (sprite != null)
        {
            sprite.spriteName = strSpriteName;
            sprite.width = nWidth;
            sprite.height = nHeight;
            sprite.depth = nDepth;
        }
    }

    public static void SetSprite(UISprite sprite, UIAtlas atlas, string strSpriteName, int nWidth, int nHeight)
    {
        if (sprite != null)
        {
            if (atlas != null)
                sprite.atlas = atlas;
            sprite.spriteName = strSpriteName;
            sprite.width = nWidth;
            sprite.height = nHeight;
        }
    }

    public static void SetSprite(UISprite sprite, UIAtlas atlas, string strSpriteName, int nWidth, int nHeight, int nDepth)
    {
        if (sprite != null)
        {
            if (atlas != null)
                sprite.atlas = atlas;
            sprite.spriteName = strSpriteName;
            sprite.width = nWidth;
            sprite.height = nHeight;
            sprite.depth = nDepth;
        }
    }

    public static void SetFillAmount(UISprite sprite, float fCurAmount, float fMaxAmount)
    {
        // The ratio is taken before the null check and is not clamped: 3 of 4 gives 0.75, 5 of 4
        // gives 1.25, and a zero fMaxAmount gives infinity or NaN under float division.
        float fFillAmount = fCurAmount / fMaxAmount;

        if (sprite != null)
        {
            if (sprite.fillAmount != fFillAmount)
                sprite.fillAmount = fFillAmount;
        }
    }

    public static void SetFillAmount(UISprite sprite, float fAmount)
    {
        if (sprite != null)
        {
            if (sprite.fillAmount != fAmount)
                sprite.fillAmount = fAmount;
        }
    }

    public static float GetFillAmount(UISprite sprite)
    {
        // A null sprite reads as empty, fill 0.
        if (sprite == null)
            return 0;

        return sprite.fillAmount;
    }

    public static void SetLabelText(UILabel label, double arg)
    {
        // Uses the default ToString, which follows the current culture's number format, for
        // example a decimal comma in some locales.
        if (label != null)
            label.text = arg.ToString();
    }

    public static void SetLabelText(UILabel label, float arg)
    {
        if (label != null)
            label.text = arg.ToString();
    }

    public static void SetLabelText(this UILabel label, int arg)
    {
        if (label != null)
            label.text = arg.ToString();
    }

    public static void SetLabelText(this UILabel label, string strText)
    {
        if (label != null)
        {
            if (string.IsNullOrEmpty(strText) == false)
            {
                // Turns literal backslash-n and backslash-t pairs into real newline and tab
                // characters; null text is shown as an empty label.
                strText = strText.Replace("\\n", "\n");
                strText = strText.Replace("\\t", "\t");
            }

            label.text = strText ?? string.Empty;
        }
    }

    public static void SetLabelText(UILabel label, StringBuilder strText)
    {
        if (label != null)
        {
            if (string.IsNullOrEmpty(strText.ToString()) == false)
            {
                // StringBuilder.Replace edits the builder in place, so the caller's builder also
                // ends up holding the converted text.
                strText = strText.Replace("\\n", "\n");
                strText = strText.Replace("\\t", "\t");
            }

            label.text = strText.ToString() ?? string.Empty;
        }
    }

    public static void SetInputValue(UIInput input, object arg)
    {
        if (input != null)
        {
            // Uses ToString without escape conversion, and a null argument clears the field. A
            // string argument binds to the more specific string overload instead, which does
            // convert escapes.
            if (arg != null)
                input.value = arg.ToString();
            else
                input.value = string.Empty;
        }
    }

    public static void SetInputValue(UIInput input, string strValue, object arg)
    {
        // String.Format returns a string, so this lands in the string overload and its escape
        // conversion applies after formatting.
        RUITools.SetInputValue(input, String.Format(strValue, arg));
    }

    public static void SetInputValue(UIInput input, string strValue, params object[] args)
    {
        RUITools.SetInputValue(input, String.Format(strValue, args));
    }

    public static void SetInputValue(UIInput input, string strValue)
    {
        if (input != null)
        {
            if (string.IsNullOrEmpty(strValue) == false)
            {
                strValue = strValue.Replace("\\n", "\n");
                strValue = strValue.Replace("\\t", "\t");
            }

            input.value = strValue ?? string.Empty;
        }
    }

    public static void SetFillAmount(UIProgressBar bar, float fCurAmount, float fMaxAmount)
    {
        // Same unclamped ratio as the sprite overload, but assigned to value without a change
        // check.
        float fFillAmount = fCurAmount / fMaxAmount;
        if (bar != null)
            bar.value = fFillAmount;
    }

    public static void SetFillAmount(UIProgressBar bar, float fAmount)
    {
        if (bar != null)
        {
            bar.value = fAmount;
        }
    }

    public static float GetFillAmount(UIProgressBar bar)
    {
        if (bar == null)
            return 0;

        return bar.value;
    }

    public static Camera FindParentCamera(Behaviour target)
    {
        if (target == null)
            return null;

        return FindParentCamera(target.transform);
    }

    public static Camera FindParentCamera(GameObject target)
    {
        if (target == null)
            return null;

        return FindParentCamera(target.transform);
    }

    public static Camera FindParentCamera(Transform target)
    {
        if (target == null)
            return null;

        // GetComponentInParent checks the target itself before its ancestors, so a camera on the
        // target is found first.
        return target.GetComponentInParent<Camera>();
    }

    public static void Notify(GameObject target, string funcName)
    {
        // DontRequireReceiver makes a missing method a silent no-op instead of an error.
        if (target != null)
            target.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Notify(GameObject target, string funcName, object arg)
    {
        if (target != null)
            target.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
    }

    public static void Notify(GameObject[] targets, string funcName)
    {
        if (targets != null)
        {
            for (int i = 0; i < targets.Length; ++i)
            {
                GameObject go = targets[i];
                // Null entries are skipped by the single-target overload.
                Notify(go, funcName);
            }
        }
    }

    public static void Notify(GameObject[] targets, string funcName, object arg)
    {
        if (targets != null)
        {
            for (int i = 0; i < targets.Length; ++i)
            {
                GameObject go = targets[i];
                Notify(go, funcName, arg);
            }
        }
    }

    public static void Notify(List<GameObject> targets, string funcName)
    {
        if (targets != null)
        {
            for (int i = 0, iCount = targets.Count; i < iCount; ++i)
            {
                GameObject go = targets[i];
                Notify(go, funcName);
            }
        }
    }

    public static void Notify(List<GameObject> targets, string funcName, object arg)
    {
        if (targets != null)
        {
            for (int i = 0, iCount = targets.Count; i < iCount; ++i)
            {
                GameObject go = targets[i];
                Notify(go, funcName, arg);
            }
        }
    }

    public static void PlayUITween(UITweener t)
    {
        if (t != null)
        {
            // Enabling before playing lets a tweener that was stopped by StopUITween run again.
            t.enabled = true;
            t.PlayForward();
        }
    }

    public static void PlayUITween(UITweener t, bool foward)
    {
        if (t != null)
        {
            t.enabled = true;
            if (foward)
                t.PlayForward();
            else
                t.PlayReverse();
        }
    }

    public static void StopUITween(UITweener t)
    {
        if (t != null)
        {
            // Disabling only halts updates; the tweened value stays where it is and nothing is
            // reset.
            t.enabled = false;
        }
    }

    public static void ClearChild(GameObject go)
    {
        // Object.Destroy is deferred to the end of the frame, so childCount does not shrink during
        // the loop and every child index stays valid.
        for (int i = 0; i < go.transform.childCount; ++i)
        {
            UnityEngine.Object.Destroy(go.transform.GetChild(i).gameObject);
        }
    }

    public static void ChangeLayers(GameObject go, string strLayerName)
    {
        if (go != null)
            RUITools.ChangeLayers(go.transform, strLayerName);
    }

    public static void ChangeLayers(GameObject go, int nLayer)
    {
        if (go != null)
            RUITools.ChangeLayers(go.transform, nLayer);
    }

    public static void ChangeLayers(Transform trans, string strLayerName)
    {
        // The layer name is resolved once here, before the recursive walk.
        RUITools.ChangeLayers(trans, LayerMask.NameToLayer(strLayerName));
    }

    public static void ChangeLayers(Transform trans, int nLayer)
    {
        if (trans != null)
        {
            // Sets this node and then recurses into each child, so the whole subtree ends up on
            // nLayer.
            trans.gameObject.layer = nLayer;

            for (int i = 0; i < trans.childCount; ++i)
            {
                Transform child = trans.GetChild(i);
                if (child != null)
                {
                    child.gameObject.layer = nLayer;
                    RUITools.ChangeLayers(child, nLayer);
                }
            }
        }
    }

    /// <summary>
    /// Unlike Unity's method of the same name, this checks only direct children, not trans itself
    /// or grandchildren, and returns the first match in sibling order or null.
    /// </summary>
    public static T GetComponentInChildren<T>(Transform trans) where T : Component
    {
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            if (child != null)
            {
                T component = child.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
        }

        return null;
    }

    public static T GetComponentInParent<T>(Transform trans) where T : Component
    {
        // Starts at the parent, so a component on trans itself is ignored; walks up to the root
        // and returns the nearest match or null.
        Transform parent = trans.parent;
        while (parent != null)
        {
            T component = parent.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
            parent = parent.parent;
        }

        return null;
    }

    public static void Invalidate()
    {
        // Without the include-inactive argument FindObjectsOfType skips inactive objects; the loop
        // further drops rects that are inactive, fully transparent or disabled before calling
        // Invalidate(true) on the rest.
        UIRect[] rects = UnityEngine.Object.FindObjectsOfType<UIRect>();

        foreach (UIRect rect in rects)
        {
            if (GetActive(rect) == false)
                continue;

            if (rect.alpha <= 0)
                continue;

            if (rect.enabled == false)
                continue;

            rect.Invalidate(true);
        }
    }

    public static void Invalidate(Transform trans)
    {
        if (trans != null)
        {
            // Only the first UIRect found on trans or beneath it is invalidated, not every one.
            UIRect rect = trans.GetComponentInChildren<UIRect>();
            if (rect != null)
                rect.Invalidate(true);
        }
    }

    public static Vector2 CalcUiCoordinate(Transform target, UIRoot root, Camera viewCam)
    {
        if (target == null || root == null || viewCam == null)
            return Vector2.zero;

        //보이는 화면세로크기에서 픽셀 단위로 op을 보관할 경우 얻어지는 계수를 구함.
        float fFactor = root.activeHeight / 2f;

        //UI 위치 계산
        Vector3 vConvertedOp = target.position - viewCam.transform.position;
        // The camera-to-target offset is scaled, and the Vector3-to-Vector2 conversion drops z.
        // Example: activeHeight 720 gives factor 360, and an offset of (0.5, -0.25, 3) becomes
        // (180, -90).
        return vConvertedOp * fFactor;
    }

    public static Vector2 CalcUiCoordinate(GameObject target, UIRoot root, Camera viewCam)
    {
        if (target == null)
            return Vector2.zero;

        return CalcUiCoordinate(target.transform, root, viewCam);
    }

    public static Vector2 CalcUiCoordinate(MonoBehaviour target, UIRoot root, Camera viewCam)
    {
        if (target == null)
            return Vector2.zero;

        return CalcUiCoordinate(target.transform, root, viewCam);
    }

    /// <summary>
    /// 부모 Transform이나 GameObject는 NGUI Root에 달린 놈중에 가장 가까운 놈을 찾았다
    /// 
    /// 월드상에서 특정위치로 표시되어야 UI가 있을 경우 뷰카메라에서 UI가 보여질 위치를 계산한다.
    /// </summary>
    /// <param name="target">UI가 다가가야할 컴포넌트의 트렌스폼</param>
    /// <param name="viewCam">UI가 표시되어지는 뷰카메라</param>
    /// <returns>작업의 결과 사용할 컨버팅된 벡터</returns>
    public static Vector2 CalcUiCoordinate(Transform target, Camera viewCam)
    {
        if (target == null)
            return Vector2.zero;

        // The UIRoot is searched on the target and its ancestors; without one, or without a
        // camera, the full overload returns Vector2.zero.
        return CalcUiCoordinate(target, target.transform.GetComponentInParent<UIRoot>(), viewCam);
    }
    public static Vector2 CalcUiCoordinate(GameObject target, Camera viewCam)
    {
        if (target == null)
            return Vector2.zero;
        return CalcUiCoordinate(target.transform, viewCam);
    }
    public static Vector2 CalcUiCoordinate(MonoBehaviour target, Camera viewCam)
    {
        if (target == null)
            return Vector2.zero;
        return CalcUiCoordinate(target.transform, viewCam);
    }

    public static float ProgressRate(float min, float max, float value)
    {
        // Checks run in order: a reversed range gives 0 and an empty range gives 1 before value is
        // looked at, and otherwise the result is clamped to 0..1. Example: min 10, max 20, value
        // 15 gives 0.5, and value 25 gives 1.
        if (min > max) return 0.0f;
        if (min == max) return 1.0f;
        if (value <= min) return 0.0f;
        if (max <= value) return 1.0f;
        return (value - min) / (max - min);
    }
}
