/*
 * Gold text that animates like damage text but reports HUD_GOLD so it is pooled separately.
 */
using UnityEngine;

public class HUDTextGold : HUDTextDamage
{
	public override HUD_TYPE GetHUDType()
	{
		return HUD_TYPE.HUD_GOLD;
	}
}
