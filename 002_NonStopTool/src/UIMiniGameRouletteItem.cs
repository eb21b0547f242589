/*
 * Shows one roulette slot: its item icon sprite and the item count formatted by a shared number
 * helper.
 */
using UnityEngine;

public class UIMiniGameRouletteItem : MonoBehaviour
{
    public UISprite m_spriteItemIcon;
    public UILabel m_labelItemCount;

    public void SetInfo(string strItemIconName, int nItemCount)
    {
        RUITools.SetSprite(m_spriteItemIcon, strItemIconName, false);
        RUITools.SetLabelText(m_labelItemCount, TelrariaFuntion.PositionalNumber(nItemCount));
    }
}
