/*
 * Static helpers for a Silverlight client. They build brushes and colors, move keyboard focus
 * between sibling controls, run work on the UI thread, reshape strings such as exception messages
 * and camel-case names, look up localized resources, and move data-contract objects to and from
 * XML text or optionally gzipped bytes. Most methods stand alone and keep no state between calls.
 * A few static brushes, margins and splitter arrays are shared by every caller. Translate can
 * change the current thread's cultures as a side effect. Trace measures its timestamps from a
 * start time captured when the class is initialized.
 */
using System;
using System.Text; 
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Diagnostics; 
using SilverlightBI.Library.Resources;
using System.IO;
using System.Text.RegularExpressions;
using System.ServiceModel;
using System.Windows.Input;

namespace SilverlightBI.Library
{
        [PreEmptive.Attributes.Obfuscation(Exclude = false)]
        [PreEmptive.Attributes.DoNotObfuscateControl(Ignore = true)]
        public static class TalteVo
        {
                private static char[] charSplitter = new char[] { '/' };

                /// <summary>
                /// Just a Utility function to retrieve linear brush from 2 specific colors
                /// </summary>
                public static LinearGradientBrush GetLinearBrush(Color startColor, Color endColor)
                {
                        // The first stop keeps the default offset 0 and the second is set to 1, so
                        // the gradient spans the whole brush from startColor to endColor.
                        GradientStop stop1 = new GradientStop();
                        stop1.Color = startColor;
                        GradientStop stop2 = new GradientStop();
                        stop2.Color = endColor;
                        stop2.Offset = 1.0;

                        // StartPoint (0.5, 1) is the bottom center and EndPoint (0.5, 0) the top
                        // center in relative coordinates, so startColor sits at the bottom,
                        // endColor at the top, and there is no horizontal change.
                        LinearGradientBrush brush = new LinearGradientBrush() { StartPoint = new Point(.5, 1), EndPoint = new Point(.5, 0), GradientStops = new GradientStopCollection() { stop1, stop2 } };
                        return brush;
                }

                /// <summary>
                /// Given a string value will give back a color. expects format (AA)RRGGBB
                /// </summary>
                public static Color ColorFromString(string s)
                {
                        // Input must not be null, since Trim is called on it. After trimming, a
                        // missing '#' is added so the length checks count it: "80FF0000" becomes
                        // "#80FF0000" (9 characters, read as AARRGGBB) and "FF0000" becomes
                        // "#FF0000" (7 characters, RRGGBB).
                        s = s.Trim();
                        if (!s.Trim().StartsWith("#"))
                                s = "#" + s.Trim();

                        if (s.Length == 9)
                        {
                                // Each pair is parsed as base 16, so "#80FF0000" gives A=128,
                                // R=255, G=0, B=0. A pair that is not valid hex makes
                                // Convert.ToByte throw FormatException.
                                byte a = Convert.ToByte(s.Substring(1, 2), 16);
                                byte r = Convert.ToByte(s.Substring(3, 2), 16);
                                byte g = Convert.ToByte(s.Substring(5, 2), 16);
                                byte b = Convert.ToByte(s.Substring(7, 2), 16);
                                return Color.FromArgb(a, r, g, b);
                        }
                        else
                                if (s.Length == 7)
                                {
                                        byte r = Convert.ToByte(s.Substring(1, 2), 16);
                                        byte g = Convert.ToByte(s.Substring(3, 2), 16);
                                        byte b = Convert.ToByte(s.Substring(5, 2), 16);
                                        // Without an alpha pair the color is fully opaque, so
                                        // "#FF0000" gives (255, 255, 0, 0).
                                        return Color.FromArgb(255, r, g, b);
                                }
                        // Every other length, including three-digit shorthand such as "#F00" or an
                        // empty string, yields Transparent instead of an exception.
                        return Colors.Transparent;
                }


                /// <summary>
                /// default margin
                /// </summary>
                public static Thickness DefaultMargin = new Thickness(3.0);

                /// <summary>
                /// default border brush
                /// </summary>
                public static Brush DefaultBorderBrush = new SolidColorBrush(Colors.DarkGray);

                /// <summary>
                /// for grids default odd row background
                /// </summary>
                public static Brush DefaultOddRowBrush = new SolidColorBrush(Colors.DarkGray);

                public static Size MaxSize = new Size(double.MaxValue, double.MaxValue);

                /// <summary>
                /// This small trick helps TAB key emulate form's behavior for data entry. When user 
                /// hits TAB key, Focus goes to next control as it happens in case of regular WinForms
                /// application; in Silverlight Focus goes ... well, nowhere.
                /// </summary>
                public static bool TabToNextControl(this Control control)
                {
                        bool retVal = false;
                        if (control == null)
                                return retVal;

                        // Only a direct Panel parent is searched; a control inside any other kind
                        // of parent returns false and focus does not move.
                        Panel parent = control.Parent as Panel;
                        if (parent == null)
                                return retVal;

                        int numberOfChildren = parent.Children.Count;
                        int currentChildIndex;
                        for (currentChildIndex = 0; currentChildIndex < parent.Children.Count; currentChildIndex++)
                        {
                                // Finds the control's own position among its siblings. If it is
                                // not among them, the loop ends and false is returned.
                                if (parent.Children[currentChildIndex] != control)
                                {
                                        continue;
                                }

                                // The search starts at the next sibling; when the control is the
                                // last child it starts at index 0 instead. Example: with 5
                                // children and the control at index 4, siblings 0 to 3 are
                                // scanned.
                                int nextChildIndex = 0;
                                if ((currentChildIndex + 1) < numberOfChildren)
                                        nextChildIndex = currentChildIndex + 1;

                                for (int childIndex = nextChildIndex; childIndex < numberOfChildren; childIndex++)
                                {
                                        // Children that are not Controls, such as TextBlocks or
                                        // shapes, cannot take focus and are skipped.
                                        Control temp = parent.Children[childIndex] as Control;
                                        if (temp == null)
                                                continue;

                                        // A candidate must be enabled, a tab stop and visible. The
                                        // identity check skips the starting control, which can
                                        // only be reached when the search began at index 0.
                                        if (temp.IsEnabled && temp.IsTabStop && temp.Visibility == Visibility.Visible)
                                        {
                                                if (temp == control)
                                                        continue;

                                                temp.Focus();
                                                // Selecting all text in a TextBox lets typing
                                                // replace the field's content, as in form-style data
                                                // entry.
                                                TextBox textBox = temp as TextBox;
                                                if (textBox != null)
                                                {
                                                        textBox.SelectAll();
                                                }
                                                retVal = true;
                                                return retVal;
                                        }
                                }

                                // Reached when no later sibling qualifies; the search does not go
                                // back to earlier siblings from the middle of the list, so false
                                // is returned and focus stays where it was.
                                return retVal;
                        }
                        return retVal;
                }


                /// <summary>
                /// Executes the provided action on the main (UI) thread.
                /// </summary>
                /// <param name="action">The action to be invoked.</param>
                /// <param name="synchronous">Whether to wait for completion when called from another thread.</param>
                /// <remarks>
                /// If the method is invoked from the main thread, the invocation is performed synchronously.  
                /// If not, the method delegates the operation to the UI thread asynchronously and, when 
                /// synchronous is set, waits for its completion before exiting. 
                /// </remarks>
                public static void UIInvoke(Action action, bool synchronous)
                {
                        // CheckAccess is true on the UI thread, where the action runs inline in
                        // both modes. Waiting on an event there would block the very dispatcher
                        // that has to run the action.
                        if (Deployment.Current.Dispatcher.CheckAccess())
                        {
                                action();
                        }
                        else
                        {
                                if (synchronous)
                                {
                                        // Set runs even if action throws on the UI thread, so
                                        // WaitOne always returns.
                                        System.Threading.ManualResetEvent m = new System.Threading.ManualResetEvent(false);
                                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                                        {
                                                try { action(); }
                                                finally { m.Set(); }
                                        });
                                        // Blocks the calling background thread until the UI thread
                                        // has run the action. An exception thrown by the action
                                        // stays on the dispatcher and is not rethrown to this
                                        // caller.
                                        m.WaitOne();
                                }
                                else
                                {
                                        // The caller continues at once, and any exception from the
                                        // action is raised on the UI thread.
                                        Deployment.Current.Dispatcher.BeginInvoke(action);
                                }
                        }
                }


                public static string SplitName(this String input)
                {
                        // Inserts a space after a lowercase letter followed by an uppercase one,
                        // and after an uppercase letter followed by an uppercase-then-lowercase
                        // pair. "getHTTPResponse" becomes "get HTTP Response" and "XMLFile"
                        // becomes "XML File"; digits and underscores are left alone.
                        return Regex.Replace(input, "([a-z](?=[A-Z])|[A-Z](?=[A-Z][a-z]))", "$1 ");
                }


                public static string EncodeXml(string s)
                {
                        // Null and empty input are returned unchanged.
                        if (string.IsNullOrEmpty(s))
                                return s;
                        // The ampersand is replaced first so the '&' in the entities added
                        // afterwards is not escaped again: "a<b & c" becomes "a&lt;b &amp; c".
                        return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
                }


                internal static void Raise<TEventArgs>(this EventHandler<TEventArgs> eventHandler, object sender, TEventArgs e) where TEventArgs : EventArgs
                {
                        // The handler arrives as a parameter, so the null check and the call use
                        // the same delegate reference. With no subscribers nothing happens.
                        if (eventHandler != null)
                        {
                                eventHandler(sender, e);
                        }
                }

                public delegate void SetSnapshotModeDelegate(object sender, Exception ex, object UserState);

                // This helper method will automatically create a new OperationContextScope
                // so the user doesn't have to do it manually in each proxy call
                public static void AddHttpHeader(this IClientChannel InnerChannel, string HeaderName, string HeaderValue)
                {
                        // The header is attached only to the message sent while this scope is
                        // current. The scope is left current so that a later proxy call carries it.
                        OperationContextScope scope = new OperationContextScope(InnerChannel);
                        {
                                // The header travels inside an HttpRequestMessageProperty. Adding
                                // it to the current context's outgoing properties under that
                                // property's Name key is what lets the channel send it as an HTTP
                                // header on the next call made while this scope is current.
                                var httpRequestProperty = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                                httpRequestProperty.Headers[HeaderName] = HeaderValue;
                                OperationContext.Current.OutgoingMessageProperties.Add(
                                        System.ServiceModel.Channels.HttpRequestMessageProperty.Name,
                                        httpRequestProperty);
                        }
                }


                public static void RegisterForNotification(this FrameworkElement element, string propertyName, PropertyChangedCallback callback)
                {
                        //Bind to a dependency property
                        Binding b = new Binding(propertyName) { Source = element };
                        // A new attached property is created to receive the bound value. Its name
                        // is "ListenAttached" plus the watched property's name, and UserControl
                        // owns it. Its PropertyMetadata callback fires whenever the bound value
                        // changes, with the element as the DependencyObject argument.
                        DependencyProperty prop = DependencyProperty.RegisterAttached("ListenAttached" + propertyName, typeof(object), typeof(UserControl), new PropertyMetadata(callback));
                        // Binding the attached property on the element itself, with the element as
                        // Source, is what turns changes of the watched property into calls of the
                        // callback.
                        element.SetBinding(prop, b);
                }

                static string DECIMAL_SEPARATOR = "@";

                private static void KeyDownDecimalFilter(this TextBox tb, KeyEventArgs e)
                {
                        if (e.Key == Key.Subtract)
                        {
                                e.Handled = true;
                                var selectionStart = tb.SelectionStart;
                                tb.Text = tb.Text.Substring(0, selectionStart)
                                        + DECIMAL_SEPARATOR
                                        + tb.Text.Substring(selectionStart + tb.SelectionLength);
                                tb.SelectionStart = selectionStart + DECIMAL_SEPARATOR.Length;
                        }
                }

                /// <summary>Translate with a control's content or header (its text) as the default.</summary>
                public static string Translate(string resName, object resDefaultValue)
                {
                    // Passes the default through ToString, so a control's Content or Header object
                    // becomes its text; a null default stays null.
                    return Translate(resName, resDefaultValue == null ? null : resDefaultValue.ToString());
                }

                public static string Translate(string resName, string resDefaultValue)
                {
                        string resValue;
                        // There are three cases. A non-English LocStrings.Culture is applied to
                        // the thread and used; otherwise a non-English thread UI culture is used
                        // as it stands; for English the supplied default is returned with no
                        // lookup. A culture of "de-DE" gives "de" and selects the first case.
                        if (LocStrings.Culture != null && LocStrings.Culture.TwoLetterISOLanguageName.ToLower() != "en")
                        {
                                // Setting both thread cultures outlasts this call and also changes
                                // number and date formatting on the thread. GetString without a
                                // culture argument reads CurrentUICulture, so the cultures must be
                                // set before the lookup.
                                System.Threading.Thread.CurrentThread.CurrentCulture = LocStrings.Culture;
                                System.Threading.Thread.CurrentThread.CurrentUICulture = LocStrings.Culture;
                                resValue = LocStrings.ResourceManager.GetString(resName);
                                // A missing or empty resource falls back to the supplied default.
                                return string.IsNullOrEmpty(resValue) ? resDefaultValue : resValue;
                        }
                        // check if already translated in the language
                        else
                        if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() != "en")
                        {
                                resValue = LocStrings.ResourceManager.GetString(resName);
                                return string.IsNullOrEmpty(resValue) ? resDefaultValue : resValue;
                        }
                        else
                                return resDefaultValue;
                }

                public static string ToFormattedString(this Exception source)
                {
                        // A null exception yields a fixed text rather than throwing.
                        if (source == null)
                                return "Unknown Error";

                        // Only the first inner exception is used. Deeper levels appear only if its
                        // Message text holds "--->" markers, which ToFormattedError splits on.
                        if (source.InnerException == null)
                                return source.Message.ToFormattedError();
                        return source.InnerException.Message.ToFormattedError();
                }

                public static string ToFormattedError(this string error)
                {
                        // Null, empty or whitespace-only text becomes an empty string.
                        if (string.IsNullOrWhiteSpace(error)) return "";
                        // Splits exception text at each "--->" marker into one segment per nested
                        // message.
                        var rs = error.Split(new string[] { "--->" }, StringSplitOptions.RemoveEmptyEntries);
                        string result = "";
                        for (int i = 0; i < rs.Length; i++)
                        {
                                var sss = rs[i].Split(new char[] { ':' });
                                // From each segment only the text after its last colon is kept,
                                // and any stack trace starting with a newline and "   at " is cut
                                // off. "Outer ---> System.IO.IOException: Disk full\n   at Foo()"
                                // yields "Outer" and "Disk full". A message that itself contains a
                                // colon keeps only its tail.
                                string m = sss[sss.Length - 1].Trim();
                                string msgX = m.Split(new string[] { "\n   at " }, StringSplitOptions.None)[0].Trim();
                                // A message already contained in the result, including an empty
                                // one, is dropped, so a message repeated at several levels appears
                                // once. The rest are joined with newlines, giving "Outer\nDisk
                                // full".
                                if (result.Contains(msgX)) continue;
                                result += (result == "" ? "" : "\n") + msgX;
                        }
                        return result;
                }


                /// <summary>
                /// Top and bottom margins of -1 pull adjacent tree item headers one pixel closer on
                /// each side.
                /// </summary>
                internal static Thickness treeItemMargin = new Thickness(0, -1, 0, -1);

                internal static Thickness treeTextMargin = new Thickness(3, 0, 0, 0);

                public static bool bNeedsTranslation = true;


                public static DialogWindow NotifyBox(string strNotification)
                {
                        // Wrapping keeps a long notification within the dialog's width.
                        TextBlock tb = new TextBlock { TextWrapping = TextWrapping.Wrap, Text = strNotification };
                        DialogWindow dw = new DialogWindow();
                        dw.btCancel.Visibility = Visibility.Collapsed;
                        // The title goes through Translate, so "Notification" is used when the
                        // culture is English or no rsNotification resource is found.
                        dw.Show(Translate("rsNotification", "Notification"), tb);
                        return dw;
                }


                /// <summary>
                /// serialize an object with data contract serializator
                /// </summary>
                /// <param name="obj">The instance of data contract serializable object</param>
                /// <returns>Serialized string</returns>
                public static string WriteObjectToXml<T>(Object obj)
                {
                        MemoryStream memStream = new MemoryStream();
                        // The serializer is built for the runtime type of obj, not for T, so a
                        // derived instance is written with its own contract; obj must not be null.
                        System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(obj.GetType());
                        serializer.WriteObject(memStream, obj);
                        byte[] raw = memStream.ToArray();
                        memStream.Close();
                        // WriteObject on a stream writes UTF-8 text, so decoding with UTF-8
                        // returns the XML as a string.
                        return Encoding.UTF8.GetString(raw, 0, raw.Length);
                }


                /// <summary>
                /// serialize an object to bytes with optional compresion
                /// </summary>
                public static byte[] WriteObjectToBytes<T>(Object obj, bool isCompressed)
                {
                        using (MemoryStream memStream = new MemoryStream())
                        {
                                System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(obj.GetType());
                                serializer.WriteObject(memStream, obj);
                                // Without compression the serialized bytes are returned as they
                                // are; with it they are copied into a gzip stream in 32 KB chunks.
                                if (isCompressed)
                                {
                                        // WriteObject leaves the position at the end of the data.
                                        // Without rewinding to 0 the first Read would return 0 and
                                        // nothing would be compressed.
                                        memStream.Position = 0;
                                        using (var ms = new MemoryStream())
                                        {
                                                using (SilverlightBI.Library.GZip.GZipOutputStream gzipStream = new SilverlightBI.Library.GZip.GZipOutputStream(ms))
                                                {
                                                        int bufSize = 32768;
                                                        byte[] writeData = new byte[bufSize];
                                                        int realSize = 0;
                                                        while ((realSize = memStream.Read(writeData, 0, writeData.Length)) > 0)
                                                                gzipStream.Write(writeData, 0, realSize);
                                                }
                                                // ToArray runs after the gzip stream's using block
                                                // has ended, so whatever that stream writes when
                                                // disposed is already in ms.
                                                return ms.ToArray();
                                        }
                                }
                                else
                                        return memStream.ToArray();
                        }
                }

                public static T CreateObjectFromXml<T>(string xml)
                {
                        byte[] raw = Encoding.UTF8.GetBytes(xml);
                        // Activator.CreateInstance needs T to have a public parameterless
                        // constructor. The instance only supplies the type for the serializer and
                        // is replaced by the deserialized object.
                        T retVal = Activator.CreateInstance<T>();
                        MemoryStream memStream = new MemoryStream(raw);
                        System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(retVal.GetType());
                        retVal = (T)serializer.ReadObject(memStream);
                        memStream.Close();
                        return retVal;
                }

                public static T CreateObjectFromBytes<T>(byte[] input, bool isCompressed)
                {
                        byte[] decomp = null;
                        // This fresh instance is also the result for null or empty input and when
                        // deserialization fails.
                        T retVal = Activator.CreateInstance<T>();
                        if (input == null || input.Length == 0)
                                return retVal;
                        // Failures are caught and the body runs at most twice. After a second
                        // failure the loop ends and the instance created by Activator is returned,
                        // so a failed read and empty input give the same kind of result.
                        bool bTryAlts = true;
                        while (true)
                        {
                                try
                                {
                                        // Input whose first byte is 0x1f, the first byte of a gzip
                                        // header, is decompressed; any other input goes to the
                                        // serializer as it is.
                                        if ((isCompressed && input[0] == 0x1f) || (input.Length > 0 && input[0] == 0x1f))
                                        {
                                                using (MemoryStream ms = new MemoryStream())
                                                {
                                                        using (SilverlightBI.Library.GZip.GZipInputStream gzipInputStream = new SilverlightBI.Library.GZip.GZipInputStream(new MemoryStream(input)))
                                                        {
                                                                int bufSize = 32768;
                                                                byte[] readData = new byte[bufSize];
                                                                // Decompressed data is read in chunks until Read
                                                                // returns 0 and is then collected into decomp.
                                                                while (true)
                                                                {
                                                                        bufSize = gzipInputStream.Read(readData, 0, bufSize);
                                                                        if (bufSize > 0)
                                                                        {
                                                                                ms.Write(readData, 0, bufSize);
                                                                        }
                                                                        else
                                                                        {
                                                                                break;
                                                                        }
                                                                }
                                                        }
                                                        decomp = ms.ToArray();
                                                }
                                        }
                                        else
                                        {
                                                decomp = input;
                                        }
                                        MemoryStream memStream = new MemoryStream(decomp);
                                        System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(retVal.GetType());

                                        retVal = (T)serializer.ReadObject(memStream);
                                        memStream.Close();
                                }
                                catch
                                {
                                        if (bTryAlts)
                                        {
                                                isCompressed = !isCompressed;
                                                bTryAlts = false;
                                                continue;
                                        }
                                }
                                break;
                        }
                        return retVal;
                }

                private static void DecryptfromFile(object o, string xFilePath, string password, string pin)
                {
                        using (var isoFile = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                        {
                                using (var stream = isoFile.OpenFile(xFilePath, FileMode.Open, FileAccess.Read))
                                {

                                        using (System.Security.Cryptography.Aes aes = new System.Security.Cryptography.AesManaged())
                                        {
                                                var deriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(pin));
                                                aes.Key = deriveBytes.GetBytes(128 / 8);

                                                byte[] rawLength = new byte[sizeof(int)];
                                                stream.Read(rawLength, 0, rawLength.Length);

                                                byte[] iv = new byte[BitConverter.ToInt32(rawLength, 0)];

                                                stream.Read(iv, 0, iv.Length);
                                                aes.IV = iv;

                                                using (var cryptoStream = new System.Security.Cryptography.CryptoStream(stream, aes.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read))
                                                {
                                                        byte[] xBuff = new byte[12];
                                                        cryptoStream.Read(xBuff, 0, xBuff.Length);
                                                        string str = Encoding.Unicode.GetString(xBuff, 0, xBuff.Length);
                                                }
                                        }
                                }
                        }
                }

                public static FrameworkElement CreateTreeItemHeader(this string displayName, string image)
                {
                        // The header is a horizontal StackPanel holding the icon and then the
                        // name, with the shared tree margins applied.
                        StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal, Margin = TalteVo.treeItemMargin };

                        // Every ".png" in the name is removed and one is appended, so "folder" and
                        // "folder.png" both load Images/folder.png from the SilverlightRSC
                        // assembly's resources. The image argument must not be null.
                        Image img = new Image()
                        {
                                Source = new System.Windows.Media.Imaging.BitmapImage(
                                        new Uri("/SilverlightRSC;component/Images/" + image.Replace(".png", "") + ".png", UriKind.Relative)),
                                Stretch = Stretch.None,
                                VerticalAlignment = VerticalAlignment.Center
                        };

                        sp.Children.Add(img);
                        TextBlock tbl = new TextBlock()
                        {
                                Text = displayName,
                                VerticalAlignment = VerticalAlignment.Center,
                                Margin = TalteVo.treeTextMargin
                        };
                        sp.Children.Add(tbl);
                        return sp;
                }


                public static string GetXmlNodeValue(this System.Xml.Linq.XElement node)
                {
                        // A null element gives an empty string, so the result of a lookup such as
                        // XElement.Element that finds nothing can be read without a null check.
                        if (node != null)
                                return node.Value;
                        return "";
                }

                public static string GetXmlNodeAttributeValue(System.Xml.Linq.XAttribute attr)
                {
                        // A null attribute gives an empty string, in the same way as the element
                        // helper above.
                        if (attr != null)
                                return attr.Value;
                        return "";
                }

                public static string[] PartsSplitter = new string[] { "]." };
                /// <summary>
                /// Splitting "[A].[B]" on "].[" gives "[A" and "B]"; splitting it on "]." gives
                /// "[A" and "[B]".
                /// </summary>
                public static string[] PartsSplitter2 = new string[] { "].[" };

                public static string[] SplitterNewLine = new string[] { "\r\n" };
                public static string[] SplitterNodeTag = new string[] { "-|-" };

                public static void ShowHelp(Panel Parent, string Product, string FileName)
                {
                        PopupWindow p = new PopupWindow();
                        Parent.Children.Add(p);
                        // A ZIndex of 9000 draws the popup above sibling elements of Parent with
                        // lower ZIndex values.
                        Canvas.SetZIndex(p, 9000);
                        // The viewer takes half the host's width and height, and the popup is
                        // offset by a quarter of each. A 1000 x 800 host gives a 500 x 400 viewer
                        // at (250, 200), centered when Parent starts at the host's origin.
                        HelpViewer HW = new HelpViewer(Product, FileName) { Width = Application.Current.Host.Content.ActualWidth / 2, Height = Application.Current.Host.Content.ActualHeight / 2 };
                        p.Content = HW;
                        p.OffsetX = Application.Current.Host.Content.ActualWidth / 4;
                        p.OffsetY = Application.Current.Host.Content.ActualHeight / 4;
                        p.Title = Translate("rsHelp", "Help");
                        p.Show();

                }
                public static void ShowHelpInContainer(Panel Container, string Product, string FileName)
                {
                        // Sized like ShowHelp, but the container's layout decides the placement
                        // and no popup or title is added.
                        HelpViewer HW = new HelpViewer(Product, FileName) { Width = Application.Current.Host.Content.ActualWidth / 2, Height = Application.Current.Host.Content.ActualHeight / 2 };
                        Container.Children.Add(HW);
                }




                private const string FMT_TRACE = "{0:000000}:{1}.{2} {3}";
                private const int METHOD_ALIGN = 30;
                private static DateTime g_start = DateTime.Now;

                // Writes a trace line with the caller method name
                public static void Trace<T>(object sender, T msgObject)
                {
                        // Nothing is done unless an attached debugger is logging, so the stack
                        // walk and formatting cost nothing otherwise.
                        if (Debugger.IsLogging())
                        {
                                StackTrace stackTrace = new StackTrace();
                                // Frame 0 is this method and frame 1 its immediate caller. Through
                                // the Trace(object) overload, frame 2 is therefore the method that
                                // asked for the trace; on a direct call it is the caller's caller.
                                String callerName = stackTrace.GetFrame(2).GetMethod().Name;
                                string msgText = msgObject != null ? msgObject.ToString() : string.Empty;
                                // Names shorter than 30 characters are padded with spaces to 30 so
                                // messages line up in columns; longer names are left as they are.
                                if (callerName.Length < METHOD_ALIGN)
                                {
                                        callerName += new string(' ', METHOD_ALIGN - callerName.Length);
                                }
                                // Elapsed milliseconds since g_start are rounded and zero-padded
                                // to six digits, so 1234.6 ms prints as "001235". An empty message
                                // is replaced by sender.ToString(), and sender must not be null.
                                Debug.WriteLine(string.Format(
                                        FMT_TRACE, (DateTime.Now - g_start).TotalMilliseconds, sender.GetType().Name, callerName,
                                        msgText.Length == 0 ? sender.ToString() : msgText));
                        }
                }

                // Call this with no message to get the caller method name
                public static void Trace(object sender)
                {
                        // The empty message makes the line show sender.ToString(). Going through
                        // this overload puts the original caller at stack frame 2.
                        Trace(sender, string.Empty);
                }

        }
}
