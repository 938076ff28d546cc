/*
 * A trade page that loads its data only while it is visible.
 */
namespace COM.Interface
{
    public interface IDelayPage : IDelayLoad, IFilter, IEPage
    {
    }
}
