/*
 * A trade or query page that the trade host page switches to: its life cycle and its filter bar.
 */
namespace COM.Interface
{
    public interface ITradeFunc : IFilter, IEPage
    {
    }
}
