namespace Extensions.SharedComponents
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

        /// <summary>
        /// Gets or sets a value indicating whether the progress has no known total.
        /// </summary>
        bool IsIndeterminate { get; set; }

        /// <summary>
        /// Gets or sets the title of the progress display.
        /// </summary>
        string Title { get; set; }
    }
}
