/*
 * Plays the time-jump transition. It pauses the music, shows an effect and fades a background
 * sprite in. It runs the done callback while the screen is covered, then restores the previous
 * music, fades back out and closes itself.
 */
using System.Collections;
using UnityEngine;

public class UITimeMachineStartEffect : UIPopUp
{
    public UISprite m_spriteBG;

    private Fader m_fader = new Fader();

    public override UI_ID GetPopUIID() { return UI_ID.UI_TIME_MACHINE_STARTEFFECT; }

    protected override void SetLocalize()
    {
        
    }

    public void SetInfo(NonStopEventListener doneTimechangeEvent)
    {
        StartCoroutine(ShowEffect(doneTimechangeEvent));
    }

    private IEnumerator ShowEffect(NonStopEventListener doneTimechangeEvent)
    {
        string strPreBGMName = UnitySingleton<AudioManager>.Instance.GetCurBGMName();
        UnitySingleton<AudioManager>.Instance.StopBGM(true , false);

        GameObject objEffect = EffectManager.AddEffectInPool("FX_UI_times", transform);
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_time_open", false, false, false);
        m_spriteBG.alpha = 0.0f;

        // The effect plays for 5 seconds before the background starts covering it.
        yield return new WaitForSeconds(5.0f);

        m_fader.Start(0.0f,1.0f,1.5f, TelrariaMath.EaseType.easeInQuart);

        // The fader is advanced by frame time and copied to the alpha each frame until it
        // finishes.
        while(m_fader.IsDoing())
        {
            m_fader.Update(Time.deltaTime);
            m_spriteBG.alpha = m_fader.GetCurValue();
            yield return null;
        }

        EffectManager.DelEffectInPool(objEffect, false);

        // Called at full cover, so the day change happens out of sight.
        if ( doneTimechangeEvent != null )
            doneTimechangeEvent();

        yield return new WaitForSeconds(1.0f);

        UnitySingleton<AudioManager>.Instance.PlayBGM(strPreBGMName, 2.0f);

        m_fader.Start(1.0f,0.0f,1.0f, TelrariaMath.EaseType.linear);

        while (m_fader.IsDoing())
        {
            m_fader.Update(Time.deltaTime);
            m_spriteBG.alpha = m_fader.GetCurValue();
            yield return null;
        }

        Close();
    }

    /// <summary>
    /// Puts the popup camera one above the given depth and the effect camera at that depth, e.g.
    /// depth 10 gives 11 and 10, and returns 11 as the depth now in use.
    /// </summary>
    public override int SetPosAndDepth(Vector3 pos, int depth)
    {
        m_trans.localPosition = pos;

        m_PopupCamera.depth = depth + 1;
        if ( m_PopupEffectCamera != null )
            m_PopupEffectCamera.depth = depth;

        return depth + 1;
    }
}
