/*
 * Shows short line messages as a stack. Each new message shifts the active lines lower and dims
 * them, reuses an invisible line item or creates one, and keeps the list visible for 2 seconds. A
 * message that arrives within 1 second of the last one shown is queued, and Update shows queued
 * messages one at a time. When the show time runs out, the whole list fades, every line is cleared
 * and the window closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAlramLineMessage : UIAlram
{
	public GameObject m_prefabs;
	public Transform m_tranList;
	public UIWidget m_widgetList;

	float m_fShowTime = 0.0f;		// 0이 되면 페이드-아웃하며 창을 닫는다.
	float m_fShowMinTime = 0.0f;	// 현재 메세지가 보여지는 최소 시간

	List<UIAlramLineMessageItem> m_listLineMessage = new List<UIAlramLineMessageItem>();
	List<string> m_listReserveMessage = new List<string>();

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_ALRAM_LINE_MESSAGE;
	}
	
	public override void SetAlramData(stAlramData setData)
	{
		base.SetAlramData(setData);
		
		SetInfo(setData.m_strMessage);
	}
	
	public void SetInfo(string strMessage)
	{
		// While the current line is still inside its 1-second minimum, the new text waits in the
		// queue instead.
		if (m_fShowMinTime > 0.0f)
		{
			m_listReserveMessage.Add(strMessage);
			return;
		}

		int nCount = m_listLineMessage.Count;
		for (int i = 0; i < nCount; i++ )
		{
			if (m_listLineMessage[i].IsActive())
			{
				m_listLineMessage[i].SetNextMove();
			}
		}

		UIAlramLineMessageItem item = GetDeactiveItem();
		if (null == item)
		{
			GameObject objItem = (GameObject)Instantiate(m_prefabs);
			objItem.transform.parent = m_tranList;
			objItem.transform.localPosition = Vector3.zero;
			objItem.transform.localScale = Vector3.one;
			item = objItem.GetComponent<UIAlramLineMessageItem>();

			m_listLineMessage.Add(item);
		}
		
		item.SetInfo(strMessage);
		
		m_fShowTime = 2.0f;
		m_fShowMinTime = 1.0f;

		// Cancels any fade already under way, so a message that arrives during the fade-out keeps
		// the window open at full alpha.
		m_faderAni.ForceEnd();
		m_widgetList.alpha = 1.0f;
	}

	UIAlramLineMessageItem GetDeactiveItem()
	{
		int nCount = m_listLineMessage.Count;
		for (int i = 0; i < nCount; i++)
		{
			if (false == m_listLineMessage[i].IsActive())
			{
				return m_listLineMessage[i];
			}
		}
		return null;
	}

	protected override void Update()
    {
		if (m_faderAni.IsDoing())
		{
			m_faderAni.Update(Time.unscaledDeltaTime);
			m_widgetList.alpha = m_faderAni.GetCurValue();
			if (!m_faderAni.IsDoing())
			{
				int nCount = m_listLineMessage.Count;
				for (int i = 0; i < nCount; i++)
				{
					m_listLineMessage[i].SetDeActive();
				}
				Close();
			}
			return;
		}

        // Example: A is shown at 0s and B, arriving at 0.5s, is queued; near 1s the minimum
        // expires, B is shown and the show time resets to 2s.
        m_fShowMinTime -= Time.unscaledDeltaTime;
        if(m_fShowMinTime < 0)
		{
		    m_fShowMinTime = 0.0f;
		    if (m_listReserveMessage.Count > 0)
		    {
		        // SetInfo runs with the minimum at 0, so it shows the text rather than queueing it
		        // again, and the entry is removed afterwards.
		        SetInfo(m_listReserveMessage[0]);
		        m_listReserveMessage.RemoveAt(0);
		    }
		}
		m_fShowTime -= Time.unscaledDeltaTime;
		if (m_fShowTime <= 0.0f)
		{
			m_faderAni.Start(1.0f, 0.0f, 1.0f, TelrariaMath.EaseType.linear);
			m_fShowTime = 0.0f;
		}
    }

    public bool IsExistReserveMessage(string strMessage)
    {
        int nCount = m_listReserveMessage.Count;
        for (int i = 0; i < nCount; i++)
        {
            if (m_listReserveMessage[i] == strMessage)
            {
                return true;
            }
        }

        nCount = m_listLineMessage.Count;
        for(int i = 0; i < nCount; i++)
        {
            if (m_listLineMessage[i].IsActive() && m_listLineMessage[i].m_labelMessage.text == strMessage)
            {
                return true;
            }
        }

        return false;
    }
}
