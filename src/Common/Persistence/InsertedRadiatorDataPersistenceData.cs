using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using PelreLia.Revit.BID.LorroZo.Calculate.Heating;

namespace PelreLia.Revit.BID.LorroZo.Common.Persistence
{
    /// <summary>
    /// Column names of the tables the add-in keeps in the project information.
    /// </summary>
    public static class ProjectInfoPersistence
    {
        /// <summary>
        /// The key column: the unique id of the element a row belongs to.
        /// </summary>
        public const string Code_FieldName = "Code";
    }

    /// <summary>
    /// The radiators placed under windows, kept as one table (radiator, window, link instance,
    /// room and the window's insert point) in an extensible-storage entity of the project
    /// information, so a moved window can move its radiator.
    /// </summary>
    public class InsertedRadiatorDataPersistenceData
    {
        public const string Window_FieldName = "Window";
        public const string LinkedInstance_FieldName = "LinkedInstance";
        public const string Room_FieldName = "Room";
        public const string X_FieldName = "X";
        public const string Y_FieldName = "Y";
        public const string Z_FieldName = "Z";

        /// <summary>
        /// The document of the last RadiatorParameters made, which the static members read.
        /// </summary>
        private static Document _document;

        public InsertedRadiatorDataPersistenceData(Document document)
        {
            _document = document;
        }

        #region Table

        private static DataTable CreateTable()
        {
            DataTable table = new DataTable("InsertedRadiatorData");
            table.Columns.Add(ProjectInfoPersistence.Code_FieldName, typeof(string));
            table.Columns.Add(Window_FieldName, typeof(string));
            table.Columns.Add(LinkedInstance_FieldName, typeof(string));
            table.Columns.Add(Room_FieldName, typeof(string));
            table.Columns.Add(X_FieldName, typeof(double));
            table.Columns.Add(Y_FieldName, typeof(double));
            table.Columns.Add(Z_FieldName, typeof(double));
            return table;
        }

        private static Schema GetSchema()
        {
            Guid guid = new Guid(RadiatorParameters.InsertedRadiatorData1_GUID);
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                schemaBuilder.AddSimpleField(RadiatorParameters.InsertedRadiatorData1_FieldName, typeof(string));
                schemaBuilder.SetSchemaName(RadiatorParameters.InsertedRadiatorData1_SchemaName);
                schemaBuilder.SetDocumentation(RadiatorParameters.InsertedRadiatorData1_Documentation);
                schema = schemaBuilder.Finish();
            }
            return schema;
        }

        /// <summary>
        /// The stored table; empty when nothing is stored yet.
        /// </summary>
        public static DataTable GetDataTableMain()
        {
            DataTable table = CreateTable();
            Element projectInfo = _document.ProjectInformation;
            Entity entity = projectInfo.GetEntity(GetSchema());
            if (entity != null && entity.IsValid())
            {
                string xml = entity.Get<string>(RadiatorParameters.InsertedRadiatorData1_FieldName);
                if (!string.IsNullOrEmpty(xml))
                {
                    table.ReadXml(new StringReader(xml));
                }
            }
            return table;
        }

        private static void Save(DataTable table)
        {
            StringWriter writer = new StringWriter();
            table.WriteXml(writer, XmlWriteMode.WriteSchema);
            Schema schema = GetSchema();
            Entity entity = new Entity(schema);
            entity.Set<string>(RadiatorParameters.InsertedRadiatorData1_FieldName, writer.ToString());
            _document.ProjectInformation.SetEntity(entity);
        }

        private static DataRow FindRow(DataTable table, string radiatorUid)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row[ProjectInfoPersistence.Code_FieldName].ToString() == radiatorUid)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops the rows of the radiators with those unique ids.
        /// </summary>
        public static void RefreshSerialization(List<string> deletedUids)
        {
            DataTable table = GetDataTableMain();
            foreach (string uid in deletedUids)
            {
                DataRow row = FindRow(table, uid);
                if (row != null)
                {
                    table.Rows.Remove(row);
                }
            }
            Save(table);
        }

        /// <summary>
        /// Stores the window's current insert point in the radiator's row.
        /// </summary>
        public static void SetInsertPoint(Element radiator, XYZ point)
        {
            DataTable table = GetDataTableMain();
            DataRow row = FindRow(table, radiator.UniqueId);
            if (row != null)
            {
                row[X_FieldName] = point.X;
                row[Y_FieldName] = point.Y;
                row[Z_FieldName] = point.Z;
                Save(table);
            }
        }

        #endregion

        #region Rows

        /// <summary>
        /// The radiator, the link instance (null for a window of the project) and the room of a
        /// row; the radiator is null when it is no longer in the model.
        /// </summary>
        public static void GetData(DataRow row, out Element radiator, out Instance instance, out Element room)
        {
            radiator = _document.GetElement(row[ProjectInfoPersistence.Code_FieldName].ToString());
            instance = GetInstance(row);
            room = _document.GetElement(row[Room_FieldName].ToString());
        }

        private static Instance GetInstance(DataRow row)
        {
            string uid = row[LinkedInstance_FieldName] as string;
            return string.IsNullOrEmpty(uid) ? null : _document.GetElement(uid) as Instance;
        }

        /// <summary>
        /// The window of the row, found in the link's document when the row names a link instance.
        /// </summary>
        public static Element GetWindow(DataRow row)
        {
            RevitLinkInstance link = GetInstance(row) as RevitLinkInstance;
            Document document = link != null && link.GetLinkDocument() != null ? link.GetLinkDocument() : _document;
            return document.GetElement(row[Window_FieldName].ToString());
        }

        /// <summary>
        /// The stored insert point of the row's window.
        /// </summary>
        public static XYZ GetInsertPoint(DataRow row)
        {
            return new XYZ((double)row[X_FieldName], (double)row[Y_FieldName], (double)row[Z_FieldName]);
        }

        /// <summary>
        /// The row of the radiator, or null.
        /// </summary>
        public static DataRow GetRow(Element radiator)
        {
            return FindRow(GetDataTableMain(), radiator.UniqueId);
        }

        /// <summary>
        /// Deletes the radiator from the model and adds its unique id to the ids whose rows go.
        /// </summary>
        public static void DeleteElement(Element radiator, ref List<string> deletedUids)
        {
            deletedUids.Add(radiator.UniqueId);
            _document.Delete(radiator.Id);
        }

        /// <summary>
        /// The stored window of the radiator and its link instance; both null without a row.
        /// </summary>
        public void GetData(FamilyInstance radiator, out Instance instance, out Element window)
        {
            instance = null;
            window = null;
            DataRow row = GetRow(radiator);
            if (row != null)
            {
                instance = GetInstance(row);
                window = GetWindow(row);
            }
        }

        /// <summary>
        /// Adds a row pairing the radiator with the window (in its room, at the window's insert
        /// point) unless the radiator has one; row is the new row, else left as it is. With save
        /// the table is stored at once.
        /// </summary>
        public void AddInsertedRadiatorData(ref DataRow row, FamilyInstance radiator, Element window, bool save)
        {
            if (window == null)
            {
                return;
            }
            DataTable table = GetDataTableMain();
            if (FindRow(table, radiator.UniqueId) != null)
            {
                return;
            }
            SpatialElement room = MyElement.GetSpatialElement(new ElementInfoCS(radiator, true), true);
            XYZ point = MyGeometry.GetLocationPointPoint(window);
            DataRow newRow = table.NewRow();
            newRow[ProjectInfoPersistence.Code_FieldName] = radiator.UniqueId;
            newRow[Window_FieldName] = window.UniqueId;
            newRow[LinkedInstance_FieldName] = "";
            newRow[Room_FieldName] = room == null ? "" : room.UniqueId;
            newRow[X_FieldName] = point.X;
            newRow[Y_FieldName] = point.Y;
            newRow[Z_FieldName] = point.Z;
            table.Rows.Add(newRow);
            if (save)
            {
                Save(table);
            }
            row = newRow;
        }

        #endregion
    }
}
