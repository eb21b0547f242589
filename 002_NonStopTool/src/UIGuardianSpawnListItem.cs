/*
 * A single guardian entry with a cooldown bar and spawn and despawn buttons. SetInfo binds the
 * guardian data and the owner's callbacks. Update fills the bar as the cooldown runs and shows the
 * spawn button once it ends, but does nothing while the guardian is spawned. OnSpawn calls the
 * spawn callback and either marks the guardian spawned or shows an error, and OnDespawnGuardian
 * clears that mark.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGuardianSpawnListItem : UIListItemBase
{
	private rtDataGuardian m_dataGuardian;
	public UILabel m_labelName;
	public UISprite m_spriteIcon;
	public UISprite m_spriteIconB;
	public UISprite m_spriteButton;
	public UIProgressBar m_progressCoolTime;
	public GameObject m_objSpawn;
	public GameObject m_objDespawn;
	public UISprite m_spriteBtn;
	public UIWidget m_widgetBtn;

	protected double m_dCost;
	protected bool m_bBuyEnable;

	private double m_dSpawnCoolTime;
	private double m_dRemainTime;
	private bool m_bSpawn;

	private NonStopEventListeneGuardianDataParam OnSpawnGuardianEvent;
	private NonStopEventListenerIntParam OnDespawnGuardianEvent;

	protected override void Awake()
	{
		// m_labelLocalize needs at least two labels.
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Guardian_Spawn");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_UnEquip");
	}

	public void SetInfo(rtDataGuardian guardianData, NonStopEventListeneGuardianDataParam spawnGuardianEvent, NonStopEventListenerIntParam despawnGuardianEvent)
	{
		m_dataGuardian = guardianData;
		OnSpawnGuardianEvent = spawnGuardianEvent;
		OnDespawnGuardianEvent = despawnGuardianEvent;

		RUITools.SetLabelText(m_labelName, NonStopDataManager.ToLocalize(guardianData.m_strName));

		RUITools.SetSprite(m_spriteIcon, guardianData.m_IconName, false);
		RUITools.SetSprite(m_spriteIconB, guardianData.m_IconName, false);
		m_spriteIconB.GrayScale(true);
		RUITools.SetSprite(m_spriteButton, "Btn_Blue", false);
	}

	protected override void Update()
	{
		if (m_bSpawn)
		{
			return;
		}

		float fValue = 1.0f;
		// Progress is the elapsed share of the cooldown: with m_dSpawnCoolTime 10 and 4 remaining
		// it is 0.6, and once the remaining time is zero or below it stays 1.
		m_dRemainTime -= Time.deltaTime;
		if (m_dRemainTime > 0)
		{
			fValue = (float)((m_dSpawnCoolTime - m_dRemainTime)/m_dSpawnCoolTime);
		}

		m_progressCoolTime.value = fValue;

		// The despawn button stays hidden in both branches; only a successful OnSpawn shows it.
		if (fValue >= 1.0f)
		{
			RUITools.SetActive(m_objSpawn, true);
			RUITools.SetActive(m_objDespawn, false);
		}
		else
		{
			RUITools.SetActive(m_objSpawn, false);
			RUITools.SetActive(m_objDespawn, false);
		}
	}

	public void OnDespawnGuardian(int nGuardianIndex)
	{
		// Clearing the flag lets Update resume and switch back to the spawn button.
		if (m_dataGuardian.Index == nGuardianIndex)
			m_bSpawn = false;
	}

	public void OnSpawn()
	{
		if (OnSpawnGuardianEvent != null)
		{
			// A false return is treated as the spawn limit being reached and is shown as a
			// localized message box.
			if (OnSpawnGuardianEvent(m_dataGuardian))
			{
				m_bSpawn = true;
				RUITools.SetActive(m_objSpawn, false);
				RUITools.SetActive(m_objDespawn, true);
			}
			else
			{
				stMessageData stMSGDATA = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_Guardian_SpawnMaxError"), false, null);
				PopUpManager.Instance.OpenMessageBox(stMSGDATA);
			}
		}
	}

	public void OnDespawn()
	{
	}

	public void OnImmediatelySpawn()
	{
	}

	public double GetCost()
	{
		return m_dCost;
	}

	public void SetEnable(bool bEnable)
	{
	}
}
