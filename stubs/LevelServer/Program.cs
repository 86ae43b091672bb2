// Stands in for the game's level-sharing server: command-line entry (--port N, --secret S, --save-secret S).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 8095;
        string secret = null, saveSecret = null;
        for (int i = 0; i < args.Length; i++)
        {
            string next = i + 1 < args.Length ? args[i + 1] : null;
            if (args[i] == "--port" && int.TryParse(next, out port)) i++;
            else if (args[i] == "--secret" && next != null) { secret = next; i++; }
            else if (args[i] == "--save-secret" && next != null) { saveSecret = next; i++; }
            else
            {
                Console.Error.WriteLine("usage: LevelServer [--port N] [--secret S] [--save-secret S]");
                return 2;
            }
        }
        var server = new LevelServer(port, secret, saveSecret);
        server.Start();
        Console.WriteLine("LevelServer listening on http://127.0.0.1:" + server.Port);

        // Not reading stdin: started in the background it has none and must keep running.
        var done = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
        done.WaitOne();
        server.Stop();
        return 0;
    }
}
