/*
 * Short string codes that name walk-map network signals.
 */
namespace DORVILIO.Walk.Net
{
    public static class WalkMapSig
    {
        public const string SIG_LEAVENODE = "SN";

        public const string SIG_ENTER = "SE";

        public const string SIG_LEAVE = "SL";

        public const string SIG_RECV = "SR";

        public const string SIG_GET = "SG";

        /// <summary>
        /// Same value as SIG_ENTER, so comparing against either string matches both.
        /// </summary>
        public const string SIG_EQUIE = "SE";
    }
}
