// Stand-in for the survey site (a server that can't be had) that 043's Feedback page posts its ratings
// to: a small local HTTP listener that keeps the form of each POST it receives as one line
// (name=value pairs, decoded, tab-separated, line breaks as spaces) of <folder>/survey.txt and answers 200.
// Usage: mono bin/NpsSurveyService.exe http://localhost:<port>/ <folder>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;

namespace NpsSurveyService
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: NpsSurveyService <http://localhost:port/> <folder>");
                return 1;
            }
            Directory.CreateDirectory(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    var form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    File.AppendAllText(Path.Combine(args[1], "survey.txt"),
                        string.Join("\t", form.AllKeys.Select(k => k + "=" + form[k].Replace("\n", " ").Replace("\r", ""))) + Environment.NewLine);
                }
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
