/*
 * Keeps a project's list of opening cut-outs and moves it between the model and two stores. The
 * first is an XML string in the "PelreLia_Openings" Project Information parameter (Deserialize and
 * Serialize). The second is an OpeningsProjectInfoPersistence store (DeserializeSchema and
 * SerializeShema). DeserializeSchema loads from the store, attaches that store to the result,
 * drops entries whose element Id no longer resolves, and writes the result back. While a store is
 * attached, AddCutOut and the removal methods update and save it before changing the in-memory
 * list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
	public class PelreLia_CutOuts
	{
		/// <summary>
		/// XmlSerializer writes this as the list element. It is null after the parameterless
		/// constructor, and then AddCutOut and the removal methods do nothing.
		/// </summary>
		public List<PelreLia_CutOut> CutOuts;

		/// <summary>
		/// Kept out of the XML so the persistence handle never enters the stored string.
		/// DeserializeSchema and SerializeShema set it.
		/// </summary>
		[XmlIgnore]
		public OpeningsProjectInfoPersistence _openingsPersistance = null;

		public static string PelreLia_Openings_ParameterName = "PelreLia_Openings";

		/// <summary>
		/// Leaves CutOuts null. XmlSerializer needs a public parameterless constructor to rebuild
		/// instances.
		/// </summary>
		public PelreLia_CutOuts() {
		}

		/// <summary>
		/// Pass true to start with an empty list, so that AddCutOut works immediately.
		/// </summary>
		public PelreLia_CutOuts(bool initUids) {
			if ( initUids ) {
				CutOuts = new List<PelreLia_CutOut>();
			}
		}

		public void RemoveCutOut(string uid)
		{
			if ( string.IsNullOrEmpty(uid) || CutOuts == null ) {
				return;
			}
			// Only the first entry with a matching UID is removed. The break also matters, because
			// removing from a List inside foreach would make the next iteration throw.
			foreach ( PelreLia_CutOut co in CutOuts ) {
				if ( co.UID == uid ) {
					try {
						if ( _openingsPersistance != null ) {
							// The empty catch ignores store failures, so the list entry is still
							// removed even if the store was not updated.
							_openingsPersistance.RemoveCutOut(co);
							_openingsPersistance.Serialize();
						}
					}
					catch {
					}
					this.CutOuts.Remove(co);
					break;
				}
			}
		}

		/// <summary>
		/// The list has no duplicate check, so adding the same UID twice gives two list entries.
		/// </summary>
		public void AddCutOut(PelreLia_CutOut cutOut)
		{
			if ( CutOuts != null ) {
				try {
					if ( _openingsPersistance != null ) {
						_openingsPersistance.SetCutOut(cutOut.UID, cutOut);
						_openingsPersistance.Serialize();
					}
				}
				catch {
				}
				CutOuts.Add(cutOut);
			}
		}

		/// <summary>
		/// Follows the same steps as RemoveCutOut: it finds the first matching UID, updates and
		/// saves the store, then removes the entry from the list.
		/// </summary>
		public void DeleteCutOut(string uid)
		{
			if ( string.IsNullOrEmpty(uid) || CutOuts == null ) {
				return;
			}
			foreach ( PelreLia_CutOut item in CutOuts ) {
				if ( item.UID == uid ) {
					try {
						if ( _openingsPersistance != null ) {
							_openingsPersistance.RemoveCutOut(item);
							_openingsPersistance.Serialize();
						}
					}
					catch {
					}
					this.CutOuts.Remove(item);
					break;
				}
			}
		}

		public static PelreLia_CutOuts Deserialize(Parameter parameter)
		{
			if ( parameter == null ) {
				return null;
			}
			string serializationString = parameter.AsString();
			// Null or empty parameter text means nothing is stored and gives null. XML that fails
			// to deserialize also gives null.
			if ( string.IsNullOrEmpty(serializationString) ) {
				return null;
			}
			if ( string.IsNullOrEmpty(serializationString) ) {
				return null;
			}
			try {
				PelreLia_CutOuts _cutouts = (PelreLia_CutOuts)CORvtUtilities.DeserializeXml(serializationString, typeof(PelreLia_CutOuts));
				return _cutouts;
			}
			catch {
				return null;
			}
		}

		public static PelreLia_CutOuts Deserialize(ExternalCommandData commandData)
		{
			try {
				// Reads the same parameter as the Parameter overload, found by name on the active
				// document's Project Information.
				Parameter param = commandData.Application.ActiveUIDocument.Document.ProjectInformation.get_Parameter(PelreLia_Openings_ParameterName);
				if ( param == null ) {
					return null;
				}
				string serializationString = param.AsString();
				if ( serializationString == null ) {
					return null;
				}
				if ( "" == serializationString ) {
					return null;
				}
				PelreLia_CutOuts _cutouts = (PelreLia_CutOuts)CORvtUtilities.DeserializeXml(serializationString, typeof(PelreLia_CutOuts));
				return _cutouts;
			}
			catch {
				return null;
			}
		}

		public static PelreLia_CutOuts DeserializeSchema(ExternalCommandData commandData)
		{
			try {
				OpeningsProjectInfoPersistence pipPersistence = OpeningsProjectInfoPersistence.Init(commandData.Application.ActiveUIDocument.Document, true);
				PelreLia_CutOuts _cutouts = pipPersistence.GetCutOuts();
				if ( _cutouts != null ) {
					// The store has to be attached before pruning, because
					// RemoveNotExistingCutOuts calls RemoveCutOut on it for each stale entry.
					_cutouts._openingsPersistance = pipPersistence;
					PelreLia_CutOuts.RemoveNotExistingCutOuts(_cutouts, commandData);
					// Writes the pruned list back, which also re-creates _openingsPersistance from
					// the document.
					_cutouts.SerializeShema(commandData);
				}
				return _cutouts;
			}
			catch {
				return null;
			}
		}

		public static PelreLia_CutOuts DeserializeSchema(Document doc)
		{
			try {
				OpeningsProjectInfoPersistence pipPersistence = OpeningsProjectInfoPersistence.Init(doc, true);
				PelreLia_CutOuts _cutouts = pipPersistence.GetCutOuts();
				if ( _cutouts != null ) {
					_cutouts._openingsPersistance = pipPersistence;
					PelreLia_CutOuts.RemoveNotExistingCutOuts(_cutouts, doc);
					_cutouts.SerializeShema(doc);
				}
				return _cutouts;
			}
			catch {
				return null;
			}
		}

		public static void RemoveNotExistingCutOuts(PelreLia_CutOuts cutOuts, ExternalCommandData commandData)
		{
			try {
				RemoveNotExistingCutOuts(cutOuts, commandData.Application.ActiveUIDocument.Document);
			}
			catch {
			}
		}

		public static void RemoveNotExistingCutOuts(PelreLia_CutOuts cutOuts, Document doc)
		{
			try {
				if ( cutOuts == null || cutOuts.CutOuts == null || doc == null ) {
					return;
				}
				// Walks backwards so that RemoveAt(i) shifts only entries already checked. With
				// three items, removing index 2 leaves indexes 0 and 1 in place.
				for ( int i = cutOuts.CutOuts.Count - 1; i >= 0; i-- ) {
					try {
						if ( doc.get_Element(new ElementId(cutOuts.CutOuts[i].Id)) == null ) {
							// The store is updated before the list. If that call throws, the inner
							// catch skips the item and it stays in the list.
							cutOuts._openingsPersistance.RemoveCutOut(cutOuts.CutOuts[i]);
							cutOuts.CutOuts.RemoveAt(i);
						}
					}
					catch {
					}
				}
			}
			catch {
			}
		}

		public void SerializeShema(ExternalCommandData commandData)
		{
			try {
				SerializeShema(commandData.Application.ActiveUIDocument.Document);
			}
			catch {
			}
		}

		public void SerializeShema(Document doc)
		{
			try {
				// Replaces any attached store with a fresh one for this document. It then writes
				// every non-null cut-out under its UID and saves once at the end.
				_openingsPersistance = OpeningsProjectInfoPersistence.Init(doc, true);
				foreach ( PelreLia_CutOut _cutout in CutOuts ) {
					if ( _cutout != null ) {
						_openingsPersistance.SetCutOut(_cutout.UID, _cutout);
					}
				}
				_openingsPersistance.Serialize();
			}
			catch {
			}
		}

		public void Serialize(ExternalCommandData commandData)
		{
			try {
				Parameter param = null;
				try {
					param = commandData.Application.ActiveUIDocument.Document.ProjectInformation.get_Parameter(PelreLia_Openings_ParameterName);
				}
				catch {
					param = null;
				}
				// Nothing is written when Project Information lacks the parameter.
				if ( param != null ) {
					// Null and empty lists both set the parameter to an empty string, which
					// Deserialize later reads back as null.
					if ( CutOuts == null ) {
						param.Set(string.Empty);
					}
					else if ( CutOuts.Count == 0 ) {
						param.Set(string.Empty);
					}
					else {
						string sXmlRslt = CORvtUtilities.SerializeXml(this);
						param.Set(sXmlRslt);
					}
				}
			}
			catch {
			}
		}
	}
}
