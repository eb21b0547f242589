using System;

namespace nonstopCommon.Util
{
    /// <summary>
    /// Random numbers with an explicit seed; Next's upper bound is exclusive.
    /// </summary>
    public class utilRandom
    {
        Random m_random = new Random();

        public void SetSeedFromSystemTime()
        {
            m_random = new Random((int)DateTime.Now.Ticks);
        }

        public int Next(int nMin, int nMax)
        {
            return m_random.Next(nMin, nMax);
        }
    }
}
