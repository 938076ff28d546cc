/*
 * Lets callers lock a trade part with a message, refresh it and unlock it.
 */
namespace COM.Model
{
    public interface ITradePartFunc
    {
        void Lock(string msg);
        void RefreshCur();
        void UnLockTrade();
    }
}
