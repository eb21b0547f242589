/*
 * Runs the level-up popup. SetAlramData writes "Lv. N", hides the screen blocker and disables its
 * UI camera. OpenWindow shows the level object, plays a sound and starts a coroutine that fires
 * the close event and closes the popup after 1.5 seconds. OnScreenBlock turns the blocker and the
 * camera back on. The base Update only runs once closing has begun.
 */
using System.Collections;
using nonstopCommon;
using UnityEngine;

public class UIAlramLevelUp : UIAlram
{
	public GameObject m_objLevel;
	public UILabel m_labelValue;
	
	public GameObject m_objScreenBlock;
	public UICamera m_UICamera;
	
	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_LEVEL_UP;
	}
	
    public override void OpenWindow()
    {
        base.OpenWindow();
		RUITools.SetActive(m_objLevel, true);
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_hero_levelup");
		StartCoroutine(RewardEffect());
    }
	
	public override void SetAlramData(stAlramData setData)
	{
		base.SetAlramData(setData);
		
		// strLocal is a shared builder, so it is cleared before each use.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append("Lv. ");
        GlobalFuntion.strLocal.Append(setData.m_nValue.ToString());
		RUITools.SetLabelText(m_labelValue, GlobalFuntion.strLocal);
		
		RUITools.SetActive(m_objScreenBlock, false);
		m_UICamera.enabled = false;
	}
	
	public void OnScreenBlock()
	{
		RUITools.SetActive(m_objScreenBlock, true);
		m_UICamera.enabled = true;
	}

	protected override void OpenAnimationComplete()
    {
        EffectManager.AddEffectInPool("FX_UI_acquire_success", m_objLevel.transform.position, Quaternion.identity);
    }
	
	IEnumerator RewardEffect()
	{
		yield return new WaitForSeconds(1.5f);

		if (m_AlramData.OnCloseEvent != null)
		{
			m_AlramData.OnCloseEvent(this);
		}
		
		Close();
	}

    protected override void Update()
    {
        if (m_bClosing)
        {
            base.Update();
        }
	}
}
