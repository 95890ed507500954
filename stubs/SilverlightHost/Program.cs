// The start of the plug-in's stand-in: the app's address is the first argument; commands come one a
// line from standard input.
using System;
using SilverlightHost;

using (var host = new PluginHost(new Uri(args.Length > 0 ? args[0] : "http://localhost:8085/CaliforniaRoll.xap")))
{
    for (string line; (line = Console.ReadLine()) != null;)
    {
        host.Run(line);
    }
}
