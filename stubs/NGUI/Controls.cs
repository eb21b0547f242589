// Stands in for NGUI's controls and roots (UIButton, UIInput, UIProgressBar, UIRoot, UICamera,
// UIAtlas, UIFont): they keep what the code sets; a button's OnClick message runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Enabled means the component is on and its collider, if any, takes touches.
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
		}
	}

	void Awake()
	{
		if (tweenTarget == null)
			tweenTarget = gameObject;
	}

	void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string value = string.Empty;
	public bool isSelected;
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	// The game's screens are laid out 720 wide in portrait.
	public int manualWidth = 720;
	public int manualHeight = 1280;
	public bool fitWidth;
	public bool fitHeight = true;

	// The virtual screen height: fitting the width on a narrower screen makes it taller.
	public int activeHeight
	{
		get
		{
			float screenAspect = (float)Screen.width / Screen.height;
			if (fitWidth && (!fitHeight || screenAspect < (float)manualWidth / manualHeight))
				return Mathf.RoundToInt(manualWidth / screenAspect);
			return manualHeight;
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// The UI is laid out in virtual pixels: the root scales them into the world, the screen's height
	// spanning two units.
	void Update() { float s = 2f / activeHeight; transform.localScale = new Vector3(s, s, s); }
}

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> s_list = new List<UICamera>();

	public static Camera mainCamera { get { UICamera camera = s_list.Find(c => c != null); return camera != null ? camera.GetComponent<Camera>() : null; } }

	void OnEnable() { s_list.Add(this); }
	void OnDisable() { s_list.Remove(this); }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}
