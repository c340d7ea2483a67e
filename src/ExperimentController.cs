using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using YamlDotNet.RepresentationModel;
using System.Windows.Threading;

namespace ConfidenceStudy
{
    /// <summary>
    /// Single shared instance holding the study settings and the screen sequence. Screens advance
    /// only through Next.
    /// </summary>
    public sealed class ExperimentController
    {
        private ExperimentController() {
            // -1 means no screen has been shown yet, so the first Next call logs nothing and moves
            // to screen 0.
            sequenceIndex = -1;
        }

        public static ExperimentController Instance
        {
            get
            {
                return instance;
            }
        }

        private string settingsFile;

        #region Settings

            public string pid { get; set; }
            public string ethnicity { get; set; }
            public int condition { get; set; }
            public DateTime date { get; set; }
            public int sequenceIndex { get; set; }
            public string imageFolder { get; set; }
            
            // Stores Web and Bet screens in string Dictionaries
            // Represented as a sequence in the config yaml file
            // Type - Web or Bet
            //  For Web - Start and End webpages
            //  For Bet - Title and Instructions
            private ArrayList sequenceData = new ArrayList();

        #endregion
        private CSVLogger logger = new CSVLogger();

        public void LoadSettings(string fileName)
        {
            settingsFile = fileName;

            using TextReader tr = new StreamReader(fileName);
            YamlStream ys = new YamlStream();
            ys.Load(tr);

            // Only the first YAML document is read. It must map "settings" and "sequence", or the
            // lookups below throw.
            var mapping = (YamlMappingNode)ys.Documents[0].RootNode;
            
            // STUDY SETTINGS
            var settings = (YamlSequenceNode)mapping.Children[new YamlScalarNode("settings")];
            // Every settings entry needs "imageDir". If several entries give one, the last one
            // wins.
            foreach (YamlMappingNode setting in settings)
            {
                imageFolder = setting.Children[new YamlScalarNode("imageDir")].ToString();
            }

            // SCREEN INFO
            var sequence = (YamlSequenceNode)mapping.Children[new YamlScalarNode("sequence")];
            // Screens are kept in file order, and that position is the screen number logged later.
            // A type other than Web or Bet is stored with only its "type" key.
            foreach (YamlMappingNode yamlScreen in sequence)
            {
                // Dictionary to store a single screen
                Dictionary<string, string> screen = new Dictionary<string, string>();

                // Type of screen: Web or Bet
                string type = yamlScreen.Children[new YamlScalarNode("type")].ToString();
                screen.Add("type", type);

                // Parse webpages
                if (type == "Web")
                {
                    string start = yamlScreen.Children[new YamlScalarNode("start")].ToString();
                    screen.Add("start", start);
                    string end = yamlScreen.Children[new YamlScalarNode("end")].ToString();
                    screen.Add("end", end);
                }

                // Parse Betting Task Screen
                else if (type == "Bet")
                {
                    string title = yamlScreen.Children[new YamlScalarNode("title")].ToString();
                    screen.Add("title", title);
                    string instructions = yamlScreen.Children[new YamlScalarNode("instructions")].ToString();
                    screen.Add("instructions", instructions);
                    string quiz = yamlScreen.Children[new YamlScalarNode("quiz")].ToString();
                    screen.Add("quiz", quiz);
                    string stage = yamlScreen.Children[new YamlScalarNode("stage")].ToString();
                    screen.Add("stage", stage);
                }

                sequenceData.Add(screen);
            }
        }

        // Displays the next screen in the sequence
        // Logs timing info for the currently displayed screen
        public void Next(Object sender)
        {
            // Only log if a screen was previously displayed
            if (sequenceIndex > -1)
            {
                // timeEnter was stamped at the end of the previous call, so this measures from
                // then until now. For example, 10:00:00.000 to 10:00:02.500 gives 2500 ms.
                logger.timeLeave = DateTime.Now;
                logger.timeOnScreen = (logger.timeLeave - logger.timeEnter).TotalMilliseconds;
                logger.WriteScreenTimes();
            }

            // Advancing past the last screen opens nothing new, but the sender still closes below.
            sequenceIndex++;

            // Checks to see if we have reached the end of the given screen sequence.
            if (sequenceIndex < sequenceData.Count)
            {
                Dictionary<string, string> screen = (Dictionary<string, string>)sequenceData[sequenceIndex];

                string type = "";
                screen.TryGetValue("type", out type);

                // IF: We have a Betting Task
                // THEN: Display the Betting Task
                if (type == "Bet")
                {
                    // Grab title and instructions for Bet Window
                    string title; 
                    screen.TryGetValue("title", out title);
                    string instructions; 
                    screen.TryGetValue("instructions", out instructions);

                    // Logging stuff
                    string quiz;
                    screen.TryGetValue("quiz", out quiz);
                    logger.quizType = quiz;
                    string stage;
                    screen.TryGetValue("stage", out stage);
                    logger.stage = stage;
                    
                    // These values are written only on the next Next call, when this screen is
                    // left. quizType and stage keep their values through later Web screens.
                    logger.screenNum = sequenceIndex;
                    logger.screenType = type;
                    logger.screenData = title;

                    // Show the Bet window.
                    BettingWindow betWindow = new BettingWindow(title, instructions);
                    betWindow.Show();
                }

                // IF: We have a webpage
                // THEN: Display the current webpage and the ending page should advance the participant
                else if (type == "Web")
                {
                    // Grab the webpages
                    string start;
                    screen.TryGetValue("start", out start);
                    string end;
                    screen.TryGetValue("end", out end);

                    // Logging stuff
                    logger.screenNum = sequenceIndex;
                    logger.screenType = type;
                    // The logged URL is the template, taken before the "@" substitution.
                    logger.screenData = start;
                    
                    // Replace PID if needed
                    start = start.Replace("@", pid);

                    // Show the Web Browser.  Send participants to the webpage.
                    OnlineBrowser webPage = new OnlineBrowser(start, end);
                    webPage.Show();
                }
            }

            ((Window)sender).Close(); // Closes the window of the most recently displayed screen
            // The new window is shown before the old one closes, so one window stays open
            // throughout. Entry time is taken after both steps.
            logger.timeEnter = DateTime.Now;
        }

        #region Logging Functions

            /// <summary>
            /// Call after pid, ethnicity, condition and date are set and after LoadSettings. The
            /// PID copied here is used by every later log row.
            /// </summary>
            public void RecordInitialData()
            {
                logger.participantID = pid;
                logger.ethnicity = ethnicity;
                logger.condition = ("" + condition);
                logger.settingsFile = settingsFile;
                logger.userDate = date;
                logger.WriteConditionData();
            }
            
            public void RecordBettingData(int[] bets)
            {
                // Bet i is logged with decile i*10, so ten bets give deciles 0 to 90 and bets[3]
                // is decile 30.
                int decile = 0;
                foreach(int bet in bets)
                {
                    logger.WriteConfidenceData(decile, bet);
                    decile += 10;
                }
            }

            /// <summary>
            /// Call once at the end; any later write to the closed files throws.
            /// </summary>
            public void CloseFiles()
            {
                logger.CloseFiles();
            }

        #endregion

        private static ExperimentController instance = new ExperimentController();
    }
}
