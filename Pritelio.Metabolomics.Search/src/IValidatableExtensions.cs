/*
 * Combines each validatable's IsValid changes into one observable that emits true only when the
 * latest value from every validatable is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUI;

namespace Pritelio.Metabolomics.Search
{
    public static class IValidatableExtensions
    {
        public static IObservable<bool> AllValid(this IEnumerable<IValidatable> validatables)
        {
            return validatables.Select(validatable => validatable.WhenAny(v => v.IsValid, x => x.Value))
                       .CombineLatest(bools => bools.Aggregate(true, (agg, val) => agg && val));
        }
    }
}
