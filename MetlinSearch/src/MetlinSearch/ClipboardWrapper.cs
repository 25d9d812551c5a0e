namespace MetlinSearch
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    /// <summary>
    /// Wrapper for all operations related to System.Windows.Clipboard class.
    /// </summary>
    public class ClipboardWrapper : IClipboardWrapper
    {
        /// <summary>
        /// Sets the ANSI text to system clipboard.
        /// </summary>
        /// <param name="text">The value of the text parameter rather than System.Environment.NewLine.</param>
        public void SetText(string text)
        {
            var result = false;
            var wait = 0;
            // Retries only on COMException, until the summed random delays reach 3000 ms; any
            // other exception escapes at once.
            while (!result && wait < 3000)
            {
                try
                {
                    Clipboard.Clear();
                    Clipboard.SetText(text);
                    result = true;
                }
                catch (COMException)
                {
                    // Each delay is 0 to 1000 ms, seeded from the current millisecond.
                    int delay = Convert.ToInt32(new Random(DateTime.Now.Millisecond).NextDouble() * 1000);
                    System.Threading.Thread.Sleep(delay);
                    wait += delay;
                }
            }

            if (!result)
            {
                // Thrown only after the retry budget is spent without a successful set.
                throw new OperationCanceledException();
            }
        }
    }
}
