using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A feature of the host, as a search plug-in sees it.
    /// </summary>
    public interface ISearchFeatureV2
    {
        long IdentifierValue { get; }

        double Mz { get; }

        double StartMz { get; }

        double EndMz { get; }

        int Charge { get; }

        TimeSpan RetentionTime { get; }

        TimeSpan RetentionTimeWindow { get; }

        bool IncludeInSearch { get; }

        IEnumerable<IMsmsTraceHitV2> MsmsTraces { get; }
    }
}
