/*
 * Lists the networks Core reports as saved and lets the user delete the selected one. After each
 * delete the list is reloaded from Core.
 */
using System;
using System.Windows;

namespace Service
{
    public partial class SavedNetworksDialog : Window
    {
        private Window mOwner;
        private Core mCore;

        public SavedNetworksDialog(Window owner, Core core)
        {
            mOwner = owner;
            Owner = mOwner;
            mCore = core;

            InitializeComponent();
            initializeSavedNetworkList();
        }

        /// <summary>
        /// When the owner window is disabled at this point, closing this dialog also closes the
        /// owner; any exception is only shown.
        /// </summary>
        private void SavedNetworksDialog_Closed(object sender, EventArgs e)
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
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clears and disables Delete first, since a reload drops the selection. A null message
        /// leaves the list empty.
        /// </summary>
        private void initializeSavedNetworkList()
        {
            listboxSavedNetworks.Items.Clear();
            buttonDelete.IsEnabled = false;

            CoreMessage coreMessage = mCore.getSavedNetworks();
            if (coreMessage == null)
            {
                return;
            }

            foreach (var ssid in coreMessage.getValueList())
            {
                listboxSavedNetworks.Items.Add(ssid);
            }
        }

        private void ListBox_SavedNetworkList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            bool enabled = listboxSavedNetworks.SelectedIndex != -1;
            buttonDelete.IsEnabled = enabled;
        }

        private void Button_ClickDelete(object sender, RoutedEventArgs e)
        {
            if(listboxSavedNetworks.SelectedIndex == -1)
            {
                return;
            }

            // After the delete request the list is fetched again, so it shows Core's current state
            // rather than removing the item locally.
            string selectedSsid = listboxSavedNetworks.SelectedItem.ToString();
            mCore.reqDeleteSavedNetwork(selectedSsid);
            initializeSavedNetworkList();
        }
    }
}
