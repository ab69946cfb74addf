/*
 * Lets the user edit a map marker's label, description, radius and fill colour inside a
 * DialogWindow. Show loads the values and opens the dialog. When OK is pressed, ValidateClose
 * requires a non-blank label and records the outcome in bIsOKtoClose. btnOK_Click sends the values
 * to the Map through UpdateMarker only when that flag is set. The dialog is created once and
 * reused for later edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using SilverlightBI.Library;
using Microsoft.Maps.MapControl.Core;

namespace SilverlightMaps
{
    public partial class MarkerEditor : UserControl
    {
        DialogWindow d;
        /// <summary>
        /// Set only by ValidateClose and read by btnOK_Click, which links validation to saving.
        /// </summary>
        bool bIsOKtoClose = false;
        /// <summary>
        /// Stays -1 until Show assigns an ID, and is passed back unchanged to UpdateMarker.
        /// </summary>
        internal int ID=-1;
        Map mainPage;
        internal Point Position;

        public MarkerEditor(Map parent)
        {
            mainPage = parent;
            InitializeComponent();
        }

        #region COLOR PICKUP

        private void colorPickup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked rectangle's current colour seeds the picker. The chosen colour, passed
            // as the sender, is always applied to rectFillColor.
            Rectangle r = e.OriginalSource as Rectangle;
            ColorPicker d=new ColorPicker();
            d.OkClicked += (s2, e2) =>
                {
                    Color c = (Color)s2;
                    rectFillColor.Fill = new SolidColorBrush(c);
                };
            d.Show(((SolidColorBrush)r.Fill).Color);
        }



        #endregion

        /// <summary>
        /// label and description must not be null because both are trimmed. A radius of 0 or less
        /// keeps the spinner's current value.
        /// </summary>
        public void Show(int ID,int radius, Color fillColor,string label,Point position,string description)
        {
            this.Position = position;
            this.ID = ID;
            if (radius > 0) nudRadius.Value = radius;
            rectFillColor.Fill = new SolidColorBrush(fillColor);
            tbLabel.Text = label.Trim();
            tbDescription.Text = description.Trim();

            // Handlers are attached only when the dialog is first created, so a reused dialog does
            // not save twice on one OK.
            if (d == null)
            {
                d = new DialogWindow();
                d.ShowAdd(TalteVo.Translate("rsMarker", "Marker"), this);
                d.ValidateClose += ValidateClose_Click;
                d.OkClick += btnOK_Click;
                d.btOk.Content = TalteVo.Translate("rsOk", d.btOk.Content.ToString());
                d.btOption3.Visibility = System.Windows.Visibility.Collapsed;
                d.btOption2.Visibility = System.Windows.Visibility.Collapsed;
                d.btOption1.Visibility = System.Windows.Visibility.Collapsed;
                d.btCancel.Content = TalteVo.Translate("rsCancel","Cancel");
            }
            else
            {
                d.ShowAdd(TalteVo.Translate("rsMarker", "Marker"), this);
            }

            // The current caption serves as the fallback text for the translation.
            lbDescription.Text = TalteVo.Translate("rsDescription", lbDescription.Text);

            tbLabel.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (bIsOKtoClose)
            {                              
                Color c = ((SolidColorBrush)rectFillColor.Fill).Color;
                mainPage.UpdateMarker(ID, (int)nudRadius.Value, c, tbLabel.Text, Position, tbDescription.Text.Trim());
            }
        }

        private void ValidateClose_Click(object sender, ClosingEventArgs e)
        {
            if (e.IsOkPressed)
            {
                if (string.IsNullOrWhiteSpace(tbLabel.Text))
                {
                    // A blank or whitespace-only label keeps the dialog open and shows the warning
                    // icon.
                    bIsOKtoClose = e.AllowClose = false;
                    imgWarning.Visibility = Visibility.Visible;
                }
                else
                {
                    imgWarning.Visibility = Visibility.Collapsed;
                    bIsOKtoClose = e.AllowClose = true;
                }
            }


        }
    }
}
