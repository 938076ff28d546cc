/*
 * The interface exchanges TrendState values, whose type is nested in LayoutOperation, imported
 * here.
 */
using static COM.Layout.LayoutOperation;

namespace COM.Layout
{
    public interface ITradePlugin
    {
        TrendState GetTradeState();

        void SetTradeState(TrendState state);

        int GetPluginID();
    }
}
