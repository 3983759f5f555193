/*
 * Checks JobReader.ReadJobFolder against a throw-away folder. It reads the job XML files of the
 * Kodai subfolder into a dictionary keyed by job code, and it throws when that subfolder is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelreLia.Revit.BID.LorroZo.Export;
using Xunit;

namespace BID.Tests
{
    /// <summary>JobReader reads the jobs and their resources from the Kodai folder.</summary>
    public class ExportTests
    {
        private static string Folder()
        {
            // A fresh GUID-named folder per call keeps tests from seeing each other's files.
            string dir = Path.Combine(Path.GetTempPath(), "BID.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Kodai"));
            return dir;
        }

        [Fact]
        public void ReadsJobsAndResourcesAndKeepsTheFirstJobOfACode()
        {
            string dir = Folder();
            File.WriteAllText(Path.Combine(dir, "Kodai", "a.xml"),
                "<jobs><job code=\"J1\" unit=\"m2  \" name=\"Plaster\">" +
                "<resource type=\"1\" norm=\"0.25\" price=\"12.5\" name=\"Worker\" code=\"R1\" unit=\"h\"/>" +
                "<resource type=\"2\" norm=\"1.5\" price=\"3\" name=\"Mortar\" code=\"R2\" unit=\"kg\"/></job>" +
                "<job code=\"J1\" unit=\"m\" name=\"Later\"/></jobs>");
            File.WriteAllText(Path.Combine(dir, "Kodai", "notes.txt"), "not a job file");
            Dictionary<string, Job> jobs = new Dictionary<string, Job>();

            // The parent folder is passed, not the Kodai folder itself.
            JobReader.ReadJobFolder(jobs, dir);

            // Two jobs share code J1 and the text file is skipped, so one entry remains: the first
            // job, Plaster.
            Job job = Assert.Single(jobs.Values);
            Assert.Equal("Plaster", job.Name);
            // The unit "m2  " is read with its trailing spaces trimmed.
            Assert.Equal("m2", job.Unit);
            Assert.Equal(2, job.Resources.Count);
            Assert.Equal(0.25, job.Resources[0].Norm);
            Assert.Equal(12.5, job.Resources[0].Price);
            Assert.Equal(2, job.Resources[1].Type);
            Assert.Equal("kg", job.Resources[1].Unit);
        }

        [Fact]
        public void AMissingKodaiFolderThrows()
        {
            // The random path has no Kodai subfolder, so reading fails instead of returning an
            // empty dictionary.
            Assert.Throws<DirectoryNotFoundException>(() => JobReader.ReadJobFolder(new Dictionary<string, Job>(), Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))));
        }
    }
}
