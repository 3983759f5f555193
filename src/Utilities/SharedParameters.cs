/*
 * Makes sure a set of requested shared parameters exists and is bound in a Revit document, and
 * reports what it found. Each entry point opens or creates the shared parameter file, finds or
 * creates the named group, then walks the document's binding map once to collect, per requested
 * name, the existing bindings, their definitions and the union of their categories. A later pass
 * per parameter, instance-bound ones first and type-bound ones second, then warns about a type or
 * category mismatch, records the parameter as already present, or creates its definition and binds
 * it. Results accumulate in static fields that each entry point resets at its start, so a caller
 * reads them right after the call. The remaining helpers scan the same binding map to look up a
 * definition and its binding by name.
 */
namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Autodesk.Revit.DB;
	using System.Windows.Forms;
	using Binding = Autodesk.Revit.DB.Binding;
#pragma warning disable CS0219 // Variable is assigned but its value is never used
	
	
	
	/// <summary>
	/// All members are static, so results from one call live in the static fields until the next
	/// call overwrites them.
	/// </summary>
	public class SharedParameters
	{
        /// <summary>
        /// Used in place of the caller's file name when UseCommonFileForTools is true;
        /// AccessOrCreateExternalSharedParameterFile passes it to
        /// ApplicationData.GetFileNameInToolsFolder.
        /// </summary>
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";        
        /// <summary>
        /// Describes one requested parameter. It shares its simple name with
        /// Autodesk.Revit.DB.Definition, which is why the Revit type is written fully qualified
        /// everywhere in this class.
        /// </summary>
        public class Definition
        {

            /// <summary>
            /// Used as the shared definition name, as the key of every per-name table in the
            /// methods below, and compared with the names in the document's binding map. The
            /// document's bindings are matched through the paramDefs key while the tables use Name,
            /// so the two are expected to be equal.
            /// </summary>
            public string Name;
            public ParameterType ParameterType;
            /// <summary>
            /// Categories to bind a new parameter to. For an existing parameter, every category
            /// here must already be in the existing binding's categories, or it is listed as
            /// missing.
            /// </summary>
            public CategorySet Categories;            
            /// <summary>
            /// Chooses a type binding (true) or an instance binding (false), and decides which of
            /// the two passes in each method handles the parameter.
            /// </summary>
            public bool TypeBinded;
            /// <summary>
            /// Used only when the definition must be created in the shared parameter file; a
            /// definition already in the group keeps its stored visibility.
            /// </summary>
            public bool Visible;
            /// <summary>
            /// Passed as the group argument to ParameterBindings.Insert when a new binding is
            /// added.
            /// </summary>
            public BuiltInParameterGroup ParameterGroup = BuiltInParameterGroup.INVALID;
            /// <summary>
            /// The shorter constructors default to visible, instance-bound and the INVALID group;
            /// only the six-argument constructor can set TypeBinded to true.
            /// </summary>
            public Definition(string Name, ParameterType ParameterType, CategorySet Categories)
                : this(Name, ParameterType, Categories, BuiltInParameterGroup.INVALID, true, false)
            {
            }

            public Definition(string Name, ParameterType ParameterType, CategorySet Categories, bool Visible)
                : this(Name, ParameterType, Categories, BuiltInParameterGroup.INVALID, Visible, false)
            {
            }

            public Definition(string Name, ParameterType ParameterType, CategorySet Categories, BuiltInParameterGroup ParameterGroup)
                : this(Name, ParameterType, Categories, ParameterGroup, true, false)
            {
            }

            /// <summary>
            /// Stores the values without checks; a null Categories fails only later, when a method
            /// enumerates it.
            /// </summary>
            public Definition(string Name, ParameterType ParameterType, CategorySet Categories, BuiltInParameterGroup ParameterGroup, bool Visible, bool TypeBinded)
            {
                this.Name = Name;
                this.ParameterType = ParameterType;
                this.Categories = Categories;
                this.ParameterGroup = ParameterGroup;
                this.Visible = Visible;
                this.TypeBinded = TypeBinded;
            }
        }

        /// <summary>
        /// Reset and filled only by CheckSharedParameters, one line per document binding whose scan
        /// threw.
        /// </summary>
        public static string ErrorMessage = "";

		/// <summary>
		/// Reset by both Create methods; gains one " - name" line each time
		/// ParameterBindings.Insert reports success.
		/// </summary>
		public static string CreatedParameters = string.Empty;
        /// <summary>
        /// Gains a " - name" line for each requested parameter that is already bound with the same
        /// type and all requested categories.
        /// </summary>
        public static string ExistingParameters = string.Empty;
        /// <summary>
        /// Filled only by CheckSharedParameters, which replaces the list on each call; it stays
        /// null until that method first runs.
        /// </summary>
        public static List<string> ExistingParametersList;
        /// <summary>
        /// A name can appear more than once here, because CheckSharedParameters adds it once for
        /// each missing category.
        /// </summary>
        public static List<string> NotCreatedParameters;
        
        
        
		/// <summary>
		/// Opens the shared parameter file, ensures the group, gathers existing bindings of the
		/// requested names, then handles instance-bound parameters and afterwards type-bound ones.
		/// Every mismatch is reported through a modal MessageBox; nothing existing is changed. The
		/// result strings tell the caller which names were newly bound and which were already in
		/// place.
		/// </summary>
		public static void CreateSharedParameters(Document document, string FileName, string GroupName, Dictionary<string, Definition> paramDefs,
            bool DeleteIfExistSharedParametersFile)   
		{
			// Cleared before the file is opened, so an early return still leaves both strings
			// empty.
			CreatedParameters = string.Empty;
			ExistingParameters = string.Empty;

			DefinitionFile sharedParameterFile = null;

                // Always uses the caller's file name here, never the common tools file. The call
                // also replaces the application's shared parameter file path.
                sharedParameterFile = AccessOrCreateExternalSharedParameterFile(document.Application, FileName, DeleteIfExistSharedParametersFile, false);
            // Without a file nothing is bound and no message is shown; the caller sees only the
            // emptied result strings.
            if (sharedParameterFile == null) return;

			DefinitionGroups defs_groups = sharedParameterFile.Groups;
			// The group indexer gives null for a missing group; it is created and read again,
			// because the created group is not kept from Create.
			DefinitionGroup definition_group = defs_groups[GroupName];
            if (definition_group == null)
            {
                defs_groups.Create(GroupName);
                definition_group = defs_groups[GroupName];
            }

			// Per requested name, the union of categories over every existing binding of that
			// name, kept separately for instance and type bindings.
			Dictionary<string, CategorySet> InstCategories = new Dictionary<string, CategorySet>();
			Dictionary<string, CategorySet> TypCategories = new Dictionary<string, CategorySet>();

            // Each inner Dictionary<int, ...> is used like a list: the key is the count before
            // insertion, so bindings found for one name get keys 0, 1, 2 in map order. The Defs
            // tables hold the matching definition under the same key.
            Dictionary<string, Dictionary<int, InstanceBinding>> ExistingInstParams = new Dictionary<string, Dictionary<int, InstanceBinding>>();
            Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> ExistingInstParamsDefs = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();
            Dictionary<string, Dictionary<int, TypeBinding>> ExistingTypParams = new Dictionary<string, Dictionary<int, TypeBinding>>();
            Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> ExistingTypParamsDefs = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

            // Each name gets empty entries first, so the lookups below by name never throw for a
            // parameter of the kind being handled. Only the kind matching TypeBinded is prepared,
            // and an existing binding of the other kind is passed over; binding the name again is
            // then refused by the document, and the name is not reported as created.
            foreach (Definition pd in paramDefs.Values)
            {
                if (!pd.TypeBinded)
                {
                    InstCategories[pd.Name] = new CategorySet();
                    ExistingInstParams[pd.Name] = new Dictionary<int, InstanceBinding>();
                    ExistingInstParamsDefs[pd.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                }
                else
                {
                    TypCategories[pd.Name] = new CategorySet();
                    ExistingTypParams[pd.Name] = new Dictionary<int, TypeBinding>();
                    ExistingTypParamsDefs[pd.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                }
            }

            // The iterator's Key is the bound definition and Current the binding, so name,
            // definition and binding are read together per entry.
            DefinitionBindingMapIterator iter = document.ParameterBindings.ForwardIterator();
            while (iter.MoveNext())
            {
                Binding binding = iter.Current as Binding;
                Autodesk.Revit.DB.Definition definition = iter.Key;
                string name = definition.Name;

                // Bindings of names that were not requested are skipped.
                if (paramDefs.ContainsKey(name))
                {
                    // The ContainsKey check lets only names requested as instance parameters
                    // collect instance bindings; the else-if below does the same for type.
                    if (binding is InstanceBinding && InstCategories.ContainsKey(name))
                    {
                        InstanceBinding inst_binding = (InstanceBinding)binding;
                        foreach (Autodesk.Revit.DB.Category cat in inst_binding.Categories)
                        {
                            // Keeps each category once in the union. For example, two bindings of
                            // one name on {Walls} and {Walls, Doors} leave the union as {Walls,
                            // Doors}.
                            if (!InstCategories[name].Contains(cat))
                            {
                                InstCategories[name].Insert(cat);
                            }
                        }

                        // With one binding already stored the count is 1, so the second binding
                        // goes under key 1 and the first stays under key 0, which the type check
                        // below reads.
                        ExistingInstParams[name][ExistingInstParams[name].Count] = inst_binding;
                        ExistingInstParamsDefs[name][ExistingInstParamsDefs[name].Count] = definition;
                    }
                    else if (binding is TypeBinding && TypCategories.ContainsKey(name))
                    {
                        TypeBinding inst_binding = (TypeBinding)binding;
                        foreach (Autodesk.Revit.DB.Category cat in inst_binding.Categories)
                        {
                            if (!TypCategories[name].Contains(cat))
                            {
                                TypCategories[name].Insert(cat);
                            }
                        }

                        ExistingTypParams[name][ExistingTypParams[name].Count] = inst_binding;
                        ExistingTypParamsDefs[name][ExistingTypParamsDefs[name].Count] = definition;
                    }
                }
            }




            // Handles only instance-bound requests; the type-bound ones get their own pass after
            // this loop finishes.
            foreach (Definition pd in paramDefs.Values)
            {
                if (!pd.TypeBinded)
                {
                    // A name that is already bound gets no new binding: it is either reported as a
                    // mismatch or recorded as existing.
                    if (ExistingInstParams[pd.Name].Count > 0)
                    {
						// Only the first binding found for the name is compared; later bindings of
						// the same name are not type-checked.
						if (ExistingInstParamsDefs[pd.Name][0].ParameterType != pd.ParameterType)
						{
                            
                            // Formatted with the parameter name as argument 0 and the requested
                            // type as argument 1. After this warning the parameter is skipped and
                            // is added to neither result string.
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterExistsWrongType")
								+ Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterType")
								+ Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameter"), pd.Name, pd.ParameterType), 
                                Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, 
                                MessageBoxIcon.Asterisk);
                            
						}
						else
						{
							bool need_an_error_dialog = false;
							string errorReport = "";

							// Every requested category must already be in the union. With Walls
							// and Doors requested and only Walls bound, errorReport becomes
							// "Doors" plus a newline.
							foreach (Autodesk.Revit.DB.Category cat in pd.Categories)
							{
								if (!InstCategories[pd.Name].Contains(cat))
								{
									errorReport += cat.Name + Environment.NewLine;
									need_an_error_dialog = true;
								}
							}

                            if (need_an_error_dialog)
                            {                                                      
                            
								                                                                
                                // The appended "{1}" places errorReport, the list of missing
                                // categories, at the end of the message.
                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageUnableToAddCategories")
									+ Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterExists")
									+ Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameteeRerun")
									+ Environment.NewLine + "{1}", pd.Name, errorReport), Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), 
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                
							}
                            else
                            {
                                // Extra categories on the existing binding do not matter; only
                                // missing requested ones do.
                                ExistingParameters += " - " + pd.Name + "\n";
                            }
						}
                    }
                    else
                    {
                        // A definition already in the group is reused as stored, so its type and
                        // visibility come from the file rather than from pd.
                        Autodesk.Revit.DB.Definition definition = definition_group.Definitions[pd.Name];
                        if (definition == null)
                        {
                            // Create's result is not kept, so the definition is read back from the
                            // group by name.
                            definition_group.Definitions.Create(pd.Name, pd.ParameterType, pd.Visible);
                            definition = definition_group.Definitions[pd.Name];
                        }
						// The new binding covers exactly pd.Categories.
						InstanceBinding instance_binding = document.Application.Create.NewInstanceBinding(pd.Categories);
						// Insert changes the document, which Revit allows only inside an open
						// transaction. A false result adds nothing to CreatedParameters and shows
						// no message.
						if (document.ParameterBindings.Insert(definition, instance_binding, pd.ParameterGroup))
							CreatedParameters += " - " + pd.Name + "\n";
							
                    }
                }
            }

            // The type-bound pass repeats the instance steps above using the type tables,
            // TypeBinding and NewTypeBinding.
            foreach (Definition pd in paramDefs.Values)
            {
                if (pd.TypeBinded)
                {
                    if (ExistingTypParams[pd.Name].Count > 0)
                    {
						// As in the instance pass, only the first type binding found for the name
						// decides the type check.
						if (ExistingTypParamsDefs[pd.Name][0].ParameterType != pd.ParameterType)
						{
                            
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterExistsWrongType")
								+ Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterType")
								+ Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameter"), pd.Name, pd.ParameterType), 
                                Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, 
                                MessageBoxIcon.Asterisk);
                            
						}
						else
						{
							bool need_an_error_dialog = false;
							string errorReport = "";
							foreach (Autodesk.Revit.DB.Category cat in pd.Categories)
							{
								// Missing categories are checked against the union of the name's
								// existing type bindings.
								if (!TypCategories[pd.Name].Contains(cat))
								{
									errorReport += cat.Name + Environment.NewLine;
									need_an_error_dialog = true;
								}
							}

                            if (need_an_error_dialog)
                            {
                                
                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageUnableToAddCategories") + 
                                    Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterExists")
									+ Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameteeRerun")
									+ Environment.NewLine + "{1}", pd.Name, errorReport), Ac.Mui.Localization.GetString("messageBoxCaptionWarning"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                
							}
                            else
                            {
                                // Recorded only when every requested category is already on the
                                // type bindings.
                                ExistingParameters += " - " + pd.Name + "\n";
                            }
						}
                    }
                    else
                    {
                        // Reuses a definition stored in the group or creates one, exactly as in
                        // the instance pass.
                        Autodesk.Revit.DB.Definition definition = definition_group.Definitions[pd.Name];
                        if (definition == null)
                        {
                            definition_group.Definitions.Create(pd.Name, pd.ParameterType, pd.Visible);
                            definition = definition_group.Definitions[pd.Name];
                        }
						TypeBinding instance_binding = document.Application.Create.NewTypeBinding(pd.Categories);
						// A successful Insert is the only way a type-bound name reaches
						// CreatedParameters.
						if (document.ParameterBindings.Insert(definition, instance_binding, pd.ParameterGroup))
							CreatedParameters += " - " + pd.Name + "\n";
                    }
                }
            }
        }

        /// <summary>
        /// Works like CreateSharedParameters but can use the common tools file, and for an existing
        /// binding it adds the missing categories to that binding with ReInsert instead of only
        /// reporting them. Failures inside the handling of one parameter are logged rather than
        /// left to propagate.
        /// </summary>
        public static void CreateSharedParametersNew(Document document, string FileName, string GroupName, Dictionary<string, Definition> paramDefs,
            bool DeleteIfExistSharedParametersFile, bool UseCommonFileForTools = false)
        {
           
            CreatedParameters = string.Empty;
            ExistingParameters = string.Empty;

            DefinitionFile sharedParameterFile = null;

                // UseCommonFileForTools is passed through; when true, FileName is ignored in
                // favour of tools4RevitSharedFile.
                sharedParameterFile = AccessOrCreateExternalSharedParameterFile(document.Application, FileName, DeleteIfExistSharedParametersFile, UseCommonFileForTools);
            if (sharedParameterFile == null) return;

            DefinitionGroups defs_groups = sharedParameterFile.Groups;
            DefinitionGroup definition_group = defs_groups[GroupName];
            if (definition_group == null)
            {
                defs_groups.Create(GroupName);
                definition_group = defs_groups[GroupName];
            }

            Dictionary<string, CategorySet> InstCategories = new Dictionary<string, CategorySet>();
            Dictionary<string, CategorySet> TypCategories = new Dictionary<string, CategorySet>();

            Dictionary<string, Dictionary<int, InstanceBinding>> ExistingInstParams = new Dictionary<string, Dictionary<int, InstanceBinding>>();
            Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> ExistingInstParamsDefs = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();
            Dictionary<string, Dictionary<int, TypeBinding>> ExistingTypParams = new Dictionary<string, Dictionary<int, TypeBinding>>();
            Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> ExistingTypParamsDefs = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

            foreach (Definition pd in paramDefs.Values)
            {
                if (!pd.TypeBinded)
                {
                    InstCategories[pd.Name] = new CategorySet();
                    ExistingInstParams[pd.Name] = new Dictionary<int, InstanceBinding>();
                    ExistingInstParamsDefs[pd.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                }
                else
                {
                    TypCategories[pd.Name] = new CategorySet();
                    ExistingTypParams[pd.Name] = new Dictionary<int, TypeBinding>();
                    ExistingTypParamsDefs[pd.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                }
            }

            // Keeps, for every name in the document, requested or not, the first binding and
            // definition met in the map; later entries with the same name do not replace it.
            Dictionary<string, ParameterBindingInformation> docInfo = new Dictionary<string, ParameterBindingInformation>();
            DefinitionBindingMapIterator iter = document.ParameterBindings.ForwardIterator();
            while (iter.MoveNext())
            {
                Binding binding = iter.Current as Binding;
                Autodesk.Revit.DB.Definition definition = iter.Key;
                string name = definition.Name;
                if (!docInfo.ContainsKey(name))
                    docInfo.Add(name, new ParameterBindingInformation(binding, definition));
                if (paramDefs.ContainsKey(name))
                {
                    if (binding is InstanceBinding && InstCategories.ContainsKey(name))
                    {
                        InstanceBinding inst_binding = (InstanceBinding)binding;
                        foreach (Autodesk.Revit.DB.Category cat in inst_binding.Categories)
                        {
                            if (!InstCategories[name].Contains(cat))
                            {
                                InstCategories[name].Insert(cat);
                            }
                        }

                        ExistingInstParams[name][ExistingInstParams[name].Count] = inst_binding;
                        ExistingInstParamsDefs[name][ExistingInstParamsDefs[name].Count] = definition;
                    }
                    else if (binding is TypeBinding && TypCategories.ContainsKey(name))
                    {
                        TypeBinding inst_binding = (TypeBinding)binding;
                        foreach (Autodesk.Revit.DB.Category cat in inst_binding.Categories)
                        {
                            if (!TypCategories[name].Contains(cat))
                            {
                                TypCategories[name].Insert(cat);
                            }
                        }

                        ExistingTypParams[name][ExistingTypParams[name].Count] = inst_binding;
                        ExistingTypParamsDefs[name][ExistingTypParamsDefs[name].Count] = definition;
                    }
                }
            }



            // The try inside the loop covers this parameter only.
            foreach (Definition pd in paramDefs.Values)
            {
               
                if (!pd.TypeBinded)
                {
                   
                    try
                    {
                        // The count test relies on the preparation loop above, which made an empty
                        // entry for every instance-bound request.
                        if (ExistingInstParams[pd.Name].Count > 0)
                        {

                            // Only the first binding found is compared, as in
                            // CreateSharedParameters.
                            if (ExistingInstParamsDefs[pd.Name][0].ParameterType != pd.ParameterType)
                            {

                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterExistsWrongType")
                                    + Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterType")
                                    + Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameter"), pd.Name, pd.ParameterType),
                                    Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);

                            }
                            else
                            {
                                bool need_an_error_dialog = false;
                                string errorReport = "";

                                // Categories that are missing are added one at a time; each one
                                // gets its own attempt and its own error handling.
                                foreach (Autodesk.Revit.DB.Category cat in pd.Categories)
                                {
                                    if (!InstCategories[pd.Name].Contains(cat))
                                    {
                                        // A name with bindings in ExistingInstParams was seen
                                        // during the scan, so it was also recorded in docInfo at
                                        // that point.
                                        if (docInfo.ContainsKey(pd.Name))
                                        {
                                            // docInfo holds the first binding of the name, which
                                            // can be a type binding when the document binds the
                                            // name more than once; only an instance binding is
                                            // extended.
                                            if (docInfo[pd.Name].BindingType is InstanceBinding)
                                            {
                                                try
                                                {
                                                    Binding b = docInfo[pd.Name].BindingType;
                                                    Autodesk.Revit.DB.Definition def = docInfo[pd.Name].DefinitionInfo;
                                                    InstanceBinding elementBinding = b as InstanceBinding;
                                                    // Inserting into the binding's CategorySet changes
                                                    // the stored binding object itself, so categories
                                                    // build up across the loop. With Walls and Doors
                                                    // missing, the second ReInsert writes a binding that
                                                    // holds both.
                                                    elementBinding.Categories.Insert(cat);


                                                    // ReInsert writes the changed binding back to the
                                                    // document under the same definition and needs an
                                                    // open transaction.
                                                    document.ParameterBindings.ReInsert(def, b);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failed ReInsert lists the category, shows the
                                                    // exception text at once, and marks the parameter
                                                    // for the summary warning below.
                                                    errorReport += cat.Name + Environment.NewLine;
                                                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                                    need_an_error_dialog = true;
                                                }
                                            }
                                            else
                                            {
                                                // Shows a message naming both binding kinds and the
                                                // category. This branch does not set
                                                // need_an_error_dialog.
                                                errorReport += cat.Name + Environment.NewLine;
                                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterDifferensBinding"),
                                   pd.Name, Ac.Mui.Localization.GetString("globalCaptionInstanceBinding"),
                                                   Ac.Mui.Localization.GetString("globalCaptionTypeBinding"),
                                   cat.Name), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);


                                            }

                                        }
                                        else
                                            need_an_error_dialog = true;

                                    }
                                }

                                // The summary warning lists every category that could not be
                                // added, after any per-category messages.
                                if (need_an_error_dialog)
                                {

                                    MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageUnableToAddCategories")
                                        + Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterExists")
                                        + Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameteeRerun")
                                        + Environment.NewLine + "{1}", pd.Name, errorReport), Ac.Mui.Localization.GetString("messageBoxCaptionWarning"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                                }
                                else
                                {
                                    // Here "existing" also covers parameters whose missing
                                    // categories were just added by ReInsert.
                                    ExistingParameters += " - " + pd.Name + "\n";
                                }
                            }
                        }
                        else
                        {
                            // A name with no binding is created and bound exactly as in
                            // CreateSharedParameters.
                            Autodesk.Revit.DB.Definition definition = definition_group.Definitions[pd.Name];
                            if (definition == null)
                            {
                                definition_group.Definitions.Create(pd.Name, pd.ParameterType, pd.Visible);
                                definition = definition_group.Definitions[pd.Name];
                            }
                            InstanceBinding instance_binding = document.Application.Create.NewInstanceBinding(pd.Categories);
                            if (document.ParameterBindings.Insert(definition, instance_binding, pd.ParameterGroup))
                                CreatedParameters += " - " + pd.Name + "\n";

                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception goes to DebugUtilities.WriteLine with a label and no
                        // dialog. Lines already added to the result strings for earlier parameters
                        // stay in place.
                        DebugUtilities.WriteLine("Shared parameters creation - ", ex);
                    }
                }
               
            }

            // The type-bound pass mirrors the instance pass, including the per-parameter catch.
            foreach (Definition pd in paramDefs.Values)
            {
                if (pd.TypeBinded)
                {
                    try
                    {
                        if (ExistingTypParams[pd.Name].Count > 0)
                        {
                            // The type of the first type binding found for the name decides the
                            // comparison.
                            if (ExistingTypParamsDefs[pd.Name][0].ParameterType != pd.ParameterType)
                            {

                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterExistsWrongType")
                                    + Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterType")
                                    + Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameter"), pd.Name, pd.ParameterType),
                                    Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);

                            }
                            else
                            {
                                bool need_an_error_dialog = false;
                                string errorReport = "";
                                foreach (Autodesk.Revit.DB.Category cat in pd.Categories)
                                {
                                    // Missing categories are checked against the union of existing
                                    // type bindings.
                                    if (!TypCategories[pd.Name].Contains(cat))
                                    {
                                        if (docInfo.ContainsKey(pd.Name))
                                        {
                                            // Only a type binding recorded first in docInfo is
                                            // extended; otherwise the same binding-kind message as
                                            // in the instance pass is shown.
                                            if (docInfo[pd.Name].BindingType is TypeBinding)
                                            {
                                                try
                                                {
                                                    Binding b = docInfo[pd.Name].BindingType;
                                                    Autodesk.Revit.DB.Definition def = docInfo[pd.Name].DefinitionInfo;
                                                    TypeBinding elementBinding = b as TypeBinding;
                                                    // As in the instance pass, the categories build up
                                                    // in the same binding object across the loop before
                                                    // each ReInsert.
                                                    elementBinding.Categories.Insert(cat);


                                                    document.ParameterBindings.ReInsert(def, b);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failed ReInsert lists the category, shows the
                                                    // exception message, and sets the flag for the
                                                    // summary warning.
                                                    errorReport += cat.Name + Environment.NewLine;
                                                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                                    need_an_error_dialog = true;
                                                }
                                            }
                                            else
                                            {
                                                errorReport += cat.Name + Environment.NewLine;
                                                // The arguments are the same as in the instance
                                                // pass: name, the two binding captions, then the
                                                // category name.
                                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterDifferensBinding"),
                                   pd.Name, Ac.Mui.Localization.GetString("globalCaptionInstanceBinding"),
                                                   Ac.Mui.Localization.GetString("globalCaptionTypeBinding"),
                                   cat.Name), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);


                                            }

                                        }
                                        else
                                            need_an_error_dialog = true;
                                    }
                                }

                                if (need_an_error_dialog)
                                {

                                    MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageUnableToAddCategories") +
                                        Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterExists")
                                        + Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameteeRerun")
                                        + Environment.NewLine + "{1}", pd.Name, errorReport), Ac.Mui.Localization.GetString("messageBoxCaptionWarning"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                                }
                                else
                                {
                                    // Covers type-bound parameters that already had all categories
                                    // or had the missing ones added without an error.
                                    ExistingParameters += " - " + pd.Name + "\n";
                                }
                            }
                        }
                        else
                        {
                            // Finds or creates the definition in the group before building the
                            // type binding.
                            Autodesk.Revit.DB.Definition definition = definition_group.Definitions[pd.Name];
                            if (definition == null)
                            {
                                definition_group.Definitions.Create(pd.Name, pd.ParameterType, pd.Visible);
                                definition = definition_group.Definitions[pd.Name];
                            }
                            TypeBinding instance_binding = document.Application.Create.NewTypeBinding(pd.Categories);
                            if (document.ParameterBindings.Insert(definition, instance_binding, pd.ParameterGroup))
                                CreatedParameters += " - " + pd.Name + "\n";
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugUtilities.WriteLine("Shared parameters creation - ", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the shared parameter file path, creates an empty file there if none exists,
        /// makes it the application's shared parameter file and opens it. The returned
        /// DefinitionFile is what every entry point above reads groups from.
        /// </summary>
        public static DefinitionFile AccessOrCreateExternalSharedParameterFile(Autodesk.Revit.ApplicationServices.Application application, 
            string SharedParameterFileName, 
            bool DeleteIfExist, bool UseCommonFileForTools = false)
        {
            DefinitionFile sharedParameterFile = null;
			string fileName = "";

            // When true, both SharedParameterFileName and DeleteIfExist are ignored.
            if (UseCommonFileForTools)
            {
                // The fixed tools file name is resolved with false as the second argument.
                fileName = ApplicationData.GetFileNameInToolsFolder(tools4RevitSharedFile, false);

            }
            else
            {
                // DeleteIfExist is passed on only on this path; what it does is decided inside
                // ApplicationData.GetFileName.
                fileName = ApplicationData.GetFileName(SharedParameterFileName, DeleteIfExist);
            }

            // An empty file is written, so the open below has a file at the path even on a first
            // run.
            if (!System.IO.File.Exists(fileName))
            {
                System.IO.File.WriteAllText(fileName, string.Empty, System.Text.Encoding.Unicode);
            }
            // Replaces the session's shared parameter file path, which stays set after this method
            // returns.
            application.SharedParametersFilename = fileName;
            // Callers treat a null result as the signal to stop without doing anything.
            sharedParameterFile = application.OpenSharedParameterFile();

            return sharedParameterFile;
        }

        /// <summary>
        /// Checks which requested parameters are already bound with the right type and all
        /// requested categories, and fills ExistingParametersList, NotCreatedParameters and
        /// ErrorMessage. It binds nothing in the document, but it can still create the group in the
        /// shared parameter file and show warning dialogs.
        /// </summary>
        public static void CheckSharedParameters(Document document, string FileName, string GroupName, Dictionary<string, Definition> paramDefs,
            bool DeleteIfExistSharedParametersFile, bool UseCommonFileForTools = false)
        {
            // All three outputs are reset here, before the file is opened, so a null file leaves
            // them empty rather than holding the previous call's results.
            ErrorMessage = "";
            ExistingParametersList = new List<string>();
            NotCreatedParameters = new List<string>();
            DefinitionFile sharedParameterFile = null;
                              
            sharedParameterFile = AccessOrCreateExternalSharedParameterFile(document.Application, FileName, DeleteIfExistSharedParametersFile, 
                UseCommonFileForTools);
            
            if (sharedParameterFile == null) return;

            DefinitionGroups defs_groups = sharedParameterFile.Groups;
            // Even this check creates the group in the file when it is missing.
            DefinitionGroup definition_group = defs_groups[GroupName];

            if (definition_group == null)
            {
                defs_groups.Create(GroupName);
                definition_group = defs_groups[GroupName];
            }

            Dictionary<string, CategorySet> InstCategories = new Dictionary<string, CategorySet>();
            Dictionary<string, CategorySet> TypCategories = new Dictionary<string, CategorySet>();
            
            Dictionary<string, Dictionary<int, InstanceBinding>> ExistingInstParams = new Dictionary<string, Dictionary<int, InstanceBinding>>();
            Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> ExistingInstParamsDefs = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();
            Dictionary<string, Dictionary<int, TypeBinding>> ExistingTypParams = new Dictionary<string, Dictionary<int, TypeBinding>>();
            Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> ExistingTypParamsDefs = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

            foreach (Definition pd in paramDefs.Values)
            {
                if (!pd.TypeBinded)
                {
                    InstCategories[pd.Name] = new CategorySet();
                    ExistingInstParams[pd.Name] = new Dictionary<int, InstanceBinding>();
                    ExistingInstParamsDefs[pd.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                }
                else
                {
                    TypCategories[pd.Name] = new CategorySet();
                    ExistingTypParams[pd.Name] = new Dictionary<int, TypeBinding>();
                    ExistingTypParamsDefs[pd.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                }
            }

            DefinitionBindingMapIterator iter = document.ParameterBindings.ForwardIterator();
            while (iter.MoveNext())
            {
                Binding binding = iter.Current as Binding;
                Autodesk.Revit.DB.Definition definition = iter.Key;
                string name = definition.Name;

                // Unlike the Create methods, the table lookups here have no ContainsKey guard. A
                // name requested as one binding kind but bound as the other makes the lookup
                // throw, and the catch records the name instead.
                try
                {
                    if (paramDefs.ContainsKey(name))
                    {
                        if (binding is InstanceBinding)
                        {
                            InstanceBinding inst_binding = (InstanceBinding)binding;
                            foreach (Autodesk.Revit.DB.Category cat in inst_binding.Categories)
                            {
                                if (!InstCategories[name].Contains(cat))
                                {
                                    InstCategories[name].Insert(cat);
                                }
                            }

                            ExistingInstParams[name][ExistingInstParams[name].Count] = inst_binding;
                            ExistingInstParamsDefs[name][ExistingInstParamsDefs[name].Count] = definition;
                        }
                        else if (binding is TypeBinding)
                        {
                            TypeBinding inst_binding = (TypeBinding)binding;
                            foreach (Autodesk.Revit.DB.Category cat in inst_binding.Categories)
                            {
                                if (!TypCategories[name].Contains(cat))
                                {
                                    TypCategories[name].Insert(cat);
                                }
                            }

                            ExistingTypParams[name][ExistingTypParams[name].Count] = inst_binding;
                            ExistingTypParamsDefs[name][ExistingTypParamsDefs[name].Count] = definition;
                        }
                    }
                }
                catch
                {
                    // Adds one line per failing binding, made of a localized message and the
                    // quoted name.
                    ErrorMessage = ErrorMessage + Ac.Mui.Localization.GetString("messageWrongParameter") + " '" + name + "'\n";
                }
            }
            
            foreach (Definition pd in paramDefs.Values)
            {
                if (!pd.TypeBinded)
                {
                    // Relies on the empty entries made for each instance-bound request in the
                    // preparation loop.
                    if (ExistingInstParams[pd.Name].Count > 0)
                    {
                        // Uses its own message key with the name and requested type, and no
                        // deletion advice line. The name goes to neither output list.
                        if (ExistingInstParamsDefs[pd.Name][0].ParameterType != pd.ParameterType)
                        {                            
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterExistsDiferentType")
                                + Environment.NewLine 
                                + Ac.Mui.Localization.GetString("messageSharedParameterType") , pd.Name, pd.ParameterType),
                                Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            bool need_an_error_dialog = false;
                            string errorReport = "";

                            foreach (Autodesk.Revit.DB.Category cat in pd.Categories)
                            {
                                // In the instance branch no dialog is shown for missing
                                // categories; the name is added to NotCreatedParameters once per
                                // missing category.
                                if (!InstCategories[pd.Name].Contains(cat))
                                {
                                    errorReport += cat.Name + Environment.NewLine;
                                    need_an_error_dialog = true;
                                    NotCreatedParameters.Add(pd.Name);
                                }
                            }
                            // Only a parameter with every requested category already bound is
                            // counted as existing.
                            if (!need_an_error_dialog)
                            {
                                ExistingParametersList.Add(pd.Name);
                            }
                        }
                    }
                    else
                    {
                        // A requested instance parameter with no binding at all is listed as not
                        // created.
                        NotCreatedParameters.Add(pd.Name);
                    }
                }
            }

            foreach (Definition pd in paramDefs.Values)
            {
                if (pd.TypeBinded)
                {
                    // The type branch checks the first type binding's type, as the instance branch
                    // does.
                    if (ExistingTypParams[pd.Name].Count > 0)
                    {
                        if (ExistingTypParamsDefs[pd.Name][0].ParameterType != pd.ParameterType)
                        {

                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterExistsWrongType")
                                + Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterType")
                                + Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameter"), pd.Name, pd.ParameterType),
                                Ac.Mui.Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);

                        }
                        else
                        {
                            bool need_an_error_dialog = false;
                            string errorReport = "";
                            foreach (Autodesk.Revit.DB.Category cat in pd.Categories)
                            {
                                if (!TypCategories[pd.Name].Contains(cat))
                                {
                                    errorReport += cat.Name + Environment.NewLine;
                                    need_an_error_dialog = true;
                                    // As in the instance branch, the name is added once per
                                    // missing category.
                                    NotCreatedParameters.Add(pd.Name);
                                }
                            }

                            // Unlike the instance branch, the type branch shows a warning that
                            // lists the missing categories.
                            if (need_an_error_dialog)
                            {

                                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageUnableToAddCategories") +
                                    Environment.NewLine + Ac.Mui.Localization.GetString("messageSharedParameterExists")
                                    + Environment.NewLine + Ac.Mui.Localization.GetString("messageDeleteSharedParameteeRerun")
                                    + Environment.NewLine + "{1}", pd.Name, errorReport), Ac.Mui.Localization.GetString("messageBoxCaptionWarning"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            }
                            else
                            {
                                ExistingParametersList.Add(pd.Name);
                            }
                        }
                    }
                    else
                    {
                        // A requested type parameter with no binding is listed as not created.
                        NotCreatedParameters.Add(pd.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first definition in the map with the given name. categories is filled only
        /// when that binding is an instance binding, and stays null for a type binding or when
        /// nothing matches.
        /// </summary>
        public static Autodesk.Revit.DB.Definition GetParametersDefinition(BindingMap bm, string name,
            out CategorySet categories)
        {
            categories = null;
            try
            {
                DefinitionBindingMapIterator iter = null;
                iter = bm.ForwardIterator();


                while (iter.MoveNext())
                {
                    // The null check on Key guards the Name access.
                    if ((iter.Key != null) && (iter.Key.Name == name))
                    {
                        // The "as" cast yields null for a type binding, which leaves categories
                        // null.
                        InstanceBinding eb = iter.Current as InstanceBinding;
                        if (eb != null)
                            categories = eb.Categories;
                        return iter.Key;

                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception during the scan is logged, and the method then returns null as if
                // the name were not found.
                DebugUtilities.WriteLine(" GetParametersDefinition(Autodesk.Revit.DB.BindingMap bm, string name, out CategorySet categories)  ", ex);
            }
            return null;
        }

        /// <summary>
        /// Returns through the out parameters the first binding and definition whose name matches
        /// exactly; both stay null when no match exists. There is no try block, so exceptions reach
        /// the caller.
        /// </summary>
        public static void GetDefinitionBindingData(Document document, string parameterName, out Binding binding, out Autodesk.Revit.DB.Definition definition)
        {
            binding = null;
            definition = null;
            DefinitionBindingMapIterator iter = document.ParameterBindings.ForwardIterator();
            while (iter.MoveNext())
            {
                Binding _binding = iter.Current as Binding;
                Autodesk.Revit.DB.Definition _definition = iter.Key;
                // Name is read without a null check on the key.
                string _name = _definition.Name;

                if (_name == parameterName)
                {
                    binding = _binding;
                    definition = _definition;
                    return;
                }
            }
        }

        /// <summary>
        /// Collects every definition key of the document's binding map in iteration order. Gives an
        /// empty list for a map without bindings, and null only when the scan throws.
        /// </summary>
        public static List<Autodesk.Revit.DB.Definition> GetParametersDefinitions(Autodesk.Revit.DB.Document document)
        {
            BindingMap bm = document.ParameterBindings;
            try
            {
                List<Autodesk.Revit.DB.Definition> defs = new List<Autodesk.Revit.DB.Definition>();
                DefinitionBindingMapIterator iter = null;
                iter = bm.ForwardIterator();
                while (iter.MoveNext())
                {
                    defs.Add(iter.Key);
                }
                return defs;
            }
            catch (Exception ex)
            {
                // The exception is logged and the method falls through to return null.
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return null;
        }
    }
}
