/*
 * The T2 message monitor: shows the requests and replies that T2MessageLog records while the
 * window is open, and stops the recording when it closes.
 */
using System;
using System.Windows;

namespace COM.T2
{
    public partial class WinT2Message : Window
    {
        public WinT2Message()
        {
            InitializeComponent();
            DataContext = WinT2MessageViewModel.GetInstance(Dispatcher);
            Closed += delegate { WinT2MessageViewModel.DestroyInstance(); };
        }
    }
}
