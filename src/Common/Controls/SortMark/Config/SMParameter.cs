/*
 * Describes one parameter that a sort mark can use: what kind it is, where it is read from, how it
 * is stored and shown, and its internal and display names. Identity rests on ID(), a text key
 * built from the kind, the source, both storage types and the internal name. Equals and
 * GetHashCode use that key, so two instances with the same key count as equal whatever their
 * display names are.
 */
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    [Serializable]
    public class SMParameter
    {
        public enum ParameterType
        {
            NotDefined = 0,
            Parameter = 1,
            BuildInParameter = 2,
            Calculated = 3,
            ExternalDefinition = 4,
            Predefined = 5,
        }
        public enum ParameterStorageType
        {
            Undefined = 0,
            Integer = 1,
            Double = 2,
            String = 3,
            ElementId = 4,
        }
        public enum ParameterSource
        {
            NotDefined = 0,           
            Instance = 1,         
            Type = 2,
            Family =3,
            Host=4,
            HostType=5,
            Space = 6,
        }        

        public ParameterType Type;
        public ParameterStorageType StorageType;
        public ParameterStorageType DisplayType;
        public ParameterSource Source;
        public bool Exists;        
        public string InternalName = "Internal name";
        public string DisplayName = "Display name";

        public SMParameter()
        {
        }       

        public SMParameter(ParameterType type, ParameterSource source, ParameterStorageType storageType,ParameterStorageType displayType,
            string internalName, string displayName,bool exists)
        {                        
            Type = type;            
            Source = source;
            StorageType = storageType;
            DisplayType = displayType;
            InternalName = internalName;
            DisplayName = displayName;
            Exists = exists;
        }

        public SMParameterId ID()                  
        {
            // Joins the enum names and the internal name with hyphens: an instance parameter
            // stored and shown as Double, with internal name Width, gives
            // "Instance-Parameter-Double-Double-Width". DisplayName and Exists are not part of the
            // key.
            return new SMParameterId(Source.ToString()+"-"+Type.ToString()+"-"+StorageType.ToString()+"-"+DisplayType.ToString()+ "-"+ InternalName);
        }

        /// <summary>
        /// Maps DisplayType to a .NET type; Undefined and ElementId have no mapping and throw.
        /// </summary>
        public Type DisplaySystemType()
        {
            switch (DisplayType)
            {
                case SMParameter.ParameterStorageType.Integer:
                    return typeof(int);
                case SMParameter.ParameterStorageType.Double:
                    return typeof(double);
                case SMParameter.ParameterStorageType.String:
                    return typeof(string);
                default:
                    throw new Exception(" type not defined");
            }
        }

        /// <summary>
        /// Applies the same mapping to StorageType, with the same exception for Undefined and
        /// ElementId.
        /// </summary>
        public Type StorageSystemType()
        {
            switch (StorageType)
            {
                case SMParameter.ParameterStorageType.Integer:
                    return typeof(int);
                case SMParameter.ParameterStorageType.Double:
                    return typeof(double);
                case SMParameter.ParameterStorageType.String:
                    return typeof(string);
                default:
                    throw new Exception(" type not defined");
            }
        }

        public override bool Equals(object obj)
        {
            // Only another SMParameter can be equal; anything else, including null, gives false.
            if (obj is SMParameter)
            {
                var param = (SMParameter)obj;
                return param.ID().Value == this.ID().Value;
            }            
            return false;
        }

        public MyListBoxItem ToListBoxItem()
        {            
            return new MyListBoxItem(this, DisplayName);
        }

        /// <summary>
        /// A shallow copy is enough here because every field is an enum, a bool or an immutable
        /// string.
        /// </summary>
        public SMParameter Clone()
        {
            return (SMParameter)this.MemberwiseClone();
        }

        public override int GetHashCode()
        {
            return this.ID().GetHashCode();
        }
    }
}
