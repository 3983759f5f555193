using System;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// The enumerations of a configuration by the ID of the parameter they belong to; a parameter
    /// with an entry is a configurable one (SMConfig.IsConfigurableParameter).
    /// </summary>
    [Serializable]
    public class SMEnums : SerializableDictionary<SMParameterId, SMEnum>
    {
        /// <summary>
        /// Empty: the entries come from the stored configuration.
        /// </summary>
        public SMEnums()
        {
        }

        /// <summary>
        /// The enumerations of the configuration's predefined parameters, with their default
        /// marks.
        /// </summary>
        public SMEnums(SMConfig config)
        {
            this[config.PredefinedParameters.ParameterStructuralUsage.ID()] = new SMEnumStructuralUsage();
        }
    }
}
