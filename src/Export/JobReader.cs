/*
 * Loads job definitions from XML into a dictionary keyed by job code. ReadJobFolder passes every
 * .xml file in the Kodai subfolder of the given path to ReadJobFile. ReadJobFile turns each job
 * element and its child elements into a Job with Resource entries. A code already in the
 * dictionary is kept, and later jobs with that code are skipped.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace PelreLia.Revit.BID.LorroZo.Export
{
    public class JobReader
    {
        public static void ReadJobFolder(Dictionary<string, Job> jobDic, string path)
        {
            string fileName = Path.Combine(path, "Kodai");
            DirectoryInfo di = new DirectoryInfo(fileName);
            foreach (FileInfo fi in di.GetFiles("*.xml"))
            {
                ReadJobFile(jobDic, fi.FullName);
            }
        }
        public static void ReadJobFile(Dictionary<string, Job> jobDic, string fileName)
        {
            // Numbers are parsed with the current culture, so the thread is switched to en-US to
            // read a dot as the decimal mark. The change stays on the calling thread after the
            // method returns.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references such as DTDs are not fetched during loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            XmlNodeList jobs = doc.SelectNodes("//job");
            foreach (XmlNode jobNode in jobs)
            {
                Job job = new Job();
                // Every child node of a job is read as a resource and must carry type, norm,
                // price, name, code and unit attributes. A missing one throws.
                foreach (XmlNode resNode in jobNode.ChildNodes)
                {
                    Resource res = new Resource();
                    res.Type = int.Parse(resNode.Attributes["type"].Value);
                    res.Norm = double.Parse(resNode.Attributes["norm"].Value);
                    res.Price = double.Parse(resNode.Attributes["price"].Value);
                    res.Name = resNode.Attributes["name"].Value;
                    res.Code = resNode.Attributes["code"].Value;
                    res.Unit = resNode.Attributes["unit"].Value;
                    job.Resources.Add(res);
                }
                job.Code = jobNode.Attributes["code"].Value;
                job.Unit = jobNode.Attributes["unit"].Value;
                job.Name = jobNode.Attributes["name"].Value;
                // TrimEnd(null) strips trailing white space from the unit.
                job.Unit = job.Unit.TrimEnd(null);
                if (!jobDic.ContainsKey(job.Code))
                {
                    jobDic.Add(job.Code, job);
                }
            }
        }
    }
}
