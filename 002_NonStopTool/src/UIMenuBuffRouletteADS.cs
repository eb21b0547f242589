/*
 * Buff roulette ad button that reuses the ad menu behaviour unchanged.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIMenuBuffRouletteADS : UIMenuADS
{
}
