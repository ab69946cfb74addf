using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Configuration;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace BIPortal.Helpers
{
    /// <summary>
    /// Writes a table posted by the client (PDF.cs) as a PDF document, through PDFsharp.
    /// The table data has one row a line and its cells separated by tabs; the first line holds the
    /// column headers, which are repeated at the top of each page.
    /// </summary>
    public class PdfExport
    {
        /// <summary>Where the PDF is saved; when empty it is written to the current response.</summary>
        public string sFilePath;

        const double Margin = 36;
        const double RowHeight = 16;

        static readonly object FontLock = new object();

        /// <summary>
        /// Builds the PDF: title, description and filter lines, the optional image (a map image takes
        /// a page of its own before the table), then the table over as many pages as it needs.
        /// </summary>
        /// <param name="reportName">Title, and the file name of the download.</param>
        /// <param name="reportDesc">Description line under the title.</param>
        /// <param name="data">Rows on lines, cells separated by tabs; the first row is the header.</param>
        /// <param name="filter">Filter line under the description.</param>
        /// <param name="columnsWidths">Relative column widths separated by commas (equal widths when absent).</param>
        /// <param name="includeImage">"1" or "true" to draw the image.</param>
        /// <param name="image">The image (PNG or JPEG), base64.</param>
        /// <param name="isMap">"1" or "true" when the image is a map.</param>
        public void MakePdfTable(string reportName, string reportDesc, string data, string filter, string columnsWidths, string includeImage, string image, string isMap)
        {
            EnsureFontResolver();

            List<string[]> rows = new List<string[]>();
            foreach (string line in (data ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                if (line.Length > 0)
                {
                    rows.Add(line.Split('\t'));
                }
            }
            int columns = 0;
            foreach (string[] row in rows)
            {
                columns = Math.Max(columns, row.Length);
            }

            PdfDocument document = new PdfDocument();
            document.Info.Title = reportName ?? string.Empty;

            XFont titleFont = new XFont("DejaVu Sans", 14, XFontStyleEx.Bold);
            XFont textFont = new XFont("DejaVu Sans", 9, XFontStyleEx.Regular);
            XFont headerFont = new XFont("DejaVu Sans", 9, XFontStyleEx.Bold);

            PdfPage page = document.AddPage();
            page.Size = PageSize.A4;
            XGraphics gfx = XGraphics.FromPdfPage(page);
            double width = page.Width.Point - 2 * Margin;
            double bottom = page.Height.Point - Margin;
            double y = Margin;

            if (!string.IsNullOrEmpty(reportName))
            {
                gfx.DrawString(reportName, titleFont, XBrushes.Black, new XRect(Margin, y, width, 20), XStringFormats.TopLeft);
                y += 24;
            }
            foreach (string line in new[] { reportDesc, filter })
            {
                if (!string.IsNullOrEmpty(line))
                {
                    gfx.DrawString(Fit(gfx, line, textFont, width), textFont, XBrushes.Black, new XRect(Margin, y, width, 14), XStringFormats.TopLeft);
                    y += 14;
                }
            }
            y += 6;

            if (IsTrue(includeImage) && !string.IsNullOrEmpty(image))
            {
                byte[] bytes = Convert.FromBase64String(image.Replace('-', '+').Replace('_', '/').Replace(',', '='));
                using (MemoryStream stream = new MemoryStream(bytes))
                {
                    XImage picture = XImage.FromStream(stream);
                    bool map = IsTrue(isMap);
                    double maxHeight = map ? bottom - y : (bottom - Margin) * 0.5;
                    double scale = Math.Min(1, Math.Min(width / picture.PointWidth, maxHeight / picture.PointHeight));
                    gfx.DrawImage(picture, Margin, y, picture.PointWidth * scale, picture.PointHeight * scale);
                    y += picture.PointHeight * scale + 10;
                    if (map && rows.Count > 0)
                    {
                        gfx = NewPage(document, out y);
                    }
                }
            }

            if (rows.Count > 0)
            {
                double[] widths = ColumnWidths(columnsWidths, columns, width);
                string[] header = rows[0];
                DrawRow(gfx, header, widths, y, headerFont, true);
                y += RowHeight;
                for (int i = 1; i < rows.Count; i++)
                {
                    if (y + RowHeight > bottom)
                    {
                        gfx = NewPage(document, out y);
                        DrawRow(gfx, header, widths, y, headerFont, true);
                        y += RowHeight;
                    }
                    DrawRow(gfx, rows[i], widths, y, textFont, false);
                    y += RowHeight;
                }
            }

            if (string.IsNullOrEmpty(this.sFilePath))
            {
                using (MemoryStream output = new MemoryStream())
                {
                    document.Save(output, false);
                    HttpResponse response = HttpContext.Current.Response;
                    response.Clear();
                    response.ContentType = "application/pdf";
                    response.AddHeader("Content-Disposition", "attachment; filename=" + (string.IsNullOrEmpty(reportName) ? "Report" : reportName) + ".pdf");
                    response.BinaryWrite(output.ToArray());
                }
            }
            else
            {
                document.Save(this.sFilePath);
            }
        }

        static XGraphics NewPage(PdfDocument document, out double y)
        {
            PdfPage page = document.AddPage();
            page.Size = PageSize.A4;
            y = Margin;
            return XGraphics.FromPdfPage(page);
        }

        static void DrawRow(XGraphics gfx, string[] cells, double[] widths, double y, XFont font, bool header)
        {
            double x = Margin;
            for (int c = 0; c < widths.Length; c++)
            {
                XRect cell = new XRect(x, y, widths[c], RowHeight);
                if (header)
                {
                    gfx.DrawRectangle(XBrushes.LightGray, cell);
                }
                gfx.DrawRectangle(XPens.Gray, cell);
                string text = c < cells.Length ? cells[c] : string.Empty;
                gfx.DrawString(Fit(gfx, text, font, widths[c] - 4), font, XBrushes.Black, new XRect(x + 2, y, widths[c] - 4, RowHeight), XStringFormats.CenterLeft);
                x += widths[c];
            }
        }

        /// <summary>The relative widths given, scaled to the table width; equal widths when they do not fit the columns.</summary>
        static double[] ColumnWidths(string columnsWidths, int columns, double width)
        {
            double[] widths = new double[columns];
            string[] parts = (columnsWidths ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            double total = 0;
            for (int c = 0; c < columns && parts.Length == columns; c++)
            {
                double w;
                if (double.TryParse(parts[c].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out w) && w > 0)
                {
                    widths[c] = w;
                    total += w;
                }
                else
                {
                    total = 0;
                    break;
                }
            }
            for (int c = 0; c < columns; c++)
            {
                widths[c] = total > 0 ? widths[c] * width / total : width / columns;
            }
            return widths;
        }

        /// <summary>The text cut to the given width.</summary>
        static string Fit(XGraphics gfx, string text, XFont font, double width)
        {
            if (gfx.MeasureString(text, font).Width <= width)
            {
                return text;
            }
            while (text.Length > 0 && gfx.MeasureString(text + "…", font).Width > width)
            {
                text = text.Substring(0, text.Length - 1);
            }
            return text + "…";
        }

        static bool IsTrue(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        static void EnsureFontResolver()
        {
            lock (FontLock)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new FolderFontResolver(WebConfigurationManager.AppSettings["PdfFontsFolder"] ?? "/usr/share/fonts/truetype/dejavu");
                }
            }
        }

        /// <summary>
        /// Gives PDFsharp the DejaVu Sans faces from a folder, for every family name asked for.
        /// </summary>
        class FolderFontResolver : IFontResolver
        {
            readonly string folder;

            public FolderFontResolver(string folder)
            {
                this.folder = folder;
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans", false, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(Path.Combine(this.folder, faceName + ".ttf"));
            }
        }
    }
}
