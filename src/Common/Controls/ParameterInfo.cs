/*
 * Holds a detached snapshot of one Revit parameter: its name, group, storage and parameter type,
 * id, shared GUID and built-in enum, plus a text Value, KeyValueList and mlCode that callers fill
 * in. The Revit-based constructors read these from a live Parameter and wrap most reads in empty
 * catches, so a failed read leaves that field at its initial value. The name-based constructors
 * build entries that have no Revit parameter behind them. The static GetFromList overloads search
 * a list of snapshots by name, by built-in enum or by another snapshot, and ClonePi copies every
 * field into an existing instance.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo;
using PelreLia.Revit.BID.LorroZo.Common.Serializations;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public class ParameterInfo
    {
        /// <summary>
        /// Public so ClonePi can write it; the DisplayUnitType property has no setter, so writing
        /// this field directly is the only way to change the unit after construction.
        /// </summary>
        public DisplayUnitType _displayUnitType;
        /// <summary>
        /// -1 means no id was read: the name-based constructors never set it, and the Revit
        /// constructor keeps it when reading parameter.Id throws.
        /// </summary>
        private int _parameterId = -1;
        private string _value;
        private bool _instance;
        private string _name;
        private string _group;
        private StorageType _storageType;
        private ParameterType _parameterType;
        private bool _isShared;
        /// <summary>
        /// Stays empty for non-shared parameters or when reading the GUID fails.
        /// </summary>
        private string _sharedGUID = "";
        /// <summary>
        /// Starts true, so entries built by name, and Revit reads that fail before HasValue is
        /// reached, report a value as present.
        /// </summary>
        private bool _hasValue = true;
        private bool _isReadOnly;
        /// <summary>
        /// Stays INVALID for name-based entries and when the Revit read fails before the
        /// definition's group is taken.
        /// </summary>
        private BuiltInParameterGroup _parameterGroup = BuiltInParameterGroup.INVALID;
        private bool _isBuiltinParameter;
        /// <summary>
        /// The Revit constructor sets IsBuiltinParameter true only when this ends up different from
        /// INVALID.
        /// </summary>
        private BuiltInParameter _builtinParam = BuiltInParameter.INVALID;

        private List<KeyValue> _keyValueList;
        private string _mlCode;
           

        public DisplayUnitType DisplayUnitType
        {
            get
            {
                return _displayUnitType;
            }
        }
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        public bool Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public string Group
        {
            get
            {
                return _group;
            }
            set
            {
                _group = value;
            }
        }
        public StorageType StorageType
        {
            get
            {
                return _storageType;
            }
        }
        public ParameterType ParameterType
        {
            get
            {
                return _parameterType;
            }
        }


        /// <summary>
        /// ClonePi assigns this list reference to the clone, so both objects share the same list.
        /// </summary>
        public List<KeyValue> KeyValueList
        {
            get { return _keyValueList; }
            set { _keyValueList = value; }
        }


        /// <summary>
        /// Localization string code of the parameter.
        /// </summary>
        public string mlCode
        {
            get { return _mlCode; }
            set { _mlCode = value; }
        }

        public int ParameterId
        {
            get
            {
                return _parameterId;
            }
            set
            {
                _parameterId = value;
            }
        }
        public bool IsShared
        {
            get
            {
                return _isShared;
            }
            set
            {
                _isShared = value;
            }
        }
        public string SharedGUID
        {
            get { return _sharedGUID; }
            set { _sharedGUID = value; }
        }

        public bool HasValue
        {
            get
            {
                return _hasValue;
            }
            set
            {
                _hasValue = value;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
            }
        }
        public BuiltInParameterGroup ParameterGroup
        {
            get
            {
                return _parameterGroup;
            }
            set
            {
                _parameterGroup = value;
            }
        }
        public bool IsBuiltinParameter
        {
            get
            {
                return _isBuiltinParameter;
            }
            set
            {
                _isBuiltinParameter = value;
            }
        }
        public BuiltInParameter BuiltinParam
        {
            get { return _builtinParam; }
            set { _builtinParam = value; }
        }


        /// <summary>
        /// Name, instance flag, group label, storage type and parameter type are read outside any
        /// try, so a failure there, for example on a null parameter, propagates to the caller.
        /// Everything after is guarded: a throw on parameter.Id skips all remaining reads and
        /// leaves id -1, HasValue true and group INVALID.
        /// </summary>
        public ParameterInfo(Parameter parameter, bool instance)
        {
            _name = parameter.Definition.Name;
            _instance = instance;
            _group = LabelUtils.GetLabelFor(parameter.Definition.ParameterGroup);
            _storageType = parameter.StorageType;
            _parameterType = parameter.Definition.ParameterType;

            try
            {
                _parameterId = parameter.Id.IntegerValue;
                try
                {
                    // A failure here leaves _displayUnitType at its default, and the remaining
                    // reads still run.
                    _displayUnitType = parameter.DisplayUnitType;
                }
                catch
                { }

                _hasValue = parameter.HasValue;
                _isReadOnly = parameter.IsReadOnly;
                _parameterGroup = parameter.Definition.ParameterGroup;

                _isShared = parameter.IsShared;
                // Shared parameters get a GUID; only non-shared ones are probed for a built-in
                // enum.
                if (_isShared)
                {
                    try
                    {
                        _sharedGUID = parameter.GUID.ToString();
                    }
                    catch
                    { }
                }
                else
                {
                    try
                    {
                        // When the definition is not an InternalDefinition, the as cast yields
                        // null and the member access throws. The catch then leaves BuiltinParam
                        // INVALID and IsBuiltinParameter false.
                        BuiltinParam = (parameter.Definition as InternalDefinition).BuiltInParameter;
                        if (BuiltinParam != BuiltInParameter.INVALID)
                        {
                            IsBuiltinParameter = true;
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the Revit constructor first, then reads DisplayUnitType again only when
        /// initDisplayUnitType is true. A throw here is swallowed, and the value the base
        /// constructor stored is kept.
        /// </summary>
        public ParameterInfo(Parameter parameter, bool instance, bool initDisplayUnitType)
            : this(parameter, instance)
        {
            try
            {
                if (initDisplayUnitType)
                {
                    _displayUnitType = parameter.DisplayUnitType;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Builds an instance-level entry with the fixed group label "BID Grouping"; ParameterType,
        /// ids and enums keep their field defaults.
        /// </summary>
        public ParameterInfo(string name, StorageType storageType)
        {
            _name = name;
            _instance = true;
            _group = "BID Grouping";
            _storageType = storageType;
        }

        public ParameterInfo(string name, StorageType storageType,string mlCode)
            : this(name,storageType)
        {
            _mlCode = mlCode;
        }

        /// <summary>
        /// StorageType keeps its default here, which matters to the GetFromList overload that
        /// matches on StorageType and ParameterType.
        /// </summary>
        public ParameterInfo(string name, bool instance, string group)
        {
            _name = name;
            _instance = instance;
            _group = group;
        }

        public ParameterInfo(string name, bool instance, string group,string mlCode)
            : this(name, instance, group)
        {
            _mlCode = mlCode;
        }

        public ParameterInfo()
        {
        }

        /// <summary>
        /// Finds the parameter with the given name in the list.
        /// </summary>
        /// <param name="list">List of parameters</param>
        /// <param name="name">Name of the parameter</param>
        /// <returns>The found parameter or null</returns>
        public static ParameterInfo GetFromList(List<ParameterInfo> list, string name)
        {
            try
            {
                // Returns the first entry whose Name equals name by case-sensitive ==, so among
                // duplicates the earliest wins. A null list or null element throws into the catch,
                // and the method then returns null without looking further.
                foreach (ParameterInfo current in list)
                {
                    if (current.Name == name)
                    {
                        return current;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Compares ParameterId with the enum's integer value. This fits entries built from Revit
        /// built-in parameters, whose ElementId integer is that value, while entries built by name
        /// hold -1. The first match wins, and a null list or element ends the search with null.
        /// </summary>
        public static ParameterInfo GetFromList(List<ParameterInfo> list, BuiltInParameter parameter)
        {
            try
            {
                int paramId = (int)parameter;
                foreach (ParameterInfo current in list)
                {
                    if (current.ParameterId == paramId)
                    {
                        return current;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Tests each entry in order, first for an equal BuiltinParam when pi carries a valid enum,
        /// then for equal StorageType, ParameterType and Name. Both tests run on each entry, so the
        /// first entry passing either one is returned. Example: a list [X named "Width" with pi's
        /// types, then built-in W], searched with pi built-in W named "Width", returns X.
        /// </summary>
        public static ParameterInfo GetFromList(List<ParameterInfo> list, ParameterInfo pi)
        {
            try
            {
                foreach (ParameterInfo current in list)
                {

                    // This inner catch skips an entry that throws, such as a null one, and keeps
                    // searching, unlike the other two overloads, which stop at the first
                    // exception. A null pi throws on every entry and so yields null.
                    try
                    {
                        if (pi.IsBuiltinParameter)
                        {
                            if (pi.BuiltinParam != BuiltInParameter.INVALID)
                            {
                                if (current.BuiltinParam == pi.BuiltinParam)
                                {
                                    return current;
                                }

                            }


                        }

                        if (current.StorageType == pi.StorageType && current.ParameterType == pi.ParameterType)
                        {
                            if (current.Name == pi.Name)
                            {
                                return current;
                            }
                        }




                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Cloning function. 
        /// </summary>
        /// <param name="piClone"></param>
        public void ClonePi(ParameterInfo piClone)
        {

            // Copies into an existing instance rather than returning a new one; a null target does
            // nothing.
            if (piClone != null)
            {
                piClone.BuiltinParam = this.BuiltinParam;
                // Unit, parameter type and storage type have getter-only properties, so their
                // backing fields are written directly. This works because both objects are of this
                // class.
                piClone._displayUnitType = this.DisplayUnitType;
                piClone.Group = this.Group;
                piClone.HasValue = this.HasValue;
                piClone.Instance = this.Instance;
                piClone.IsBuiltinParameter = this.IsBuiltinParameter;
                piClone.IsReadOnly = this.IsReadOnly;
                piClone.IsShared = this.IsShared;
                // Assigns the same list reference, so later edits to the list show in both
                // objects.
                piClone.KeyValueList = this.KeyValueList;
                piClone.Name = this.Name;
                piClone.ParameterGroup = this.ParameterGroup;
                piClone.ParameterId = this.ParameterId;
                piClone._parameterType = this.ParameterType;
                piClone.SharedGUID = this.SharedGUID;
                piClone._storageType = this.StorageType;
                piClone.Value = this.Value;
                piClone.mlCode = this.mlCode;
            }
        }
    }
}
