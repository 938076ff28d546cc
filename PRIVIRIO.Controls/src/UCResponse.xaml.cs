/*
 * The response pane: lists the messages of its view model, which pushes change from other threads.
 */
using System.Data;
using System.Windows.Controls;
using System.Windows.Data;

namespace PRIVIRIO.Controls
{
    public partial class UCResponse : UserControl
    {
        public ResponseViewModel vm = new ResponseViewModel();

        public UCResponse()
        {
            InitializeComponent();
            BindingOperations.EnableCollectionSynchronization(vm.Items, vm.Items);
            DataContext = vm;
        }

        /// <summary>
        /// 显示推送的响应表
        /// </summary>
        public void Refresh(DataTable dt, ResponseMsgType type)
        {
            vm.Add(dt, type);
        }

        public void ClearAll()
        {
            vm.ClearAll();
        }
    }
}
