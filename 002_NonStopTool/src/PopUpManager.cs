using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Opens the popups of the scene's UI root from their prefabs, keeps them stacked with rising
/// camera depths, and shows alarms one at a time from a queue.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	const int POPUP_START_DEPTH = 10;
	const int ALRAM_DEPTH = 100;		// alarms stay above every popup
	const float POPUP_POS_GAP = 2000f;	// each popup sits apart so its camera sees only itself

	private static PopUpManager m_Instance;

	// every popup made so far, open or closed, reused on the next open
	Dictionary<UI_ID, UIPopUp> m_dicPopUpUI = new Dictionary<UI_ID, UIPopUp>();
	// open popups, the last one on top
	List<UIPopUp> m_listPopUpUI = new List<UIPopUp>();

	Queue<stAlramData> m_queueReserveAlram = new Queue<stAlramData>();
	UIAlram m_OpenAlramUI;
	bool m_bUsableAlram = true;

	NonStopEventListenerPopUpUIParam OnOpenEvent;
	NonStopEventListenerPopUpUIParam OnCloseEvent;

	/// <summary>
	/// Null in a scene without a popup manager.
	/// </summary>
	public static PopUpManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<PopUpManager>();
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		m_Instance = this;
	}

	public void SetEvent(NonStopEventListenerPopUpUIParam openEvent, NonStopEventListenerPopUpUIParam closeEvent)
	{
		OnOpenEvent = openEvent;
		OnCloseEvent = closeEvent;
	}

	public UIPopUp GetPopUpUI(UI_ID eUIID)
	{
		UIPopUp popup;
		m_dicPopUpUI.TryGetValue(eUIID, out popup);
		return popup;
	}

	public UIPopUp GetTopPopUpUI()
	{
		return m_listPopUpUI.Count > 0 ? m_listPopUpUI[m_listPopUpUI.Count - 1] : null;
	}

	/// <summary>
	/// Opens the popup on top of the others. One already open moves to the top only with bTopDepth.
	/// </summary>
	public UIPopUp OpenPopUpUI(UI_ID eUIID, bool bTopDepth = true)
	{
		UIPopUp popup = LoadPopUpUI(eUIID);
		if (popup == null)
			return null;

		if (m_listPopUpUI.Contains(popup))
		{
			if (bTopDepth == false)
				return popup;

			m_listPopUpUI.Remove(popup);
		}
		m_listPopUpUI.Add(popup);

		int nDepth = POPUP_START_DEPTH;
		for (int i = 0; i < m_listPopUpUI.Count; i++)
		{
			nDepth = m_listPopUpUI[i].SetPosAndDepth(new Vector3(0f, -POPUP_POS_GAP * (i + 1), 0f), nDepth) + 1;
		}

		popup.Open();

		if (OnOpenEvent != null)
			OnOpenEvent(popup);

		return popup;
	}

	public void OpenMessageBox(stMessageData messageData)
	{
		UIMessage message = (UIMessage)OpenPopUpUI(messageData.m_eUIID);
		if (message != null)
			message.SetMessageData(messageData);
	}

	public void OpenAlramUI(stAlramData alramData)
	{
		m_queueReserveAlram.Enqueue(alramData);
		OpenNextAlramUI();
	}

	public UIAlram GetAlramUI(UI_ID eUIID)
	{
		return GetPopUpUI(eUIID) as UIAlram;
	}

	public UIAlram GetOpenAlramUI()
	{
		return m_OpenAlramUI;
	}

	public int GetReserveAlramUICount()
	{
		return m_queueReserveAlram.Count;
	}

	/// <summary>
	/// While unusable, new alarms wait in the queue; the open one runs on.
	/// </summary>
	public void SetUsableAlram(bool bUsable)
	{
		m_bUsableAlram = bUsable;
		OpenNextAlramUI();
	}

	/// <summary>
	/// The top popup takes the key. Returns false when no popup is open.
	/// </summary>
	public bool UpdateAndroidKey(AndroidKeyReult keyState)
	{
		UIPopUp popup = GetTopPopUpUI();
		if (popup == null)
			return false;

		popup.UpdateAndroidKey(keyState);
		return true;
	}

	public IEnumerator LanguageChange()
	{
		// one popup per frame, as UIManager does with its modes
		foreach (UIPopUp popup in new List<UIPopUp>(m_dicPopUpUI.Values))
		{
			popup.OnLanguageChange();
			yield return null;
		}
	}

	UIPopUp LoadPopUpUI(UI_ID eUIID)
	{
		UIPopUp popup = GetPopUpUI(eUIID);
		if (popup != null)
			return popup;

		GameObject prefab = UnitySingleton<ResourceManager>.Instance.GetPopUpUIPrefab(eUIID);
		if (prefab == null)
		{
			Debug.LogError("[PopUpManager] no prefab for " + eUIID);
			return null;
		}

		Transform trans = Instantiate(prefab.transform) as Transform;
		trans.parent = transform;
		trans.localScale = Vector3.one;

		popup = trans.GetComponent<UIPopUp>();
		popup.Init(OnPopUpUIClose);
		m_dicPopUpUI.Add(eUIID, popup);
		return popup;
	}

	void OpenNextAlramUI()
	{
		if (m_bUsableAlram == false || m_OpenAlramUI != null || m_queueReserveAlram.Count == 0)
			return;

		stAlramData alramData = m_queueReserveAlram.Dequeue();
		UIAlram alram = (UIAlram)LoadPopUpUI(alramData.m_eUIID);
		if (alram == null)
			return;

		m_OpenAlramUI = alram;
		// the data first: the open animation reads its open type
		alram.SetAlramData(alramData);
		alram.SetPosAndDepth(new Vector3(POPUP_POS_GAP, 0f, 0f), ALRAM_DEPTH);
		alram.Open();

		if (alramData.OnOpenEvent != null)
			alramData.OnOpenEvent(alram);
	}

	/// <summary>
	/// The close event fires once the last open popup closes, so the game stays paused while any is
	/// open.
	/// </summary>
	void OnPopUpUIClose(UIPopUp popup)
	{
		if (m_listPopUpUI.Remove(popup) && m_listPopUpUI.Count == 0 && OnCloseEvent != null)
			OnCloseEvent(popup);

		if (popup == m_OpenAlramUI)
		{
			m_OpenAlramUI = null;
			OpenNextAlramUI();
		}
	}
}
