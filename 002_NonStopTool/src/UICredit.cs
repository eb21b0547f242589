/*
 * Scrolls the credits upward and hides up to three secret rewards along the way. SetInfo resets
 * the scroll and sets a stop point at the first unclaimed box, the fake thank-you or the last
 * line. Update moves the scroll at 50 units per second until it reaches that point. A box can be
 * claimed only after scrolling stops. Closing the reward popup moves the stop point to the next
 * hidden reward and resumes after 10 seconds.
 */
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public class UICredit : UIPopUp
{
	public Transform m_tranCreditScroll;

	public Transform m_tranLast;

	public UISecretReward m_UISecretReward;

	public UISecretReward m_UISecretReward2;

	public Transform m_tranFakeThankYou;

	/// <summary>
	/// Scroll start position captured in Awake; SetInfo restores it each time the credits open.
	/// </summary>
	private Vector3 m_vCreditScroll;

	/// <summary>
	/// Local y where scrolling stops. Each formula below reduces to minus the target's local y, so
	/// a target at y -1200 stops the scroll at 1200.
	/// </summary>
	private float m_fStopY;

	/// <summary>
	/// Seconds left before Update resumes moving; counts down even while m_bActive is false.
	/// </summary>
	private float m_fWaitTime;

	/// <summary>
	/// Position requested in SetPosAndDepth before the x offset, returned by GetUIPos.
	/// </summary>
	private Vector3 m_vOrgPopupPos;

	/// <summary>
	/// True while the scroll is moving; reward clicks are ignored until it turns false.
	/// </summary>
	private bool m_bActive;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_CREDIT;
	}

	protected override void Awake()
	{
		base.Awake();
		RUITools.SetActive(this.m_tranLast, true);
		RUITools.SetActive(this.m_UISecretReward, false);
		RUITools.SetActive(this.m_UISecretReward2, false);
		RUITools.SetActive(this.m_tranFakeThankYou, false);
		this.m_UISecretReward.SetSpriteName("Item_Box_03", "Item_Box_03_1");
		this.m_UISecretReward2.SetSpriteName("Item_Box_02", "Item_Box_03_1");
		this.m_vCreditScroll = this.m_tranCreditScroll.localPosition;
	}

	protected override void SetLocalize()
	{
	}

	private void Start()
	{
		// Labels are localized by child order, so the label at i = 7 gets "$strKey_Credit007".
		UICreditLabel[] componentsInChildren = this.m_tranCreditScroll.GetComponentsInChildren<UICreditLabel>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.AppendFormat("$strKey_Credit{0:000}", new object[]
			{
				i
			});
			componentsInChildren[i].SetInfo(NonStopDataManager.ToLocalize(GlobalFuntion.strLocal.ToString()));
		}
	}

	public void SetInfo()
	{
		this.m_tranCreditScroll.localPosition = this.m_vCreditScroll;
		this.m_bActive = true;
		// Rewards 60000, 60001 and 60002 are offered in that order. The first unclaimed one sets
		// the stop point, and boxes already claimed are shown opened.
		if (!UnitySingleton<PlayerGameInfo>.Instance.IsGetedSecretReward(60000))
		{
			RUITools.SetActive(this.m_UISecretReward, true);
			this.m_UISecretReward.SetEvent(new NonStopEventListenerUISecretRewardIntParam(this.OnSecretReward));
			this.m_UISecretReward.SetInfo(60000);
			Vector3 localPosition = this.m_UISecretReward.transform.localPosition;
			this.m_fStopY = (localPosition.y - this.m_vCreditScroll.y) * -1f - this.m_vCreditScroll.y;
		}
		else if (!UnitySingleton<PlayerGameInfo>.Instance.IsGetedSecretReward(60001))
		{
			RUITools.SetActive(this.m_UISecretReward, true);
			RUITools.SetActive(this.m_UISecretReward2, true);
			this.m_UISecretReward.OnSecreRewardDone();
			this.m_UISecretReward2.SetEvent(new NonStopEventListenerUISecretRewardIntParam(this.OnSecretReward));
			this.m_UISecretReward2.SetInfo(60001);
			Vector3 localPosition2 = this.m_UISecretReward2.transform.localPosition;
			this.m_fStopY = (localPosition2.y - this.m_vCreditScroll.y) * -1f - this.m_vCreditScroll.y;
		}
		else if (!UnitySingleton<PlayerGameInfo>.Instance.IsGetedSecretReward(60002))
		{
			RUITools.SetActive(this.m_UISecretReward, true);
			RUITools.SetActive(this.m_UISecretReward2, true);
			RUITools.SetActive(this.m_tranFakeThankYou, true);
			this.m_UISecretReward.OnSecreRewardDone();
			this.m_UISecretReward2.OnSecreRewardDone();
			Vector3 localPosition3 = this.m_tranFakeThankYou.transform.localPosition;
			this.m_fStopY = (localPosition3.y - this.m_vCreditScroll.y) * -1f - this.m_vCreditScroll.y;
		}
		else
		{
			Vector3 localPosition4 = this.m_tranLast.localPosition;
			this.m_fStopY = (localPosition4.y - this.m_vCreditScroll.y) * -1f - this.m_vCreditScroll.y;
			RUITools.SetActive(this.m_UISecretReward, false);
		}
	}

	private void Update()
	{
		if (this.m_fWaitTime > 0f)
		{
			this.m_fWaitTime -= Time.deltaTime;
			return;
		}
		if (!this.m_bActive)
		{
			return;
		}
		Vector3 localPosition = this.m_tranCreditScroll.localPosition;
		localPosition.y += Time.deltaTime * 50f;
		// Clamping keeps the scroll from overshooting; it then stops and runs the end check once.
		if (localPosition.y >= this.m_fStopY)
		{
			localPosition.y = this.m_fStopY;
			this.m_bActive = false;
			this.OnMoveEnd();
		}
		this.m_tranCreditScroll.localPosition = localPosition;
	}

	private void OnSecretReward(UISecretReward uiSecret, int nIndex)
	{
		if (this.m_bActive)
		{
			return;
		}
		// The box is marked opened and the reward claimed before granting, so further clicks on it
		// are ignored.
		uiSecret.OnSecreRewardDone();
		UnitySingleton<PlayerGameInfo>.Instance.SetSecretReward(nIndex);
		rtDataSecretReward rtDataSecretReward = (rtDataSecretReward)NonStopDataManager.GetMethod().GetData((rtDataEnum.TABLE)131081, nIndex);
		UnitySingleton<ContentsManager>.Instance.AddItem(rtDataSecretReward.linkRewardItem.GetData(), rtDataSecretReward.m_RewardItemCount);
		UIBaseReward uIBaseReward = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD, false);
		uIBaseReward.SetEvent(new NonStopEventListener(this.OnSecretRewardDone));
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Message_SecretReward_Description"), new object[]
		{
			NonStopDataManager.ToLocalize(rtDataSecretReward.linkRewardItem.GetData().m_strName),
			rtDataSecretReward.m_RewardItemCount
		});
		uIBaseReward.SetInfo(rtDataSecretReward.linkRewardItem.GetData(), rtDataSecretReward.m_RewardItemCount, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());
	}

	private void OnSecretRewardDone()
	{
		// Runs when the reward popup reports done. It reveals the next unclaimed box or the fake
		// thank-you and moves the stop point to it. Scrolling then restarts from the current
		// position after 10 seconds; with nothing left, it only saves.
		if (!UnitySingleton<PlayerGameInfo>.Instance.IsGetedSecretReward(60001))
		{
			RUITools.SetActive(this.m_UISecretReward, true);
			RUITools.SetActive(this.m_UISecretReward2, true);
			this.m_UISecretReward2.SetEvent(new NonStopEventListenerUISecretRewardIntParam(this.OnSecretReward));
			this.m_UISecretReward2.SetInfo(60001);
			Vector3 localPosition = this.m_UISecretReward2.transform.localPosition;
			this.m_fStopY = (localPosition.y - this.m_vCreditScroll.y) * -1f - this.m_vCreditScroll.y;
			this.m_fWaitTime = 10f;
			this.m_bActive = true;
		}
		else if (!UnitySingleton<PlayerGameInfo>.Instance.IsGetedSecretReward(60002))
		{
			RUITools.SetActive(this.m_UISecretReward, true);
			RUITools.SetActive(this.m_UISecretReward2, true);
			RUITools.SetActive(this.m_tranFakeThankYou, true);
			Vector3 localPosition2 = this.m_tranFakeThankYou.transform.localPosition;
			this.m_fStopY = (localPosition2.y - this.m_vCreditScroll.y) * -1f - this.m_vCreditScroll.y;
			this.m_fWaitTime = 10f;
			this.m_bActive = true;
		}
		UnitySingleton<PlayerGameInfo>.Instance.SaveData();
	}

	private void OnMoveEnd()
	{
		// Reward 60002 has no box; reaching the visible fake thank-you is what claims it.
		if (RUITools.GetActive(this.m_tranFakeThankYou))
		{
			UnitySingleton<PlayerGameInfo>.Instance.SetSecretReward(60002);
		}
	}

	/// <summary>
	/// Stores the requested position for GetUIPos but places the popup 8000 units to the right.
	/// Transform and camera depths are set after the base call, so these values win. The effect
	/// camera gets depth + 1, and that depth is returned.
	/// </summary>
	public override int SetPosAndDepth(Vector3 pos, int depth)
	{
		this.m_vOrgPopupPos = pos;
		pos.x += 8000f;
		base.SetPosAndDepth(pos, depth);
		this.m_trans.localPosition = pos;
		this.m_PopupCamera.depth = depth;
		if (this.m_PopupEffectCamera != null)
		{
			this.m_PopupEffectCamera.depth = ++depth;
		}
		return depth;
	}

	public override Vector3 GetUIPos()
	{
		return this.m_vOrgPopupPos;
	}
}
