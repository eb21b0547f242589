/*
 * Pairs an Init taking an optional object, default null, with UnInit, both returning bool.
 */
using System;

namespace nonstopCommon
{
    public interface ISingleInit
    {
        bool Init(Object obj = null);
        bool UnInit();
    }
}
