/*
 * Catches exceptions that escape handlers on the UI dispatcher, shows the exception message and
 * any inner message, and lets the user keep working or shut the application down.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace TunnelPlus
{
    /// <summary>
    /// Lógica de interacción para App.xaml
    /// </summary>
    public partial class App : Application
    {

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Only exceptions raised on this dispatcher after this subscription reach the handler
            // below.
            this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;
        }

        void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops the default crash, so the application keeps
            // running unless the user answers No.
            e.Handled = true;

            // Only No calls Shutdown; Yes, Cancel or closing the box all continue.
            if (MessageBox.Show(
                "An error occurred." +
                "\n" +
                "Please check input data. If this error occurs again is better close the application." +
                "\n\n" +
                "Error: " +
                e.Exception.Message + (e.Exception.InnerException != null ? "\n" +
                e.Exception.InnerException.Message : null) +
                "\n\n" +
                "Do you want to continue?" +
                "\n" +
                "(Click Yes to continue with your work, click No to close application)",
                "Application Error",
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Error
                ) == MessageBoxResult.No) Current.Shutdown();
        }
    }
}
