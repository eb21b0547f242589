/*
 * A unit name label that runs the base HUD update and then adds 20 to its local y.
 */
using UnityEngine;

public class HUDTextViewUnitName : HUDText
{
	public override HUD_TYPE GetHUDType()
	{
		return HUD_TYPE.HUD_NAME;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		Vector3 vPos = transform.localPosition;
		vPos.y = vPos.y + 20.0f;
		transform.localPosition = vPos;
	}
}
