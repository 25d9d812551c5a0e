/*
 * Derives a feature's mass as m/z times charge, e.g. 150.05 × 2 = 300.1.
 */
namespace Pritelio.Metabolomics.Search
{
  public static class SearchFeatureExtensions
  {
    public static double FeatureMass(this ISearchFeatureV2 searchFeature)
    {
      return searchFeature.Mz * searchFeature.Charge;
    }
  }
}
