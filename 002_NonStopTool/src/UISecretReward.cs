/*
 * A clickable secret reward box. It ignores clicks until SetInfo arms it, then sends itself and
 * its index to the listener. OnSecreRewardDone disarms it and switches to the open sprite.
 */
using UnityEngine;

public class UISecretReward : MonoBehaviour
{
	public UIButton m_btnSecretReward;

	public UISprite m_spriteSecretReward;

	private int m_nSecretRewardIndex;

	private NonStopEventListenerUISecretRewardIntParam OnSecretRewardEvent;

	/// <summary>
	/// Starts true, so a box that was never armed ignores clicks.
	/// </summary>
	private bool m_bRewardDone = true;

	private string m_strSpriteDefaulName = string.Empty;

	private string m_strSpriteOpenName = string.Empty;

	public void SetEvent(NonStopEventListenerUISecretRewardIntParam secretRewardEvent)
	{
		this.OnSecretRewardEvent = secretRewardEvent;
	}

	public void SetInfo()
	{
		this.m_bRewardDone = false;
	}

	public void SetInfo(int nIndex)
	{
		this.m_nSecretRewardIndex = nIndex;
		this.m_bRewardDone = false;
	}

	public void SetSpriteName(string strDefault, string strOpen)
	{
		this.m_strSpriteDefaulName = strDefault;
		this.m_strSpriteOpenName = strOpen;
	}

	public void OnClickReward()
	{
		if (this.m_bRewardDone)
		{
			return;
		}
		if (this.OnSecretRewardEvent != null)
		{
			this.OnSecretRewardEvent(this, this.m_nSecretRewardIndex);
		}
	}

	public void OnSecreRewardDone()
	{
		this.m_bRewardDone = true;
		// Without an open sprite name only the lock applies. When a name is set, the button's
		// normal sprite takes priority over the plain sprite.
		if (this.m_strSpriteOpenName != string.Empty)
		{
			if (this.m_btnSecretReward != null)
			{
				this.m_btnSecretReward.normalSprite = this.m_strSpriteOpenName;
			}
			else if (this.m_spriteSecretReward != null)
			{
				RUITools.SetSprite(this.m_spriteSecretReward, this.m_strSpriteOpenName, false);
			}
		}
	}
}
