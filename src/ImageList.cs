/*
 * Holds one preloaded bitmap per amount from 0 to 10 for bet rows and for the money pile, built
 * once in a single shared instance. Paths come from ExperimentController's imageFolder, read only
 * at construction, so settings must be loaded before the instance is created.
 */
using System;
using System.Windows.Media.Imaging;
using System.Collections;

namespace ConfidenceStudy
{
    public sealed class ImageList
    {
        private ImageList()
        {
            for (int i = 0; i < BET_AMOUNT; i++)
            {
                // produces a path similar to ./img/bet0.png
                bets.Add(new BitmapImage(new Uri(ExperimentController.Instance.imageFolder + "bet" + i + ".png", UriKind.Relative)));
                money.Add(new BitmapImage(new Uri(ExperimentController.Instance.imageFolder + "money" + i + ".png", UriKind.Relative)));
            }
        }

        public static ImageList Instance
        {
            get 
            {
                return instance;
            }
        }

        private ArrayList bets = new ArrayList();
        private ArrayList money = new ArrayList();

        /// <summary>
        /// Eleven images per set, so amounts 0 through 10 each have one.
        /// </summary>
        private const int BET_AMOUNT = 10 + 1; // because the first index is 0! :)

        public BitmapImage getBetImage(int amount)
        {
            // amount is the list index; anything outside 0 to 10 throws.
            return (BitmapImage)bets[amount];
        }

        public BitmapImage getMoneyImage(int amount)
        {
            return (BitmapImage)money[amount];
        }

        private static readonly ImageList instance = new ImageList();
    }
}
