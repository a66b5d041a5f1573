/*
 * Catches exceptions left unhandled on the UI thread, shows their full text in an error box and
 * marks them handled.
 */
using org.daldevel.games.JAguns.data;
using System;
using System.Windows;

namespace org.daldevel.games.JAguns
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            XAMLUtils.PopMessage(e.Exception.ToString(), "An error occurred", MessageBoxButton.OK, MessageBoxImage.Error);
            // Setting Handled keeps the application running once the box is closed.
            e.Handled = true;
        }
    }
}
