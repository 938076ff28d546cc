/*
 * Contract for telling a trade view model whether it is current.
 */
namespace COM.Model
{
    public interface ITradeViewModelSet
    {
        void SetIsLatest(bool isLatest);
    }
}
