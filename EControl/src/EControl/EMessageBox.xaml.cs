/*
 * Modal message window whose buttons are built in code and exposed through Buttons for the window
 * style to display. Show creates the window, picks an owner, selects buttons for the requested
 * MessageBoxButton, blocks in ShowDialog and returns the result that was recorded. Every button
 * runs the shared CmdClose command with its MessageBoxResult as the parameter; the command stores
 * that value and sets DialogResult, which ends the dialog. DataContext is the window itself, so
 * bindings can reach CmdClose and the button properties.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using App.RelayCommands;
using App.Resources;

namespace EControl
{
    public class EMessageBox : Window
    {
        public static DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(IEnumerable<Button>), typeof(EMessageBox));

        public IEnumerable<Button> Buttons
        {
            get { return(IEnumerable<Button>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        static EMessageBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EMessageBox), new FrameworkPropertyMetadata(typeof(EMessageBox)));
        }

        /// <summary>
        /// Starts as MessageBoxResult.None, so Show returns None when the window is closed without
        /// pressing one of its buttons.
        /// </summary>
        MessageBoxResult result;

        public EMessageBox()
            : base()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            cmdClose = new RelayCommand((param) =>
            {
                // The `as` cast to a nullable yields null for a parameter that is not a
                // MessageBoxResult, for example null; that case only closes the window and leaves
                // result unchanged.
                var messageBoxResult = param as MessageBoxResult?;
                if (messageBoxResult.HasValue)
                {
                    result = messageBoxResult.Value;
                    if (messageBoxResult.Value == MessageBoxResult.Yes || messageBoxResult.Value == MessageBoxResult.OK)
                    {
                        // Setting DialogResult is only valid on a window opened with ShowDialog;
                        // it ends the modal loop and becomes the return value of ShowDialog.
                        this.DialogResult = true;
                    }
                    else if (messageBoxResult.Value == MessageBoxResult.No || messageBoxResult.Value == MessageBoxResult.Cancel)
                    {
                        this.DialogResult = false;
                    }
                    else
                    {
                        // Reached only for values outside Yes, OK, No and Cancel; BtnClose passes
                        // No, so it takes the false branch above.
                        this.DialogResult = null;
                    }
                }
                else
                {
                    this.Close();
                }
            }, null);
            // Makes bindings in the window's template resolve against this instance, for example
            // CmdClose and Buttons.
            this.DataContext = this;
        }

        private ICommand cmdClose;
        public ICommand CmdClose
        {
            get { return cmdClose; }
        }

        Button btnOk;
        public Button BtnOK
        {
            get
            {
                // Each button is created on first access and cached, so repeated enumeration of
                // Buttons yields the same instances.
                if (btnOk == null)
                {
                    // IsDefault lets Enter press OK; Yes is set up the same way.
                    btnOk = CreateMessageBoxButton(ResourceStrings.LocalizedStringFour(), true, false, MessageBoxResult.OK);
                }
                return btnOk;
            }
        }

        Button btnCancel;
        public Button BtnCancel
        {
            get
            {
                if (btnCancel == null)
                {
                    // IsCancel lets Esc press Cancel; No and Close are set up the same way.
                    btnCancel = CreateMessageBoxButton(ResourceStrings.LocalizedStringOne(), false, true, MessageBoxResult.Cancel);
                }
                return btnCancel;
            }
        }

        Button btnYes;
        public Button BtnYes
        {
            get
            {
                if (btnYes == null)
                {
                    btnYes = CreateMessageBoxButton(ResourceStrings.LocalizedStringFive(), true, false, MessageBoxResult.Yes);
                }
                return btnYes;
            }
        }

        Button btnNo;
        public Button BtnNo
        {
            get
            {
                if (btnNo == null)
                {
                    btnNo = CreateMessageBoxButton(ResourceStrings.LocalizedStringThree(), false, true, MessageBoxResult.No);
                }
                return btnNo;
            }
        }

        Button btnClose;
        public Button BtnClose
        {
            get
            {
                if (btnClose == null)
                {
                    // Reports No, so pressing it gives DialogResult false and a No result;
                    // EnumeratorButtons never includes it.
                    btnClose = CreateMessageBoxButton(ResourceStrings.LocalizedStringTwo(), false, true, MessageBoxResult.No);
                }
                return btnClose;
            }
        }

        /// <summary>
        /// Shared setup: each button sends its buttonType as CommandParameter to CmdClose, which
        /// reads that parameter back to decide the result.
        /// </summary>
        private Button CreateMessageBoxButton(string content, bool isDefault, bool isCancel, MessageBoxResult buttonType)
        {
            var button = new Button();
            button.Content = content;
            button.IsCancel = isCancel;
            button.IsDefault = isDefault;
            button.Command = this.CmdClose;
            button.CommandParameter = buttonType;
            button.MinHeight = 25d;
            button.MinWidth = 70d;
            button.Margin = new Thickness(5, 0, 5, 0);
            return button;
        }

        //对外公开显示的静态方法 Show()
        public static MessageBoxResult Show(string text, string title, MessageBoxButton buttons,Window owner=null)
        {
            // Each call creates a new window and shows it modally, so calls do not share state.
            EMessageBox emsgBox = new EMessageBox();
            emsgBox.Title = title;
            emsgBox.Content = text;
            if (owner != null)
            {
                emsgBox.Owner = owner;
            }
            else
            {
                // Comparing with MainWindow prevents making the window its own owner, which WPF
                // rejects with an exception.
                if (Application.Current != null && Application.Current.MainWindow != emsgBox)
                {
                    emsgBox.Owner = Application.Current.MainWindow;
                }
            }
            // EnumeratorButtons is a lazy iterator and runs again on each enumeration; because of
            // the cached properties, it returns the same Button objects each time.
            emsgBox.Buttons = emsgBox.EnumeratorButtons(buttons);
            emsgBox.ShowDialog();
            // Read after ShowDialog returns: the value of the last button pressed, or None.
            return emsgBox.result;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove throws unless the left button is down, so it is only called while the
            // button is pressed; a press on any part not handled by a child element starts a
            // window drag.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Maps OK to [OK], OKCancel to [OK, Cancel], YesNo to [Yes, No] and YesNoCancel to [Yes,
        /// No, Cancel]; any other value yields an empty sequence.
        /// </summary>
        private IEnumerable<Button> EnumeratorButtons(MessageBoxButton buttons)
        {
            if (buttons == MessageBoxButton.OK)
            {
                yield return this.BtnOK;
            }
            else if (buttons == MessageBoxButton.OKCancel)
            {
                yield return this.BtnOK;
                yield return this.BtnCancel;
            }
            else if (buttons == MessageBoxButton.YesNo)
            {
                yield return BtnYes;
                yield return BtnNo;
            }
            else if (buttons == MessageBoxButton.YesNoCancel)
            {
                yield return BtnYes;
                yield return BtnNo;
                yield return BtnCancel;
            }
        }
    }
}
