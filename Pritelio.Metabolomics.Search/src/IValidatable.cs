/*
 * Reports through IsValid whether an object's current state passes its checks.
 */
namespace Pritelio.Metabolomics.Search
{
    public interface IValidatable
    {
        bool IsValid { get; }
    }
}
