/*
 * Fills a BidBrowserModify2 tree with interference results grouped by host. Under a root document
 * node, each distinct host id from ElementRelations gets a chain of grouping-field nodes, then a
 * node for the host instance, then one child node per related row. Each node that rows are
 * attached to is mapped in the browser's _treeRows to its DataRows. All of this state lives on the
 * bidBrowser field, which must be assigned before UpdateTree is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Classes;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Interfaces;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using TreeViewTag = PelreLia.Revit.BID.LorroZo.Common.Controls.BidBrowserTreeViewTag;

namespace PelreLia.Revit.BID.LorroZo.Common.InterferenceCheck.WithTable
{
    internal class SprinklerSystemIntersectTreeView_Reverse_Controller : ITreeViewController
    {
        /// <summary>
        /// UpdateTree reads and writes the tree, the data table, the relations table and the
        /// node-to-rows map through this field.
        /// </summary>
        public BidBrowserModify2 bidBrowser;

        /// <summary>
        /// Clears both the tree and the node-to-rows map first, so old nodes cannot keep rows
        /// mapped.
        /// </summary>
        public void UpdateTree(List<string> groupFields)
        {
            bidBrowser._treeRows.Clear();
            bidBrowser.treeView.Nodes.Clear();
            TreeNode document = null;
            // The root node shows the project name when the document and project information are
            // available, and otherwise a localized generic caption.
            if (bidBrowser._uidoc != null && bidBrowser._uidoc.Document != null &&
                bidBrowser._uidoc.Document.ProjectInformation != null &&
                !String.IsNullOrEmpty(bidBrowser._uidoc.Document.ProjectInformation.Name))
            {
                document = bidBrowser.treeView.Nodes.Add(bidBrowser._uidoc.Document.ProjectInformation.Name);
            }
            else
            {
                document =
                    bidBrowser.treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));


            }
            TreeNode parent = document;

            // Collects host ids so a host that appears in several relation rows is processed only
            // once.
            HashSet<string> uIDs = new HashSet<string>();
            foreach (DataRow relation in bidBrowser.ElementRelations.Rows)
            {
                #region Host
                string joinsToElementID = relation["JoinsToElementID"].ToString();

                if (!uIDs.Contains(joinsToElementID))
                {
                    uIDs.Add(joinsToElementID);
                    var hostRow = bidBrowser.GetDataRowUniqueID(bidBrowser._dataTable, joinsToElementID);
                    // Resets to the root for each host, so every host's grouping path starts at
                    // the document node.
                    parent = document;
                    var relatedRows = bidBrowser.GetRelatedRowsInterferenceReverse(joinsToElementID ,ref bidBrowser._dataTable);

                    // addToTreeRows is false, so the host row is not mapped to the grouping node;
                    // the instance node below receives it. The uid allows room and space fields to
                    // be replaced by the name found in the relations.
                    parent = CreateNode(groupFields, parent, hostRow, false, joinsToElementID);
                    parent = CreateInsatnceNode(parent, hostRow);
                    #endregion
                    if (relatedRows != null )
                    {
                        foreach (var relatedRow in relatedRows)
                        {
                            #region Related Element
                                TreeNode relatedNode = null;
                           
                                TreeViewTag tag = null;
                                // Rows without element info or its element are shown by their unique id;
                                // rows with both show the type name and the integer element id.
                                ElementInfoCS elementHid = relatedRow["ZALTEZAElementHid"] as ElementInfoCS;
                               
                                if (elementHid != null && elementHid.Element != null)
                                {
                                    string CategoryName = "";
                                    string FamilyName = "";
                                    string TypeName = "";
                                    Space CategoryMechanical = null;

                                    ElementInfoCS.GetFamilyAndTypeInfo(elementHid.Element, ref CategoryName, ref FamilyName, ref TypeName, ref CategoryMechanical);
                                      // For example, type name "Pendent" with element id 12345
                                      // gives the caption "Pendent;  ID : 12345".
                                      relatedNode = parent.Nodes.Add(TypeName + ";  ID : " + elementHid.Element.Id.IntegerValue);
                                    tag = new TreeViewTag(relatedRow[bidBrowser.UNIQUEID].ToString(),
                                        relatedRow[bidBrowser.UNIQUEID].ToString());
                                }
                                else
                                {

                                    relatedNode = parent.Nodes.Add(relatedRow[bidBrowser.UNIQUEID].ToString());
                                    tag = new TreeViewTag(relatedRow[bidBrowser.UNIQUEID].ToString(),
                                    relatedRow[bidBrowser.UNIQUEID].ToString());
                                }
                            
                                relatedNode.Tag = tag;
                                if (!bidBrowser._treeRows.ContainsKey(relatedNode))
                                {
                                    bidBrowser._treeRows.Add(relatedNode, new List<DataRow>());
                                }
                                // Maps the related row to its node, so selecting that node shows
                                // the row.
                                bidBrowser._treeRows[relatedNode].Add(relatedRow);
                                #endregion
                        }
                    }
                }
            }
            document.Expand();
            // When there is a single top-level group, it is expanded as well.
            if (document.Nodes.Count == 1)
            {
                document.Nodes[0].Expand();
            }
            bidBrowser.treeView.SelectedNode = document;

            if (bidBrowser.SortTreeView)
            {
                // while sort the datatable the current row specified the rows of the tree node is lost and the selected node may be null
                bidBrowser._dataTable.DefaultView.Sort = "";
            }
        }


        /// <summary>
        /// Walks groupingFields in order and skips fields that the data table lacks. For each field
        /// it descends to the child whose tag has an equal FieldValue, creating that child if none
        /// matches. For example, the fields ["Level", "Space Name"] with Level "L1" give the path
        /// root → L1 → space name. The deepest node is always added to _treeRows, possibly with an
        /// empty list, and a null row returns parent unchanged.
        /// </summary>
        private TreeNode CreateNode(List<string> groupingFields, TreeNode parent, DataRow dr,
            bool addToTreeRows = true, string uid = "")
        {
            if (dr != null)
            {
                foreach (string groupingField in groupingFields)
                {
                    if (bidBrowser._dataTable.Columns.Contains(groupingField))
                    {
                        object value = dr[groupingField];

                        // A non-empty uid marks a host row. Room and space fields then take the
                        // spatial element's name from the relations when one is found.
                        if (!String.IsNullOrEmpty(uid))
                        {
                            if (groupingField.Equals("Space Name") ||
                                groupingField.Equals("Space Number") ||
                                groupingField.Equals("Room Name") ||
                                groupingField.Equals("Room Number"))
                            {
                                SpatialElement spatialElement = bidBrowser.GetSpatialElementFromReletions(uid);
                                if (spatialElement != null)
                                {
                                    value = spatialElement.Name;
                                }
                            }
                        }
                        TreeNode foundNode = null;
                        foreach (TreeNode node in parent.Nodes)
                        {
                            TreeViewTag tag = node.Tag as TreeViewTag;
                            // Equals compares the boxed values, so values of different types, such
                            // as the number 1 and the string "1", produce separate nodes.
                            if (tag != null && value.Equals(tag.FieldValue))
                            {
                                foundNode = node;
                                break;
                            }
                        }
                        if (foundNode == null)
                        {
                            TreeViewTag tag = null;
                            string description = "";
                            System.Drawing.Color color = System.Drawing.Color.Black;
                            if (value == null || String.IsNullOrEmpty(value.ToString()))
                            {
                                // An empty value shows the localized empty caption, but the tag
                                // keeps the value itself, so later empty values match this node.
                                foundNode = parent.Nodes.Add(Utilities.Utilities.GetMessageText("globalCaptionEmptyPlus"));
                                tag = new TreeViewTag(groupingField, value, description, color);
                            }
                            else if (description != "")
                            {
                                foundNode = parent.Nodes.Add(description);
                                tag = new TreeViewTag(groupingField, value, description, color);
                            }
                            else
                            {
                                foundNode = parent.Nodes.Add(value.ToString());
                                tag = new TreeViewTag(groupingField, value, description, color);
                            }
                            foundNode.Tag = tag;
                            foundNode.ForeColor = color;
                        }
                        parent = foundNode;
                    }
                }
                if (!bidBrowser._treeRows.ContainsKey(parent))
                {
                    bidBrowser._treeRows.Add(parent, new List<DataRow>());
                }
                if (addToTreeRows)
                {
                    bidBrowser._treeRows[parent].Add(dr);
                }
            }
            return parent;
        }

        /// <summary>
        /// Adds a child node for the row's element, captioned with its type name and integer id,
        /// and maps the row to it. If the element info or its element is missing, parent is
        /// returned unchanged, so related rows attach to the grouping node. Exceptions are
        /// swallowed, and whichever node parent holds at that point is returned.
        /// </summary>
        private TreeNode CreateInsatnceNode(TreeNode parent,  DataRow dr)
        {

            try
            {
            ElementInfoCS instanceNode=dr[GlobalConstantsBid.BidBrowserField_ZALTEZAElementHid] as ElementInfoCS;
            if (instanceNode != null && instanceNode.Element!=null)
                {
                    string CategoryName = "";
                    string FamilyName = "";
                    string TypeName = "";
                    Space CategoryMechanical = null;

                    ElementInfoCS.GetFamilyAndTypeInfo(instanceNode.Element, ref CategoryName, ref FamilyName,
                        ref TypeName,
                        ref CategoryMechanical);

                    parent = parent.Nodes.Add(TypeName + ";  ID : " + instanceNode.Element.Id.IntegerValue);
                    parent.Tag = new TreeViewTag(dr[bidBrowser.UNIQUEID].ToString(),
                        dr[bidBrowser.UNIQUEID].ToString()); ;
                    if (!bidBrowser._treeRows.ContainsKey(parent))
                        {
                            bidBrowser._treeRows.Add(parent, new List<DataRow>());
                        }
                        bidBrowser._treeRows[parent].Add(dr);
                    }
            }
            catch
            {

               // ignored
            }

            return parent;
        }

    }
}
