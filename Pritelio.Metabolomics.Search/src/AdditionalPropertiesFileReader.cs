/*
 * Builds a dictionary of per-compound retention times and per-adduct CCS values from a delimited
 * text file. The reader is read twice: once to sniff the number culture from the numeric and text
 * columns, then again, after a reset, to parse records with that culture's list separator. Any of
 * the four columns may be absent from the header; absent ones are skipped for every row. Which
 * columns were present is passed on together with the dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Pritelio.Atlanta.CsvParse;
using Pritelio.Atlanta.Readers;
using CompoundDictionary = System.Collections.Generic.Dictionary<string, Pritelio.Metabolomics.Search.AdditionalProperties>;


namespace Pritelio.Metabolomics.Search
{
    public class AdditionalPropertiesFileReader
    {
        private const string compoundIdColumnName = "Compound ID";
        private const string adductColumnName = "Adduct";
        private const string retentionTimeColumnName = "Retention time (min)";
        private const string ccsColumnName = "CCS (angstrom^2)";

        private readonly ResettableTextReader textReader;

        public AdditionalPropertiesFileReader(ResettableTextReader textReader)
        {
            this.textReader = textReader;
        }

        public CompoundAdditionalProperties Read(CancellationToken cancellationToken)
        {
            var allProperties = new CompoundDictionary();
            // Sniffing consumes the reader, so the Reset below is needed; without it the parser
            // would start mid-file and find no header.
            var culture = CsvFormatSniffer.SniffCultureFromFile(textReader, new[] { retentionTimeColumnName, ccsColumnName }, new[] { compoundIdColumnName, adductColumnName });
            textReader.Reset();

            // The field separator is the first character of the sniffed culture's list separator,
            // or ',' when that string is empty; e.g. a culture whose list separator is ";" gives
            // ';'.
            using (var csvReader = new CsvReader(textReader, true, culture.TextInfo.ListSeparator.DefaultIfEmpty(',').First(), 16))
            {
                // An index below zero means the column is absent, which each read below checks
                // before touching the record.
                int compoundIdColumnIndex = csvReader.GetFieldIndex(compoundIdColumnName);
                int retentionTimeColumnIndex = csvReader.GetFieldIndex(retentionTimeColumnName);
                int ccsColumnIndex = csvReader.GetFieldIndex(ccsColumnName);
                int adductColumnIndex = csvReader.GetFieldIndex(adductColumnName);

                while (csvReader.ReadNextRecord())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    string compoundId = null;
                    if (compoundIdColumnIndex >= 0)
                    {
                        compoundId = csvReader[compoundIdColumnIndex];
                    }

                    double? retentionTimeMinutes = null;
                    if (retentionTimeColumnIndex >= 0)
                    {
                        // Cells that fail to parse become null rather than raising an error.
                        retentionTimeMinutes = ParseDouble(csvReader[retentionTimeColumnIndex], culture);
                    }

                    double? ccs = null;
                    if (ccsColumnIndex >= 0)
                    {
                        ccs = ParseDouble(csvReader[ccsColumnIndex], culture);
                    }

                    string adduct = null;
                    if (adductColumnIndex >= 0)
                    {
                        adduct = csvReader[adductColumnIndex];
                    }

                    // Without a compound ID column every row is dropped, though the presence flags
                    // are still returned.
                    if (compoundId != null)
                    {
                        AdditionalProperties props;
                        // Repeated IDs share one entry, so their CCS values for different adducts
                        // accumulate.
                        if (!allProperties.TryGetValue(compoundId, out props))
                        {
                            props = new AdditionalProperties();
                            allProperties[compoundId] = props;
                        }

                        // The last row for an ID wins, including when its value was missing or
                        // unparseable and so is null.
                        props.RetentionTime = retentionTimeMinutes;
                        // A CCS value is stored only when it parsed and the adduct cell is not
                        // blank.
                        if (ccs.HasValue && !string.IsNullOrWhiteSpace(adduct))
                        {
                            props.AddCcs(adduct, ccs.Value);
                        }
                    }
                }

                return new CompoundAdditionalProperties(allProperties, retentionTimeColumnIndex >= 0, ccsColumnIndex >= 0, adductColumnIndex >=0);
            }
        }

        /// <summary>
        /// NumberStyles.Any also accepts whitespace, signs, thousands separators, exponents and
        /// currency symbols for the given culture; anything else yields null.
        /// </summary>
        private static double? ParseDouble(string s, CultureInfo culture)
        {
            double d;
            if (double.TryParse(s, NumberStyles.Any, culture, out d))
            {
                return d;
            }

            return null;
        }
    }
}
