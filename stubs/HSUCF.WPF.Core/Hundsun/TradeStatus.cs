// Stand-in for the quote library's trade status enum (Hundsun.Framework.H5Common): the phase of the
// trading day that a snapshot reports (before the first section, in a section, between sections,
// after the last one).
namespace Hundsun.Framework.H5Common
{
    public enum TradeStatus
    {
        UNKNOWN,
        START,
        TRADE,
        BREAK,
        ENDTR
    }
}
