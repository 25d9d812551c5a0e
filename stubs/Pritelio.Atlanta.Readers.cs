// Stand-in for the maker's Pritelio.Atlanta.Readers library, which cannot be had: only the
// members this project calls, written from its callers.
using System.IO;

namespace Pritelio.Atlanta.Readers
{
    /// <summary>
    /// A text reader over a seekable stream that can start again from the beginning.
    /// </summary>
    public class ResettableTextReader : TextReader
    {
        private readonly Stream stream;
        private readonly StreamReader reader;

        public ResettableTextReader(Stream stream)
        {
            this.stream = stream;
            reader = new StreamReader(stream);
        }

        public void Reset()
        {
            stream.Seek(0, SeekOrigin.Begin);
            reader.DiscardBufferedData();
            // The reader skips a byte-order mark on its first pass only, so it is skipped again here.
            if (reader.Peek() == '\uFEFF')
            {
                reader.Read();
            }
        }

        public override int Peek()
        {
            return reader.Peek();
        }

        public override int Read()
        {
            return reader.Read();
        }

        public override int Read(char[] buffer, int index, int count)
        {
            return reader.Read(buffer, index, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                reader.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
