/*
 * Lets the user pick one of the named application configurations as a data source inside a dialog
 * window. The constructor fills a combo box from App.TheApp.AppConfigs and preselects the entry
 * matching the parent's ConfigurationID. Show builds the dialog once, then syncs the description
 * text and the OK button with the selection, as the selection handler does later. On OK, the
 * closing check merges configuration 1 with the chosen one into the parent's AppConfig and allows
 * closing only when five connection options are filled. The OK handler stores the chosen ID on the
 * parent and refreshes its perspective.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SilverlightOlap;
using SilverlightBI.Library;
using System.Windows.Browser;

namespace SilverlightBI
{
    public partial class XmlaConnection : UserControl
    {
        /// <summary>
        /// Created on the first Show call and reused by later calls; the selection handler uses it
        /// once bIsLoaded is set.
        /// </summary>
        private DialogWindow d;
        private MainControl mainPage;
        /// <summary>
        /// Set at the end of Show, so selection changes that arrive before the dialog exists return
        /// early instead of touching d.
        /// </summary>
        private bool bIsLoaded;
        private Dictionary<string, string> listDescriptions = new Dictionary<string, string>();

        /// <summary>
        /// Only configurations with a non-empty "Name" become items, and each item's Tag holds its
        /// integer config key for later lookups. For example, with keys 1, 2 and 3 where 2 has no
        /// name and ConfigurationID is 3, the box holds two items and index 1 is selected.
        /// </summary>
        public XmlaConnection(MainControl parent)
        {
            mainPage = parent;
            this.InitializeComponent();
            cbDatasource.Items.Clear();
            ComboBoxItem newItem;
            foreach (int i in App.TheApp.AppConfigs.Keys)
            {
                if (App.TheApp.AppConfigs[i].ContainsKey("Name") && !(string.IsNullOrEmpty(App.TheApp.AppConfigs[i]["Name"])))
                {
                    newItem = new ComboBoxItem();
                    newItem.Tag = i;
                    newItem.Content = App.TheApp.AppConfigs[i]["Name"];
                    cbDatasource.Items.Add(newItem);

                    if (i == mainPage.ConfigurationID)
                    {
                        // Count - 1 is the index of the item just added.
                        cbDatasource.SelectedIndex = cbDatasource.Items.Count - 1;
                    }
                }
            }
        }

        public void Show()
        {
            EventHandler c = null;
            // Dialog setup runs once; later calls only refresh the description and button state.
            if (d == null)
            {
                d = new DialogWindow();
                d.ShowAdd("Connect To", this);
                d.ValidateClose += new ClosingEventHandler(ValidateClose_Click);
                d.CloseDialog += c;
                d.OkClick += new EventHandler(btnAddPerspective_Click);
                d.btOption3.Visibility = Visibility.Collapsed;
                d.btOption2.Visibility = Visibility.Collapsed;                
                d.btOption1.Visibility = Visibility.Collapsed;
                d.btOk.IsEnabled = false;
                d.btCancel.Content = "Close";
            }

            if (cbDatasource.Items.Count > 0)
            {
                // Falls back to the first entry when no item matched the current configuration.
                if (cbDatasource.SelectedIndex == -1)
                {
                    cbDatasource.SelectedIndex = 0;
                }

                tbDescription.Text = "";
                if (cbDatasource.SelectedIndex > -1 && cbDatasource.SelectedItem != null)
                {
                    int tag = (int)((ComboBoxItem)cbDatasource.SelectedItem).Tag;

                    if (App.TheApp.AppConfigs.ContainsKey(tag) && App.TheApp.AppConfigs[tag].ContainsKey("Description"))
                    {
                        tbDescription.Text = App.TheApp.AppConfigs[tag]["Description"];
                    }

                    // OK stays disabled when the selection is the active configuration on a
                    // non-OLE DB connection. With an OLE DB connection the same ID still counts as
                    // a change, since the OK handler clears IsOledbConnection.
                    if (mainPage.ConfigurationID == tag && !mainPage.AppOptions.IsOledbConnection)
                    {
                        d.btOk.IsEnabled = false;
                    }
                    else
                    {
                        d.btOk.IsEnabled = true;
                    }
                }
            }
            bIsLoaded = true;
        }

        /// <summary>
        /// Returns false under the same condition that disables OK in Show and in the selection
        /// handler, and true otherwise.
        /// </summary>
        private bool CheckIfNew()
        {
            if (cbDatasource.SelectedIndex > -1 && cbDatasource.SelectedItem != null 
                && !mainPage.AppOptions.IsOledbConnection && (int)((ComboBoxItem)cbDatasource.SelectedItem).Tag == mainPage.ConfigurationID)
            {
                return false;
            }
            return true;
        }

        private void cbDatasource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bIsLoaded)
            {
                return;
            }
            // Index -1 means the box has no selection, so there is no Tag to read.
            if (cbDatasource.SelectedIndex == -1)
            {
                return;
            }
            if ((int)((ComboBoxItem)cbDatasource.SelectedItem).Tag == mainPage.ConfigurationID && !mainPage.AppOptions.IsOledbConnection)
            {
                d.btOk.IsEnabled = false;
            }
            else
            {
                d.btOk.IsEnabled = true;
            }

            // Cleared first so a configuration without a "Description" key shows empty text, not
            // the previous entry's.
            tbDescription.Text = "";
            if (cbDatasource.SelectedIndex > -1 && cbDatasource.SelectedItem != null)
            {
                int tag = (int)((ComboBoxItem)cbDatasource.SelectedItem).Tag;

                if (App.TheApp.AppConfigs.ContainsKey(tag) && App.TheApp.AppConfigs[tag].ContainsKey("Description"))
                {
                    tbDescription.Text = App.TheApp.AppConfigs[tag]["Description"];
                }
            }
        }

        /// <summary>
        /// Updates the parent in a fixed order: configuration ID, then the OLE DB flag, then a
        /// perspective refresh that is passed the shown description.
        /// </summary>
        private void btnAddPerspective_Click(object sender, EventArgs e)
        {
            if (cbDatasource.SelectedIndex == -1)
            {
                return;
            }

            int tag = (int)((ComboBoxItem)cbDatasource.SelectedItem).Tag;
            mainPage.ConfigurationID = tag;
            mainPage.AppOptions.IsOledbConnection = false;
            mainPage.RefreshPerspective(tbDescription.Text);        
        }

        /// <summary>
        /// Acts only when OK was pressed; for any other close, e is left unchanged.
        /// </summary>
        private void ValidateClose_Click(object sender, ClosingEventArgs e)
        {
            if (e.IsOkPressed)
            {
                int tag = (int)((ComboBoxItem)cbDatasource.SelectedItem).Tag;
                

                // Configuration 1 serves as the base set of settings, so the merge runs only when
                // both it and the chosen configuration exist.
                if (App.TheApp.AppConfigs.ContainsKey(tag) && App.TheApp.AppConfigs.ContainsKey(1))
                {
                    Dictionary<string, string> customSettings = new Dictionary<string, string>();
                    foreach (string k in App.TheApp.AppConfigs[1].Keys.ToArray())
                    {
                        customSettings.Add(k, App.TheApp.AppConfigs[1][k]);
                    }

                    // Keys of the chosen configuration override the base. For example, base {Name:
                    // A, Cube: X} and chosen {Name: B} merge into {Name: B, Cube: X}.
                    if (tag != 1)
                    {
                        foreach (string k in App.TheApp.AppConfigs[tag].Keys.ToArray())
                        {
                            if (customSettings.ContainsKey(k))
                            {
                                customSettings[k] = App.TheApp.AppConfigs[tag][k];
                            }
                            else
                            {
                                customSettings.Add(k, App.TheApp.AppConfigs[tag][k]);
                            }
                        }
                    }
                    // The close check below reads AppOptions after this assignment, and closing is
                    // allowed only if all five values are non-empty.
                    mainPage.AppConfig = customSettings;
                    e.AllowClose = !string.IsNullOrEmpty(mainPage.AppOptions.DataSource) && !string.IsNullOrEmpty(mainPage.AppOptions.Database) && !string.IsNullOrEmpty(mainPage.AppOptions.Cube) && !string.IsNullOrEmpty(mainPage.AppOptions.Perspective) && !string.IsNullOrEmpty(mainPage.AppOptions.XmlaServer);
                    return;
                }
                else
                {
                    // Without both configurations, the same five-value check runs on the current
                    // options unchanged.
                    if (!string.IsNullOrEmpty(mainPage.AppOptions.DataSource) 
                        && !string.IsNullOrEmpty(mainPage.AppOptions.Database) 
                        && !string.IsNullOrEmpty(mainPage.AppOptions.Cube) 
                        && !string.IsNullOrEmpty(mainPage.AppOptions.Perspective)
                        && !string.IsNullOrEmpty(mainPage.AppOptions.XmlaServer))
                    {
                        e.AllowClose = true;
                    }
                    else
                    {
                        e.AllowClose = false;
                    }
                }
            }
        }
    }
}
