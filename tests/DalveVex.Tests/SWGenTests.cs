using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

        internal static string[] Glosses(string swml)
        {
            return Regex.Matches(swml, "<gloss[^>]*>([^<]*)</gloss>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>
        /// Adds signs the sample lacks to a dictionary: 会う twice (first with a position, then its
        /// plain form), 渡す (an upward arrow of the left hand, the hand after it) and 回す (an
        /// upward arrow, two direction-following hands after it).
        /// </summary>
        internal static void AddSigns(string dictionary)
        {
            object[][] signs = { new object[] { 11, "会う", "あいう", "R" }, new object[] { 12, "会う", "あう", "" },
                new object[] { 13, "渡す", "わたす", "" }, new object[] { 14, "回す", "まわす", "" } };
            object[][] spelling = { new object[] { 11, 1, "01-01-001-01-01-01", 60, 30, 1 }, new object[] { 12, 1, "01-02-001-01-01-01", 60, 30, 1 },
                new object[] { 13, 1, "01-03-001-01-01-09", 60, 30, 2 }, new object[] { 13, 2, "02-05-001-01-02-01", 60, 60, 0 },
                new object[] { 14, 1, "01-01-001-01-04-01", 60, 20, 1 }, new object[] { 14, 2, "01-02-001-01-04-02", 90, 25, 0 },
                new object[] { 14, 3, "02-05-001-01-01-01", 75, 60, 0 } };
            using (var conn = new SQLiteConnection("Data Source=" + dictionary + "; Version=3;"))
            {
                conn.Open();
                foreach (object[] row in signs)
                    Insert(conn, "INSERT INTO Signs (SignID, Gloss, Yomi, Position) VALUES (@0, @1, @2, @3)", row);
                foreach (object[] row in spelling)
                    Insert(conn, "INSERT INTO Spelling (SignID, SubID, SSS, pos_x, pos_y, hand) VALUES (@0, @1, @2, @3, @4, @5)", row);
            }
        }

        static void Insert(SQLiteConnection conn, string sql, object[] values)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        // Job 16: a transcription turns into SWML with the dictionary's signs.
        [Fact]
        public void TranscriptionTurnsIntoSwml()
        {
            Assert.Equal(0, Convert("父 母\r\n", out string swml));
            Assert.Contains("<gloss yomi=\"ちち\">父</gloss>", swml);
            Assert.Contains("<gloss yomi=\"はは\">母</gloss>", swml);
            Assert.Contains(">01-02-001-01-01-01</symbol>", swml);
            // Blank lines and trailing blanks give no sign; a chain a|b|c keeps all three signs.
            Assert.Equal(0, Convert("父 母 \r\n\r\n父|母|父\r\n", out swml));
            Assert.Equal(new[] { "父", "母", "父 | 母 | 父" }, Glosses(swml));
        }

        // A gloss with several entries takes its plain form; arrows turn toward the destination
        // and the hands after them follow.
        [Fact]
        public void SignsInflectTowardTheirDestination()
        {
            string dictionary = TestApp.CopyOfDictionary();
            AddSigns(dictionary);
            Assert.Equal(0, Convert("会う 渡す(2→R) 回す(1→R)\r\n", out string swml, dictionary));
            Assert.Equal(new[] { "会う", "渡す(2→R)", "回す(1→R)" }, Glosses(swml));
            Assert.Contains("<gloss yomi=\"あう\">", swml);
            // The left hand of 渡す is mirrored, as for a move from the far side to the right.
            Assert.Contains(">01-03-001-01-01-01</symbol>", swml);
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
