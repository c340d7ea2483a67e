/*
 * Start window that collects the participant ID, ethnicity, condition number, date and settings
 * path and stores them on ExperimentController.Instance. It then loads the settings, records the
 * initial data and asks the controller to move on from this window.
 */
using System.Windows;

namespace ConfidenceStudy
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml, the start window where the experimenter enters the
    /// participant's details and the settings file.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            int condition;
            // Ethnicity may be left empty. The ID must be non-empty, the condition must parse as
            // an int and a date must be picked, otherwise nothing is stored.
            if (txtPID.Text != "" && int.TryParse(txtCondition.Text, out condition) && dpDate.SelectedDate.HasValue)
            {
                ExperimentController.Instance.pid = txtPID.Text;
                ExperimentController.Instance.ethnicity = txtEthnicity.Text;
                ExperimentController.Instance.condition = condition;
                ExperimentController.Instance.date = dpDate.SelectedDate.Value;

                ExperimentController.Instance.LoadSettings(txtSettings.Text);
                ExperimentController.Instance.RecordInitialData();
                ExperimentController.Instance.Next(this);
            }
            else
            {
                System.Windows.MessageBox.Show("Please enter the participant ID, a whole number for the condition and the date");
            }
        }
    }
}
