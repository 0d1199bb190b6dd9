/*
 * Checks the plain rules beneath the screens, without any taps: the score formula, tile lettering,
 * how a ScoreXML table sorts, ranks and trims, and that options and score tables come back intact
 * through XML text and through isolated storage. Tests in the "game" collection never run in
 * parallel with each other, so these file writes cannot collide with the screen tests. The last
 * test rewrites the stored options file and then saves the options it found back over it.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using DorsaRio;
using DorsaRio.DataClasses;
using Microsoft.Xna.Framework;
using Xunit;
using static Tiles.Tests.GameFixture;

namespace Tiles.Tests
{
    /// <summary>
    /// The rules the screens rest on: scoring, tile lettering, score tables and saved XML.
    /// </summary>
    [Collection("game")]
    public class RuleTests
    {
        [Fact]
        public void ScoreIsZeroWithoutTimeOrMovesAndFoldsDaysHoursMinutesIntoSeconds()
        {
            // The arguments are days, hours, minutes, seconds and moves, as the next two cases
            // show. No time with five moves gives 0, and one minute with no moves also gives 0.
            Assert.Equal(0, Helpers.calculateScore(0, 0, 0, 0, 5));
            Assert.Equal(0, Helpers.calculateScore(0, 0, 1, 0, 0));
            // One day plus five seconds is 86405 seconds. With one move the score is 100000
            // divided by seconds times moves.
            Assert.Equal(100000f / 86405f, Helpers.calculateScore(1, 0, 0, 5, 1), 3);
            // One hour, one minute and one second make 3661 seconds, and two moves double the
            // divisor.
            Assert.Equal(100000f / (3661f * 2f), Helpers.calculateScore(0, 1, 1, 1, 2), 3);
        }

        [Fact]
        public void LettersRunFromSingleToDoubleAndStopPastTheTable()
        {
            // Indexes 0 to 25 give one letter. From 26 they give two letters, and the first letter
            // advances every 26 (52 is BA). 155, EZ, is the last pair, and any index past it gives
            // a dash.
            Assert.Equal(new[] { "A", "Z", "AA", "AB", "BA", "EZ", "-" },
                new[] { 0, 25, 26, 27, 52, 155, 156 }.Select(Helpers.convertToLetter));
        }

        [Fact]
        public void RecordsSortHighToLowWithRanksAndKeepOnlyTheTop()
        {
            ScoreXML table = Table(10, 40, 20, 30);
            // Sorting also renumbers Rank from 1 in the new order.
            table.sortRecordsHighToLow();
            Assert.Equal(new float[] { 40, 30, 20, 10 }, table.Records.Select(r => r.Score));
            Assert.Equal(new[] { 1, 2, 3, 4 }, table.Records.Select(r => r.Rank));

            // A tie on score ranks the quicker record first, then the one with fewer moves.
            table = Table(Enumerable.Repeat(50f, 20).ToArray());
            for (int i = 0; i < 20; i++)
            {
                // Integer division makes pairs: i 0 and 1 take 19 seconds, and i 18 and 19 take
                // 10. Within a pair the later record has one move fewer.
                table.Records[i].TotalSeconds = 19 - i / 2;
                table.Records[i].TotalMoves = 20 - i;
            }
            table.sortRecordsHighToLow();
            // Each record is read as seconds times ten plus moves. The expected run 101, 102, 113,
            // 114 means 10 seconds with 1 move comes first, then 10 with 2, then 11 with 3, so
            // time decides and moves only break ties.
            Assert.Equal(Enumerable.Range(1, 20).Select(i => 100 + (i - 1) / 2 * 10 + i), table.Records.Select(r => r.TotalSeconds * 10 + r.TotalMoves));

            table = Table(10, 40, 20, 30);
            // The table is still unsorted here, yet the two highest survive ranked 1 and 2, so
            // trimming sorts before it cuts.
            table.keepTopRecords(2);
            Assert.Equal(new float[] { 40, 30 }, table.Records.Select(r => r.Score));
            Assert.Equal(new[] { 1, 2 }, table.Records.Select(r => r.Rank));

            // A count of zero leaves the table as it was; it does not empty it.
            table.keepTopRecords(0);
            Assert.Equal(2, table.Records.Count);
        }

        [Fact]
        public void BlankScoreTextGivesAnEmptyTable()
        {
            ScoreXML table = Table(10);
            // Whitespace-only text counts as no records: the record already in the table is
            // dropped, and no parse error comes out.
            table.initFromXML("  \n ");
            Assert.Empty(table.Records);
        }

        [Fact]
        public void OptionsAndScoresComeBackFromTheirXml()
        {
            GameData options = new GameData();
            options.gridSize = new Vector2(3, 3);
            options.soundOn = false;
            GameData read = new GameData();
            // A round trip through the options' own XML text, without touching storage.
            read.initFromXML(options.toXML());
            Assert.Equal((new Vector2(3, 3), false), (read.gridSize, read.soundOn));
            // A document whose DOCTYPE declares an entity is refused with
            // InvalidOperationException instead of being read.
            Assert.Throws<InvalidOperationException>(() => read.initFromXML("<?xml version=\"1.0\"?><!DOCTYPE GameData [<!ENTITY e \"x\">]><GameData/>"));

            ScoreXML table = new ScoreXML();
            table.fileName = "5x5_scores.xml";
            table.Records.Add(new ScoreRecord { Rank = 1, DatePlayed = "2026-12-14", Category = "Food", PuzzleName = "Mint", GridSize = "5x5",
                TotalMoves = 7, TotalDays = 1, TotalHours = 2, TotalMinutes = 3, TotalSeconds = 4, Score = 12.5f });
            ScoreXML fromText = new ScoreXML();
            // The same table is read back from its text here, and separately written to and read
            // from the store under its file name.
            fromText.initFromXML(table.toXML());
            Assert.True(table.saveAndroidFile());
            ScoreXML fromFile = new ScoreXML();
            fromFile.fileName = "5x5_scores.xml";
            Assert.True(fromFile.loadAndroidFile());
            foreach (ScoreXML copy in new[] { fromText, fromFile })
            {
                ScoreRecord r = Assert.Single(copy.Records);
                Assert.Equal((1, "2026-12-14", "Food", "Mint", "5x5", 7, 12.5f), (r.Rank, r.DatePlayed, r.Category, r.PuzzleName, r.GridSize, r.TotalMoves, r.Score));
                // TotalTime joins the four time parts: days, then two-digit hours, minutes and
                // seconds.
                Assert.Equal("1:02:03:04", r.TotalTime);
            }
        }

        [Fact]
        public void AStoredOptionsFileThatCannotBeReadLeavesTheOptionsAsTheyWere()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // The same file name GameData uses is overwritten below, so the options stored now are
            // loaded first and written back at the end.
            string saved = new GameData().fileName;
            GameData before = new GameData();
            before.loadAndroidFile();
            using (var writer = new System.IO.StreamWriter(store.CreateFile(saved)))
            {
                writer.Write("not xml");
            }
            GameData options = new GameData();
            options.gridSize = new Vector2(3, 3);
            // A file that is not XML makes the load return false and keeps the grid size set
            // beforehand.
            Assert.False(options.loadAndroidFile());
            Assert.Equal(new Vector2(3, 3), options.gridSize);

            store.DeleteFile(saved);
            // With no file at all, the load reports success but still changes nothing.
            Assert.True(options.loadAndroidFile());
            Assert.Equal(new Vector2(3, 3), options.gridSize);
            // Puts the stored options back, since the screen tests read them.
            before.saveAndroidFile();
        }
    }
}
