/*
 * Runs a Session as a line-driven console loop: each input line goes to Session.Run and any
 * non-empty output is printed, until the session ends or input runs out, when "quit" closes it.
 */
using System;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var session = new Session();
            session.Begin();
            string line;
            while (!session.Ended && (line = Console.In.ReadLine()) != null)
            {
                string output = session.Run(line);
                if (output.Length > 0) Console.Out.WriteLine(output);
            }
            // The end of the input closes the app.
            if (!session.Ended) session.Run("quit");
            return 0;
        }
    }
}
