/*
 * Appends experiment records to three CSV files under ./data/: screen timings, per-participant
 * condition details and betting rows. The constructor opens all three writers for the life of the
 * object, writing a header row only when a file is new. Callers set the public properties first,
 * then a Write method turns their current values into one comma-separated row, so values carry
 * into later rows until replaced. CloseFiles must run at the end to flush and release the writers.
 */
using System;
using System.IO;

namespace ConfidenceStudy
{
    /*
     * CSVLogger logs three types of data.
     *  1) Enter and leave webpages with timestamps
     *  2) Condition, ethnicity, etc.
     *  3) Betting task data
     */
    class CSVLogger
    {
        public CSVLogger()
        {
            // Create the data folder.
            if(!Directory.Exists(dataFolder)) {
                Directory.CreateDirectory(dataFolder);
            }

            // Write headers if we are starting a new file
            if (!File.Exists(screenTimesFile))
            {
                // A new StreamWriter creates the file, so the header is written once per file;
                // existing files keep their header and only get appended rows.
                screenTimes = new StreamWriter(screenTimesFile);
                screenTimes.WriteLine("PID,ScreenNum,ScreenType,ScreenData,TimeEnter,TimeLeave,TimeOnScreen");
            }
            // Note: we are opening the files in append mode
            else
            {
                screenTimes = File.AppendText(screenTimesFile);
            }

            if (!File.Exists(conditionDataFile))
            {
                conditionData = new StreamWriter(conditionDataFile);
                conditionData.WriteLine("PID,Condition,Ethnicity,Date,SystemDate,SystemTime,SettingsFile");
            }
            else
            {
                conditionData = File.AppendText(conditionDataFile);
            }

            if (!File.Exists(confidenceDataFile))
            {
                confidenceData = new StreamWriter(confidenceDataFile);
                confidenceData.WriteLine("PID,QuizType,Stage,Decile,Bet");
            }
            else
            {
                confidenceData = File.AppendText(confidenceDataFile);
            }
        }

        public string settingsFile {get;set;}
        public string participantID { get; set; }
        public string condition { get; set; }
        public string ethnicity { get; set; }

        public int screenNum { get; set; }
        public string screenType { get; set; }
        public string screenData { get; set; }
        public DateTime timeEnter { get; set; }
        public DateTime timeLeave { get; set; }
        public DateTime userDate { get; set; }
        public double timeOnScreen { get; set; }

        public string quizType { get; set; }
        public string stage { get; set; }
        

        // If folder structure changes, then this needs to be changed too
        private static string dataFolder = "./data/";
        /// <summary>
        /// Static initializers run in textual order, so dataFolder is already set when these paths
        /// are built.
        /// </summary>
        private static string screenTimesFile = dataFolder + "screenTimes.csv";
        private static string conditionDataFile = dataFolder + "conditionData.csv";
        private static string confidenceDataFile = dataFolder + "confidenceData.csv";

        // File handles for logging information
        private StreamWriter screenTimes;
        private StreamWriter conditionData;
        private StreamWriter confidenceData;
        
        /// <summary>
        /// Closing flushes buffered rows to disk; a Write call afterwards throws because the
        /// writers are disposed.
        /// </summary>
        public void CloseFiles()
        {
            screenTimes.Close();
            conditionData.Close();
            confidenceData.Close();
        }

        // PID,QuizType,Stage,Decile,Bet
        public void WriteConfidenceData(int decile, int bet)
        {
            // One row per decile, tagged with whatever quizType and stage were last assigned.
            confidenceData.WriteLine(participantID + "," + quizType + "," + stage + "," + decile + "," + bet);
        }
        
        // PID,Condition,Ethnicity,Date,SystemDate,SystemTime,SettingsFile
        public void WriteConditionData()
        {
            // userDate is set by the caller and logged beside the system clock's date and time;
            // all three use the current culture's short formats.
            conditionData.WriteLine(participantID
                + "," + condition
                + "," + ethnicity
                + "," + userDate.ToShortDateString()
                + "," + DateTime.Now.ToShortDateString()
                + "," + DateTime.Now.ToShortTimeString()
                + "," + settingsFile);
        }

        // PID,ScreenNum,ScreenType,ScreenData,TimeEnter,TimeLeave,TimeOnScreen
        public void WriteScreenTimes()
        {
            // timeOnScreen is whatever the caller computed; ExperimentController stores the
            // milliseconds between timeEnter and timeLeave.
            screenTimes.WriteLine(participantID
                + "," + screenNum
                + "," + screenType
                + "," + screenData
                + "," + timeEnter
                + "," + timeLeave
                + "," + timeOnScreen);
        }
    }
}
