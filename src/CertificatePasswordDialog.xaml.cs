/*
 * Collects a certificate password and passes it to Core. The submit button stays disabled until
 * the box holds text. Input is checked before reqCertificatePassword is called, and closing the
 * window any other way sends reqCancelCertificatePassword instead. The mSubmitted flag links the
 * submit handler to the Closed handler, so it must be set before Close runs.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Service
{
    /// <summary>
    /// CertificatePasswordDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CertificatePasswordDialog : Window
    {
        private System.Windows.Window mOwner;
        private Core mCore;
        /// <summary>
        /// Set only after a password has been sent, so the Closed handler can tell a submit from a
        /// cancel.
        /// </summary>
        private bool mSubmitted;

        public CertificatePasswordDialog(System.Windows.Window owner, Core core, bool isInitReq)
        {
            mOwner = owner;
            this.Owner = mOwner;
            this.mCore = core;

            InitializeComponent();
            buttonSubmit.IsEnabled = false;
            passwordboxPassword.Focus();
            // When isInitReq is false the message box appears from the constructor, before the
            // dialog itself is shown.
            if (!isInitReq)
            {
                MessageBox.Show("Invalid certificate password, please provide correct password.", "Invalid certificate password", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void CertificatePasswordDialog_Closed(object sender, EventArgs e)
        {
            // A submitted password is not followed by a cancel request.
            if (!mSubmitted)
            {
                mCore.reqCancelCertificatePassword();
            }
            // If the owner is still disabled when this dialog closes, the owner is closed too; any
            // exception from that is shown in a message box rather than thrown.
            try
            {
                if (mOwner.IsEnabled == false)
                {
                    mOwner.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Button_ClickSubmit(object sender, RoutedEventArgs e)
        {
            if (!isValidPassword())
            {
                passwordboxPassword.Clear();
                passwordboxPassword.Focus();
                return;
            }
            mCore.reqCertificatePassword(passwordboxPassword.Password);
            // Must come before Close, because Close raises the Closed handler, which would
            // otherwise also send a cancel request.
            mSubmitted = true;
            Close();
        }

        public bool isValidPassword()
        {
            // Each character must be printable ASCII, from space through tilde.
            Regex reg = new Regex(@"^([ -~])+$");

            // Empty or whitespace-only text skips the pattern check and counts as valid; text such
            // as "pässword" fails the pattern and shows the message.
            if (!(String.IsNullOrWhiteSpace(passwordboxPassword.Password))
                 && !(reg.IsMatch(passwordboxPassword.Password)))
            {
                MessageBox.Show(
                    "Certificate password is invalid. Only single-byte characters are allowed.",
                    "Invalid certificate password", MessageBoxButton.OK, MessageBoxImage.Hand
                );
                return false;
            }

            return true;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            bool isEmpty = passwordboxPassword.Password == "";
            buttonSubmit.IsEnabled = !isEmpty;
        }
    }
}
