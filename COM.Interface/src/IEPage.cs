/*
 * Gives a page three separate entry points: refresh, load and unload.
 */
namespace COM.Interface
{
    public interface IEPage
    {
        void Refresh();
        void LoadPage();
        void UnLoadPage();
    }
}
