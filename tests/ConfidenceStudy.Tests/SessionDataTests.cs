/*
 * xUnit tests that run the experiment's CSV logging in a fresh temporary working directory. The
 * first loads a YAML settings file through ExperimentController and checks the condition and
 * confidence files it writes. The second drives CSVLogger directly over seeded CSV files and
 * checks that new rows go below the old content without a repeated header.
 */
using System;
using System.IO;
using Xunit;

namespace ConfidenceStudy.Tests
{
    // Both tests change the working directory, where the logger opens ./data/, so they share one
    // class and run one after the other.
    public class SessionDataTests
    {
        /// <summary>
        /// A GUID-named folder under the temp path means each test starts with no data folder from
        /// an earlier run.
        /// </summary>
        private static string NewWorkingDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ConfidenceStudy.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        [Fact]
        public void SessionWritesItsConditionAndBettingRows()
        {
            string dir = NewWorkingDirectory();
            // Two imageDir settings are given, and the assertion below expects the later one,
            // ./img/, to become the image folder.
            File.WriteAllText("settings.yaml",
                "settings:\n" +
                "  - imageDir: ./first/\n" +
                "  - imageDir: ./img/\n" +
                "sequence:\n" +
                "  - type: Web\n" +
                "    start: https://example.com/?pid=@\n" +
                "    end: https://www.iana.org/\n" +
                "  - type: Bet\n" +
                "    title: Task\n" +
                "    instructions: Place all ten\n" +
                "    quiz: Quiz1\n" +
                "    stage: Before\n");

            // The fields are set directly, as the start window does, before LoadSettings and
            // RecordInitialData read them.
            ExperimentController controller = ExperimentController.Instance;
            controller.pid = "P7";
            controller.ethnicity = "E";
            controller.condition = 2;
            controller.date = new DateTime(2026, 3, 4);
            controller.LoadSettings("settings.yaml");
            controller.RecordInitialData();
            // Ten bets, one per decile. The expected rows pair entry i with decile i*10, so index
            // 3 with bet 3 becomes decile 30.
            controller.RecordBettingData(new[] { 0, 1, 2, 3, 4, 0, 0, 0, 0, 0 });
            // The files are read only after this call, so every row written above is on disk.
            controller.CloseFiles();

            Assert.Equal("./img/", controller.imageFolder);

            string[] condition = File.ReadAllLines(Path.Combine(dir, "data", "conditionData.csv"));
            Assert.Equal("PID,Condition,Ethnicity,Date,SystemDate,SystemTime,SettingsFile", condition[0]);
            Assert.Equal(2, condition.Length);
            // The date is written in the current culture's short date form. The SystemDate and
            // SystemTime fields that follow are not checked, only that the row ends with the
            // settings path.
            Assert.StartsWith("P7,2,E," + new DateTime(2026, 3, 4).ToShortDateString() + ",", condition[1]);
            Assert.EndsWith(",settings.yaml", condition[1]);

            // Quiz type and stage are set only by Next on a Bet screen, so they are empty here.
            string[] confidence = File.ReadAllLines(Path.Combine(dir, "data", "confidenceData.csv"));
            Assert.Equal("PID,QuizType,Stage,Decile,Bet", confidence[0]);
            // One header plus ten rows.
            Assert.Equal(11, confidence.Length);
            for (int i = 0; i < 10; i++)
            {
                // For i = 7 the expected line is P7,,,70,0, since only the first five bets are
                // nonzero.
                Assert.Equal("P7,,," + (i * 10) + "," + (i < 5 ? i : 0), confidence[i + 1]);
            }
        }

        [Fact]
        public void LoggerAppendsToExistingFilesWithoutSecondHeader()
        {
            string dir = NewWorkingDirectory();
            Directory.CreateDirectory("data");
            // Each file already holds its header and an OLD row, so the logger must add its rows
            // after OLD and write no second header.
            File.WriteAllText("data/screenTimes.csv", "PID,ScreenNum,ScreenType,ScreenData,TimeEnter,TimeLeave,TimeOnScreen\nOLD\n");
            File.WriteAllText("data/conditionData.csv", "PID,Condition,Ethnicity,Date,SystemDate,SystemTime,SettingsFile\nOLD\n");
            File.WriteAllText("data/confidenceData.csv", "PID,QuizType,Stage,Decile,Bet\nOLD\n");

            DateTime enter = new DateTime(2026, 3, 4, 10, 0, 0);
            CSVLogger logger = new CSVLogger();
            logger.participantID = "P8";
            logger.quizType = "Quiz1";
            logger.stage = "After";
            logger.screenNum = 1;
            logger.screenType = "Bet";
            logger.screenData = "Task";
            logger.timeEnter = enter;
            logger.timeLeave = enter.AddMilliseconds(2500);
            // timeOnScreen is set by hand to match the 2500 ms gap, and the expected row shows it
            // is written as given.
            logger.timeOnScreen = 2500;
            logger.WriteScreenTimes();
            // Decile 30 and bet 4 come last in the row, after the participant, quiz type and stage
            // set above.
            logger.WriteConfidenceData(30, 4);
            logger.CloseFiles();

            string[] screens = File.ReadAllLines(Path.Combine(dir, "data", "screenTimes.csv"));
            // The times are expected in DateTime's default ToString form, so this row depends on
            // the current culture.
            Assert.Equal(new[] { "PID,ScreenNum,ScreenType,ScreenData,TimeEnter,TimeLeave,TimeOnScreen", "OLD",
                "P8,1,Bet,Task," + enter + "," + enter.AddMilliseconds(2500) + ",2500" }, screens);
            Assert.Equal(new[] { "PID,QuizType,Stage,Decile,Bet", "OLD", "P8,Quiz1,After,30,4" },
                File.ReadAllLines(Path.Combine(dir, "data", "confidenceData.csv")));
            // No condition row was written, so this file must stay exactly as seeded.
            Assert.Equal(new[] { "PID,Condition,Ethnicity,Date,SystemDate,SystemTime,SettingsFile", "OLD" },
                File.ReadAllLines(Path.Combine(dir, "data", "conditionData.csv")));
        }
    }
}
