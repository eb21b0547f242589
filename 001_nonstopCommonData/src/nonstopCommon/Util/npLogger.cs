using System;

namespace nonstopCommon.Util
{
    /// <summary>
    /// The library's error log; it has no engine to report to, so it writes to standard error.
    /// </summary>
    public static class npLogger
    {
        public static void Error(string strFormat, params object[] args)
        {
            Console.Error.WriteLine(args.Length == 0 ? strFormat : string.Format(strFormat, args));
        }
    }
}
