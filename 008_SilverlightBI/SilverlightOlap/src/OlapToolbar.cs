/*
 * Builds two panels of the analysis view: a horizontal toolbar of translated buttons plus a Non
 * Empty checkbox, which the host wires up, and a connect dialog that fills its catalog and cube
 * lists from an XMLA server. The toolbar adds its controls in a fixed order, and ApplyMask's
 * characters index that order. The dialog chains its lookups: leaving the address box lists
 * catalogs, and choosing a catalog lists cubes. Closing the dialog with a positive result hands
 * the server, catalog and cube to MainControl.ConnectToPerspective, and the remaining arguments
 * come from the host's AppOptions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Library;

namespace SilverlightOlap
{
    /// <summary>The analysis view's toolbar; MainControl wires its buttons.</summary>
    public class OlapToolbar : StackPanel
    {
        /// <summary>
        /// These are public so the host can attach handlers. The constructor creates them in its
        /// own order, which differs from this declaration, because the checkbox sits between Clear
        /// and Load Options.
        /// </summary>
        public readonly Button menuConnect, menuOpen, menuSave, menuSaveAs, menuSnapshot, menuExecute, menuSwap, menuClear, menuLoadOptions, menuSaveOptions;
        public readonly CheckBox chkNonEmpty;

        public OlapToolbar()
        {
            Orientation = Orientation.Horizontal;
            menuConnect = Add("rsConnect", "Connect");
            menuOpen = Add("rsOpen", "Open");
            menuSave = Add("rsSave", "Save");
            menuSaveAs = Add("rsSaveAs", "Save As");
            menuSnapshot = Add("rsSnapshot", "Snapshot");
            menuExecute = Add("rsExecute", "Execute");
            menuSwap = Add("rsSwapAxes", "Swap Axes");
            menuClear = Add("rsClear", "Clear");
            // The checkbox starts checked and is the ninth child, so the mask's ninth character
            // (index 8) controls it.
            chkNonEmpty = new CheckBox { Content = TalteVo.Translate("rsNonEmpty", "Non Empty"), IsChecked = true, Margin = new Thickness(6, 4, 2, 2), VerticalAlignment = VerticalAlignment.Center };
            Children.Add(chkNonEmpty);
            // The view's settings kept for the user (shown while the host listens: MainControl.OnLoadOptions/OnSaveOptions).
            menuLoadOptions = Add("rsLoadOptions", "Load Options");
            menuSaveOptions = Add("rsSaveOptions", "Save Options");
            // These four start hidden. The Set*Visibility methods can show the first two, but
            // ApplyMask only ever hides, so a mask cannot bring any of them back.
            menuSaveAs.Visibility = menuSnapshot.Visibility = menuLoadOptions.Visibility = menuSaveOptions.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Appends a button captioned through TalteVo.Translate with the resource name and default
        /// text, and returns it so the constructor can keep a field for it.
        /// </summary>
        Button Add(string resName, string text)
        {
            var b = new Button { Content = TalteVo.Translate(resName, text), Margin = new Thickness(2), Padding = new Thickness(6, 2, 6, 2) };
            Children.Add(b);
            return b;
        }

        public void SetSaveVisibility(Visibility visibility) { menuSave.Visibility = visibility; }
        public void SetSaveAsVisibility(Visibility visibility) { menuSaveAs.Visibility = visibility; }
        public void SetSnapshotVisibility(Visibility visibility) { menuSnapshot.Visibility = visibility; }

        /// <summary>
        /// The host's ToolbarVisibilityMask: one character per button in toolbar order, '0' hiding it
        /// ("1" alone, or an empty mask, shows them all).
        /// </summary>
        public void ApplyMask(string mask)
        {
            if (string.IsNullOrEmpty(mask) || mask == "1") return;
            var buttons = Children.OfType<FrameworkElement>().ToList();
            // Children past the mask's length are left as they are, and extra characters are
            // ignored; e.g. "110" hides Save only and leaves Save As onward untouched.
            for (int i = 0; i < buttons.Count && i < mask.Length; i++)
                if (mask[i] == '0') buttons[i].Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The analysis view's own connect dialog: the XMLA address, then the catalog and the cube, each
    /// listed by a Discover (DBSCHEMA_CATALOGS, MDSCHEMA_CUBES) as they are chosen.
    /// </summary>
    public class XmlaConnection : StackPanel
    {
        readonly MainControl mainControl;
        readonly TextBox tbServer = new TextBox { Margin = new Thickness(2) };
        readonly ComboBox cbDatabase = new ComboBox { Margin = new Thickness(2) };
        readonly ComboBox cbCube = new ComboBox { Margin = new Thickness(2) };
        readonly TextBlock tbError = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(2) };

        public XmlaConnection(MainControl parent)
        {
            mainControl = parent;
            Width = 360;
            Children.Add(new TextBlock { Text = TalteVo.Translate("rsXmlaServer", "XMLA Server") });
            Children.Add(tbServer);
            Children.Add(new TextBlock { Text = TalteVo.Translate("rsDatabase", "Database") });
            Children.Add(cbDatabase);
            Children.Add(new TextBlock { Text = TalteVo.Translate("rsCube", "Cube") });
            Children.Add(cbCube);
            Children.Add(tbError);
            // The address is prefilled from the options. The catalog list reloads each time the
            // box loses focus, and the cube list reloads on every catalog selection change,
            // including the one LoadDatabases makes.
            tbServer.Text = parent.AppOptions.XmlaServer;
            tbServer.LostFocus += (s, e) => LoadDatabases();
            cbDatabase.SelectionChanged += (s, e) => LoadCubes();
        }

        public void Show()
        {
            var dialog = new DialogWindow();
            dialog.Closed += (s, e) =>
            {
                // Connects only when OK was chosen and both lists have a selection; the cube name
                // fills two of the arguments.
                if (dialog.DialogResult == true && cbDatabase.SelectedItem != null && cbCube.SelectedItem != null)
                    mainControl.ConnectToPerspective(tbServer.Text, mainControl.AppOptions.DataSource, (string)cbDatabase.SelectedItem, (string)cbCube.SelectedItem,
                        (string)cbCube.SelectedItem, mainControl.AppOptions.MeasureGroup, mainControl.AppOptions.PerspectiveDescription);
            };
            dialog.Show(TalteVo.Translate("rsConnectTo", "Connect To"), this);
            // Runs after the dialog opens so that a prefilled address lists its catalogs without
            // the user leaving the box.
            LoadDatabases();
        }

        void LoadDatabases()
        {
            // A blank address sends no request.
            if (string.IsNullOrWhiteSpace(tbServer.Text)) return;
            new Metadata(new Xmla(tbServer.Text, null, false), null).Discover("DBSCHEMA_CATALOGS", "", (rows, error) =>
            {
                tbError.Text = error ?? "";
                // Rows without a CATALOG_NAME column are dropped.
                cbDatabase.ItemsSource = rows.Where(r => r.ContainsKey("CATALOG_NAME")).Select(r => r["CATALOG_NAME"]).ToList();
                // Selecting the configured database triggers LoadCubes through SelectionChanged.
                cbDatabase.SelectedItem = mainControl.AppOptions.Database;
            });
        }

        void LoadCubes()
        {
            var database = cbDatabase.SelectedItem as string;
            if (database == null) return;
            new Metadata(new Xmla(tbServer.Text, null, false), database).LoadCubes((cubes, error) =>
            {
                tbError.Text = error ?? "";
                cbCube.ItemsSource = cubes;
                // Preselects the configured cube if it is listed, otherwise the first one, or
                // nothing when the list is empty.
                cbCube.SelectedItem = cubes.Contains(mainControl.AppOptions.Cube) ? mainControl.AppOptions.Cube : cubes.FirstOrDefault();
            });
        }
    }
}
