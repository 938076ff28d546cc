/*
 * Paged loading: callers can ask if more can be fetched, if more remains, or if a fetch is
 * running.
 */
namespace COM.Interface
{
    public interface IGetMoreData
    {
        bool CanGetMore();
        void GetMore();
        bool HasMore();
        bool IsMoreGetting();
    }
}
