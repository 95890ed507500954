using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SilverlightHost;
using Xunit;

// The host drives static state (the frame event, the dispatcher, the stored high score): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaliforniaRoll.Tests
{
    /// <summary>Starts the program through the host on a free loopback port, from no stored high score.</summary>
    public abstract class Game : IDisposable
    {
        /// <summary>A round with a click while the roll is at 550, then the 60 frames to GameOver.</summary>
        protected const string HitRound = "press StartButton\ntick 119\nclick 300 300\ntick 61";

        // The test runs on a pool thread that sleeps between frames, and WebClient holds another while it
        // waits: with the pool's minimum of one thread a core, an answer could wait half a second for a new one.
        static Game() { ThreadPool.SetMinThreads(8, 8); }

        protected Game() { StoreHighScore(null); }

        public void Dispose() { StoreHighScore(null); }

        protected static PluginHost Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new PluginHost(new Uri($"http://localhost:{port}/CaliforniaRoll.xap"));
        }

        /// <summary>Runs the commands, one a line, and returns what the program printed.</summary>
        protected static string Run(PluginHost host, string commands)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                foreach (string line in commands.Split('\n'))
                {
                    host.Run(line);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Writes the stored high score as the game keeps it, or removes it for null.</summary>
        protected static void StoreHighScore(string text)
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            store.DeleteFile(HighScore._fileName);
            if (text != null)
            {
                using var writer = new StreamWriter(store.CreateFile(HighScore._fileName));
                writer.WriteLine(text);
            }
        }
    }
}
