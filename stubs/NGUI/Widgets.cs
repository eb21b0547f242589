// Stands in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture): they keep what the
// code sets and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	// Redrawing is inert.
	public virtual void Invalidate(bool includeChildren) { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Sizing to the source image is inert: there are no images.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None }
	public enum Overflow { ResizeFreely }

	public string text = string.Empty;
	public Object ambigiousFont;
	public int fontSize = 16;
	public FontStyle fontStyle;
	public int spacingX;
	public int spacingY;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	public Effect effectStyle;
	public Vector2 effectDistance = Vector2.one;
	public Color effectColor = Color.black;
	public Overflow overflowMethod;
}

public class UISprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas;
	public string spriteName;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
