/*
 * Declares no members, so all its behaviour comes unchanged from UIBaseMenu.
 */
using UnityEngine;

public class UIMenuIngameCampsiteButton : UIBaseMenu
{
}
