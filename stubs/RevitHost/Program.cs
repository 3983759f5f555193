// Stand-in of the host program: the command line.
// RevitHost MODEL.xml COMMAND [--select ID,ID,...] [--pick ID|ID@X,Y,Z|X,Y,Z ...] [--save OUT.xml]
// RevitHost [MODEL.xml]  lists the manifest's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            List<string> positional = new List<string>(), select = new List<string>(), picks = new List<string>();
            string save = null, option = null;
            foreach (string arg in args)
            {
                if (arg == "--select" || arg == "--pick" || arg == "--save") { option = arg; continue; }
                if (option == "--select") select.AddRange(arg.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                else if (option == "--pick") { picks.Add(arg); continue; }
                else if (option == "--save") save = arg;
                else positional.Add(arg);
                option = null;
            }
            if (positional.Count > 2)
            {
                Console.Error.WriteLine("usage: RevitHost MODEL.xml COMMAND [--select ID,ID,...] [--pick ID|ID@X,Y,Z|X,Y,Z ...] [--save OUT.xml]");
                return 2;
            }
            HostRun run = Host.Run(positional.FirstOrDefault(), positional.Skip(1).FirstOrDefault(), select, picks, save, Console.Out);
            return run.Result == Result.Succeeded ? 0 : 1;
        }
    }
}
