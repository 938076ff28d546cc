/*
 * The interface exchanges TrendState values, whose type comes from the LayoutOperation namespace
 * imported here.
 */
using COM.Layout.LayoutOperation;

namespace COM.Layout
{
    public interface ITradePlugin
    {
        TrendState GetTradeState();

        void SetTradeState(TrendState state);

        int GetPluginID();
    }
}
