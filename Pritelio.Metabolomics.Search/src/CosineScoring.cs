/*
 * Scores matched MS/MS fragment pairs by cosine similarity between the experiment and database
 * intensity vectors. Each intensity is first weighted by m/z squared times the square root of
 * intensity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
	public class CosineScoring
	{
		public double Score(IEnumerable<MsmsFragmentMatch> msmsFragmentMatches)
		{
			// The input is materialised once, because the dot product and both magnitudes each
			// enumerate it.
			var matches = msmsFragmentMatches as IList<MsmsFragmentMatch> ?? msmsFragmentMatches.ToList();
			var dotProduct = DotProduct(matches);
			// Written as !(x > 0), this returns 0 for a zero, negative or NaN dot product, which
			// also avoids dividing by a zero magnitude.
			if (!(dotProduct > 0))
			{
				return 0;
			}
			var vectorMagnitudeProduct = Magnitude(matches, x => x.ExperimentMsmsFragment) * Magnitude(matches, x => x.DatabaseMsmsFragment);
			return dotProduct / vectorMagnitudeProduct;
		}

		static double DotProduct(IEnumerable<MsmsFragmentMatch> msmsFragmentMatches)
		{
			return msmsFragmentMatches.Sum(x => WeightedIntensity(x.ExperimentMsmsFragment) * WeightedIntensity(x.DatabaseMsmsFragment));
		}

		static double Magnitude(IEnumerable<MsmsFragmentMatch> msmsFragmentMatches, Func<MsmsFragmentMatch, MsmsFragment> fragmentSelector)
		{
			return Math.Sqrt(msmsFragmentMatches.Sum(x => Math.Pow(WeightedIntensity(fragmentSelector(x)), 2)));
		}

		static double WeightedIntensity(MsmsFragment msmsFragment)
		{
			// For example, m/z 100 and intensity 16 give 10000 × 4 = 40000.
			return Math.Pow(msmsFragment.MassOverCharge, 2) * Math.Pow(msmsFragment.Intensity, 0.5);
		}
	}
}
