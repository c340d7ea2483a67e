/*
 * Shows one betting screen where a participant splits ten units across ten IntegerUpDown controls
 * named updown0 to updown9, each paired with an image img0 to img9. Every value change swaps that
 * row's bet image, recounts the money left from all ten controls and caps each control's Maximum
 * so the total cannot pass ten. The Done button proceeds only once nothing is left, then passes
 * the bets to ExperimentController to log and to show the next screen, which closes this window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;

namespace ConfidenceStudy
{
    /// <summary>
    /// Interaction logic for BettingWindow.xaml
    /// </summary>
    public partial class BettingWindow : Window
    {
        private int moneyLeft;
        /// <summary>
        /// Total units to bet and also the number of rows, so the loops over controls and the full
        /// money image both use it.
        /// </summary>
        private const int MAX_MONEY = 10;
        /// <summary>
        /// Stays false until a constructor body sets it, so value changes raised while
        /// InitializeComponent builds the controls only swap images and skip the totals.
        /// </summary>
        private bool componentsLoaded;

        public BettingWindow()
        {
            InitializeComponent();
            moneyLeft = MAX_MONEY;
            componentsLoaded = true;
        }

        public BettingWindow(string title, string instructions)
        {
            InitializeComponent();

            InitImages();
            InitUpdowns();
            
            moneyLeft = MAX_MONEY;
            componentsLoaded = true;
            lblTitle.Content = title;
            txtInstructions.Text = instructions;
        }

        private void InitUpdowns()
        {
            // Conditions below 2 show plain whole numbers (N0); others show the same values as
            // currency with no decimals (C0).
            if (ExperimentController.Instance.condition < 2) {
                for (int i = 0; i < MAX_MONEY; i++)
                {
                    ((IntegerUpDown)(BetGrid.FindName("updown" + i))).FormatString = "N0";
                }
            }
            else
            {
                for (int i = 0; i < MAX_MONEY; i++)
                {
                    ((IntegerUpDown)(BetGrid.FindName("updown" + i))).FormatString = "C0";
                }
            }
        }

        private void InitImages()
        {
            BettingMoney.Source = ImageList.Instance.getMoneyImage(MAX_MONEY);

            img0.Source = ImageList.Instance.getBetImage(0);
            img1.Source = ImageList.Instance.getBetImage(0);
            img2.Source = ImageList.Instance.getBetImage(0);
            img3.Source = ImageList.Instance.getBetImage(0);
            img4.Source = ImageList.Instance.getBetImage(0);
            img5.Source = ImageList.Instance.getBetImage(0);
            img6.Source = ImageList.Instance.getBetImage(0);
            img7.Source = ImageList.Instance.getBetImage(0);
            img8.Source = ImageList.Instance.getBetImage(0);
            img9.Source = ImageList.Instance.getBetImage(0);
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            // Proceeds only when all ten units are placed.
            if (moneyLeft <= 0)
            {
                int[] bets = new int[MAX_MONEY];
                for (int i = 0; i < MAX_MONEY; i++)
                {
                    // An empty control counts as a bet of 0; array index i holds row i.
                    bets[i] = ((IntegerUpDown)(BetGrid.FindName("updown" + i))).Value ?? 0;
                }

                ExperimentController.Instance.RecordBettingData(bets);
                ExperimentController.Instance.Next(this);
            }
            else
            {
                System.Windows.MessageBox.Show("Please complete the task");
            }
        }

        private void updown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            BitmapImage newBitmap = ImageList.Instance.getBetImage(((IntegerUpDown)sender).Value ?? 0);
            string name = ((IntegerUpDown)sender).Name;
            // Takes the last character of the name, so updown7 maps to img7; this holds for
            // single-digit indexes 0 to 9.
            int index = Convert.ToInt32(name.Substring(name.Length - 1));
            ((Image)(BetGrid.FindName("img" + index))).Source = newBitmap;

            // If InitializeComponent() has finished running
            if (componentsLoaded)
            {
                UpdateMoneyLeft();
                for (int i = 0; i < MAX_MONEY; i++) {
                    int bet = ((IntegerUpDown)(BetGrid.FindName("updown" + i))).Value ?? 0;
                    ((IntegerUpDown)(BetGrid.FindName("updown" + i))).Maximum = bet + moneyLeft;
                }
            }
        }

        private void UpdateMoneyLeft()
        {
            int total = 0;
            for (int i = 0; i < MAX_MONEY; i++)
            {
                total += ((IntegerUpDown)(BetGrid.FindName("updown" + i))).Value ?? 0;
            }

            moneyLeft = MAX_MONEY - total;
            BettingMoney.Source = ImageList.Instance.getMoneyImage(moneyLeft);
        }
    }
}
