/*
 * Serializable inspector data pairing an animation type with effect objects and their delays.
 */
using UnityEngine;

[System.Serializable]
public class cFxInfo
{
    public GameObject _fxNode;
    public float _fxDelayTime;
}
[System.Serializable]
public class cAnimationInfo
{
    public Animations _animationType;
    public cFxInfo[] _fxSet;
}
