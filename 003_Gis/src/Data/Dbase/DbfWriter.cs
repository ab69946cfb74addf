using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;


namespace Gis.Data.Dbase
{
    /// <summary>
    /// This class can write rows of values to a .dbf file.
    /// </summary>
    internal class DbfWriter : IDisposable
    {
        /// <summary>
        /// The value to use for each byte in a field that should remain empty.
        /// </summary>
        private const byte ValueToUseForEmptyBytes = (byte)255;

        /// <summary>
        /// The name of the file to write to.
        /// </summary>
        private string m_filename;

        /// <summary>
        /// The columns that were used to create the file.
        /// </summary>
        private DataColumn[] m_columns;

        /// <summary>
        /// The stream used to write the file.
        /// </summary>
        private BinaryWriter m_writer;

        /// <summary>
        /// The number of records that this instance has written to the file.
        /// </summary>
        private int m_numRecordsWritten;

        /// <summary>
        /// Whether the Flush() method has been called or not.
        /// </summary>
        private bool m_hasBeenFlushed;

        /// <summary>
        /// Whether Close has been called or not.
        /// </summary>
        private bool m_hasBeenClosed;

        /// <summary>
        /// Creates or overwrites the file and writes the header at once. Until Close or Dispose
        /// runs, the file's record count stays zero.
        /// </summary>
        public DbfWriter(string filename, DataColumn[] columns)
        {
            Initialize(filename, columns);
        }

        /// <summary>
        /// Writes the file header.
        /// </summary>
        private void WriteHeader()
        {
            // Write the version number
            m_writer.Write((byte)3);

            // Write the date of the last modification
            DateTime now = DateTime.Now;
            // The year is stored as an offset from 1900 in a single byte.
            m_writer.Write((byte)(now.Year - 1900));
            m_writer.Write((byte)now.Month);
            m_writer.Write((byte)now.Day);

            // Write a place holder that will be re-written out when we know
            // how many records these files are going to contain.
            m_writer.Write((int)0);

            // Write the number of bytes in the header
            short bytesInHeader =
                (short)(32 * m_columns.Length + 33);
            // The 32-byte file header, 32 bytes per column and the 0x0D terminator. For example,
            // three columns give 32 + 32 * 3 + 1 = 129.
            m_writer.Write(bytesInHeader);

            // Write the number of bytes in a record.  
            short bytesInRecord =
                0;
            // This is a zero placeholder. The real record width is written back after the column
            // loop, once every field length has been summed.
            m_writer.Write(bytesInRecord);

            // Write 17 bytes of padding out
            WriteNullBytes(17);

            m_writer.Write((byte)3);

            // Write 2 bytes of padding out
            WriteNullBytes(2);

            // Write out the columns. Each record starts with a one-byte deletion flag.
            int totalBytesPerRecord = 1;
            // Descriptors are written in the order of m_columns, and WriteObject writes each row's
            // values in that same order, so the two must stay in step.
            foreach (DataColumn col in m_columns)
            {
                // Write the column name
                m_writer.Write(PadOutStringToByteArray(col.ColumnName, 11));

                // Write the field type
                char fieldType = 'C';
                if (col.DataType == typeof(System.Boolean))
                {
                    fieldType = 'L';
                }
                else if (col.DataType == typeof(System.DateTime))
                {
                    fieldType = 'D';
                }
                else if (col.DataType == typeof(System.Double))
                {
                    fieldType = 'N';
                }
                else if (col.DataType == typeof(System.Single))
                {
                    fieldType = 'F';
                }
                else if (col.DataType == typeof(System.Int16) ||
                    col.DataType == typeof(System.Int32) ||
                    col.DataType == typeof(System.Int64))
                {
                    fieldType = 'N';
                }
                m_writer.Write((byte)fieldType);

                // Write the offset as a 4 byte value.
                m_writer.Write((int)0);

                // Write the field lengths
                byte numBytes = GetFieldLength(col.DataType);
                // Running sum of field widths after the flag byte. For example, a string column (255)
                // plus a double column (18) gives 274.
                totalBytesPerRecord += (int)numBytes;
                m_writer.Write((byte)numBytes);

                // Write the number of decimals if this is a float or a double.  
                byte numDecPlaces = 0;
                if (col.DataType == typeof(System.Single) ||
                    col.DataType == typeof(System.Double))
                {
                    // Only Single and Double columns declare five decimals; every other type
                    // declares none.
                    numDecPlaces = 5;
                }
                m_writer.Write((byte)numDecPlaces);

                // Write 2 bytes of null out
                WriteNullBytes(2);

                // Write workarea ID
                m_writer.Write((byte)1);

                // Write 2 bytes of null out
                WriteNullBytes(2);

                // Write SET FIELDS flag
                m_writer.Write((byte)0);

                // Write 7 bytes of null out
                WriteNullBytes(7);

                // Write index field flag
                m_writer.Write((byte)0);
            }

            // Field descriptor terminator
            m_writer.Write((byte)0x0D);

            // Seek back the the position where the 
            // row length is supposed to go and write it out.
            m_writer.Seek(10, SeekOrigin.Begin);
            // The record width is only known after the loop, so it is written back at offset 10.
            // Writing then returns to the end so rows follow the descriptors.
            m_writer.Write((int)totalBytesPerRecord);
            m_writer.Seek(0, SeekOrigin.End);
        }

        /// <summary>
        /// Closes the file, which writes the number of records written
        /// to the file, if requested.
        /// </summary>
        private void Flush(bool closeFile)
        {
            // Only the first call does anything. Later calls, including a second Dispose, return
            // without touching the file.
            if (m_hasBeenFlushed == false)
            {
                if (closeFile == true)
                {
                    Close();
                }
                m_hasBeenFlushed = true;
            }
        }

        /// <summary>
        /// Gets the length for the field (fixed length)
        /// </summary>
        /// <returns></returns>
        private byte GetFieldLength(System.Type t)
        {
            if (t == typeof(string))
            {
                // Strings and any unmatched type get 255, the largest width a single length byte
                // can hold.
                return ValueToUseForEmptyBytes;
            }
            else if (t == typeof(System.Double))
            {
                return (byte)18;
            }
            else if (t == typeof(System.Single) || t == typeof(System.Single))
            {
                return (byte)20;
            }
            else if (t == typeof(System.Boolean))
            {
                return (byte)1;
            }
            else if (t == typeof(System.DateTime))
            {
                return (byte)8;
            }
            else if (t == typeof(System.Int16))
            {
                // These widths fit the longest text of each type, sign included: "-32768" is 6
                // characters and "-2147483648" is 11.
                return (byte)6;
            }
            else if (t == typeof(System.Int32))
            {
                return (byte)11;
            }
            else if (t == typeof(System.Int64))
            {
                return (byte)21;
            }
            return ValueToUseForEmptyBytes;
        }

        /// <summary>
        /// Initializes this class and that actual work of creating the .dbf
        /// file.
        /// </summary>
        /// <param name="columns"></param>
        private void Initialize(string filename, DataColumn[] columns)
        {
            SetHasBeenClosed(false);
            m_filename = filename;
            FileStream stream = new FileStream(m_filename, FileMode.Create);
            m_writer = new BinaryWriter(stream);
            m_columns = columns;
            WriteHeader();
        }

        /// <summary>
        /// Takes in a string and then either truncates it to be shorter than 
        /// or equal to the desired length.  Or, it will add enough nul ('\0')
        /// characters to make it the desired length.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        private string PadOutString(string s, byte maxLength)
        {
            // If the string is longer than the max length then truncate it
            if (s.Length > maxLength)
            {
                // Characters past maxLength are dropped without error, so long values lose their
                // tail.
                return s.Substring(0, maxLength);
            }
            // If the string is shorter than the max length, then pad it out
            // with nul ('\0') characters.
            else
            {
                return s.PadRight(maxLength, '\0');
            }
        }

        /// <summary>
        /// Writes the number of records to the file and then
        /// closes the file.
        /// </summary>
        private void CloseFile()
        {
            // This guard stops the record count from being written and the writer closed a second
            // time.
            if (IsClosed() == false)
            {
                SetHasBeenClosed(true);

                // Write the real number of records to the file
                m_writer.Seek(4, SeekOrigin.Begin);
                m_writer.Write((int)m_numRecordsWritten);

                // Close the file with the underlying stream too.
                m_writer.Close();
                m_writer = null;
            }
        }

        /// <summary>
        /// Sets private members.
        /// </summary>
        /// <param name="hasBeenClosed"></param>
        private void SetHasBeenClosed(bool hasBeenClosed)
        {
            m_hasBeenClosed = hasBeenClosed;
        }

        /// <summary>
        /// Checks the data type of the object and then writes it out to 
        /// the file correctly.
        /// </summary>
        /// <param name="o"></param>
        private void WriteObject(Dictionary<string, object> o)
        {
            if (IsClosed() == true)
            {
                throw new InvalidOperationException(
                    "Cannot write to a closed stream");
            }

            // Writing the header and closing the file both move the position, so each row seeks
            // back to the end first.
            m_writer.Seek(0, SeekOrigin.End);
            // Deletion flag: a space marks a live record.
            m_writer.Write((byte)' ');
            foreach (DataColumn col in m_columns)
            {
                // Every column needs a key in the row. Extra keys in the dictionary are ignored.
                if (!o.ContainsKey(col.ColumnName))
                {
                    throw new InvalidDataException(
                        "Row doesn't contain column " + col.ColumnName);
                }

                object val = o[col.ColumnName];
                if (val is double ||
                    val is Single ||
                    val is float)
                {
                    // "F5" under the invariant culture gives the five decimals the field declares
                    // and a '.' separator, so 3.14159 stays "3.14159", padded to the field width.
                    m_writer.Write(
                        PadOutStringToByteArray(
                        string.Format(CultureInfo.InvariantCulture, "{0:F5}", val),
                        GetFieldLength(col.DataType)));
                }
                else if (val is bool)
                {
                    // 'T' or 'F', padded to the column's width (1 for a Boolean column).
                    m_writer.Write(PadOutStringToByteArray(((bool)val == true) ? "T" : "F", GetFieldLength(col.DataType)));
                }
                else if (val is Int16 ||
                    val is Int32 ||
                    val is Int64)
                {
                    m_writer.Write(
                        PadOutStringToByteArray(
                        string.Format("{0}", val),
                        GetFieldLength(col.DataType)));
                }
                else if (val is DateTime)
                {
                    DateTime dt = (DateTime)val;
                    // Always eight digits (year, month, day) with no separators, padded to the
                    // column's width (8 for a DateTime column).
                    m_writer.Write(PadOutStringToByteArray(
                        dt.ToString("yyyyMMdd", CultureInfo.InvariantCulture), GetFieldLength(col.DataType)));
                }
                else
                {
                    // Strings, nulls and any other type land here. A null formats as an empty
                    // string and so fills its column's width with nul characters.
                    m_writer.Write(PadOutStringToByteArray(
                        string.Format(CultureInfo.InvariantCulture,
                        "{0}", val),
                        GetFieldLength(col.DataType)));
                }
            }
            // The count rises only after every column of the row has been written.
            m_numRecordsWritten++;
        }

        /// <summary>
        /// Writes a number of padding bytes out.
        /// </summary>
        /// <param name="numBytes"></param>
        private void WriteNullBytes(int numBytes)
        {
            for (int i = 0; i < numBytes; i++)
            {
                m_writer.Write((byte)0);
            }
        }


        /// <summary>
        /// Converts a string into UTF-8 bytes, dropping whole characters from its end until
        /// they fit and padding with nul bytes to exactly the specified length.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        private byte[] PadOutStringToByteArray(string s, byte maxLength)
        {
            s = PadOutString(s, maxLength);
            while (System.Text.Encoding.UTF8.GetByteCount(s) > maxLength || (s.Length > 0 && char.IsHighSurrogate(s[s.Length - 1])))
                s = s.Substring(0, s.Length - 1);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
            Array.Resize(ref bytes, maxLength);
            return bytes;
        }

        #region Public Members

        /// <summary>
        /// Releases the file by disposing this instance.
        /// </summary>
        protected void ReleaseResources()
        {
            Dispose();
        }

        /// <summary>
        /// Flushes the remaining records out to the file and then
        /// closes the file.
        /// </summary>
        public void Dispose()
        {
            // Passing true closes the file, which writes the record count. If Close was already
            // called, nothing is written again.
            Flush(true);
            System.GC.SuppressFinalize(this); 
        }

        /// <summary>
        /// Writes the record to the file.
        /// </summary>
        /// <param name="o"></param>
        public void WriteRow(Dictionary<string, object> o)
        {
            WriteObject(o);
        }

        /// <summary>
        /// Whether the stream is closed for writing or not.
        /// </summary>
        /// <returns></returns>
        public bool IsClosed()
        {
            return m_hasBeenClosed;
        }

        /// <summary>
        /// Writes the number of records out to the file and then
        /// closes the file.
        /// </summary>
        public void Close()
        {
            CloseFile(); 
        }
        #endregion
    }
}
