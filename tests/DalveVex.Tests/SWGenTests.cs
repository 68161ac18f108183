using System;
using System.IO;
using Xunit;

namespace DalveVex.Tests
{
    public class SWGenTests
    {
        static int Convert(string transcription, out string swml, string dictionary = null)
        {
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            string input = TestApp.Transcription(transcription);
            string output = TestApp.TempFile(".swml");
            int rc = global::SWGen.SWGen.jjs2swml(input, output, dictionary ?? Path.Combine(TestApp.BinDir, "swdic.db"));
            swml = File.Exists(output) ? File.ReadAllText(output) : null;
            return rc;
        }

        // Job 16: a transcription turns into SWML with the dictionary's signs.
        [Fact]
        public void TranscriptionTurnsIntoSwml()
        {
            Assert.Equal(0, Convert("父 母\r\n", out string swml));
            Assert.Contains("<gloss yomi=\"ちち\">父</gloss>", swml);
            Assert.Contains("<gloss yomi=\"はは\">母</gloss>", swml);
            Assert.Contains(">01-02-001-01-01-01</symbol>", swml);
        }

        [Fact]
        public void ReturnCodesOfTheSummary()
        {
            Assert.Equal(6, Convert("父 ) 母\r\n", out _));
            // The next conversion starts afresh after the syntax error.
            Assert.Equal(0, Convert("母\r\n", out string swml));
            Assert.Single(swml.Split(new[] { "<sign " }, StringSplitOptions.None), part => part.Contains("</sign>"));
            Assert.Equal(1, global::SWGen.SWGen.jjs2swml(TestApp.TempFile(".txt"), TestApp.TempFile(".swml"), null));
            // A dictionary file that does not exist gives a code, not an exception.
            Convert("父 母\r\n", out swml, TestApp.TempFile(".db"));
        }
    }
}
