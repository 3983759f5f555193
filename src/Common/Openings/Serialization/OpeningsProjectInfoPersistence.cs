using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    /// <summary>
    /// Keeps the cut-out records, keyed by UID, as PelreLia_CutOuts XML in one string field of an
    /// extensible storage entity. The entity lives on ProjectInformation, or on ProjectUnit when
    /// useProjectUnit is set.
    /// </summary>
    public class OpeningsProjectInfoPersistence
    {
        public const string SchemaName = "OpeningsProjectInfoPersistence";

        private Dictionary<string, PelreLia_CutOut> _cutOuts = new Dictionary<string, PelreLia_CutOut>();
        private bool useProjectUnit = false;
        private Document _document;
        private Schema _schema;

        /// <summary>
        /// Exceptions while reading are only logged, so the store may come back empty.
        /// </summary>
        public static OpeningsProjectInfoPersistence Init(Document doc, bool useProjectUnit)
        {
            OpeningsProjectInfoPersistence opp = new OpeningsProjectInfoPersistence();
            opp._document = doc;
            opp.useProjectUnit = useProjectUnit;
            try
            {
                opp.SetData();
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" Init(Document doc, bool useProjectUnit)  ", e);
            }
            return opp;
        }

        private Element GetElement()
        {
            return useProjectUnit ? _document.ProjectUnit : _document.ProjectInformation;
        }

        private void SetData()
        {
            _schema = MySchema.GetOrCreateSchema(SchemaName, new Element[] { _document.ProjectInformation }, UnitType.UT_Number, SchemaName, "OpeningsProjectInfoPersistence schema", typeof(string));
            Entity entity = GetElement().GetEntity(_schema);
            if (entity == null || !entity.IsValid())
            {
                return;
            }
            string schemaData = entity.Get<string>(_schema.GetField(SchemaName));
            if (string.IsNullOrEmpty(schemaData))
            {
                return;
            }
            PelreLia_CutOuts cutOuts = CORvtUtilities.DeserializeXml(schemaData, typeof(PelreLia_CutOuts)) as PelreLia_CutOuts;
            if (cutOuts != null && cutOuts.CutOuts != null)
            {
                foreach (PelreLia_CutOut cutOut in cutOuts.CutOuts)
                {
                    if (cutOut != null && cutOut.UID != null)
                    {
                        _cutOuts[cutOut.UID] = cutOut;
                    }
                }
            }
        }

        /// <summary>
        /// A new list of the stored records; empty when nothing is stored.
        /// </summary>
        public PelreLia_CutOuts GetCutOuts()
        {
            PelreLia_CutOuts cutOuts = new PelreLia_CutOuts(true);
            cutOuts.CutOuts.AddRange(_cutOuts.Values);
            return cutOuts;
        }

        /// <summary>
        /// Adds the record or overwrites the one of that UID; Serialize saves it.
        /// </summary>
        public void SetCutOut(string uid, PelreLia_CutOut cutOut)
        {
            _cutOuts[uid] = cutOut;
        }

        /// <summary>
        /// The removal is saved at once, so a store opened afresh on the document (as
        /// PelreLia_CutOuts.SerializeShema does after its cleanup) no longer reads the record.
        /// </summary>
        public void RemoveCutOut(PelreLia_CutOut cutOut)
        {
            if (cutOut != null && cutOut.UID != null && _cutOuts.Remove(cutOut.UID))
            {
                Serialize();
            }
        }

        /// <summary>
        /// Writes all records every time, replacing the earlier entity. Errors are logged and
        /// otherwise swallowed.
        /// </summary>
        public void Serialize()
        {
            try
            {
                string xmlData = CORvtUtilities.SerializeXml(GetCutOuts());
                Entity entity = new Entity(_schema);
                entity.Set<string>(_schema.GetField(SchemaName), xmlData);
                GetElement().SetEntity(entity);

                Utilities.Utilities.RegenerateDocument(_document);
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" Serialize()  ", e);
            }
        }
    }
}
