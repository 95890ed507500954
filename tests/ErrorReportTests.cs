/*
 * Throws from a dispatcher callback and checks that the host prints one JavaScript throw statement
 * to Console.Error, with the message escaped.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Xunit;

namespace CaliforniaRoll.Tests
{
    public class ErrorReportTests : Game
    {
        [Fact]
        public void AnUnhandledErrorIsHandledAndReportedToThePageAsOneScriptString()
        {
            using var host = Start();
            TextWriter console = Console.Error;
            var page = new StringWriter();
            Console.SetError(page);
            try
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("a\\b\"c\nd"));
                host.Tick(2);
            }
            finally
            {
                Console.SetError(console);
            }
            string script = page.ToString();
            // The backslash is doubled, the double quote becomes an apostrophe and the line break
            // becomes \n.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application a\\\\b'c\\nd", script);
            // Inside the quotes only escaped characters may appear, and exactly one newline ends
            // the output.
            Assert.Matches(new Regex("^throw new Error\\(\"([^\"\\\\\\r\\n]|\\\\.)*\"\\);\\n$"), script);
        }
    }
}
