// Runs the host stand-in in-process on a copy of a sample model (models/ beside the tests).
using System;
using System.Collections.Generic;
using System.IO;
using RevitHost;

// Windows Forms under Mono (libgdiplus) crashes when two tests draw at once: run the tests one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BID.Tests
{
    public static class HostRunner
    {
        public static string ModelsDir { get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(HostRunner).Assembly.CodeBase).LocalPath), "models"); } }

        /// <summary>A fresh copy of models/NAME in a temporary folder, so a run never changes the shipped model.</summary>
        public static string CopyModel(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "BID.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.Copy(Path.Combine(ModelsDir, name), path);
            return path;
        }

        /// <summary>The command data of a copy of the model, for calling the add-in's code on it directly.</summary>
        public static Autodesk.Revit.UI.ExternalCommandData Open(string model)
        {
            return Host.Open(CopyModel(model));
        }

        /// <summary>Runs COMMAND (null lists the commands) on a copy of the model; the result holds the output text,
        /// the document after the run, the changes and the selection.</summary>
        public static HostRun Run(string model, string command, IList<string> select = null, IList<string> picks = null, string savePath = null)
        {
            return Host.Run(CopyModel(model), command, select, picks, savePath, null);
        }
    }
}
