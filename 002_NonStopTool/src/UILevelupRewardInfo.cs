/*
 * Shows the level-up popup. SetInfo fills the description and both item lists from the
 * account-level row. If ShopManager reports a shop item unlocked at nLevel, a message naming it
 * follows 0.2 s later. Update closes the popup after 5 seconds.
 */
using nonstopCommon.Data;
using System.Collections;
using UnityEngine;

public class UILevelupRewardInfo : UIPopUp
{
	public UILabel m_labelDescription;

	public UILevelupRewardItemList m_UIShopGetItemList;

	public UILevelupRewardItemList m_UIBossGetItemList;

	private float m_fAutoClose;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_LEVELUP_REWARD_INFO;
	}

	protected override void SetLocalize()
	{
		this.m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Congratulation");
		this.m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_LevelUp_Name");
		this.m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_LevelUp_ShopGetItemInfo");
		this.m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_LevelUp_BossGetItemInfo");
	}

	public void SetInfo(rtDataAccountInfo accountInfo, int nLevel)
	{
		this.m_fAutoClose = 0f;
		RUITools.SetLabelText(this.m_labelDescription, NonStopDataManager.ToLocalize(accountInfo.m_LevelUpDescription));
		this.m_UIShopGetItemList.SetInfo(accountInfo.linkShopGetItemList.GetLinkList());
		this.m_UIBossGetItemList.SetInfo(accountInfo.linkBossGetItemList.GetLinkList());
		// A null result means no shop item opens at this level, so no message is shown.
		rtDataShop rtDataShop = UnitySingleton<ShopManager>.Instance.UpdateShopItemNeedAcountLevel(nLevel);
		if (rtDataShop != null)
		{
			base.StartCoroutine(this.ShopOpenItemNotify(rtDataShop));
		}
	}

	private void Update()
	{
		// Unscaled time keeps the 5-second auto-close running even when the time scale is slowed
		// or zero.
		this.m_fAutoClose += Time.unscaledDeltaTime;
		if (this.m_fAutoClose > 5f)
		{
			this.Close();
		}
	}

	private IEnumerator ShopOpenItemNotify(rtDataShop shopData)
	{
		yield return new WaitForSeconds(0.2f);
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_LevelUp_ShopOpenItemInfo"), new object[]
		{
			NonStopDataManager.ToLocalize(shopData.m_strName)
		});
		stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), true, null);
		PopUpManager.Instance.OpenMessageBox(messageData);
		yield break;
	}
}
