/*
 * Places and revokes orders from untyped models, optionally showing error dialogs, with a refresh
 * hook for each kind.
 */
using System.Windows.Controls;
using System.Windows;

namespace COM.Interface
{
    public interface ITradeEntrust
    {
         /// <summary>
         /// resultStr is an out parameter, so implementations must assign it on every return path.
         /// </summary>
         bool DoEntrust(object entrustModel, bool isShowErrorDialog, out string resultStr);
         bool DoRevokeEntrust(object entrustModel, bool isShowErrorDialog);
         void revokeRefresh();
         void entrustRefresh();
    }
}
