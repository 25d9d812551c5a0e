namespace Extensions.SharedFiles
{
    /// <summary>
    /// Provides the API for progress reporting.
    /// </summary>
    public interface IProgress
    {
        /// <summary>
        /// Gets or sets the progress percentage.
        /// </summary>
        double PercentComplete { get; set; }
    }
}
