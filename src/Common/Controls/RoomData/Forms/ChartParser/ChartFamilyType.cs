/*
 * Holds one chart-derived family type: a sound level range, two measured points from which log-log
 * line coefficients A and B are fitted, and the Revit family type these values belong to.
 * CalculateABParameters fills A and B from ValueP0 and ValueP1. The Write methods then store A, B
 * and an airflow value as parameters on that type in a family document. Each Write method switches
 * the document's FamilyManager to this type, adds the parameter if it is absent, sets it and
 * switches back to the type that was current before. The XmlIgnore members are left out of
 * serialized data, so doc and familyType must be set again after loading.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms.ChartParser
{
    public class ChartFamilyType
    {
        public string name = "";
        public double LwaStart = 0;
        public double LwaEnd = 0;

        /// <summary>
        /// Excluded from XML serialization together with doc and form, so a deserialized instance
        /// has no family type, and every Revit method here returns 0.0 or does nothing until it is
        /// assigned.
        /// </summary>
        [XmlIgnore]
        public FamilyType familyType;


        public double A = 0.0;
        public double B = 0.0;
        [XmlIgnore]
        public Document doc;
        public double diameter = 0.0;

        /// <summary>
        /// Distance, SoundPressureLevel for point0
        /// </summary>
        MyPoint valueP0;
        public bool isSetvalueP0 = false;

        /// <summary>
        /// Distance, SoundPressureLevel for point1
        /// </summary>

        MyPoint valueP1;
        public bool isSetvalueP1 = false;

        bool isAAndBCalculated = false;

        /// <summary>
        /// Setting through this property, including during XML deserialization, also marks the
        /// point as set; assigning the private field directly would not.
        /// </summary>
        public MyPoint ValueP0
        {
            get { return valueP0; }
            set {

                valueP0 = value; isSetvalueP0 = true; }
        }

        public MyPoint ValueP1
        {
            get { return valueP1; }
            set {
                valueP1 = value; isSetvalueP1 = true; }
        }

        /// <summary>
        /// True once both points were assigned through their properties, which is the precondition
        /// for CalculateABParameters; the point values themselves are not checked.
        /// </summary>
        public bool IsAAndBCalculated
        {
            get {
                if (isSetvalueP0 && isSetvalueP1)
                {
                    return true;
                }


                return false; }
        }

        public MyPoint TypePointForB
        {
            get { return typePointForB; }
            set {
                typePointForB = value; isSettypePointForB = true; }
        }

        MyPoint typePointForB;
        public bool isSettypePointForB = false;

        public MyPoint xyPoint;
        public MyPoint logPoint;
        public MyPoint dbPoint;

        [XmlIgnore]
        ImageValueReader form;

        /// <summary>
        /// Parameterless constructor, as XmlSerializer needs; it leaves doc and form unset.
        /// </summary>
        public ChartFamilyType()
        {

        }

        public ChartFamilyType(Document doc, ImageValueReader forma)
        {
            this.doc = doc;
            this.form = forma;
        }

        public void CalulateAllParameters()
        {
        }

        /// <summary>
        /// Reads the duct width parameter of this type and caches it in diameter. Returns 0.0 when
        /// no family type is assigned, when doc is not a family document, or when any step throws,
        /// and diameter keeps its previous value in those cases. Unlike the Write methods, it
        /// leaves this type as the FamilyManager's current type.
        /// </summary>
        public double GetDiameter()
        {
            try
            {
                if (this.familyType != null)
                {
                    if (doc.IsFamilyDocument)
                    {
                        FamilyManager fmgr = doc.FamilyManager;

                        // Set the type for which to check the currend parameter's value
                        fmgr.CurrentType = this.familyType;

                        // Check the current value of the parameter on this type
                        FamilyParameter currentParameter = fmgr.get_Parameter(GlobalParameters.ductWidthParameterName);

                        double currentValue = (double)familyType.AsDouble(currentParameter);

                        diameter = currentValue;

                        return currentValue;
                    }
                }
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(e);
            }

            return 0.0;
        }

        /// <summary>
        /// Replaces each point's X and Y in place by its base-10 logarithm; zero gives negative
        /// infinity and negative values give NaN.
        /// </summary>
        void LogPoints(List<MyPoint> points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i].Y = Math.Log10(points[i].Y);
                points[i].X = Math.Log10(points[i].X);
            }
        }

        /// <summary>
        /// Calculates the AB parameters.
        /// </summary>
        /// <returns>A + B MyPoint.</returns>
        public MyPoint CalculateABParameters()
        {
            // Fits a straight line through both points on log-log axes: A is the slope and B the
            // intercept, so Y = 10^B * X^A. Example: P0 (10, 100) and P1 (100, 10) have logs (1,
            // 2) and (2, 1), so A = (1 - 2) / (2 - 1) = -1 and B = 1 - 2 * (-1) = 3, giving Y =
            // 1000 / X. Equal X values divide by zero and yield infinity or NaN.
            A = (Math.Log10(valueP1.Y) - Math.Log10(valueP0.Y)) /
                (Math.Log10(valueP1.X) - Math.Log10(valueP0.X));

            B = Math.Log10(valueP1.Y) - Math.Log10(valueP1.X) * A;
            return new MyPoint(A, B);
        }

        public void WriteAParameter(double parameterAValue)
        {
            try
            {
                if (this.familyType != null)
                {
                    if (doc.IsFamilyDocument)
                    {
                        FamilyManager fmgr = doc.FamilyManager;

                        // Set the type for which to check the currend parameter's value
                        FamilyType currentFamilyType = fmgr.CurrentType;
                        // The previous current type is saved first and restored after the write,
                        // so on success the caller's FamilyManager state is unchanged.
                        fmgr.CurrentType = this.familyType;

                        // Check the current value of the parameter on this type
                        if (fmgr.get_Parameter(GlobalParameters.AParameterName) == null)
                        {
                            try
                            {
                                // Added as a type parameter (isInstance false) of plain number
                                // type; a failure is only logged, and the lookup below is then
                                // used as is.
                                fmgr.AddParameter(GlobalParameters.AParameterName, BuiltInParameterGroup.INVALID, ParameterType.Number, false);
                            }
                            catch (Exception e)
                            {
                                DebugUtilities.WriteLine(e);
                            }
                        }

                        FamilyParameter currentParameter = fmgr.get_Parameter(GlobalParameters.AParameterName);

                        fmgr.Set(currentParameter, parameterAValue);

                        fmgr.CurrentType = currentFamilyType;
                    }
                }
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(e);
            }
        }

        /// <summary>
        /// Writes the field B, not an argument, so CalculateABParameters must run first, and it
        /// uses the passed document instead of doc. A missing parameter is added inside a
        /// SubTransaction, which needs an open transaction on docu.
        /// </summary>
        public void WriteBParameter(Document docu)
        {
            try
            {
                if (this.familyType != null)
                {
                    if (docu.IsFamilyDocument)
                    {
                        FamilyManager fmgr = docu.FamilyManager;

                        // Set the type for which to check the currend parameter's value
                        FamilyType currentFamilyType = fmgr.CurrentType;
                        fmgr.CurrentType = this.familyType;

                        // Check the current value of the parameter on this type
                        FamilyParameter currentParameter = null;

                        if (fmgr.get_Parameter(GlobalParameters.BParameterName) == null)
                        {
                            try
                            {
                                SubTransaction tt = new SubTransaction(docu);
                                tt.Start();
                                currentParameter = fmgr.AddParameter(GlobalParameters.BParameterName, BuiltInParameterGroup.INVALID, ParameterType.Number, false);
                                tt.Commit();
                            }
                            catch (Exception e)
                            {

                            }
                        }
                        else currentParameter = fmgr.get_Parameter(GlobalParameters.BParameterName);



                        fmgr.Set(currentParameter, B);

                        fmgr.CurrentType = currentFamilyType;
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Stores an airflow value on this type. Unlike A and B, the parameter is created as an
        /// instance parameter of HVAC airflow type in the mechanical airflow group.
        /// </summary>
        internal void WriteQParameter(double parameterValue)
        {
            try
            {
                if (this.familyType != null)
                {
                    if (doc.IsFamilyDocument)
                    {
                        FamilyManager fmgr = doc.FamilyManager;

                        // Set the type for which to check the currend parameter's value
                        FamilyType currentFamilyType = fmgr.CurrentType;
                        fmgr.CurrentType = this.familyType;

                        // Check the current value of the parameter on this type
                        if (fmgr.get_Parameter(GlobalParameters.AirFlowParameterName) == null)
                        {
                            try
                            {
                                fmgr.AddParameter(GlobalParameters.AirFlowParameterName, BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW, ParameterType.HVACAirflow, true);
                            }
                            catch (Exception e)
                            {
                                DebugUtilities.WriteLine(e);
                            }
                        }

                        FamilyParameter currentParameter = fmgr.get_Parameter(GlobalParameters.AirFlowParameterName);

                        fmgr.Set(currentParameter, parameterValue);

                        fmgr.CurrentType = currentFamilyType;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
