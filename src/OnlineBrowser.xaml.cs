using System;
using System.Windows;
using System.Windows.Navigation;

namespace ConfidenceStudy
{
    /// <summary>
    /// Interaction logic for OnlineBrowser.xaml
    /// </summary>
    public partial class OnlineBrowser : Window
    {
        private string end;

        public OnlineBrowser(string start, string end)
        {
            InitializeComponent();
            this.end = end;
            browser.Navigate(start);
        }

        // Arriving at a page whose address begins with the end page moves on to the next screen.
        private void browser_Navigated(object sender, NavigationEventArgs e)
        {
            if (e.Uri.ToString().StartsWith(end))
            {
                ExperimentController.Instance.Next(this);
            }
        }
    }
}
