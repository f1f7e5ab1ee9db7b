// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader (the LumenWorks "Fast CSV Reader", NuGet LumenWorksCsvReader),
// which is not served here. It has only the members ImportOutputFromCsv calls, written from that caller;
// the parsing is handed on to CsvHelper's CsvParser.
using System;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly CsvParser parser;
        private readonly bool hasHeaders;
        private string[] headers;
        private string[] record;

        /// <summary>
        /// Reads <paramref name="reader"/> (disposed with this reader) as records of fields split by <paramref name="delimiter"/>;
        /// with <paramref name="hasHeaders"/> the first record holds the field names.
        /// </summary>
        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter.ToString(),
                HasHeaderRecord = hasHeaders,
                TrimOptions = TrimOptions.Trim,
                BadDataFound = null
            };
            parser = new CsvParser(reader, configuration);
            this.hasHeaders = hasHeaders;
        }

        /// <summary>
        /// The field names of the header record; empty when the reader has no headers or the input is empty.
        /// </summary>
        public string[] GetFieldHeaders()
        {
            if (headers == null)
            {
                headers = hasHeaders && parser.Read() ? parser.Record : new string[0];
            }
            return headers;
        }

        /// <summary>
        /// Moves to the next data record; false at the end of the input.
        /// </summary>
        public bool ReadNextRecord()
        {
            GetFieldHeaders();
            record = parser.Read() ? parser.Record : null;
            return record != null;
        }

        /// <summary>
        /// The field at index <paramref name="field"/> of the current record.
        /// </summary>
        public string this[int field]
        {
            get
            {
                if (record == null)
                {
                    throw new InvalidOperationException("No current record: call ReadNextRecord first.");
                }
                if (field < 0 || field >= record.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(field), field,
                        string.Format("Record {0} has {1} fields.", parser.Row, record.Length));
                }
                return record[field];
            }
        }

        public void Dispose()
        {
            parser.Dispose();
        }
    }
}
