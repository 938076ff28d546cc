/*
 * Default file names of the delivery screens' exports.
 */
namespace Privirio.MeldaLia.Common
{
    public static class ConstTypeManager
    {
        public const string TodayDeliverQuery = "当日交割查询.xls";
    }
}
