/*
 * Splits ASCII bytes into lines with LineReader. Each case reads until ReadLine returns null,
 * compares the lines, and checks that the reader has consumed every byte.
 */
using System.Collections.Generic;
using System.Text;
using Text.LineReading;
using Xunit;

namespace Any.Tests
{
    public class LineReaderTests
    {
        [Theory]
        [InlineData("a\r\nb\nc", new[] { "a", "b", "c" })]
        [InlineData("a\r\n\r\nb\n", new[] { "a", "", "b" })]
        [InlineData("", new string[0])]
        public void ReadLineSplitsOnLfAndDropsCr(string text, string[] expected)
        {
            var reader = new LineReader(Encoding.ASCII.GetBytes(text));
            var lines = new List<string>();
            for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                lines.Add(line.ToString());
            Assert.Equal(expected, lines);
            // ASCII is one byte per character, so the position equals the text length; for
            // "a\r\n\r\nb\n" it is 7.
            Assert.Equal(text.Length, reader.GetPosition());
        }
    }
}
