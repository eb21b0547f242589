/*
 * Character tool list panel that adds nothing to CharacterToolUIListBase.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIViewList : CharacterToolUIListBase
    {
    }
}
