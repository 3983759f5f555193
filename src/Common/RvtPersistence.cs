/*
 * Keeps a key-value table in the project as XML text in an extensible-storage string field. The
 * field sits on the project information element, or on the project unit element when
 * useProjectUnit is set. Init loads that text into a DataSet through SetData, creating the entity
 * or a fresh table when they are missing or unreadable. GetValue and SetValue look up rows by key
 * in the table named after a PersistenceTypes value, and every SetValue writes the whole DataSet
 * back. Errors are logged through DebugUtilities instead of being thrown.
 */
using System;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public class RvtPersistence
    {
        /// <summary>
        /// Names double as table names: KeyValue matches the table InitNewKeyValue creates, while
        /// Undefined has no table.
        /// </summary>
        public enum PersistenceTypes
        {
            Undefined = 0,
            KeyValue = 1,
        }

        private DataSet _dataSet;
        /// <summary>
        /// Chooses the element that holds the data; SetData and Serialize both read it, so it must
        /// be set before SetData runs.
        /// </summary>
        private bool useProjectUnit = false;
        private ExternalCommandData _commandData;
        private Document _document;
        private Schema _schema;

        /// <summary>
        /// Static entry that always uses the project information element; commandData must not be
        /// null, since its document is read before the try block.
        /// </summary>
        public static RvtPersistence Init(ExternalCommandData commandData)
        {
            RvtPersistence rp = new RvtPersistence();
            rp._commandData = commandData;
            rp._document = commandData.Application.ActiveUIDocument.Document;
            try
            {
                rp.SetData();
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" Init(ExternalCommandData commandData)  ", e);
            }

            return rp;
        }

        /// <summary>
        /// Assigns useProjectUnit before calling SetData, because SetData reads it.
        /// </summary>
        public void Init(Document doc, bool useProjectUnit = false)
        {
            this._document = doc;
            this.useProjectUnit = useProjectUnit;
            try
            {
                SetData();
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" Init(Document doc)  ", e);
            }
        }

        private void SetData()
        {
            Element element = _document.ProjectInformation;
            // The schema is obtained with the project information element even when the data is
            // then read from the project unit element.
            _schema = MySchema.GetOrCreateSchema(MySchema.RvtPersistenceSchemaData.SchemaName, new Element[] { element }, UnitType.UT_Number, MySchema.RvtPersistenceSchemaData.SchemaName, "RvtPersistenceSchemaData schema", typeof(string));
            Utilities.Utilities.RegenerateDocument(_document);

            if (useProjectUnit)
            {
                element = _document.ProjectUnit;
            }
            string schemaData = null;
            Entity entity = element.GetEntity(_schema);
            // If reading the field throws, an entity holding an empty string is written and read
            // back, so schemaData ends up as the empty string.
            try
            {
                schemaData = (string)entity.Get<string>(_schema.GetField(MySchema.RvtPersistenceSchemaData.SchemaName));
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(@" SetData()  1", ex);
                Entity newEntity = new Entity(_schema);
                Field field = _schema.GetField(MySchema.RvtPersistenceSchemaData.SchemaName);
                newEntity.Set<string>(field, "");
                element.SetEntity(newEntity);
                Utilities.Utilities.RegenerateDocument(_document);

                entity = element.GetEntity(_schema);
                schemaData = (string)entity.Get<string>(_schema.GetField(MySchema.RvtPersistenceSchemaData.SchemaName));
            }

            try
            {
                // If deserialization throws, a new DataSet with an empty KeyValue table replaces
                // it and is written straight back.
                _dataSet = Serializer.DeserializeXml(schemaData, typeof(DataSet)) as DataSet;
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" SetData()  2", e);
                InitNewDataSet();
            }
        }

        private void InitNewDataSet()
        {
            _dataSet = new DataSet("Data");
            _dataSet.Tables.Add(InitNewKeyValue());

            Serialize();
        }

        /// <summary>
        /// Value is typed object so any value can be stored; CaseSensitive makes the table's string
        /// comparisons case-sensitive.
        /// </summary>
        private DataTable InitNewKeyValue()
        {
            DataTable t = new DataTable("KeyValue");
            t.Columns.Add("Key");
            t.Columns.Add("Value", typeof(object));
            t.CaseSensitive = true;
            return t;
        }

        /// <summary>
        /// Writes a new entity holding the full XML on each call, replacing the element's entity
        /// for this schema; failures are logged and not rethrown.
        /// </summary>
        private void Serialize()
        {
            try
            {
                Element element = _document.ProjectInformation;
                if (useProjectUnit)
                {
                    element = _document.ProjectUnit;
                }

                string xmlData = Serializer.SerializeXml(_dataSet);
                Entity entity = new Entity(_schema);
                Field field = _schema.GetField(MySchema.RvtPersistenceSchemaData.SchemaName);
                entity.Set<string>(field, xmlData);
                element.SetEntity(entity);

                Utilities.Utilities.RegenerateDocument(_document);
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" Serialize()  ", e);
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when no value is found or the stored value cannot be cast to
        /// DateTime.
        /// </summary>
        public DateTime GetValueDateTime(string key, PersistenceTypes persistenceTypes)
        {
            try
            {
                object value = GetValue(key, persistenceTypes);
                if (value != null)
                {
                    return (DateTime)value;
                }
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" GetValueDateTime(string key, PersistenceTypes persistenceTypes)  ", e);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns a value only when exactly one row matches; no match or duplicate keys give null.
        /// </summary>
        public object GetValue(string key, PersistenceTypes persistenceTypes)
        {
            try
            {
                DataView dataView = GetDataView(key, persistenceTypes);
                if (dataView.Count == 1)
                {
                    return dataView[0]["Value"]; 
                }
            }
            catch (Exception e )
            {
                DebugUtilities.WriteLine(@" GetValue(string key, PersistenceTypes persistenceTypes)  ", e);
            }
            return null;
        }

        private DataView GetDataView(string key, PersistenceTypes persistenceTypes)
        {
            // The enum name is the table name, so KeyValue selects the 'KeyValue' table.
            string strType = persistenceTypes.ToString();
            DataView dataView = DataSetUtilities.GetDataView(this._dataSet.Tables[strType], "Key", key);
            return dataView;
        }

        /// <summary>
        /// Updates a single match, or appends a row when none match. With duplicate keys nothing
        /// changes, yet the DataSet is still written and true returned. Serialize logs its own
        /// failures, so true does not show the write succeeded.
        /// </summary>
        public bool SetValue(string key, PersistenceTypes persistenceTypes, object value)
        {
            try
            {
                DataView dataView = GetDataView(key, persistenceTypes);

                if (dataView.Count == 1)
                {
                    dataView[0]["Value"] = value;
                }
                else if (dataView.Count == 0)
                {
                    DataRow dataRow = dataView.Table.NewRow();
                    dataRow["Key"] = key;
                    dataRow["Value"] = value;
                    dataView.Table.Rows.Add(dataRow);
                }

                Serialize();
                return true;
            }
            catch (Exception e)
            {
                DebugUtilities.WriteLine(@" SetValue(string key, PersistenceTypes persistenceTypes, object value)  ", e);
            }

            return false;
        }
    }
}
