namespace MetlinSearch
{
    /// <summary>
    /// This interface to provide the operations of windows clipboard class for testability.
    /// </summary>
    public interface IClipboardWrapper
    {
        /// <summary>
        /// Sets the ANSI text to system clipboard.
        /// </summary>
        /// <param name="text">The value of the text parameter rather than System.Environment.NewLine.</param>
        void SetText(string text);
    }
}
