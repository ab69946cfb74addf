/*
 * Saves a request body to a file under ClientBin, named by the "file" query value, and then
 * rewrites that file as indented XML. ProcessRequest checks the path and the body, and gunzips the
 * bytes first when "compressed" is "1". It hands the stream to saveStreamToFile, then reads the
 * saved text back through IndentXMLString. Every outcome ends in a plain-text response whose body
 * is empty on success or holds the error message.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web;
using System.Xml;

namespace BIPortal.Admin {
    public class SaveAppConfigsHttpHandler : IHttpHandler {
        public void ProcessRequest(HttpContext context) {
            string errorMessage = "";
            try {
                if (context.Request.QueryString["file"] == null) {
                    errorMessage = "No destination file specified.";
                    return;
                }

                string dest = context.Request.QueryString["file"].ToString();
                // MapPath resolves the value against the application, and GetFullPath collapses
                // any ".." segments, so the prefix check compares the real target; the appended
                // separator makes a sibling such as ClientBinX fail.
                dest = Path.GetFullPath(context.Server.MapPath(dest));

                // Only the client's settings files, under ClientBin, are saved.
                if (!dest.StartsWith(Path.GetFullPath(context.Server.MapPath("~/ClientBin")) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)) {
                    errorMessage = "The destination file must be under ClientBin.";
                    return;
                }

                Stream stream = context.Request.InputStream;

                // An empty body stops here, before File.Create, so an existing file is left
                // untouched.
                if (stream == null || stream.Length == 0) {
                    errorMessage = "There is no data to save.";
                    return;
                }

                // If the data is compressed, de-compress it first.
                if (context.Request.QueryString["compressed"] != null && context.Request.QueryString["compressed"].ToString() == "1") {
                    // The whole body is buffered and rewound to position 0 so GZipStream reads it
                    // from the first byte.
                    using (MemoryStream originalFileContent = new MemoryStream()) {
                        byte[] bytes = new byte[4096];
                        int numBytes;
                        while ((numBytes = stream.Read(bytes, 0, bytes.Length)) != 0) {
                            originalFileContent.Write(bytes, 0, numBytes);
                        }

                        originalFileContent.Flush();
                        originalFileContent.Position = 0;

                        GZipStream gzStream = new GZipStream(originalFileContent, CompressionMode.Decompress);

                        saveStreamToFile(dest, gzStream);
                    }
                }
                else
                {
                    saveStreamToFile(dest, stream);
                }

                // The saved file is read back so formatting sees the decompressed text; if it is
                // not well-formed XML, the exception becomes the error message but the raw bytes
                // stay on disk.
                string xmlToFormat = System.IO.File.ReadAllText(dest);
                string formattedXML = IndentXMLString(xmlToFormat);
                System.IO.File.WriteAllText(dest, formattedXML);
            } 
            catch (Exception ex) {
                errorMessage = ex.Message;
            }
            finally {
                // Always clear response and return an error if needed.
                context.Response.ContentType = "text/plain";
                context.Response.Clear();
                // An empty string here is the success reply.
                context.Response.Write(errorMessage);
                context.Response.Flush();
                context.Response.Close();
            }
        }

        /// <summary>
        /// Copies the stream in 4096-byte chunks until Read returns 0; File.Create replaces any
        /// existing file.
        /// </summary>
        private void saveStreamToFile(string filePath, Stream inputStream) {
            using (FileStream writer = File.Create(filePath)) {
                byte[] bytes = new byte[4096];
                int numBytes;
                while ((numBytes = inputStream.Read(bytes, 0, bytes.Length)) != 0) {
                    writer.Write(bytes, 0, numBytes);
                }
                writer.Flush();
            }
        }

        /// <summary>
        /// Returning false makes ASP.NET use a new handler instance for each request.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }

        /// <summary>
        /// Parses with no XmlResolver, so external references are not fetched, writes the document
        /// indented as UTF-16 into memory, and reads it back from the start as a string.
        /// </summary>
        static string IndentXMLString(string xml) {
            using (MemoryStream ms = new MemoryStream()) {
                using (XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.Unicode)) {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    try {
                        doc.LoadXml(xml);
                        xtw.Formatting = Formatting.Indented;
                        doc.WriteContentTo(xtw);
                        xtw.Flush();
                        ms.Seek(0, SeekOrigin.Begin);
                        StreamReader sr = new StreamReader(ms);
                        return sr.ReadToEnd();
                    }
                    catch (Exception) {
                        throw;
                    }
                }
            }
        }

   
   
  }
}
