// Stands in for the portal's Office renderer (OfficeService.asmx, GetXamlFromFile), which turns an Office file
// into the XAML pages the client's OfficeViewer shows; the renderer is not in the repository and is not rebuilt.
// This plain one reads Office Open XML files (.docx paragraphs, .xlsx sheets' cells, .pptx slides' text) and
// answers one XAML UserControl whose StackPanel "Pages" holds a Grid per page (a sheet, a slide, or 40 paragraphs)
// and whose StackPanel "TextBoxes" lists each text ("t<n>" for the element "e<n>"), as the viewer reads them.
// Pivot interactions (ExpandedMember, RefreshData, IsSlicer, XmlaEndpoint) re-render the file as it is.
// Other files are answered with <Error>...</Error>. Served by the portal's start at /Services/OfficeService.asmx.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Linq;

namespace OfficeServiceStandIn
{
    [WebService(Namespace = "http://vendor.example/OfficeService")]
    public class OfficeService : WebService
    {
        const double PageWidth = 816, PageHeight = 1056, SlideWidth = 960, SlideHeight = 720;
        const int ParagraphsPerPage = 40;
        static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        static readonly XNamespace Rel = "http://schemas.openxmlformats.org/package/2006/relationships";

        [WebMethod]
        [SoapDocumentMethod("http://teltatia.com/OfficeService/GetXamlFromFile")]
        public string GetXamlFromFile(ref byte[] FileBytes, string Extension, string ExpandedMember, bool RefreshData, bool IsSlicer, string XmlaEndpoint)
        {
            if (FileBytes == null || FileBytes.Length == 0)
                return "<Error>The file is empty.</Error>";
            List<List<Cell>> pages;
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(FileBytes), ZipArchiveMode.Read))
                {
                    switch ((Extension ?? "").Trim('.').ToLowerInvariant())
                    {
                        case "docx": pages = Word(zip); break;
                        case "xlsx": pages = Excel(zip); break;
                        case "pptx": pages = PowerPoint(zip); break;
                        default: return "<Error>Files of type '" + SecurityElement.Escape(Extension) + "' cannot be shown (docx, xlsx and pptx can).</Error>";
                    }
                }
            }
            catch (InvalidDataException ex)
            {
                return "<Error>" + SecurityElement.Escape(ex.Message) + "</Error>";
            }
            // The file is unchanged: no bytes go back, so the viewer keeps its own.
            FileBytes = null;
            return Xaml(pages, (Extension ?? "").Trim('.').ToLowerInvariant() == "pptx");
        }

        /// <summary>A text at a row and column of its page (for a sheet the cell, else the line).</summary>
        class Cell
        {
            public int Row, Column;
            public string Text;
        }

        static XDocument Part(ZipArchive zip, string name)
        {
            var entry = zip.GetEntry(name);
            if (entry == null) return null;
            using (var s = entry.Open()) return XDocument.Load(s);
        }

        static List<List<Cell>> Word(ZipArchive zip)
        {
            var doc = Part(zip, "word/document.xml");
            if (doc == null) throw new InvalidDataException("The file has no document part.");
            var lines = doc.Descendants(W + "p").Select(p => string.Concat(p.Descendants(W + "t").Select(t => t.Value))).ToList();
            var pages = new List<List<Cell>>();
            for (int i = 0; i < lines.Count || i == 0; i += ParagraphsPerPage)
                pages.Add(lines.Skip(i).Take(ParagraphsPerPage).Select((l, n) => new Cell { Row = n, Text = l }).ToList());
            return pages;
        }

        static List<List<Cell>> Excel(ZipArchive zip)
        {
            var workbook = Part(zip, "xl/workbook.xml");
            if (workbook == null) throw new InvalidDataException("The file has no workbook part.");
            var rels = Part(zip, "xl/_rels/workbook.xml.rels");
            var shared = Part(zip, "xl/sharedStrings.xml");
            var strings = shared == null ? new List<string>() : shared.Root.Elements(S + "si").Select(si => string.Concat(si.Descendants(S + "t").Select(t => t.Value))).ToList();
            var pages = new List<List<Cell>>();
            foreach (var sheet in workbook.Descendants(S + "sheet"))
            {
                string id = (string)sheet.Attribute(R + "id");
                var rel = rels == null ? null : rels.Root.Elements(Rel + "Relationship").FirstOrDefault(r => (string)r.Attribute("Id") == id);
                if (rel == null) continue;
                string target = (string)rel.Attribute("Target");
                var part = Part(zip, target.StartsWith("/") ? target.TrimStart('/') : "xl/" + target);
                if (part == null) continue;
                var cells = new List<Cell> { new Cell { Row = 0, Column = 0, Text = (string)sheet.Attribute("name") } };
                foreach (var c in part.Descendants(S + "c"))
                {
                    string reference = (string)c.Attribute("r") ?? "A1";
                    string type = (string)c.Attribute("t");
                    string value = type == "inlineStr" ? string.Concat(c.Descendants(S + "t").Select(t => t.Value)) : (string)c.Element(S + "v");
                    int index;
                    if (type == "s" && int.TryParse(value, out index) && index < strings.Count) value = strings[index];
                    if (string.IsNullOrEmpty(value)) continue;
                    int column = 0, i = 0;
                    for (; i < reference.Length && char.IsLetter(reference[i]); i++) column = column * 26 + (char.ToUpperInvariant(reference[i]) - 'A' + 1);
                    // Row 0 holds the sheet's name, so the sheet's row n is the page's row n.
                    cells.Add(new Cell { Row = int.Parse(reference.Substring(i)), Column = column - 1, Text = value });
                }
                pages.Add(cells);
            }
            if (pages.Count == 0) throw new InvalidDataException("The workbook has no sheets.");
            return pages;
        }

        static List<List<Cell>> PowerPoint(ZipArchive zip)
        {
            var slides = zip.Entries.Where(e => e.FullName.StartsWith("ppt/slides/slide") && e.FullName.EndsWith(".xml"))
                .OrderBy(e => int.Parse(new string(e.FullName.Where(char.IsDigit).ToArray()))).ToList();
            if (slides.Count == 0) throw new InvalidDataException("The presentation has no slides.");
            return slides.Select(e => Part(zip, e.FullName).Descendants(A + "p")
                .Select(p => string.Concat(p.Descendants(A + "t").Select(t => t.Value))).Where(l => l.Length > 0)
                .Select((l, n) => new Cell { Row = n, Text = l }).ToList()).ToList();
        }

        static string Xaml(List<List<Cell>> pages, bool slides)
        {
            var sb = new StringBuilder("<UserControl xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"><StackPanel>");
            var texts = new StringBuilder();
            int n = 0;
            sb.Append("<StackPanel x:Name=\"Pages\">");
            foreach (var page in pages)
            {
                int rows = page.Count == 0 ? 1 : page.Max(c => c.Row) + 1, columns = page.Count == 0 ? 1 : page.Max(c => c.Column) + 1;
                sb.AppendFormat("<Grid Width=\"{0}\" Height=\"{1}\" Background=\"White\"><Grid.RowDefinitions>", slides ? SlideWidth : PageWidth,
                    slides ? SlideHeight : Math.Max(PageHeight, 24 * rows + 96));
                sb.Append(string.Concat(Enumerable.Repeat("<RowDefinition Height=\"Auto\" />", rows))).Append("<RowDefinition Height=\"*\" /></Grid.RowDefinitions><Grid.ColumnDefinitions>");
                sb.Append(string.Concat(Enumerable.Repeat("<ColumnDefinition Width=\"Auto\" />", columns))).Append("<ColumnDefinition Width=\"*\" /></Grid.ColumnDefinitions>");
                foreach (var cell in page)
                {
                    n++;
                    string text = SecurityElement.Escape(cell.Text);
                    sb.AppendFormat("<TextBlock x:Name=\"e{0}\" Grid.Row=\"{1}\" Grid.Column=\"{2}\" Margin=\"{3}\" TextWrapping=\"Wrap\" FontSize=\"{4}\" Text=\"{5}\" />",
                        n, cell.Row, cell.Column, columns > 1 ? "4,2,8,2" : "48,4,48,4", slides && cell.Row == 0 ? 28 : 14, text);
                    texts.AppendFormat("<TextBlock x:Name=\"t{0}\" Text=\"{1}\" />", n, text);
                }
                sb.Append("</Grid>");
            }
            sb.Append("</StackPanel><StackPanel x:Name=\"TextBoxes\">").Append(texts).Append("</StackPanel></StackPanel></UserControl>");
            return sb.ToString();
        }
    }
}
