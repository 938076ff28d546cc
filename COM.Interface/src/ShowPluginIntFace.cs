/*
 * Switches the shown plugin, chosen by an integer id.
 */
namespace COM.Interface
{
    public interface ShowPluginIntFace
    {
        void ChangePlugin(int id);
    }
}
