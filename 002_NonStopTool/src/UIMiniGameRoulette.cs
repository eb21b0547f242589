/*
 * Runs a ten-slot prize wheel: Start lays out up to ten reward icons from the roulette table on a
 * ring, and a phase field then walks one spin through ready, spinning, stopping, final settle and
 * reward. OnClickStart only reports the bet through the start event, and the spin begins when
 * OnRouletteStart is called back with the chosen reward and its slot index. Update drives the
 * motion each frame from two faders, one easing the spin speed and one moving the board angle
 * toward the reward slot. The reward popup's callback pays out item count times bet, then resets
 * the phase to none and the bet to one.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class UIMiniGameRoulette : UIMiniGameBase
{
    protected enum RoulettePhase
    {
        RP_NONE = 0,
        RP_READY,
        RP_START,
        RP_STOP,
        RP_STOP_FINISH,
        RP_REWARD,
    }

    public GameObject m_objStart = null;
    public GameObject m_objStop = null;
    public UIButtonEffect m_btnEffectStop = null;
    public UIButtonPressed m_UIButtonPlusPressed = null;
    public UIButtonPressed m_UIButtonMinusPressed = null;
    public Transform m_transRouletteBoard = null;

    public Transform m_transItemGird = null;
    public Transform m_transRoulettePrefabs = null;

    public Animation m_aniBar = null;

    private nonstopCommon.Data.rtDataRoulette m_RewardRouletteItem = null;
    /// <summary>
    /// Target angle in degrees, counted back from a full turn; set per spin in RouletteStart and
    /// read by OnClickStop.
    /// </summary>
    private float m_fRewardAngle = 0.0f;
    /// <summary>
    /// Both speeds are negated table values in degrees per second, so the board turns toward
    /// decreasing z angles.
    /// </summary>
    private float m_fRouletteRotationSpeed = 0.0f;
    private float m_fRouletteRotationLastSpeed = 0.0f;
    private float m_fAutoStopTime = 0.0f;

    /// <summary>
    /// Eases the spin speed over time; its current value drives the free spin and, while stopping,
    /// the speed of the angle fader below.
    /// </summary>
    Fader m_RouletteFader = new Fader();
    /// <summary>
    /// Moves the board's z angle to a target at a settable speed; used for the stop run and again
    /// for the final extra turn.
    /// </summary>
    FaderSpeed m_RouletteEndFader = new FaderSpeed();

    /// <summary>
    /// Enum order matters: IsGamePlaying treats RP_START through RP_REWARD as busy.
    /// </summary>
    protected RoulettePhase m_eRoulettePhase = RoulettePhase.RP_NONE;

    // virtual function
    public override nonstopCommon.CommDefine.MiniGameType GetMiniGameType()
    {
        return nonstopCommon.CommDefine.MiniGameType.MGT_Roulette;
    }

    protected override void SetLocalize()
    {
        // Labels 0 to 2 must be assigned, or these lines throw.
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Roulette");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Start");
        m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Stop");
    }

    protected override void Start()
    {
        int nCount = 0;
        Dictionary<int, nonstopCommon.Data.Engine.rtData> tableRoulette = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Roulette);
        foreach(var tempData in tableRoulette)
        {
            nonstopCommon.Data.rtDataRoulette rtData = tempData.Value as nonstopCommon.Data.rtDataRoulette;

            // CountMax
            if (nCount >= 10)
                break;

            Transform addItem = GameObject.Instantiate(m_transRoulettePrefabs);
            var rule = addItem.GetComponent<UIMiniGameRouletteItem>();
            // Each row's linked item supplies the icon, and the label shows the per-spin amount
            // before the bet multiplies it.
            rule.SetInfo(rtData.linkRouletteItem.GetData().m_strIconName, rtData.m_nItemCount);
            
            // Spacing is divided by the table's full row count, not by the number of icons placed.
            CreateRouletteItem(addItem, nCount, tableRoulette.Count);

            nCount++;
        }

        InitRouletteInfo();

        m_UIButtonPlusPressed.SetEvent(OnClickBattingUp);
        m_UIButtonMinusPressed.SetEvent(OnClickBattingDown);
    }

    protected void CreateRouletteItem(Transform addItem, int nIndex, int nMaxCount)
    {
        addItem.parent = m_transItemGird;
        // Places the icon on a ring of radius 187 at its index direction, then turns it so its
        // local up points outward.
        Vector3 direction = TelrariaFuntion.GetRoundDirection2D(nIndex, nMaxCount, true);
        addItem.localPosition = direction * 187.0f;
        addItem.localScale = Vector3.one;

        // Vector3.Angle is unsigned, so the cross product's z picks the side: a direction right of
        // up gives a negative z and a negative angle, and rotating up by -90 about forward yields
        // right.
        float fAngle = Vector3.Angle(Vector3.up, direction);
        if (Vector3.Cross(Vector3.up, direction).z < 0)
            fAngle = -fAngle;
        addItem.localRotation = Quaternion.AngleAxis(fAngle, Vector3.forward);
    }
    protected void InitRouletteInfo()
    {
        // Negating the table values makes every spin turn the board the same negative way.
        m_fRouletteRotationSpeed = -(float)(NonStopDataManager.GetMethod().GetKeyValue("UIMiniGameRouletteSpeed").m_dValue);
        m_fRouletteRotationLastSpeed = -(float)(NonStopDataManager.GetMethod().GetKeyValue("UIMiniGameRouletteLastSpeed").m_dValue);
    }

    public override void Init(nonstopCommon.Data.rtDataMiniGame miniGameData, Camera setCamera,
        NonStopEventListenerMiniGameDataIntParam miniGameStart, NonStopEventListeneItemDataDoubleParam miniGameReward)
    {
        base.Init(miniGameData, setCamera, miniGameStart, miniGameReward);

        // Refreshes the bet display once the base class has stored the game data.
        UpdateBatting();
    }

    public override void Open()
    {
        // Clears any earlier spin so OnClickStart is accepted again.
        m_eRoulettePhase = RoulettePhase.RP_NONE;
        m_RewardRouletteItem = null;
        m_fRewardAngle = 0.0f;

        m_transRouletteBoard.localRotation = Quaternion.identity;
        // Rewinds the bar animation to its rest pose.
        m_aniBar["roulettebarStart"].time = 0.0f;

        RUITools.SetActive(m_objStart, true);
        RUITools.SetActive(m_objStop, false);

        m_btnEffectStart.SetEnable(true);
        if (m_btnEffectPlus != null)
            m_btnEffectPlus.SetEnable(true);
        if (m_btnEffectMinus != null)
            m_btnEffectMinus.SetEnable(true);
        if (m_btnEffectMaxBatting != null)
            m_btnEffectMaxBatting.SetEnable(true);
        if (m_btnEffectClearBatting != null)
            m_btnEffectClearBatting.SetEnable(true);

        UpdateBatting();
    }

    public void OnClickStart()
    {
        // Ignores repeated taps: only an idle wheel moves to ready, and the spin itself waits for
        // OnRouletteStart.
        if (m_eRoulettePhase != RoulettePhase.RP_NONE)
            return ;

        m_eRoulettePhase = RoulettePhase.RP_READY;
        if (OnMiniGameStartEvent != null)
            OnMiniGameStartEvent(m_MiniGameData, m_nBattingCount);              
    }

    public virtual void OnRouletteStart(nonstopCommon.Data.Engine.rtData rewardData, int nIndex)
    {
        // Drops a result that arrives when no start request is pending.
        if (m_eRoulettePhase != RoulettePhase.RP_READY)
            return ;

        m_btnEffectStart.SetEnable(false);
        if (m_btnEffectPlus != null)
            m_btnEffectPlus.SetEnable(false);
        if (m_btnEffectMinus != null)
            m_btnEffectMinus.SetEnable(false);
        if (m_btnEffectMaxBatting != null)
            m_btnEffectMaxBatting.SetEnable(false);
        if (m_btnEffectClearBatting != null)
            m_btnEffectClearBatting.SetEnable(false);

        m_RewardRouletteItem = rewardData as nonstopCommon.Data.rtDataRoulette;
        RouletteStart(nIndex);
    }

    protected void RouletteStart(int nIndex)
    {
        // Speed ramps from zero to the full spin speed over two seconds with a cubic ease-in.
        m_RouletteFader.Start(0.0f, m_fRouletteRotationSpeed, 2.0f, TelrariaMath.EaseType.easeInCubic);

        m_eRoulettePhase = RoulettePhase.RP_START;
        // Each slot spans 36 degrees and the integer Range gives -16 to 15, keeping the stop
        // inside the slot; slot 3 with offset 5 gives 360 - 113 = 247.
        m_fRewardAngle = 360.0f - (nIndex * 36.0f + Random.Range(-16, 16));
        // The wheel stops by itself after five seconds of spinning if Stop is never pressed.
        m_fAutoStopTime = 5.0f;
    }

    public void OnClickStop()
    {
        if (m_eRoulettePhase != RoulettePhase.RP_START)
            return ;

        // Targets the reward angle plus two extra turns, starting at the current speed to avoid a
        // jump; a 247 target runs the board to -967 degrees.
        m_RouletteEndFader.Start(m_transRouletteBoard.localRotation.eulerAngles.z, -(m_fRewardAngle + 720.0f), m_RouletteFader.GetCurValue());
        // Speed eases to the last speed over two seconds, and Update copies it into the angle
        // fader each frame.
        m_RouletteFader.Start(m_RouletteFader.GetCurValue(), m_fRouletteRotationLastSpeed, 2.0f, TelrariaMath.EaseType.easeInCubic);

        m_eRoulettePhase = RoulettePhase.RP_STOP;
        m_btnEffectStop.SetEnable(false);
    }

    void Update()
    {
        // Both faders advance every frame, whatever the phase.
        m_RouletteFader.Update(Time.deltaTime);
        m_RouletteEndFader.Update(Time.deltaTime);

        if (m_eRoulettePhase == RoulettePhase.RP_START)
        {
            m_transRouletteBoard.Rotate(0.0f, 0.0f, m_RouletteFader.GetCurValue() * Time.deltaTime);
			// Speeds are negative, so less than means spinning faster than the last speed; only
			// then is Stop shown.
			if(m_RouletteFader.GetCurValue() < m_fRouletteRotationLastSpeed)
			{
                RUITools.SetActive(m_objStart, false);
                RUITools.SetActive(m_objStop, true);
                m_btnEffectStop.SetEnable(true);
			}
            m_aniBar.Play();
            // Bar animation follows the spin, e.g. -400 degrees per second gives speed 3.6.
            m_aniBar["roulettebarStart"].speed = Mathf.Abs(m_RouletteFader.GetCurValue() * 0.009f);

            m_fAutoStopTime -= Time.deltaTime;
            if (m_fAutoStopTime <= 0.0f)
                OnClickStop();
        }
        else if(m_eRoulettePhase == RoulettePhase.RP_STOP)
        {
            m_RouletteEndFader.SetSpeed(m_RouletteFader.GetCurValue());
            // Sets the absolute angle from the fader instead of rotating incrementally.
            m_transRouletteBoard.eulerAngles = (new Vector3 (0.0f, 0.0f, m_RouletteEndFader.GetCurValue()));
            m_aniBar["roulettebarStart"].speed = Mathf.Abs(m_RouletteFader.GetCurValue() * 0.009f);

            if (!m_RouletteEndFader.IsDoing())
			{
                // After the stop run ends, one more full negative turn is queued from the current
                // angle at the last speed to settle slowly.
                float fEndAngle = m_transRouletteBoard.localRotation.eulerAngles.z;
                m_RouletteEndFader.Start(fEndAngle, fEndAngle - 360.0f, m_fRouletteRotationLastSpeed);

                m_eRoulettePhase = RoulettePhase.RP_STOP_FINISH;
			}
        }
        else if (m_eRoulettePhase == RoulettePhase.RP_STOP_FINISH)
        {
            m_transRouletteBoard.eulerAngles = (new Vector3(0.0f, 0.0f, m_RouletteEndFader.GetCurValue()));
            float fNagDeltaValue = m_fRouletteRotationLastSpeed / 360.0f * -1;

            // Speed changes each frame by the fader's delta value scaled by the last speed per
            // degree, then is held at -30 or faster so the turn always completes.
            float fNewPower = m_RouletteEndFader.GetCurSpeed() - m_RouletteEndFader.GetDeltaValue() * fNagDeltaValue;
            if (fNewPower > -30.0f)
                fNewPower = -30.0f;
            m_RouletteEndFader.SetSpeed(fNewPower);

			float fAnimationSpeed = Mathf.Abs(fNewPower * 0.01f);
			// Keeps the bar animating at least at normal speed.
			if(fAnimationSpeed < 1.0f)
				fAnimationSpeed = 1.0f;
            m_aniBar["roulettebarStart"].speed = fAnimationSpeed;

			// Within 15 degrees of the end, the bar finishes its current loop and stops.
			if(m_RouletteEndFader.GetValueGap() < 15.0f)
            	UpdateLastBarAnimation();

            if (!m_RouletteEndFader.IsDoing())
            {
                m_eRoulettePhase = RoulettePhase.RP_REWARD;
                // The popup opens after a delay, so the wheel rests in RP_REWARD meanwhile.
                StartCoroutine(StartGetRewardPopup());
            }
        }
        else if (m_eRoulettePhase == RoulettePhase.RP_REWARD)
        {
            m_aniBar["roulettebarStart"].speed = 1.0f;
            // Lets the bar finish its loop while the popup is pending.
            UpdateLastBarAnimation();
        }
    }

    void UpdateLastBarAnimation()
    {
        float fNowAnimationTime = m_aniBar["roulettebarStart"].normalizedTime;
        int nNowAnimationLoop = (int)fNowAnimationTime;

        // Stops only near a loop's end: normalizedTime 3.97 has fraction 0.97 and stops, leaving
        // the bar at its rest pose.
        if (m_aniBar.isPlaying && (fNowAnimationTime - nNowAnimationLoop) > 0.95f)
        {
            m_aniBar["roulettebarStart"].normalizedTime = 0.0f;
            m_aniBar.Stop();
        }
    }

    IEnumerator StartGetRewardPopup()
    {
        // A 1.5-second pause before the reward popup appears.
        yield return new WaitForSeconds(1.5f);
        OpenRewardPopup();
    }

    protected virtual void OpenRewardPopup()
    {
        UIMiniGameReward pop = (UIMiniGameReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MINIGAME_REWARD, false);
        // The reward is paid only when the popup fires this callback.
        pop.SetEvent(StartGetReward);

        nonstopCommon.Data.rtDataItem itemData = m_RewardRouletteItem.linkRouletteItem.GetData();

        // The shared builder is cleared before formatting, so leftover text from other callers is
        // dropped.
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Roulette_Reward_Description"),
            NonStopDataManager.ToLocalize(itemData.m_strName), m_RewardRouletteItem.m_nItemCount * m_nBattingCount);

        // Amount is per-slot count times bet, e.g. 5 with a bet of 3 gives 15.
        pop.SetInfo(itemData, m_RewardRouletteItem.m_nItemCount * m_nBattingCount, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"),
            GlobalFuntion.strLocal.ToString());
    }

    private void StartGetReward()
    {
        if (OnMiniGameRewardEvent != null)
            OnMiniGameRewardEvent(m_RewardRouletteItem.linkRouletteItem.GetData(), m_RewardRouletteItem.m_nItemCount * m_nBattingCount);

        // Returning to RP_NONE re-enables OnClickStart for the next spin.
        m_eRoulettePhase = RoulettePhase.RP_NONE;
        m_RewardRouletteItem = null;

        RUITools.SetActive(m_objStart, true);
        RUITools.SetActive(m_objStop, false);

        m_btnEffectStart.SetEnable(true);
        if (m_btnEffectPlus != null)
            m_btnEffectPlus.SetEnable(true);
        if (m_btnEffectMinus != null)
            m_btnEffectMinus.SetEnable(true);
        if (m_btnEffectMaxBatting != null)
            m_btnEffectMaxBatting.SetEnable(true);
        if (m_btnEffectClearBatting != null)
            m_btnEffectClearBatting.SetEnable(true);

        // The bet goes back to 1 after every payout.
        m_nBattingCount = 1;
        UpdateBatting();
    }

    public override bool IsGamePlaying()
    {
        // A wheel waiting in RP_READY for OnRouletteStart is not reported as playing.
        if (m_eRoulettePhase >= RoulettePhase.RP_START && m_eRoulettePhase <= RoulettePhase.RP_REWARD)
            return true;
        return false;
    }
}
