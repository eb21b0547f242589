/*
 * Drives one stat-upgrade row. Init picks the name and icon for a MainAbilityType and wires the
 * button to OnClickEnchant. SetInfo fills in the level, the current and next values and the cost.
 * A click asks the owner's callback to perform the upgrade, and the effect and sound play only
 * when it reports success. Virtual members let subclasses change localization, success feedback
 * and the level color.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon;

public class UIEnchant : MonoBehaviour
{
	public MainAbilityType m_eType;
	public UISprite m_spriteIcon;
	public UILabel m_labelName;
	public UILabel m_labelLevel;

	public UILabel m_labelAbilityValue;
	public UILabel m_labelCost;
	public UILabel m_labelNextAbilityValue;

	public UIButtonEffect m_UIButtonEffect;
	public UIButtonPressed m_UIButtonPressed;

	private double m_dCost;

	public UILabel[] m_labelLocalize;

	private NonStopEventListenerUIEnchantParam OnEnchant;

	void Awake()
	{
		SetLocalize();
	}

	protected virtual void SetLocalize()
	{
		// m_labelLocalize must hold at least one label, since Awake calls this.
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Upgrade");
	}

	public void OnLanguageChange()
	{
		SetLocalize();

		RUITools.SetLabelText(m_labelName, UIFuntion.GetMainAbilityString(m_eType));
	}

	public void Init(MainAbilityType eType, NonStopEventListenerUIEnchantParam enchantEvent)
	{
		m_eType = eType;
		RUITools.SetLabelText(m_labelName, UIFuntion.GetMainAbilityString(m_eType));

		// Any type other than the four handled below leaves the icon name empty.
		string strIcon = string.Empty;
		if(m_eType == MainAbilityType.MAT_Attack)
		{
			strIcon = "Icon_Contents_Attack";
		}
		else if(m_eType == MainAbilityType.MAT_SkillAttack)
		{
			strIcon = "Icon_Contents_Skill";
		}
		else if(m_eType == MainAbilityType.MAT_Defence)
		{
			strIcon = "Icon_Contents_Deffence";
		}
		else if(m_eType == MainAbilityType.MAT_HP)
		{
			strIcon = "Icon_Contents_Life";
		}

		RUITools.SetSprite(m_spriteIcon, strIcon, false);

		m_UIButtonPressed.SetEvent(OnClickEnchant);

		OnEnchant = enchantEvent;
	}

	public virtual void SetInfo(int nLevel, int nFixedLevel, double dAbilityValue, double dNextAbilityValue, double dCost)
	{
		m_dCost = dCost;
		RUITools.SetLabelText(m_labelCost, UIFuntion.GetMeasureString(dCost));

		GlobalFuntion.strLocal.Clear();
		// Example: level 5 with fixed level 2 builds "Lv.5 [6295b3](+2)[-]", where the bracketed
		// tags are NGUI color markup around the bonus.
		GlobalFuntion.strLocal.AppendFormat("Lv.{0} [6295b3](+{1})[-]", nLevel, nFixedLevel);
			
		RUITools.SetLabelText(m_labelLevel, TelrariaFuntion.SettingLabelStringDefaultColor(GlobalFuntion.strLocal.ToString(), GetDefaultLevelColor()));
		RUITools.SetLabelText(m_labelAbilityValue, UIFuntion.GetMeasureString(dAbilityValue));
		RUITools.SetLabelText(m_labelNextAbilityValue, UIFuntion.GetMeasureString(dNextAbilityValue));
	}
	
	public void OnClickEnchant()
	{
		// The callback returns whether the upgrade happened; when no callback is set, a click does
		// nothing.
		if (OnEnchant != null && OnEnchant(this))
		{
			SuccessEnchant();
		}
	}

	protected virtual void SuccessEnchant()
	{
		EffectManager.AddEffectInPool("FX_UI_stat_enchant", m_spriteIcon.transform);
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_stat_upgrade", false, false, false);
	}

	public double GetCost()
	{
		return m_dCost;
	}

	public void SetEnable(bool bEnable)
	{
		m_UIButtonEffect.SetEnable(bEnable);
	}

	protected virtual Color GetDefaultLevelColor()
	{
		return TelrariaMath.GetColor(240, 205, 122);
	}
}
