/*
 * Plays a paged intro whose lines fade in one after another. CreateIntroLabel builds the current
 * page's labels from localization keys, and Update fades them in. OnClickNext either finishes the
 * current fade at once or moves to the next page. After m_IntroPageCount pages it calls the
 * listener from SetIntroEvent.
 */
using nonstopCommon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIIntro : UIPopUp
{
	public Transform m_tranParent;

	public GameObject m_objIntro;

	public int m_IntroPageCount;

	private int m_nCurLabelIndex;

	private int m_nMaxLabelIndex;

	private int m_nCurPage;

	private List<UILabel> m_listLabel = new List<UILabel>();

	private bool m_bShow;

	private NonStopEventListener OnIntroDoneEvent;

	/// <summary>
	/// Alpha of a finished line; a page ends when its last line reaches it.
	/// </summary>
	private float m_fMaxAlphaValue = 3f;

	/// <summary>
	/// Delay before the first fade; it never rises above zero again, so later pages start at once.
	/// </summary>
	private float m_fWaitTime = 1f;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_INTRO;
	}

	protected override void SetLocalize()
	{
	}

	private void Start()
	{
		this.m_nCurPage = 0;
		this.CreateIntroLabel();
		this.m_bShow = true;
	}

	public void SetIntroEvent(NonStopEventListener introDoneEvent)
	{
		this.OnIntroDoneEvent = introDoneEvent;
	}

	private void Update()
	{
		if (!this.m_bShow)
		{
			return;
		}
		this.m_fWaitTime -= Time.deltaTime;
		if (this.m_fWaitTime > 0f)
		{
			return;
		}
		this.m_fWaitTime = 0f;
		for (int i = 0; i < this.m_nCurLabelIndex + 1; i++)
		{
			if (this.m_listLabel[i].alpha >= this.m_fMaxAlphaValue)
			{
				this.m_listLabel[i].alpha = this.m_fMaxAlphaValue;
			}
			else
			{
				this.m_listLabel[i].alpha += Time.deltaTime * 0.3f;
			}
		}
		// The next line starts once the current one reaches 0.75, which takes 2.5 s at 0.3 per
		// second.
		if (this.m_listLabel[this.m_nCurLabelIndex].alpha >= 0.75f && this.m_nCurLabelIndex + 1 < this.m_nMaxLabelIndex)
		{
			this.m_nCurLabelIndex++;
		}
		if (this.m_listLabel[this.m_nMaxLabelIndex - 1].alpha >= this.m_fMaxAlphaValue)
		{
			this.m_bShow = false;
		}
	}

	private void CreateIntroLabel()
	{
		int num = -45;
		this.m_nCurLabelIndex = 0;
		this.m_nMaxLabelIndex = 0;
		for (;;)
		{
			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.AppendFormat("$strKey_Intro{0}{1:00}", new object[]
			{
				this.m_nCurPage,
				this.m_nMaxLabelIndex
			});
			string text = NonStopDataManager.ToLocalize(GlobalFuntion.strLocal.ToString());
			if (text == GlobalFuntion.strLocal.ToString())
			{
				break;
			}
			UILabel uILabel;
			// Labels from earlier pages are reused, and new ones are cloned from m_objIntro only
			// when a page needs more.
			if (this.m_listLabel.Count > this.m_nMaxLabelIndex)
			{
				uILabel = this.m_listLabel[this.m_nMaxLabelIndex];
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_objIntro);
				gameObject.transform.parent = this.m_tranParent;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				gameObject.transform.localScale = Vector3.one;
				uILabel = gameObject.GetComponent<UILabel>();
				uILabel.fontSize = 25;
				this.m_listLabel.Add(uILabel);
			}
			RUITools.SetLabelText(uILabel, text);
			this.m_nMaxLabelIndex++;
		}
		for (int i = 0; i < this.m_nMaxLabelIndex; i++)
		{
			// Lines are centred with a -45 step and start transparent; leftover labels from longer
			// pages are hidden by alpha 0.
			float posForCenterSort = TelrariaFuntion.GetPosForCenterSort(this.m_nMaxLabelIndex, i, num);
			this.m_listLabel[i].transform.localPosition = new Vector3(0f, posForCenterSort);
			this.m_listLabel[i].alpha = 0f;
		}
		for (int j = this.m_nMaxLabelIndex; j < this.m_listLabel.Count; j++)
		{
			this.m_listLabel[j].alpha = 0f;
		}
	}

	public void OnClickNext()
	{
		if (this.m_bShow)
		{
			for (int i = 0; i < this.m_nMaxLabelIndex; i++)
			{
				this.m_listLabel[i].alpha = this.m_fMaxAlphaValue;
			}
			this.m_bShow = false;
			return;
		}
		this.m_nCurPage++;
		if (this.m_IntroPageCount > this.m_nCurPage)
		{
			this.CreateIntroLabel();
			this.m_bShow = true;
		}
		else
		{
			this.Close();
		}
	}

	/// <summary>
	/// Only invokes the done listener; it does not call the base Close.
	/// </summary>
	public override void Close()
	{
		if (this.OnIntroDoneEvent != null)
		{
			this.OnIntroDoneEvent();
		}
	}
}
