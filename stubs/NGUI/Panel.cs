// Stands in for NGUI's panel and scrolling (UIPanel, UIScrollView, SpringPanel): a panel keeps its
// clip region and offset; scrolling moves the panel and shifts the clip offset back by as much.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;

	public int depth;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;

	// The clip region in the panel's space: the base region moved by the clip offset.
	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	// Nothing drags in this stand-in, so these are kept but never raised.
	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;

	protected Bounds mBounds;
	protected bool mCalculatedBounds;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public virtual Bounds bounds { get { return mBounds; } }

	public void InvalidateBounds() { mCalculatedBounds = false; }

	// Content isn't measured (nothing is drawn), so there is nothing to restrict or show in scroll bars.
	public void RestrictWithinBounds(bool instant) { }
	public void UpdateScrollbars() { }

	// Back to the start: the panel returns by its clip offset and the offset drops to zero.
	public void ResetPosition()
	{
		UIPanel p = panel;
		p.transform.localPosition += (Vector3)p.clipOffset;
		p.clipOffset = Vector2.zero;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static void Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
	}

	// Eases the panel toward target on unscaled time, moving its clip offset the other way.
	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - System.MathF.Exp(-strength * Time.unscaledDeltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset -= (Vector2)(after - before);
	}
}
