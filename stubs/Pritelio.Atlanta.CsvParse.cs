// Stand-in for the maker's Pritelio.Atlanta.CsvParse library, which cannot be had: only the
// members this project calls, written from its callers. Fields are split by the framework's
// TextFieldParser.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;

namespace Pritelio.Atlanta.CsvParse
{
    /// <summary>
    /// Reads delimited records; quoted fields may hold delimiters and doubled quotes.
    /// </summary>
    public class CsvReader : IDisposable
    {
        private readonly TextFieldParser parser;
        private readonly string[] headers;
        private string[] record;

        public CsvReader(TextReader reader, bool hasHeaders, int bufferSize)
            : this(reader, hasHeaders, ',', bufferSize)
        {
        }

        /// <summary>
        /// The buffer size is left to the parser.
        /// </summary>
        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, int bufferSize)
        {
            parser = new TextFieldParser(reader) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true };
            parser.SetDelimiters(delimiter.ToString());
            headers = hasHeaders ? parser.ReadFields() ?? new string[0] : new string[0];
        }

        /// <summary>
        /// -1 when no header has the name.
        /// </summary>
        public int GetFieldIndex(string name)
        {
            return Array.IndexOf(headers, name);
        }

        public bool ReadNextRecord()
        {
            record = parser.ReadFields();
            return record != null;
        }

        public string this[int field]
        {
            get { return record[field]; }
        }

        public void Dispose()
        {
            parser.Close();
        }
    }

    public static class CsvFormatSniffer
    {
        private static readonly char[] delimiters = { ',', ';', '\t' };

        /// <summary>
        /// Reads the file to find its list separator (comma, semicolon or tab: the one whose
        /// header holds most of the named columns) and its decimal separator ('.' unless a
        /// numeric column's value holds a ','). The reader is left at its end.
        /// </summary>
        public static CultureInfo SniffCultureFromFile(TextReader reader, IEnumerable<string> numericColumnNames, IEnumerable<string> textColumnNames)
        {
            var header = reader.ReadLine() ?? string.Empty;
            var names = numericColumnNames.Concat(textColumnNames).ToList();
            var delimiter = delimiters.OrderByDescending(d => Fields(header, d).Count(names.Contains))
                                      .ThenByDescending(d => Fields(header, d).Length).First();
            var headerFields = Fields(header, delimiter);
            var numericIndexes = numericColumnNames.Select(name => Array.IndexOf(headerFields, name)).Where(i => i >= 0).ToList();

            var decimalSeparator = ".";
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var fields = Fields(line, delimiter);
                if (numericIndexes.Any(i => i < fields.Length && fields[i].Contains(",")))
                {
                    decimalSeparator = ",";
                }
            }

            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.TextInfo.ListSeparator = delimiter.ToString();
            culture.NumberFormat.NumberDecimalSeparator = decimalSeparator;
            culture.NumberFormat.NumberGroupSeparator = decimalSeparator == "," ? "." : ",";
            return culture;
        }

        private static string[] Fields(string line, char delimiter)
        {
            return line.Split(delimiter).Select(field => field.Trim('"')).ToArray();
        }
    }
}
