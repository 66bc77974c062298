/*
 * Converts objects captured through the Automation.ObjectAccessibility layer into the TA.Core
 * avatar object-node model, and copies avatar and node data between instances. A tree walk starts
 * at SetObjectRootNodeFromAAObjectNodeTree, which creates a node for each child, fills it through
 * SetObjectNodeFromAAObjectNode, attaches it, then recurses into that child.
 * SetObjectRootNodeChildFromAAObjectNodeItems turns the list entries of one accessibility node
 * into child nodes shaped like their parent. The methods keep no state between calls.
 */
using System;
using System.Collections.Generic;
using Ta = TA.Core;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Automation.ObjectAccessibility;
using TA.Core.CommonFiles;


namespace AAAvatarAccessBridge
{
    public class CommonMethods
    {
    
        public readonly String StateInVisible = "Invisible";


        /// <summary>
        /// Copies the source object's attributes and properties into objNode with Add rather than
        /// the indexer, so objNode is expected to start without these names.
        /// </summary>
        public void SetObjectNodeFromAAObjectNode(TA.Core.CommonFiles.Avatar.ObjectNode objNode, Automation.ObjectAccessibility.AAObjectNode iObjectNode)
        {
            Automation.ObjectModel.AAObject realObjNode = iObjectNode.objNode;

            // Called before Attributes is read, so the loop below works on the list this call
            // produces.
            realObjNode.GetAttributeList();

            for (int i = 0; i < realObjNode.Attributes.Count; i++)
                objNode.Attributes.Add(realObjNode.Attributes[i].Name, realObjNode.Attributes[i].Value);

            // Properties on the source may be null, so only this loop is guarded; a missing
            // Attributes list is not.
            if (realObjNode.Properties != null)
            {
                for (int i = 0; i < realObjNode.Properties.Count; i++)
                    objNode.Properties.Add(realObjNode.Properties[i].Name, realObjNode.Properties[i].Value);
            }

            // The technology display name is added only when absent, so a value already copied
            // from the source properties wins over the one taken from Technology.techType.
            if (!objNode.Properties.ContainsKey(Automation.ObjectModel.AAOABObjectPropertyName.AccTechTypeDisplayName.ToString())) objNode.Properties.Add(Automation.ObjectModel.AAOABObjectPropertyName.AccTechTypeDisplayName.ToString(), realObjNode.Technology.techType.ToString());
        }

        /// <summary>
        /// Depth-first, pre-order: each child is filled and attached before its own children are
        /// walked, so ChildObjects keep the source order. A node with no children adds nothing, and
        /// the recursion depth equals the tree depth.
        /// </summary>
        public void SetObjectRootNodeFromAAObjectNodeTree(TA.Core.CommonFiles.Avatar.ObjectNode rootNote, Automation.ObjectAccessibility.AAObjectNode objNode)
        {
            for (int i = 0; i < objNode.Children.Count; i++)
            {
                TA.Core.CommonFiles.Avatar.ObjectNode tempObjNode = new TA.Core.CommonFiles.Avatar.ObjectNode();
                SetObjectNodeFromAAObjectNode(tempObjNode, objNode.Children[i]);

                rootNote.ChildObjects.Add(tempObjNode);

                SetObjectRootNodeFromAAObjectNodeTree(tempObjNode, objNode.Children[i]);
            }
        }


        /// <summary>
        /// Each item becomes a child node. Any exception is swallowed, so items added before a
        /// failure stay in objNode.
        /// </summary>
        public void SetObjectRootNodeChildFromAAObjectNodeItems(TA.Core.CommonFiles.Avatar.ObjectNode objNode, Automation.ObjectAccessibility.AAObjectNode aaObjNode)
        {
            try
            {
                String value = String.Empty;

                // Maps a container role to the type of its entries, for example ComboBox items are
                // tagged ListItem and ContextMenu items MenuItem. Any other role leaves value
                // empty.
                switch (aaObjNode.objNode.Role)
                {
                    case Automation.ObjectModel.AAOABObjectType.DropDown:
                    case Automation.ObjectModel.AAOABObjectType.SplitButton:
                    case Automation.ObjectModel.AAOABObjectType.SplitButtonMenu:
                    case Automation.ObjectModel.AAOABObjectType.ComboBox:
                        value = Automation.ObjectModel.AAOABObjectType.ListItem.ToString();
                        break;
                    case Automation.ObjectModel.AAOABObjectType.WindowsMenu:
                    case Automation.ObjectModel.AAOABObjectType.SubWindowsMenu:
                    case Automation.ObjectModel.AAOABObjectType.ContextMenu:
                        value = Automation.ObjectModel.AAOABObjectType.MenuItem.ToString();
                        break;
                    case Automation.ObjectModel.AAOABObjectType.Tab:
                    case Automation.ObjectModel.AAOABObjectType.TabItem:
                        value = Automation.ObjectModel.AAOABObjectType.TabItem.ToString();
                        break;
                    case Automation.ObjectModel.AAOABObjectType.ToolBar:
                    case Automation.ObjectModel.AAOABObjectType.ToolBarMenu:
                    case Automation.ObjectModel.AAOABObjectType.ToolBarButton:
                        value = Automation.ObjectModel.AAOABObjectType.ToolBarMenu.ToString();
                        break;
                }

                foreach (AAObjectItem item in aaObjNode.Items)
                {

                    TA.Core.CommonFiles.Avatar.ObjectNode node = new TA.Core.CommonFiles.Avatar.ObjectNode();

                    // Copying every parent attribute name with an empty value gives each item node
                    // the same attribute set as its parent. The two indexer assignments below then
                    // overwrite or add Value and ControlTypeForCapture.
                    foreach (KeyValuePair<string, string> kp in objNode.Attributes)
                    {
                        node.Attributes.Add(kp.Key, "");
                    }


                    node.Attributes[Automation.ObjectModel.AAOABObjectPropertyName.Value.ToString()] = item.Item.ToString();
                    node.Attributes[Automation.ObjectModel.AAOABObjectPropertyName.ControlTypeForCapture.ToString()] = value;
                    objNode.ChildObjects.Add(node);


                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies fields from currAvatar into newAvatar. The image is re-encoded through
        /// ConvertRowImageToBitmap, while RootNode is assigned directly rather than rebuilt. If any
        /// assignment throws, the remaining fields are skipped silently.
        /// </summary>
        public void SetAvatarPropertyFromOnetoOther(TA.Core.CommonFiles.Avatar.Avatar currAvatar, TA.Core.CommonFiles.Avatar.Avatar newAvatar)
        {
            try
            {
                newAvatar.Type = currAvatar.Type;
                newAvatar.Technology = currAvatar.Technology;
                newAvatar.Platform = currAvatar.Platform;
                newAvatar.ApplicationType = currAvatar.ApplicationType;
                newAvatar.Image = ConvertRowImageToBitmap(currAvatar.Image);

                newAvatar.ID = currAvatar.ID;
                newAvatar.UpdateID = currAvatar.UpdateID;
                newAvatar.Name = currAvatar.Name;
                newAvatar.ApplicationPath = currAvatar.ApplicationPath;
                newAvatar.WindowClass = currAvatar.WindowClass;
                newAvatar.WindowHandle = currAvatar.WindowHandle;
                newAvatar.WindowHeight = currAvatar.WindowHeight;
                newAvatar.WindowWidth = currAvatar.WindowWidth;
                newAvatar.WindowTop = currAvatar.WindowTop;
                newAvatar.WindowLeft = currAvatar.WindowLeft;
                newAvatar.WindowState = currAvatar.WindowState;
                newAvatar.WindowTitle = currAvatar.WindowTitle;
                newAvatar.RootNode = currAvatar.RootNode;
                newAvatar.WindowTitleID = currAvatar.WindowTitleID;

            }
            catch (Exception)
            {

            }
            // Runs whether or not the copy failed, and blocks until queued finalizers have
            // finished.
            GC.WaitForPendingFinalizers();

        }

        /// <summary>
        /// Data flows from newObj into currObj: both collections are cleared, then refilled with
        /// newObj's entries. An empty source leaves currObj empty.
        /// </summary>
        public void SetObjectNodeAttributesAndProperties(TA.Core.CommonFiles.Avatar.ObjectNode currObj, TA.Core.CommonFiles.Avatar.ObjectNode newObj)
        {
            currObj.Attributes.Clear();
            if (newObj.Attributes.Count != 0)
            {
                foreach (KeyValuePair<string, string> kp in newObj.Attributes)
                {
                    currObj.Attributes.Add(kp.Key, kp.Value);
                }
            }
            currObj.Properties.Clear();
            if (newObj.Properties.Count != 0)
            {


                foreach (KeyValuePair<string, string> kp in newObj.Properties)
                {
                    currObj.Properties.Add(kp.Key, kp.Value);
                }
            }
        }

        public Guid CreateUniqueID()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// Saves the image as BMP into memory and decodes it again, giving a new Image. It returns
        /// null if rowImage is null or the save or load throws.
        /// </summary>
        public Image ConvertRowImageToBitmap(Image rowImage)
        {
            Image mappedObject = null;
            try
            {
                // The stream stays open after return, because Image.FromStream needs it for the
                // lifetime of the returned image.
                MemoryStream memoryStream = new MemoryStream();

                rowImage.Save(memoryStream, ImageFormat.Bmp);
                // Rewinds the stream so FromStream reads the written bytes from the start.
                memoryStream.Position = 0;

                mappedObject = Image.FromStream(memoryStream);
            }
            catch (Exception)
            {
            }

            return mappedObject;
        }

        /// <summary>
        /// Writes msg as an Info entry under the AvatarAccessBridge module, with an empty string as
        /// the last argument.
        /// </summary>
        public void LogInfoToFile(String msg)
        {
            TA.Common.Log.Write(TA.Common.Log.Modules.AvatarAccessBridge, TA.Common.Log.LogTypes.Info, msg, string.Empty);
        }




    }
}
