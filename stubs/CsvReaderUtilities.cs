// Stand-in for Quarovan.Standard.IO.CsvReaderUtilities, a library of the maker that is not to be had.
// Only DetermineCultureForFile, which ImportOutputFromCsv calls.
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Quarovan.Standard.IO
{
    public static class CsvReaderUtilities
    {
        private static readonly Regex decimalNumber = new Regex(@"^[-+]?\d*([.,])\d+([eE][-+]?\d+)?$");

        /// <summary>
        /// The culture the numbers of a ';'-separated file are written in, worked out from its cells:
        /// Dutch (nl-NL) when more of its decimal numbers have a comma than a point, else InvariantCulture.
        /// </summary>
        public static CultureInfo DetermineCultureForFile(string fileName)
        {
            int commas = 0;
            int points = 0;
            foreach (string line in File.ReadLines(fileName))
            {
                foreach (string cell in line.Split(';'))
                {
                    Match match = decimalNumber.Match(cell.Trim().Trim('"'));
                    if (!match.Success)
                    {
                        continue;
                    }
                    if (match.Groups[1].Value == ",")
                    {
                        commas++;
                    }
                    else
                    {
                        points++;
                    }
                }
            }
            return commas > points ? CultureInfo.GetCultureInfo("nl-NL") : CultureInfo.InvariantCulture;
        }
    }
}
