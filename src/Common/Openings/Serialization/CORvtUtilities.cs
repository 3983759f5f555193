/*
 * Static Revit helpers for looking up elements by integer id, for XML serialization of any object
 * to a file or string and back, and for offsetting a four-edge rectangular loop. Both XML readers
 * take their reader settings from one shared factory. Most serialization failures come back as an
 * empty string or null rather than an exception; writing to a file is the exception.
 * CheckRectangleLines builds two reference lines once and calls GetOffsetLine for each edge, so
 * every shifted edge is trimmed at matching corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    public class CORvtUtilities
    {
        /// <summary>
        /// Looks the id up in the active UI document of the running command.
        /// </summary>
        public static Element GetElement(ExternalCommandData commandData, int id)
        {
            ElementId elementId = new ElementId(id);
            return commandData.Application.ActiveUIDocument.Document.get_Element(elementId);
        }

        /// <summary>
        /// Does the same lookup in a given document, for callers that have no command data.
        /// </summary>
        public static Element GetElement(Document document, int id)
        {
            ElementId elementId = new ElementId(id);
            return document.get_Element(elementId);
        }

        public static void SerializeXml(object serializationObject, string fullFileName)
        {
            {
                XmlSerializer srl = new XmlSerializer(serializationObject.GetType());

                // FileMode.Create replaces any existing file, and exceptions from opening or
                // writing reach the caller.
                System.IO.FileStream fs = new System.IO.FileStream(fullFileName, System.IO.FileMode.Create);
                srl.Serialize(fs, serializationObject);
                fs.Close();
            }
        }

        /// <summary>
        /// Returns the XML text, or an empty string if the type cannot be serialized or writing
        /// fails.
        /// </summary>
        public static string SerializeXml(object serializationObject)
        {
            string result = string.Empty;
            try
            {
                XmlSerializer srl = new XmlSerializer(serializationObject.GetType());

                System.IO.StringWriter strWriter = new StringWriter();
                srl.Serialize(strWriter, serializationObject);
                System.Text.StringBuilder sb = strWriter.GetStringBuilder();
                result = sb.ToString();
            }
            catch
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Both DeserializeXml overloads use these settings: DTDs are skipped, and the null
        /// resolver keeps external resources from being loaded.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// Returns the deserialized object, or null for malformed XML or a root that does not match
        /// serializationClass.
        /// </summary>
        public static object DeserializeXml(string stringValue, Type serializationClass)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(serializationClass);

                System.Text.StringBuilder sb = new StringBuilder(stringValue);
                System.IO.StringReader sr = new System.IO.StringReader(stringValue);

                object value = serializer.Deserialize(XmlReader.Create(sr, CreateSafeReaderSettings()));

                return value;
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// Returns null when the file is missing, cannot be opened or does not parse; the stream is
        /// closed on both the success path and the parse-failure path.
        /// </summary>
        public static object DeserializeXml(Type serializationClass, string fileName)
        {
            try
            {
                if (!System.IO.File.Exists(fileName))
                {
                    return null;
                }

                XmlSerializer serializer = new XmlSerializer(serializationClass);
                System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                try
                {
                    object value = serializer.Deserialize(XmlReader.Create(fileStream, CreateSafeReaderSettings()));
                    fileStream.Close();
                    return value;
                }
                catch
                {
                    fileStream.Close();
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Any edge count other than four returns true and appends nothing. The output starts with
        /// the shifted last edge and then edges 0 to 2. On failure it returns false, and lines
        /// appended before the failure stay in curveArray.
        /// </summary>
        public static bool CheckRectangleLines(ExternalCommandData commandData, List<Line> lines, double offset, ref CurveArray curveArray)
        {
            try
            {
                XYZ normal = new XYZ(0, 0, -1);
                if (lines.Count == 4)
                {
                    // Because lines[1] ends at the corner opposite the start of lines[0], and
                    // lines[2] ends opposite its end, these two unbound lines are the rectangle's
                    // diagonals.
                    Line line0 = commandData.Application.Application.Create.NewLineUnbound(lines[0].get_EndPoint(0), (lines[0].get_EndPoint(0) - lines[1].get_EndPoint(1)).Normalize());
                    Line line1 = commandData.Application.Application.Create.NewLineUnbound(lines[0].get_EndPoint(1), (lines[0].get_EndPoint(1) - lines[2].get_EndPoint(1)).Normalize());

                    Line offsetLine = null;
                    if (!GetOffsetLine(commandData, normal, lines[lines.Count - 1], lines[0], offset, line0, line1, out offsetLine))
                        return false;
                    curveArray.Append(offsetLine);
                    
                    for (int i = 0; i < lines.Count - 1; i++)
                    {
                        offsetLine = null;
                        if (!GetOffsetLine(commandData, normal, lines[i], lines[i+1], offset, line0, line1, out offsetLine))
                            return false;
                        curveArray.Append(offsetLine);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Moves line0 by offset against the direction of line1, then trims it where it meets
        /// line10 and line11, keeping line0's direction.
        /// </summary>
        static bool GetOffsetLine(ExternalCommandData commandData, XYZ normal, Line line0, Line line1, double offset, Line line10, Line line11, out Line offsetLine)
        {
            try
            {
                offsetLine = null;
                XYZ lineStart0 = line0.get_EndPoint(0);
                XYZ lineEnd0 = line0.get_EndPoint(1);
                XYZ lineStart1 = line1.get_EndPoint(0);
                XYZ lineEnd1 = line1.get_EndPoint(1);

                XYZ vector0 = (lineEnd0 - lineStart0).Normalize();
                XYZ vector1 = (lineEnd1 - lineStart1).Normalize();
                
                // The edges must join within 0.001 on each axis and meet at a right angle within
                // 0.001 radians.
                if (Math.Abs(lineStart1.X - lineEnd0.X) > 0.001 || Math.Abs(lineStart1.Y - lineEnd0.Y) > 0.001 || Math.Abs(lineStart1.Z - lineEnd0.Z) > 0.001)
                    return false;
                if ((Math.Abs(vector0.AngleTo(vector1) - Math.PI/2) > 0.001))
                    return false;

                // For a counter-clockwise loop, moving by -offset along the next edge pushes the
                // edge outward; a negative offset pulls it inward. Example: square
                // (0,0),(1,0),(1,1),(0,1) with offset 0.1. Edge 0 moves to y=-0.1 and meets the
                // diagonals y=x and y=1-x at (-0.1,-0.1) and (1.1,-0.1).
                Line tempOffsetLine = commandData.Application.Application.Create.NewLineUnbound(lineStart0 + vector1 * (-1) * offset, vector0);

                XYZ xyzOffset0 = null;
                XYZ xyzOffset1 = null;

                IntersectionResultArray resultArray;
                tempOffsetLine.Intersect(line10, out resultArray);
                // A diagonal that the shifted line does not cross at exactly one point makes the
                // edge fail.
                if (resultArray.Size != 1)
                    return false;
                
                foreach(IntersectionResult result in resultArray)
                {
                    xyzOffset0 = result.XYZPoint;
                }

                resultArray = null;
                tempOffsetLine.Intersect(line11, out resultArray);
                if (resultArray.Size != 1)
                    return false;
                
                foreach(IntersectionResult result in resultArray)
                {
                    xyzOffset1 = result.XYZPoint;
                }

                // The diagonals can be hit in either order, so the bound line is turned to match
                // vector0. In the square, edge 1 gives (1.1,1.1) and then (1.1,-0.1), and these
                // are swapped so the line runs upward.
                XYZ vectorOffset = (xyzOffset1 - xyzOffset0).Normalize();

                if (vector0.IsAlmostEqualTo(vectorOffset))
                {
                    offsetLine = commandData.Application.Application.Create.NewLineBound(xyzOffset0, xyzOffset1);
                }
                else if (vector0.IsAlmostEqualTo(vectorOffset * (-1)))
                {
                    offsetLine = commandData.Application.Application.Create.NewLineBound(xyzOffset1, xyzOffset0);
                }
                else
                {
                    offsetLine = null;
                    return false;
                }
                
            }
            catch
            {
                offsetLine = null;
                return false;
            }
            return true;
        }
    }
}
