/*
 * Shows help for a product. It downloads a table of contents as XML into a tree, and it downloads
 * single help pages as XAML into a rich text box. Both downloads build their address the same way:
 * a Help folder beside the application's host source, an optional language folder, and a file name
 * ending in .xml. Clicking a topic's TextBlock fetches the page named by its Tag. Failures are
 * shown through HelpTemplate as one red heading instead of escaping as exceptions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Net;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Browser;

namespace SilverlightBI.Library
{
    public partial class HelpViewer : UserControl
    {
        /// <summary>
        /// Formats one large red, bold, italic paragraph with {0} as its text. It is used for error
        /// messages and, with empty text, for a blank page.
        /// </summary>
        private const string HelpTemplate = "<Section xml:space='preserve' HasTrailingParagraphBreakOnPaste='False' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><Paragraph FontSize='20' FontFamily='Portable User Interface' Foreground='#FF000000' FontWeight='Normal' FontStyle='Normal' FontStretch='Normal' TextAlignment='Left'><Run FontSize='24' FontFamily='Portable User Interface' Foreground='Red' FontWeight='Bold' FontStyle='Italic' FontStretch='Normal' Text='{0}' /></Paragraph></Section>";
        private string Product;
        private string FileName;
        /// <summary>
        /// Width used when the collapsed tree column is reopened. It is updated each time the
        /// splitter collapses the column.
        /// </summary>
        private int TreeLastWidth = 140;

        public HelpViewer(string Product, string FileName) {
            this.Product = Product;
            this.FileName = FileName;
            this.InitializeComponent();
            this.grdVSplitter.DblClickEvent += new ExtendedGridSplitter.DblClickEventHandler(grdVSplitter_DblClickEvent);
            LoadData(Product);
            // When a page is named, it is shown at once and the tree column starts hidden, so the
            // first splitter double-click reopens it at 140.
            if (!String.IsNullOrEmpty(FileName)) {
                GetHelp(FileName);
                this.LeftColumn.Width = new GridLength(0);
            }
        }

        private void tbTopic_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            var tb = sender as TextBlock;
            // Topic TextBlocks carry the page file name in Tag. A missing Tag gives null, and
            // GetHelp then shows the empty template.
            if (tb != null) GetHelp(tb.Tag as string);
        }

        private void LoadData(string Product) {
            // Without a product name there is no contents file to request, so the tree stays
            // empty.
            if (String.IsNullOrEmpty(Product)) return;

            WebClient wc = new WebClient();
            wc.DownloadStringCompleted += (s1, e1) => {
                List<Topic> topics = new List<Topic>();
                try {
                    if (e1.Error == null)
                        topics = GetTopics(XDocument.Parse(e1.Result).Element("topics"));
                    else
                        rtbHelp.Xaml = String.Format(HelpTemplate, Product + ": " + e1.Error.Message);
                } catch (Exception ex) {
                    // GetTopics throws when a topic lacks a name attribute, and parsing throws on
                    // malformed XML. In both cases the message is shown and the tree gets an empty
                    // list.
                    rtbHelp.Xaml = String.Format(HelpTemplate, Product + ": " + ex.Message);
                }
                // Runs on every path, so a failed download leaves the tree bound to an empty list.
                this.treeTOC.ItemsSource = topics;
            };
            // English reads from the Help folder itself; any other culture reads from a subfolder
            // named by its two-letter code.
            var language = "";
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower() != "en")
                language = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower() + "/";
            var s = Application.Current.Host.Source.AbsoluteUri.Split('/');
            s[s.Length - 1] = "Help";
            wc.DownloadStringAsync(new Uri(String.Join("/", s) + "/" + language + HttpUtility.UrlEncode(Product + (Product.ToLower().EndsWith(".xml") ? "" : ".xml")), UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Recursively maps each topic child to a Topic. The name attribute is required, a missing
        /// file attribute becomes an empty string, and nested topic elements become SubTopics.
        /// </summary>
        private List<Topic> GetTopics(XElement element) {
            return (from t in element.Elements("topic") select new Topic {
                Name = t.Attribute("name").Value,
                FileName = t.Attribute("file") == null ? "" : t.Attribute("file").Value,
                SubTopics = GetTopics(t)
            }).ToList();
        }
        public void GetHelp(string FileName) {
            // A null or empty name shows a blank page without making any request.
            if (String.IsNullOrEmpty(FileName))
                rtbHelp.Xaml = String.Format(HelpTemplate, "");
            else {
                WebClient wc = new WebClient();
                wc.DownloadStringCompleted += (s1, e1) => {
                    try {
                        // The downloaded text is assigned straight to Xaml, so it must be a
                        // rich-text XAML section; a parse failure is caught below.
                        if (e1.Error == null)
                            rtbHelp.Xaml = e1.Result;
                        else
                            rtbHelp.Xaml = String.Format(HelpTemplate, FileName + ": " + e1.Error.Message);
                        // Collapses the selection to the start of the content, which puts the
                        // caret at the top of the new page.
                        rtbHelp.Selection.Select(rtbHelp.ContentStart, rtbHelp.ContentStart);
                    } catch (Exception ex) {
                        rtbHelp.Xaml = String.Format(HelpTemplate, FileName + ": " + ex.Message);
                    }
                };
                // The address is built as in LoadData, with the page name in place of the product
                // name.
                var language = "";
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower() != "en")
                    language = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower() + "/";
                var s = Application.Current.Host.Source.AbsoluteUri.Split('/');
                s[s.Length - 1] = "Help";
                wc.DownloadStringAsync(new Uri(String.Join("/", s) + "/" + language + HttpUtility.UrlEncode(FileName + (FileName.ToLower().EndsWith(".xml") ? "" : ".xml")), UriKind.RelativeOrAbsolute));
            }
        }
        private void grdVSplitter_DblClickEvent(object sender) {
            // A hidden tree is reopened at its last recorded width.
            if (LeftColumn.Width.Value == 0) {
                LeftColumn.Width = new GridLength(TreeLastWidth);
            }
            else if (sender != this) {
                TreeLastWidth = (int)LeftColumn.ActualWidth;
                LeftColumn.Width = new GridLength(0);
            }
        }
    }
}
