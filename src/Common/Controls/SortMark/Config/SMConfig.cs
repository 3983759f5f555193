/*
 * Holds the grouping, numbering, sorting and mark settings for one category and one target
 * parameter, and stores them as XML in a file whose name combines both. Load reads that file from
 * application data and, if it can't, copies a default file there and tries once more; Save and
 * Serialize write the settings back. The AvailableParametersFor methods join the element's own
 * parameters with predefined ones, and FixAndRemoveNonAvailableParams uses those lists to prune
 * saved choices. For ordering by model curves, SetData must run first because it stores the
 * command data that the picking, prompting and tolerance methods use. PickSortCurves then collects
 * each picked curve and the elements near it, and the lookup and table methods read those results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using PelreLia.Revit.BID.LorroZo.Utilities;

using Autodesk.Revit.DB;
using System.Data;
using Ac.Gui.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System.Xml.Serialization;


namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
  // Captions & values depends on each other 
  [Serializable]
  public class SMConfig
  {
    public SMParameters ParamsGroupBy = new SMParameters();
    public SMParameters ParamsNumberBy = new SMParameters();
    public SMParameters ParamsSubNumberBy = new SMParameters();
    public SMParameters ParamsSortBy = new SMParameters();
    public SMMark Mark;
    public string CategoryName = "Unknown";
    public SMEnums Enums = new SMEnums();
    public bool DoNotSubNumberTheOnlyItemInGroup = true;
    public bool DoNotNumberTheOnlyItemInGroup = false;
    public bool NonCompactSorting = false;
    /// <summary>
    /// Maximum distance, in Revit internal units, between an element's location point and its
    /// projection on a picked curve. SetData raises it to at least 10 mm.
    /// </summary>
    public double Toleration = 0;
    [XmlIgnore]
    public static string ElementDataParameterName = "BID_SortMark_Data";
    [XmlIgnore]
    public SMPredefinedParameters PredefinedParameters = new SMPredefinedParameters();
    [XmlIgnore]
    public bool EnableSubNumbering = true;
    [XmlIgnore]
    public bool EnableEnums = true;
    [XmlIgnore]
    public List<SortCurvesData> SortCurves = null;
    [XmlIgnore]
    ExternalCommandData _commandData;
    [XmlIgnore]
    bool _setSortByLines;
    public SMConfig()
    {
      // Replaces the SMEnums instance made by the field initializer with one that is given this
      // configuration.
      Enums= new SMEnums(this);
      Mark = new SMMark();
    }
    public SMConfig(string categoryName, string parameterName)
      :this()
    {
      // The category and this internal name together make the file name returned by GetName.
      PredefinedParameters.ParameterSortMark.InternalName = parameterName; 
      CategoryName = categoryName;
    }
    public string GetName()
    {
      return GetName(CategoryName, PredefinedParameters.ParameterSortMark.InternalName);
    }
    public static string GetName(string categoryName, string parameterName)
    {
   // For example, category "Walls" and parameter "Mark" give
   // "PelreLia.Revit.BID.SortMark.Config.SMConfig-Walls-Mark.xml".
   return "PelreLia.Revit.BID.SortMark.Config.SMConfig-" + categoryName + "-" + parameterName + ".xml";
    }
    public static SMConfig DeSerialize(string content, string parameterName)
    {
      SMConfig o = null;
      XmlSerializer mySerializer = new XmlSerializer(typeof(SMConfig));// Create a new file stream for reading the XML file
      System.IO.StringReader myWriter = new System.IO.StringReader(content);// Load our object from            
      o = mySerializer.Deserialize(myWriter) as SMConfig;
      // When DeSerialized restore parameter name...
      o.PredefinedParameters.ParameterSortMark.InternalName = parameterName;
      return o;
    }
    public string Serialize()
    {
      string output = null;
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      // An empty prefix mapped to an empty namespace keeps the xsi and xsd namespace declarations
      // out of the XML.
      ns.Add("", "");
      XmlSerializer s = new XmlSerializer(typeof(SMConfig));
      System.IO.StringWriter w = new System.IO.StringWriter();
      s.Serialize(w, this, ns);
      output = w.ToString();
      return output;
    }
    public static SMConfig Load(string categoryName, string parameterName, string defaultConfigurationPath = null)
    {
      SMConfig config = null;
        try
        {
          bool defaultLoaded = false;
          string fileName = GetName(categoryName, parameterName);
          // The loop runs at most twice. The first pass reads the file from application data. If
          // that fails and a default path is given, Check4Default copies the default file there
          // and the second pass reads it. A second failure breaks out because defaultLoaded is now
          // true.
          do
          {
            object o = ApplicationData.DeserializeXml(typeof(SMConfig), fileName);
            config = o as SMConfig;
            if (config != null)
              break;

            if (string.IsNullOrEmpty(defaultConfigurationPath) || defaultLoaded)
              break;
            defaultLoaded = true;

          } while (Check4Default(defaultConfigurationPath, fileName));
          // If neither pass produced a configuration, config is null here. The exception this
          // throws is caught below, so the method returns null.
          config.PredefinedParameters.ParameterSortMark.InternalName = parameterName; // Restore Configuration parameter name..//
        }
        catch (System.Exception )
        {
        }

      return config;
    }

    private static bool Check4Default(string defaultConfigurationPath, string name)
    {
      try
      {
          string s = System.IO.Path.Combine(defaultConfigurationPath, name); 
        if (!System.IO.File.Exists(s))
          return false;
        string target = ApplicationData.GetFileName(name, true);
        // File.Copy without the overwrite flag throws if the target already exists. The catch then
        // makes this method return false, which ends the Load loop.
        System.IO.File.Copy(s, target);
        return true;
      }
      catch (System.Exception ex)
      {
        DebugUtilities.WriteLine(" aaaa  ", ex);
      }
      return false;
    }

    public void Save()
    {
      string path = ApplicationData.GetFileName(this.GetName(), true);
      var ns = new XmlSerializerNamespaces();
      ns.Add("", "");
      var s = new XmlSerializer(typeof(SMConfig));
      // FileMode.Create replaces any existing file of the same name.
      FileStream fs = new FileStream(path, FileMode.Create);
      s.Serialize(fs, this, ns);
      fs.Close();
    }

   
    public void FixAndRemoveNonAvailableParams(SMParameters @params)
    {
      // Group-by choices are checked against the number-by list, which holds the same entries as
      // AvailableParametersForGroupBy.
      ParamsGroupBy.FixAndRemoveNonAvailable(AvailableParametersForNumberBy(@params));
      ParamsNumberBy.FixAndRemoveNonAvailable(AvailableParametersForNumberBy(@params));
      ParamsSubNumberBy.FixAndRemoveNonAvailable(AvailableParametersForNumberBy(@params));
      ParamsSortBy.FixAndRemoveNonAvailable(AvailableParametersForSortBy(@params));
      // Passing false checks the mark against every candidate, not only the parameters already
      // used.
      Mark.FixAndRemoveNonAvailable(AvailableParametersForMark(@params, false));
    }

    /// <summary>
    /// Return the list of predefined parameters (independently of Category or Element's EntityBase Type)
    /// </summary>
    /// <returns></returns>
    public SMParameters GetBuildInParameters()
        {
            SMParameters o = new SMParameters();
            // The structural material type and usage entries appear only while EnableEnums is set.
            if (this.EnableEnums)
            {
                o.Add(this.PredefinedParameters.ParameterStructuralMaterialType);
                o.Add(this.PredefinedParameters.ParameterStructuralUsage);
            }
            o.Add(this.PredefinedParameters.ParameterFamilyName);
            o.Add(this.PredefinedParameters.ParameterTypeName);
            o.Add(this.PredefinedParameters.ParameterElementId);
            o.Add(this.PredefinedParameters.ParameterElementUniqueId);
            o.Add(this.PredefinedParameters.ParameterHostFamilyName);
            o.Add(this.PredefinedParameters.ParameterHostTypeName);
            o.Add(this.PredefinedParameters.ParameterHostMark);
            o.Add(this.PredefinedParameters.ParameterHostElementId);
            o.Add(this.PredefinedParameters.ParameterSpaceName);
            o.Add(this.PredefinedParameters.ParameterSpaceNumber);
            o.Add(this.PredefinedParameters.ParameterSpaceZoneName);
            return o;
        }

    /// <summary>
    /// Return available parameters for Group method
    /// </summary>
    /// <param name="elementParams"></param>
    /// <returns></returns>
    public SMParameters AvailableParametersForGroupBy(SMParameters elementParams)
        {
            // Join ElementParams ..
            SMParameters o = new SMParameters();
            o.AddRange(elementParams);
            // and add new once ..
            o.Add(this.PredefinedParameters.ParameterLevelName);
            o.Add(this.PredefinedParameters.ParameterLevelNumber);
            o.Add(this.PredefinedParameters.ParameterLevelElevation);

            return o;
        }

    /// <summary>
    /// Return available parameters for Number method
    /// </summary>
    /// <param name="elementParams"></param>
    /// <returns></returns>
    public SMParameters AvailableParametersForNumberBy(SMParameters elementParams)
        {
            // Some parameters can be used in the same proposal ...
            // a) only is supported types ...
            // b) available predefined...

            // Join ElementParams ..
            SMParameters o = new SMParameters();
            o.AddRange(elementParams);
            // and add new once ..
            o.Add(this.PredefinedParameters.ParameterLevelName);
            o.Add(this.PredefinedParameters.ParameterLevelNumber);
            o.Add(this.PredefinedParameters.ParameterLevelElevation);

            return o;
        }
 

    /// <summary>
    /// Get the parameters that can be selected for sorting option
    /// </summary>
    /// <param name="elementParams"></param>
    /// <returns></returns>
    public SMParameters AvailableParametersForSortBy(SMParameters elementParams)
        {
            // Some parameters can be used in the same proposal ...
            // a) only is supported types ...
            // b) available predefined...

            // Join ElementParams ..
            SMParameters o = new SMParameters();
            o.AddRange(elementParams);
            // and add new once ..
            o.Add(this.PredefinedParameters.ParameterLevelName);
            o.Add(this.PredefinedParameters.ParameterLevelNumber);
            o.Add(this.PredefinedParameters.ParameterLevelElevation);
            o.Add(this.PredefinedParameters.ParameterPositionX);
            o.Add(this.PredefinedParameters.ParameterPositionMinusX);
            o.Add(this.PredefinedParameters.ParameterPositionY);
            o.Add(this.PredefinedParameters.ParameterPositionMinusY);
            o.Add(this.PredefinedParameters.ParameterPositionZ);
            o.Add(this.PredefinedParameters.ParameterPositionMinusZ);
            // The model-lines entry appears only after SetSortByLines(true).
            if (_setSortByLines)
            {
                o.Add(this.PredefinedParameters.ParameterByModelLines);
            }
            return o;
        }

    public SMParameters AvailableParametersForMark(SMParameters elementParams, bool onlyUsedParams)
        {
            // In this branch elementParams is ignored. The result starts with the number entry,
            // and the sub-number entry when EnableSubNumbering is set, followed by each parameter
            // used in the group, number, sub-number or sort lists. A parameter used in several of
            // those lists appears once.
            if (onlyUsedParams)
            {
                SMParameters a = new SMParameters();
                a.AddRangeIfNotContains(this.ParamsGroupBy);
                a.AddRangeIfNotContains(this.ParamsNumberBy);
                a.AddRangeIfNotContains(this.ParamsSubNumberBy);
                a.AddRangeIfNotContains(this.ParamsSortBy);
                SMParameters b = new SMParameters();
                b.Add(this.PredefinedParameters.ParameterSortMarkNumber);
                if (this.EnableSubNumbering)
                    b.Add(this.PredefinedParameters.ParameterSortMarkSubNumber);
                b.AddRangeIfNotContains(a);
                return b;
            }
            else
            {
                // Join ElementParams ..
                SMParameters o = new SMParameters();
                o.AddRange(elementParams);
                // and add new once ..
                o.Add(this.PredefinedParameters.ParameterLevelName);
                o.Add(this.PredefinedParameters.ParameterLevelNumber);
                o.Add(this.PredefinedParameters.ParameterLevelElevation);
                o.Add(this.PredefinedParameters.ParameterSortMarkNumber);
                if (this.EnableSubNumbering)
                    o.Add(this.PredefinedParameters.ParameterSortMarkSubNumber);
                // Return ...
                return o;
            }
        }

        public bool IsConfigurableParameter(SMParameter param)
        {
            // A parameter counts as configurable when Enums has an entry under its ID.
            return Enums.ContainsKey(param.ID());
        }

    public  void PickSortCurves(List<Element> _elements)
    {
      // The progress display is hidden while the user picks in the model and is shown again after
      // picking ends.
      Progress.Hide();
      SortCurves = new List<SortCurvesData>();
      // Each pass asks for one model curve. Esc or a selection that is not a ModelCurve gives null
      // and ends the loop.
      while (true)
      {
        // get user selection 
        ModelCurve ce = GetElementFromRvt() as ModelCurve;
        if (ce == null)
          break;

        // Check it is not already included 
        IEnumerable<SortCurvesData> dataC = SortCurves.Where(item => item.Curve.UniqueId == ce.UniqueId);
        // A curve that was already picked is skipped, so each curve has at most one entry.
        if (dataC.Count() > 0)
          continue;

        // Get Geometry Properties 
        var lc = MyGeometry.GetLocationCurveCurve(ce);

        // Create data entry 
        SortCurvesData data = new SortCurvesData();
        this.SortCurves.Add(data);
        // Because the entry was just appended, idata equals SortCurves.Count - 1, the zero-based
        // order in which the curve was picked.
        int idata = SortCurves.IndexOf(data);
        data.Curve = ce;
        data.Elements = new List< ElementData>();
        // Distances along the curve are measured from its first end point.
        XYZ startPoint = lc.get_EndPoint(0);

        // Serch elements near to curve end ...
        var elNear = from item in _elements
                     let lp = MyGeometry.GetLocationPointPoint(item)
                     let pp = MyGeometry.GetPointProjected(lc, lp)
                     let dist = lp.DistanceTo(pp)
                     let distFromStart = startPoint.DistanceTo(pp)
                     orderby distFromStart
                     where dist <= this.Toleration
                     select item;
        int iElement = -1;
        string markValue;
        foreach (Element element in elNear)
        {
          iElement++;
          // Fixed-width digits make string order match numeric order. For example, the first
          // element along the third picked curve gets "00002-00000".
          markValue = idata.ToString("00000") + "-" + iElement.ToString("00000");
          ElementData elData = new ElementData();
          elData.Element = element;
          elData.ElementUID = element.UniqueId;
          elData.SMmark = markValue;
          data.Elements.Add(elData);
        }
      }
      Progress.Show(false);
    }

    public Element GetElementFromRvt()
    {
      try
      {
        // Clear existing selection
        _commandData.Application.ActiveUIDocument.Selection.Elements.Clear();
        // Check if we have a previous selection and set to 'Highlighted'
        if (SortCurves!=null)
        {
          foreach (SortCurvesData item in SortCurves)
          {
            _commandData.Application.ActiveUIDocument.Selection.Elements.Add(item.Curve);
          }
        }

        // Refresh current view
        DocumentManager.RegenerateWithRefreshActiveView(_commandData.Application.ActiveUIDocument);
        // Passing this configuration to SMModelCurvesFilter limits what can be picked. Any
        // exception, including one from a missing _commandData when SetData has not been called,
        // ends in the catch and returns null.
        Element element = SelectionUtils.PromptUserToSelectInModel(_commandData, ObjectType.Element, new SMModelCurvesFilter(this), "Select Model Curve. <Esc> for end selection.", false);
        // Check Element is Correct .. available ...
        if (element != null)
        if ((element is ModelCurve))
          return element;
      }
      catch (System.Exception ex)
      {
        DebugUtilities.WriteLine(" aaaa  ", ex);
      }
      return null;
    }

    public void SetData(ExternalCommandData commandData)
    {
      _commandData = commandData;
      // A stored value of 0, for example, becomes the internal-unit length of 10 mm. A value
      // larger than that is left unchanged.
      double MinimumToleration = MyUnit.CovertToAPI(10, DisplayUnitType.DUT_MILLIMETERS);
      if (this.Toleration <= MinimumToleration)
        this.Toleration = MinimumToleration;
    }

    public string GetPickSortCurvesDataMark(Element element)
    {
      try
      {
        // Flattens the elements of every picked curve and returns the mark of the first one with
        // the same UniqueId, so an element near several curves gets the mark from the earliest
        // picked curve. If SortCurves is null, the exception is caught and null is returned.
        var elNear = SortCurves.SelectMany(item => item.Elements, (item, item1) => new { item, item1 })
          .Where(a=>a.item1.ElementUID== element.UniqueId)
          .Select(a=>a.item1);

        ElementData el = elNear.FirstOrDefault();
        if (el!=null)
          return ( el as ElementData).SMmark;
      }
      catch (System.Exception ex)
      {
       DebugUtilities.WriteLine(" aaaa  ", ex);
      } return null;
    }

    public SortCurvesData GetPickSortCurvesDataItem(Element modelCurve)
    {
      try
      {
        // Matches curves by UniqueId and returns null when the curve was not picked or SortCurves
        // is null.
        var elNear = SortCurves.Where(item => item.Curve.UniqueId == modelCurve.UniqueId);
        SortCurvesData el = elNear.FirstOrDefault();
        if (el != null)
          return el ;
      }
      catch (System.Exception ex)
      {
        DebugUtilities.WriteLine(" aaaa  ", ex);
      }
      return null;
    }

    public void CorrectTableData(ref DataTable table, SMParameters smParameters)
    {
      try
      {
        // Number By == null == Sort curve lines and Elements inside ...
        if (this.SortCurves != null && smParameters.Count == 1)
        {
          // Set only 1 field and record empty so it is removed on correctness ..
          string query = "[" + smParameters[0].ID().Value + "] IS NULL";
          System.Data.DataView dv = new System.Data.DataView(table, query, "", System.Data.DataViewRowState.CurrentRows);
          // The count is taken before deleting. A deleted row leaves the CurrentRows view, so
          // index 0 always points at the next remaining match. Three matching rows, for example,
          // mean three calls to Delete(0).
          int c = dv.Count;
          for (int i = 0; i < c; i++)
            dv.Delete(0);
          // AcceptChanges removes the rows marked as deleted from the table itself.
          table.AcceptChanges();
        }
      }
      catch (System.Exception ex)
      {
       DebugUtilities.WriteLine(" aaaa  ", ex);
      }
    }

    public void SetTolerationText(ref SMParameterCollector smParameterCollector)
    {
      try
      {
        // Converts the internal length to the document's display units and shows it rounded to
        // three decimals.
        double dToleration = MyUnit.CovertFromAPI(_commandData.Application.ActiveUIDocument.Document, UnitType.UT_Length, this.Toleration);
        smParameterCollector.tbTolerance.Text= Math.Round(dToleration, 3).ToString();
      }
      catch (System.Exception ex)
      {
       DebugUtilities.WriteLine(" aaaa  ", ex);
      }
    }

    public void SetToleration(System.Windows.Forms.TextBox ctrl)
    {
      try
      {
        double dToleration =Convert.ToDouble( ctrl.Text);
        this.Toleration = MyUnit.CovertToAPI(dToleration , _commandData.Application.ActiveUIDocument.Document, UnitType.UT_Length);
      }
      catch (System.Exception ex)
      {
       DebugUtilities.WriteLine(" aaaa  ", ex);
      }
    }

    public void SetSortByLines(bool setSortByLines)
    {
      // Controls whether AvailableParametersForSortBy offers the model-lines parameter.
      _setSortByLines = setSortByLines;
    }

  }
}
