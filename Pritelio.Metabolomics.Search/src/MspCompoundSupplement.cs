/*
 * Holds one library record: named text fields with case-insensitive keys, each able to hold
 * several values, plus an accumulated peak list. The search engine reads CompoundIds to find a
 * candidate's records, Adduct to filter its adducts, and Peaks as the database spectrum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Metabolomics.Data;

namespace Pritelio.Metabolomics.Search
{
	public class MspCompoundSupplement : ICompoundSupplement
	{
		private readonly IDictionary<string, List<string>> fields = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<DatabaseMsmsFragment> peaks = new List<DatabaseMsmsFragment>();

		public void SetField(string key, string value)
		{
			List<string> list;
			// Repeated keys append values rather than replacing them.
			if (!fields.TryGetValue(key, out list))
			{
				list = new List<string>();
				fields.Add(key, list);
			}
			list.Add(value);
		}

		public IEnumerable<string> GetField(string key)
		{
			List<string> result;
			// A missing key yields an empty sequence, never null.
			return fields.TryGetValue(key, out result) ? result : Enumerable.Empty<string>();
		}

		public bool HasField(string key)
		{
			return fields.ContainsKey(key);
		}

		public void AppendPeakData(IEnumerable<DatabaseMsmsFragment> peaksData)
		{
			peaks.AddRange(peaksData);
		}

		public IEnumerable<DatabaseMsmsFragment> Peaks { get { return peaks; } }

		/// <summary>
		/// The guesser recomputes this on every read.
		/// </summary>
		public string Adduct { get { return CompoundSupplementAdductGuesser.GuessAdduct(this); } }

		public IEnumerable<string> CompoundIds(string candidateIdFieldName)
		{
			return GetField(candidateIdFieldName);
		}
	}
}
