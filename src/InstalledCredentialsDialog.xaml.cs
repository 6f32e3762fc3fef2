/*
 * Lists the credentials Core reports and lets the user delete one. initializeCredentialList
 * rebuilds the list view from getUserCredentials, whose value list is read as name/kind pairs.
 * Deleting sends reqDeleteUserCredential with the selected name and then rebuilds the list, so
 * after each change the view shows Core's current answer. The delete button is enabled only while
 * a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace Service
{
    /// <summary>
    /// InstalledCredentialsDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class InstalledCredentialsDialog : Window
    {
        private System.Windows.Window mOwner;
        private Core mCore;

        public InstalledCredentialsDialog(System.Windows.Window owner, Core core)
        {
            mOwner = owner;
            this.Owner = mOwner;

            InitializeComponent();

            mCore = core;
            initializeCredentialList();
        }

        /// <summary>
        /// Closes the owner as well when the owner is still disabled; an exception from that is
        /// shown in a message box.
        /// </summary>
        private void InstalledCredentialsDialog_Closed(object sender, EventArgs e)
        {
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

        private void initializeCredentialList()
        {
            this.listviewCredentials.Items.Clear();
            // Disabled here because a rebuilt list has nothing selected.
            this.buttonDelete.IsEnabled = false;

            CoreMessage msg = mCore.getUserCredentials();

            // A null reply, like an odd-length value list below, leaves the view empty.
            if (msg == null)
            {
                return;
            }

            List<string> cList = msg.getValueList();

            if (cList.Count % 2 != 0)
            {
                return;
            }

            int maxIdx = cList.Count;
            // Even indexes hold names and the following odd index holds a kind code; for ["a",
            // "0", "b", "2"] the rows are a/CA and b/CA/User.
            for (int i = 0; i < maxIdx; i += 2)
            {
                string kindStr;
                switch (cList[i + 1])
                {
                    case "0":
                        kindStr = "CA";
                        break;
                    case "1":
                        kindStr = "User";
                        break;
                    case "2":
                        kindStr = "CA/User";
                        break;
                    // An unknown code gives an empty Kind, but the row is still added.
                    default:
                        kindStr = "";
                        break;
                }

                this.listviewCredentials.Items.Add(new Credential() { Name = cList[i], Kind = kindStr });
            }
        }

        /// <summary>
        /// One row of the list view, built from one name/kind pair.
        /// </summary>
        class Credential
        {
            public string Name { get; set; }
            public string Kind { get; set; }
        }

        private void ListView_CredentialList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool isSelected = this.listviewCredentials.SelectedIndex != -1;
            this.buttonDelete.IsEnabled = isSelected;
        }

        private void Button_ClickDelete(object sender, RoutedEventArgs e)
        {
            if (this.listviewCredentials.SelectedIndex == -1)
            {
                return;
            }

            Credential cred = (Credential)this.listviewCredentials.SelectedItem;
            mCore.reqDeleteUserCredential(cred.Name);

            initializeCredentialList();
        }
    }
}
