/*
 * Turns a set of isotopes into an intensity vector indexed by extra neutron count, then formats
 * such vectors as text and scores how alike two of them are. SimilarityScore pads the shorter
 * vector with zeros before comparing position by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Darlington.Interfaces;

namespace Pritelio.Metabolomics.Search
{
	public class IsotopeDistribution : IIsotopeDistribution
	{
		public IsotopeDistribution(IEnumerable<Isotope> isotopes)
		{
			var normalisedIsotopes = isotopes.Normalize(100);
			// The array holds one slot per extra neutron count up to the highest one, so counts
			// absent from the input stay 0. If two isotopes share a count, the later one
			// overwrites the earlier. An empty input makes Max throw.
			var abundances = new double[normalisedIsotopes.Max(i => i.ExtraNeutronCount) + 1];
			normalisedIsotopes.ForEach(isotope => abundances[isotope.ExtraNeutronCount] = isotope.Abundance);
			NormalisedIntensities = abundances;
			// Taken from the raw isotopes, not the normalised ones.
			BasePeakIntensity = isotopes.Max(i => i.Abundance);
		}

		public IEnumerable<double> NormalisedIntensities { get; private set; }

		public double BasePeakIntensity { get; private set; }
	}

	public static class IsotopeDistributionExtensions
	{
		public static string Format(this IIsotopeDistribution ratio)
		{
			// Each value gets three significant digits, and every value after the first is
			// prefixed with a hyphen. For example, 100, 45.678 and 12 give "100-45.7-12".
			var format = "{0:g3}";
			var stringBuilder = new System.Text.StringBuilder();
			foreach (double intensity in ratio.NormalisedIntensities)
			{
				stringBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, format, intensity);
				format = "-{0:g3}";
			}
			return stringBuilder.ToString();
		}

		public static double? SimilarityScore(this IIsotopeDistribution ratio1, IIsotopeDistribution ratio2)
		{
			var intensities1 = ratio1.NormalisedIntensities.ToList();
			var intensities2 = ratio2.NormalisedIntensities.ToList();

			PadShortestList(intensities1, intensities2);

			var count = intensities1.Count;
			if (count < 1)
				return null;

			double sum = 0;
			double sumdiff = 0;

			for (int i = 0; i < count; i++)
			{
				var intensity1 = intensities1[i];
				var intensity2 = intensities2[i];

				sum += Math.Max(intensity1, intensity2);
				sumdiff += Math.Abs(intensity1 - intensity2);
			}
			// Example: [100, 50] against [100, 30, 10] pads to [100, 50, 0]. The sum of maxima is
			// 160 and the sum of differences is 30, so the score is 100 × (1 − 30/160) = 81.25.
			// Identical vectors give 100; if every value is 0 the division is 0/0 and the result
			// is NaN.
			return 100 * (1.0 - sumdiff / sum);
		}

		private static void PadShortestList(List<double> list1, List<double> list2)
		{
			// The swap only renames the local references, so the zeros are appended to the
			// caller's shorter list itself.
			if (list2.Count > list1.Count)
			{
				var temp = list2;
				list2 = list1;
				list1 = temp;
			}
			if (list1.Count > list2.Count)
				list2.AddRange(new double[list1.Count - list2.Count]);
		}
	}
}
