/*
 * Reads and writes the player's toggles for music, sound effects, local notifications and boss
 * auto-spawn in ClientPrefs. Each setter stores the value and, where a live system exists, applies
 * it right away. InitOptionSetting pushes the stored audio and notification values into
 * AudioManager and NonStopGameSystem. All defaults are on except boss auto-spawn, which defaults
 * to off.
 */
using UnityEngine;
using nonstopCommon.Data;

public class OptionManager
{
    //-------------------------------------------------------------
    public static void InitOptionSetting()
    {
        UnitySingleton<AudioManager>.Instance.SetBGMSoundPlayActive(GetBGMSound());
        UnitySingleton<AudioManager>.Instance.SetEffectSoundPlayActive(GetEffectSound());

        UnitySingleton<NonStopGameSystem>.Instance.m_bUseLocalNotification = GetLocalNotification();
    }

    //-------------------------------------------------------------
    public static void SetBGMSound(bool bActive)
    {
        ClientPrefs.SetBool("NonStopBGMSound", bActive);
        UnitySingleton<AudioManager>.Instance.SetBGMSoundPlayActive(bActive);
    }

    //-------------------------------------------------------------
    public static void SetEffectSound(bool bActive)
    {
        ClientPrefs.SetBool("NonStopEffectSound", bActive);
        UnitySingleton<AudioManager>.Instance.SetEffectSoundPlayActive(bActive);
    }

    //-------------------------------------------------------------
    public static void SetLocalNotification(bool bActive)
    {
        ClientPrefs.SetBool("NonStopLocalNotification", bActive);
        UnitySingleton<NonStopGameSystem>.Instance.m_bUseLocalNotification = bActive;
    }

    //-------------------------------------------------------------
    public static void SetBossAutoSpawn(bool bActive)
    {
        // Only stored here. No running system is updated, so callers read it back through
        // GetBossAutoSpawn.
        ClientPrefs.SetBool("BossAutoSpawn", bActive);
    }

    //-------------------------------------------------------------
    public static bool GetBGMSound()
    {
        return ClientPrefs.GetBool("NonStopBGMSound", true);
    }

    //-------------------------------------------------------------
    public static bool GetEffectSound()
    {
        return ClientPrefs.GetBool("NonStopEffectSound", true);
    }

    //-------------------------------------------------------------
    public static bool GetLocalNotification()
    {
        return ClientPrefs.GetBool("NonStopLocalNotification", true);
    }

    //-------------------------------------------------------------
    public static bool GetBossAutoSpawn()
    {
        return ClientPrefs.GetBool("BossAutoSpawn", false);
    }
}
