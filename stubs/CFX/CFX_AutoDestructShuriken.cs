// Stands in for the particle-effects asset's auto-destruct script; the callers only find and disable it.
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
}
