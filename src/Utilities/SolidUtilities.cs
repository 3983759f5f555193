/*
 * Builds and inspects Revit solids. CreateCylinder extrudes a circle made of two half arcs, and
 * GetSolidFaces lists a solid's faces. Both log failures through DebugUtilities instead of
 * throwing.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
   public static

class  SolidUtilities
    {


        /// <summary>
        /// Base Z is elevation when useElevation is true, otherwise centerPoint.Z, plus offset;
        /// e.g. centre (1,2,5), elevation 3, offset 0.5 gives base (1,2,3.5). The circle lies in
        /// the XY plane and is extruded height along directionVector, or +Z when that is null.
        /// Returns null if creation throws.
        /// </summary>
        public static Solid CreateCylinder(Document doc, XYZ centerPoint, double height, double elevation, double radius, XYZ directionVector = null, bool useElevation = true , double offset =  0)
        {
            try
            {
                CurveLoop curveLoop = new CurveLoop();
                XYZ basePoint = new XYZ(centerPoint.X, centerPoint.Y, (useElevation ? elevation : centerPoint.Z) + offset);

                // The two half arcs, 0 to π and π to 2π, join end to end into one closed loop.
                Arc arc0 = doc.Application.Create.NewArc(basePoint, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
                Arc arc1 = doc.Application.Create.NewArc(basePoint, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);

                curveLoop.Append(arc0);
                curveLoop.Append(arc1);

                List<CurveLoop> curveLoopList = new List<CurveLoop>();
                curveLoopList.Add(curveLoop);
                Solid result = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoopList, directionVector != null ? directionVector : XYZ.BasisZ, height);

                return result;
            }
            catch (Exception Error) // handle errors
            {
                DebugUtilities.WriteLine( "public static void aa(Document doc, XYZ centerPoint, double height, double elevation)" , Error);
            }
            return null;
        }

        public static List<Face> GetSolidFaces(Solid solid)
        {
            List<Face> output = new List<Face>();
          
            try {
            // A null solid gives an empty list, and null faces are skipped.
            if(solid != null)


            foreach(Face fac in solid.Faces)
             {
                    if(fac != null)
                    {
                        output.Add(fac);

                    }


               }
            return output;

                }
            catch(Exception ex)
            {
            DebugUtilities.WriteLine("  GetSolidFaces(Solid solid)  ", ex);


            }
            return output;

        }

    }
}
