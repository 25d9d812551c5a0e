/*
 * Rescales isotope abundances so that the largest one equals a requested base-peak value.
 */
namespace Pritelio.Metabolomics.Search {
  using System.Collections.Generic;
  using System.Linq;

  public static class IsotopeExtensions {
    public static List<Isotope> Normalize(this IEnumerable<Isotope> isotopes, double basePeakAbundance) {
      var list = isotopes.ToList();
      // Example: abundances 0.7578 and 0.2422 with base 100 give a factor of about 131.96, so the
      // results are 100 and about 31.96. Max throws on an empty sequence.
      double abundanceFactor = basePeakAbundance/list.Max(i => i.Abundance);
      return list.Select(i => i.NormalizeAbundace(abundanceFactor)).ToList();
    }

    /// <summary>
    /// Scales the list in place so that its largest abundance is 100.
    /// </summary>
    public static void NormalizeInPlace(this List<Isotope> isotopes) {
      // The new list is built before Clear, so the entries are replaced by new Isotope objects in
      // the same order.
      var normalized = isotopes.Normalize(100);
      isotopes.Clear();
      isotopes.AddRange(normalized);
    }
  }
}
