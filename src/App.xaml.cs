using System.Windows;

namespace ConfidenceStudy
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        // The program ends when its last window closes, which Next does after the last screen.
        // Closing the files flushes the rows still buffered.
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            ExperimentController.Instance.CloseFiles();
        }
    }
}
