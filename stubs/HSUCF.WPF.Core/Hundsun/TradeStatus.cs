// Stand-in for the quote library's trade status enum (Hundsun.Framework.H5Common).
namespace Hundsun.Framework.H5Common
{
    public enum TradeStatus
    {
        UNKNOWN,
        START
    }
}
