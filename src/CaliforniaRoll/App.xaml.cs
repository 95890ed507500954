/*
 * Boots the application: the constructor wires the startup, exit and unhandled-error handlers,
 * loads the stored high score, caps the frame rate and loads the XAML, and Startup then makes a
 * PageSwitcher the root visual. Outside a debugger, an unhandled exception is marked handled and,
 * on a later dispatcher pass, is rethrown as a JavaScript error in the hosting page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Browser;

namespace CaliforniaRoll
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            // Runs before Startup creates PageSwitcher and so Title, which lets Title read
            // HighScore._highestScore already filled.
            HighScore.ReadHighScore();

            this.Host.Settings.MaxFrameRate = 60;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new PageSwitcher();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached the exception stays unhandled so it breaks there.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Doubles backslashes, swaps double quotes for single ones and turns each
                // line-break form into a literal \n, so the text fits inside the double-quoted
                // JavaScript string below.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");

                // If this script call fails, the empty catch swallows the failure.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
