/*
 * Shows the items won from a challenge box. SetInfo hides every icon slot and writes the localized
 * description with the item count. It then reveals the icons with an acquire effect: at once for a
 * single item, or one by one through RewardEffect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIChallengeCountReward : UIPopUp
{
	public UILabel m_labelDescription;

	public UISprite[] m_RewardItemIcon;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_CHALLENGE_COUNT_REWARD;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void SetLocalize()
	{
		this.m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Congratulation");
		this.m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_OK");
	}

	public void SetInfo(List<ItemInfo> listReward)
	{
		for (int i = 0; i < this.m_RewardItemIcon.Length; i++)
		{
			RUITools.SetActive(this.m_RewardItemIcon[i], false);
		}
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Challenge_CountReward_Description"), new object[]
		{
			listReward.Count
		});
		RUITools.SetLabelText(this.m_labelDescription, GlobalFuntion.strLocal);
		// A single item is shown in slot 2 rather than slot 0, with no delay.
		if (listReward.Count == 1)
		{
			RUITools.SetActive(this.m_RewardItemIcon[2], true);
			RUITools.SetSprite(this.m_RewardItemIcon[2], listReward[0].GetItemIconName(), false);
			EffectManager.AddEffectInPool("FX_UI_acquire_success2", this.m_RewardItemIcon[2].transform.position, Quaternion.identity);
		}
		else
		{
			base.StartCoroutine(this.RewardEffect(listReward));
		}
	}

	/// <summary>
	/// Reveals item i in slot i every 0.1 s, so three items take 0.3 s, then waits another 0.5 s.
	/// An empty list reveals nothing.
	/// </summary>
	private IEnumerator RewardEffect(List<ItemInfo> listReward)
	{
		int iCount = listReward.Count;
		int i = 0;
		while (i < iCount)
		{
			yield return new WaitForSeconds(0.1f);
			RUITools.SetActive(this.m_RewardItemIcon[i], true);
			RUITools.SetSprite(this.m_RewardItemIcon[i], listReward[i].GetItemIconName(), false);
			EffectManager.AddEffectInPool("FX_UI_acquire_success2", this.m_RewardItemIcon[i].transform.position, Quaternion.identity);
			i++;
		}
		yield return new WaitForSeconds(0.5f);
		yield break;
	}
}
