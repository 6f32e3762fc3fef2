/*
 * Gates the owning MainWindow behind an application password. On open it shows a set-password grid
 * when the stored value equals getMd5Sum of an empty string, and a login grid otherwise. Login
 * compares getMd5Sum of the entered text with getMd5Password. A successful login, or a skip from
 * the login grid, calls the owner's init and Activate and then CloseDlg, which re-enables the
 * owner before closing so the Closed handler leaves it open. The owner must be a MainWindow, since
 * every call casts to it.
 */
using System.Windows;
using System.Windows.Controls;
using ServiceWpf;
using System;

namespace Service
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : Window
    {
        private System.Windows.Window mOwner;

        public PasswordDialog(System.Windows.Window owner)
        {
            mOwner = owner;
            InitializeComponent();
            transitInitialGrid();
        }

        /// <summary>
        /// Closing the dialog while the owner is still disabled, as with the title-bar close
        /// button, closes the owner as well.
        /// </summary>
        private void PasswordDialog_Closed(object sender, System.EventArgs e)
        {
            try {
                if (mOwner.IsEnabled == false) {
                    mOwner.Close();
                }
            } catch (Exception ex) {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Always returns Collapsed.
        /// </summary>
        public static Visibility IsDebugVisible {
            get {
                return Visibility.Collapsed;
            }
        }

        private void Button_ClickLogin(object sender, System.Windows.RoutedEventArgs e)
        {
            string enteredMd5 = ((MainWindow)mOwner).getMd5Sum(passwordboxLoginPassword.Password);
            string md5 = ((MainWindow)mOwner).getMd5Password();
            if (enteredMd5.Equals(md5))
            {
                ((MainWindow)mOwner).init();
                ((MainWindow)mOwner).Activate();
                CloseDlg();
            } else {
                MessageBox.Show("Invalid password, please retry.", "Failed to login", MessageBoxButton.OK, MessageBoxImage.Hand);
                // Clearing the box after a failed attempt also disables the login button through
                // the changed handler.
                this.passwordboxLoginPassword.Password = "";
                this.passwordboxLoginPassword.Focus();
            }
        }

        private void LoginPasswordChangedHandler(object sender, RoutedEventArgs args)
        {
            if (passwordboxLoginPassword.Password.Length == 0)
            {
                buttonLogin.IsEnabled = false;
                return;
            }
            buttonLogin.IsEnabled = true;
        }

        private void SetPasswordChangedHandler(object sender, System.Windows.RoutedEventArgs args)
        {
            // Submit stays enabled while either box has text; checking the two entries against
            // each other is left to setPassword.
            if (passwordboxSetPassword.Password.Length == 0 && passwordboxSetPasswordConfirm.Password.Length == 0)
            {
                buttonSubmit.IsEnabled = false;
                return;
            }
            buttonSubmit.IsEnabled = true;
        }

        private void Button_ClickSubmit(object sender, System.Windows.RoutedEventArgs e)
        {
            if (((MainWindow)mOwner).setPassword(passwordboxSetPassword.Password, passwordboxSetPasswordConfirm.Password))
            {
                // After a password is saved the login grid is shown, so the new password must be
                // entered to continue.
                VisibleLoginGrid();
            } else {
                passwordboxSetPassword.Clear();
                passwordboxSetPasswordConfirm.Clear();
                this.passwordboxSetPassword.Focus();
            }
        }

        private void transitInitialGrid()
        {
            // A stored value equal to the result for an empty string is taken to mean no password
            // has been set yet.
            string emptyMd5 = ((MainWindow)mOwner).getMd5Sum("");
            string md5 = ((MainWindow)mOwner).getMd5Password();
            if (emptyMd5.Equals(md5))
            {
                VisibleSetPasswordGrid();
            } else {
                VisibleLoginGrid();
            }
        }

        private void VisibleLoginGrid()
        {
            gridLogin.Visibility = System.Windows.Visibility.Visible;
            gridSetPassword.Visibility = System.Windows.Visibility.Collapsed;
            this.passwordboxLoginPassword.Focus();
        }

        private void VisibleSetPasswordGrid()
        {
            gridLogin.Visibility = System.Windows.Visibility.Collapsed;
            gridSetPassword.Visibility = System.Windows.Visibility.Visible;
            this.passwordboxSetPassword.Focus();
        }

        private void Button_ClickSkip(object sender, RoutedEventArgs e)
        {
            // From the set-password grid, skip only moves to the login grid; from the login grid
            // it opens the owner without a password.
            if (gridSetPassword.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                VisibleLoginGrid();
            } else {
                ((MainWindow)mOwner).init();
                ((MainWindow)mOwner).Activate();
                CloseDlg();
            }
        }

        public void CloseDlg()
        {
            // Re-enabled first so the Closed handler, which closes a still-disabled owner, keeps
            // the owner open.
            mOwner.IsEnabled = true;
            this.Close();
        }
    }
}
