// Stand-in for the maker's DG_Diagnostics assembly (UnitTestOnly), which can't be had.
using System.Diagnostics;

namespace DG_Diagnostics
{
    public static class UnitTestOnly
    {
        /// <summary>
        /// Debug.Assert: a failed assert reaches the installed trace listeners in a debug build.
        /// </summary>
        public static void DebugAssert(bool condition)
        {
            Debug.Assert(condition);
        }

        /// <summary>
        /// Trace.Assert: a failed assert reaches the installed trace listeners.
        /// </summary>
        public static void TraceAssert(bool condition)
        {
            Trace.Assert(condition);
        }
    }
}
