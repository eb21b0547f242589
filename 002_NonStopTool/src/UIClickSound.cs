/*
 * Plays the chosen sound through AudioManager on each OnClick, unless SetEnable(false) has turned
 * it off.
 */
using UnityEngine;

public class UIClickSound : MonoBehaviour
{
    public string m_strClickSoune = "FX_select";
    private bool m_bEnable = true;

	void OnClick()
	{
		if(m_bEnable == true)
		{
			UnitySingleton<AudioManager>.Instance.SoundPlay(m_strClickSoune, false, false);
		}

	}

	public void SetEnable(bool bEnable)
	{
		m_bEnable = bEnable;
	}
}
