/*
 * Wraps a captured Avatar, a tree of ObjectNode entries with string key/value Attributes and
 * Properties, and answers lookups on it: by ObjectId, by matching attribute values, and by screen
 * point. It can also crop the avatar image to one object's bounds and copy new values into the
 * tree. The searches walk the tree recursively from _rootNode and leave their hit in the shared
 * fields _returnObject and _parentOfObject. ConvertObjectNodeToAAObjectNode reads those fields, so
 * a search has to run right before each conversion, while ConvertObjectNodeToAAObject takes its
 * node as an argument. Most failures are swallowed and come back as empty strings, empty objects,
 * null or false.
 */
using Automation.ObjectAccessibility;
using Automation.ObjectModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using TA.Core.CommonFiles.Avatar;
using TA.Core.TaskModel.WindowModel;

namespace AAAvatarAccessBridge
{
    /// <summary>
    /// Instance state is shared by every search, so one instance should not run two lookups at
    /// once.
    /// </summary>
    public class AAAvatar
    {
        /// <summary>
        /// The avatar whose tree, image and window fields every method reads;
        /// UpdateAAObjectNodeUsingObjID writes the root back into it.
        /// </summary>
        public Avatar _avatar;

        CommonMethods commonMethods;

        /// <summary>
        /// Parent of the last hit; set together with _returnObject and read by
        /// ConvertObjectNodeToAAObjectNode to fill objParent.
        /// </summary>
        ObjectNode _parentOfObject;
        /// <summary>
        /// Last hit of a search. Depending on the search this is the tree node itself
        /// (FindSearchedNodeInAvatar, SetAAObjectNodeObjectParentAndChild) or a copy that shares
        /// the node's children (FindObjectsIDInAvatar, FindObjectsInAvatar).
        /// </summary>
        ObjectNode _returnObject;
        /// <summary>
        /// Property names that FindSearchedNodeInAvatar already compares, filled by
        /// GetSearchCriteriaList so IsObjectPresentInForTheSearchedCriteria can skip them.
        /// </summary>
        List<object> searchedCriteria;

        /// <summary>
        /// Cached from the avatar at construction; all searches start here.
        /// </summary>
        public ObjectNode _rootNode;

        public AAAvatar(Avatar tAvatar)
        {
            searchedCriteria = new List<object>();
            _avatar = tAvatar;
            _rootNode = tAvatar.RootNode;
            commonMethods = new CommonMethods();
        }
       
        /// <summary>
        /// Returns the ObjectId of the first node, in depth-first pre-order from the root, whose
        /// fixed attributes equal those of aaObjectNode. Returns an empty string on a miss or on
        /// any exception. When isFromObjectAvatarPresent is set, ObjectPath must also match. The
        /// caller's extra SearchCriteria are applied only when both that flag and
        /// checkSerachedCriteria are set.
        /// </summary>
        public string GetObjectIDFromAAObjectNode(AAObjectNode aaObjectNode, bool isFromObjectAvatarPresent = false, bool checkSerachedCriteria = false)
        {
            string objID = string.Empty;
            try
            {
                ObjectNode searchedNode = new ObjectNode();
                commonMethods.SetObjectNodeFromAAObjectNode(searchedNode, aaObjectNode);

                ObjectNode retObject = null;
                List<object> nodeSearchCriteria = null;
                if (checkSerachedCriteria)
                {
                    // Fills searchedCriteria so the caller's criteria that repeat the fixed
                    // comparisons are skipped rather than compared again.
                    GetSearchCriteriaList();
                    nodeSearchCriteria = aaObjectNode.SearchCriteria;
                }
                // The root is passed as its own parent, so a match at the root records the root as
                // _parentOfObject.
                retObject = FindSearchedNodeInAvatar(_rootNode, searchedNode, _rootNode, isFromObjectAvatarPresent, nodeSearchCriteria );
                if(retObject != null)
                {
                    objID = retObject.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
                }
            }
            catch
            {
            }
            return objID;
        }

        /// <summary>
        /// Like GetObjectIDFromAAObjectNode without the path or criteria checks, but it also
        /// converts the hit. On a miss it returns an empty string and sets the out node to null.
        /// </summary>
        public string GetObjectIDAndAAObjectFromAAObjectNode(AAObjectNode aaObjectNode, out AAObjectNode retAAobjectNode)
        {
            string objID = string.Empty;
            try
            {
                ObjectNode searchedNode = new ObjectNode();
                commonMethods.SetObjectNodeFromAAObjectNode(searchedNode, aaObjectNode);

                ObjectNode retObject = null;
                retObject = FindSearchedNodeInAvatar(_rootNode, searchedNode, _rootNode);
                if (retObject != null)
                {
                    objID = retObject.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
                }
                if (retObject == null)
                {
                    retAAobjectNode = null;
                    return objID;
                }
                // The search has already set _parentOfObject to the hit's real parent;
                // ConvertObjectNodeToAAObjectNode needs both fields.
                _returnObject = retObject;
                retAAobjectNode = ConvertObjectNodeToAAObjectNode();
            }
            catch
            {
                retAAobjectNode = null;
            }
            return objID;
        }
        /// <summary>
        /// Returns a cropped copy of the avatar image for the object's rectangle, or the whole
        /// screenshot when the rectangle lies outside it. Returns null on any exception.
        /// </summary>
        public Image GetObjectImageFromObjectID(string objID)
        {
            Image img = null;
            try
            {
                if (_avatar.Type == Avatar.AvatarTypes.ApplicationAvatar)
                {
                    // An application avatar is treated as one object, so the full image is copied
                    // without a lookup.
                    return (_avatar.Image.Clone() as Image);
                }
                AAObject tmpObject = GetAAObjectFromObjectID(objID);
                Bitmap scrImage = (Bitmap)_avatar.Image;
                Rectangle cutangle = new Rectangle(tmpObject.Left, tmpObject.Top, tmpObject.Width, tmpObject.Height);
                // When the object starts below or right of the image, the original bitmap instance
                // is returned, not a copy.
                if (scrImage.Height < cutangle.Top)
                {
                    return scrImage;
                }
                if (scrImage.Width < cutangle.Left)
                {
                    return scrImage;
                }

                if (scrImage.Height < cutangle.Top + cutangle.Height)
                {
                    // Overflowing rectangles are clipped to 10 pixels inside the image edge.
                    // Example: width 800, Left 700, Width 200 gives 900 > 800, so the width
                    // becomes 800 - 700 - 10 = 90.
                    cutangle.Height =  scrImage.Height - cutangle.Top - 10;
                }
                if (scrImage.Width < cutangle.Left + cutangle.Width)
                {
                    cutangle.Width = scrImage.Width - cutangle.Left - 10;
                }

                // Clipping can go non-positive. Example: Top equal to the image height passes the
                // first check, then gets height 0 - 10 = -10, so the full image is returned.
                if (cutangle.Height <= 0 || cutangle.Width <= 0)
                {
                    return scrImage;
                }
                img = scrImage.Clone(cutangle, scrImage.PixelFormat);
                
              

            }
            catch
            {
            }
            return img;
        }
        /// <summary>
        /// Overwrites the attributes and properties of the node with objID using aaObjectNode's
        /// values, then stores the root back into the avatar. Returns true whenever no exception is
        /// thrown, whether or not a descendant matched.
        /// </summary>
        public bool UpdateAAObjectNodeUsingObjID(string objID, AAObjectNode aaObjectNode)
        {
            bool retResult = false;
            try
            {
                ObjectNode searchedNode = new ObjectNode();
                commonMethods.SetObjectNodeFromAAObjectNode(searchedNode, aaObjectNode);

                var rootObjid = _rootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];

                // The root is checked here because FindObjectsIDForAndUpdateInAvatar only compares
                // children.
                if (objID.Equals(rootObjid))
                {
                    commonMethods.SetObjectNodeAttributesAndProperties(_rootNode, searchedNode);
                }
                else
                {
                    FindObjectsIDForAndUpdateInAvatar(_rootNode, objID, searchedNode);
                }

                _avatar.RootNode = _rootNode;
                retResult = true;
            }
            catch (Exception)
            {
            }

            return retResult;
        }
        /// <summary>
        /// Returns the converted node with objID, or null when none matches. The root is compared
        /// first because FindObjectsIDInAvatar never tests the node it starts from. No exception
        /// handling, so lookup or conversion errors reach the caller.
        /// </summary>
        public AAObjectNode GetAAObjectNodeFromObjectID(string objID)
        {
            AAObjectNode retObjectNode = null;
            // Cleared so a hit left over from an earlier call cannot be mistaken for a result.
            _returnObject = null;
            if (_rootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()].Equals(objID))
            {
                SetAAObjectNodeObjectParentAndChild(_rootNode, _rootNode);
            }
            else
            {
                FindObjectsIDInAvatar(_rootNode, objID);
            }
            if (_returnObject != null)
            {
                retObjectNode = ConvertObjectNodeToAAObjectNode();
            }
            return retObjectNode;
        }

        /// <summary>
        /// Returns the visible node containing point (x, y) that has the smallest area, and records
        /// every node containing the point in idNameDict as "label - role". With no hit it returns
        /// a new empty AAObjectNode, not null. For an application avatar the root is returned and
        /// x, y are ignored.
        /// </summary>
        public AAObjectNode GetAAObjectNodeListFromXY(int x, int y, Dictionary<string, string> idNameDict)
        {
            AAObjectNode retObjectNode = new AAObjectNode();
            _returnObject = null;

            if (_avatar.Type == Avatar.AvatarTypes.ApplicationAvatar )
            {
                SetAAObjectNodeObjectParentAndChild(_rootNode, _rootNode);
            }
            else
            {
                FindObjectsInAvatar(_rootNode, _rootNode, x, y, idNameDict);
            }
            if (_returnObject != null)
            {
                retObjectNode = ConvertObjectNodeToAAObjectNode();
            }
            return retObjectNode;
        }

        /// <summary>
        /// Converts the node with objID without touching the shared search state's meaning for
        /// conversion. Returns a new empty AAObject when nothing matches or an exception is thrown.
        /// </summary>
        public AAObject GetAAObjectFromObjectID(string objID)
        {
            AAObject retObjectNode = new AAObject();
            ObjectNode returnObject = null;
            try
            {
                if (_rootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()].Equals(objID))
                {
                    returnObject = _rootNode;
                    retObjectNode = ConvertObjectNodeToAAObject(returnObject);
                    return retObjectNode;

                }
                // Also sets _returnObject and _parentOfObject as a side effect, but the result
                // used is the original node returned here.
                returnObject = FindObjectsIDInAvatar(_rootNode, objID);
                if (returnObject != null)
                {
                    retObjectNode = ConvertObjectNodeToAAObject(returnObject);
                }
            }
            catch (Exception)
            {
            }
            return retObjectNode;
        }
        /// <summary>
        /// Copies the avatar's stored window path, handle, position, title, class, size and state
        /// into a new WindowStructure.
        /// </summary>
        public void GetWindowStructFromAvatar(out WindowStructure windowStruct)
        {
            windowStruct = new WindowStructure();
            windowStruct.ApplicationPath = _avatar.ApplicationPath;
            windowStruct.Handle = _avatar.WindowHandle;
            windowStruct.Location.X = _avatar.WindowLeft;
            windowStruct.Location.Y = _avatar.WindowTop;
            windowStruct.Title = _avatar.WindowTitle;
            windowStruct.WindowClass = _avatar.WindowClass;
            windowStruct.WindowSize.Height = _avatar.WindowHeight;
            windowStruct.WindowSize.Width = _avatar.WindowWidth;
            windowStruct.WindowState = _avatar.WindowState;
        }
        /// <summary>
        /// Sets the shared search result directly. _returnObject becomes objNode itself, so later
        /// changes through it reach the tree.
        /// </summary>
        public void SetAAObjectNodeObjectParentAndChild(ObjectNode parentObject, ObjectNode objNode)
        {
            _parentOfObject = parentObject;
            _returnObject = objNode;
            if (objNode.ChildObjects.Count > 0)
            {
                _returnObject.ChildObjects = objNode.ChildObjects;
            }
        }
        /// <summary>
        /// Converts the root with the root also reported as its parent.
        /// </summary>
        public AAObjectNode GetAvatarFirstChild()
        {
            AAObjectNode returnNode = null;
            SetAAObjectNodeObjectParentAndChild(_rootNode, _rootNode);
            returnNode = ConvertObjectNodeToAAObjectNode();
            return returnNode;
        }
        /// <summary>
        /// Builds an AAObjectNode from _returnObject and _parentOfObject, so both must be set by a
        /// prior search; a null field makes the attribute read throw. Any error propagates,
        /// including Enum.Parse on an ApplicationType value that is not a member name.
        /// </summary>
        public AAObjectNode ConvertObjectNodeToAAObjectNode()
        {
            AAObjectNode aaObjectNode = default(AAObjectNode);
            List<AAOABObjectProperty> attributes, properties;
            aaObjectNode = new AAObjectNode();
            attributes = GetObjectAttributes(_returnObject);
            properties = GetObjectProperties(_returnObject);
            aaObjectNode.objNode = new AAObject(attributes, properties);
            // Technology starts from the avatar's values. The object's own ApplicationType
            // property, when present, overrides only techType, and only on objNode; objParent
            // keeps the avatar's.
            aaObjectNode.objNode.Technology = GetTechnologyFromAvatar();
            var resultAttr = properties.Find(s =>s.Name.Equals(AAOABObjectPropertyName.ApplicationType.ToString()));
            if (resultAttr != null)
            {
                aaObjectNode.objNode.Technology.techType =  (AAOABTechnologyType)Enum.Parse(typeof(AAOABTechnologyType), resultAttr.Value);
            }
            aaObjectNode.objNode.WindowTitle = GetWindowTitle();
            // Item texts are gathered from the object's subtree or its ItemStatus property; see
            // GetItemsForAAObject.
            aaObjectNode.Items = new List<AAObjectItem>(GetItemsForAAObject(_returnObject));
            var parentAttributes = GetObjectAttributes(_parentOfObject);
            var parentProperties = GetObjectProperties(_parentOfObject);
            aaObjectNode.objParent = new AAObject(parentAttributes, parentProperties);
            aaObjectNode.objParent.Technology = GetTechnologyFromAvatar();
            aaObjectNode.objParent.WindowTitle = GetWindowTitle();
            return aaObjectNode;
        }
        /// <summary>
        /// Carries existing ObjectIds over to a freshly captured tree so matching objects keep
        /// their IDs. Only newObjectRootNode is modified; the avatar's own tree stays as it is. The
        /// elapsed time is logged.
        /// </summary>
        public void UpdateAvatarRootNode(ObjectNode newObjectRootNode)
        {
            ObjectNode tempNodeSrc = null;
            DateTime now = DateTime.Now;
            // The roots match only when both Label and Role are equal; otherwise the new root
            // keeps its own ObjectId.
            tempNodeSrc = FindNodeInDestinationRootNodeFromSource(_rootNode, newObjectRootNode);

            if (tempNodeSrc != null)
            {
                newObjectRootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()] = _rootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
            }
            // isFirstChnage skips the root comparison just done and goes straight to pairing
            // children.
            UpdateAvatarRootNodeAttrForProps(newObjectRootNode, _rootNode, true);
            TimeSpan span = DateTime.Now - now;
            commonMethods.LogInfoToFile("Update Avatar Root node with new object took " + span.TotalMilliseconds.ToString());
        }
        #region Private Methods

        /// <summary>
        /// Walks the new tree, pairing each child with the avatar child at the same index and
        /// copying the ObjectId when Label and Role match. When the positional pair differs, the
        /// first Label/Role match anywhere in the avatar is used instead. When nothing matches, the
        /// new node keeps its ID.
        /// </summary>
        private void UpdateAvatarRootNodeAttrForProps(ObjectNode newObjectRootNode, ObjectNode avatarNode, bool isFirstChnage = false)
        {
            ObjectNode tempNodeSrc = null;
            if (!isFirstChnage)
            {
                tempNodeSrc = FindNodeInDestinationRootNodeFromSource(avatarNode, newObjectRootNode);
                if (tempNodeSrc == null)
                {
                    commonMethods.LogInfoToFile("Searchig in all the childs of child");
                    // Fallback search starts at the avatar root, not at avatarNode, so it can find
                    // a match moved elsewhere in the tree.
                    tempNodeSrc = SearchNodeInDestinationRootNodeInAllChildFromSource(_rootNode, newObjectRootNode);
                }

                if (tempNodeSrc != null)
                {
                    newObjectRootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()] = tempNodeSrc.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
                }

            }


            for (int i = 0; i < newObjectRootNode.ChildObjects.Count; i++)
            {
                ObjectNode tempNode;
                // When the avatar node has fewer children, the avatar node itself stands in as the
                // pair. Example: 3 new children against 2 avatar children pairs index 2 with the
                // parent, which usually forces the fallback search.
                if (avatarNode.ChildObjects.Count > i)
                {
                    tempNode = avatarNode.ChildObjects[i];
                }
                else
                {
                    tempNode = avatarNode;
                }

                UpdateAvatarRootNodeAttrForProps(newObjectRootNode.ChildObjects[i], tempNode);
            }

        }

        /// <summary>
        /// Returns src when its Label and Role equal dest's, otherwise null; no other attribute is
        /// compared.
        /// </summary>
        private ObjectNode FindNodeInDestinationRootNodeFromSource(ObjectNode src, ObjectNode dest)
        {
            ObjectNode retNode = null;
            if (src.Attributes[AAOABObjectPropertyName.Label.ToString()].Equals(dest.Attributes[AAOABObjectPropertyName.Label.ToString()])
                && src.Attributes[AAOABObjectPropertyName.Role.ToString()].Equals(dest.Attributes[AAOABObjectPropertyName.Role.ToString()]))
            {
                retNode = src;
            }
            return retNode;
        }

        /// <summary>
        /// Follows dest's ObjectPath from sourceRootNode's children. The path is '|'-separated
        /// indexes: positive values are 1-based and negative values count from the end. Example:
        /// "2|-1" takes ChildObjects[1] of the root, then that node's last child. An empty path, a
        /// non-numeric step or an out-of-range index gives null.
        /// </summary>
        private ObjectNode GetInDestinationObjectFromPath(ObjectNode sourceRootNode, ObjectNode dest)
        {
            ObjectNode srcObject = null;
            try
            {
                string objectPath = dest.Attributes[AAOABObjectPropertyName.ObjectPath.ToString()];
                if (objectPath != string.Empty)
                {
                    string[] destPath = objectPath.Split('|');
                    foreach (string _index in destPath)
                    {
                        int index = Convert.ToInt16(_index);
                        if (index < 0)
                        {
                            if (srcObject == null)
                            {
                                index = sourceRootNode.ChildObjects.Count + index;
                            }
                            else
                            {
                                index = srcObject.ChildObjects.Count + index;
                            }
                        }
                        else
                        {
                            index = index - 1;
                        }
                        if (srcObject == null)
                        {
                            srcObject = sourceRootNode.ChildObjects[index];
                        }
                        else
                        {
                            srcObject = srcObject.ChildObjects[index];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                commonMethods.LogInfoToFile("Error while getting object from path: " + ex.Message);
                srcObject = null;
            }
            return srcObject;
        }

        /// <summary>
        /// Depth-first pre-order search returning the first node in src's subtree, src included,
        /// with the same Label and Role as dest.
        /// </summary>
        private ObjectNode SearchNodeInDestinationRootNodeInAllChildFromSource(ObjectNode src, ObjectNode dest)
        {
            ObjectNode retNode = FindNodeInDestinationRootNodeFromSource(src, dest);
            if (retNode == null)
            {
                for (int i = 0; i < src.ChildObjects.Count; i++)
                {
                    retNode = SearchNodeInDestinationRootNodeInAllChildFromSource(src.ChildObjects[i], dest);
                    if (retNode != null)
                    {
                        break;
                    }

                }
            }
            return retNode;
        }

        /// <summary>
        /// Same conversion as ConvertObjectNodeToAAObjectNode, but for the given node, without
        /// items or parent, and without reading or setting the shared fields.
        /// </summary>
        private AAObject ConvertObjectNodeToAAObject(ObjectNode returnObject)
        {
            List<AAOABObjectProperty> attributes = GetObjectAttributes(returnObject);
            List<AAOABObjectProperty> properties = GetObjectProperties(returnObject);
            AAObject tmpObject = new AAObject(attributes, properties);
            tmpObject.Technology = GetTechnologyFromAvatar();
            var resultAttr = properties.Find(s => s.Name.Equals(AAOABObjectPropertyName.ApplicationType.ToString()));
            if (resultAttr != null)
            {
                tmpObject.Technology.techType = (AAOABTechnologyType)Enum.Parse(typeof(AAOABTechnologyType), resultAttr.Value);
            }
            tmpObject.WindowTitle = GetWindowTitle();
            return tmpObject;
        }

        /// <summary>
        /// Checks all direct children of obj for objID before recursing into each child in turn, so
        /// shallower matches under a node win. obj itself is never compared. On a hit the shared
        /// fields get copies of the node and its parent, and the original child node is returned;
        /// null means not found.
        /// </summary>
        private ObjectNode FindObjectsIDInAvatar(ObjectNode obj, string objID)
        {

            ObjectNode findObject = obj.ChildObjects.Find(currObject =>
            {

                var attr = currObject.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
                if (objID.Equals(attr))
                {
                    _returnObject = new ObjectNode();
                    _parentOfObject = new ObjectNode();
                    // The copy shares the original child list, so child nodes are not duplicated.
                    _returnObject.ChildObjects = currObject.ChildObjects;

                    commonMethods.SetObjectNodeAttributesAndProperties(_returnObject, currObject);

                    commonMethods.SetObjectNodeAttributesAndProperties(_parentOfObject, obj);

                   
                    return true;
                }
                return false;
            }
            );
            if (findObject == null)
            {
                for (int i = 0; i < obj.ChildObjects.Count; i++)
                {
                    findObject = FindObjectsIDInAvatar(obj.ChildObjects[i], objID);
                    if (findObject != null)
                    {
                        break;
                    }
                }
            }
            return findObject;
        }

        /// <summary>
        /// Same search order as FindObjectsIDInAvatar, but it overwrites the first match's
        /// attributes and properties with newObj's in place and returns that node, or null if none
        /// matched.
        /// </summary>
        private ObjectNode FindObjectsIDForAndUpdateInAvatar(ObjectNode obj, string objID, ObjectNode newObj)
        {
            ObjectNode findObject = null;
            findObject = obj.ChildObjects.Find(currObject =>
            {
                var attr = currObject.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
                if (objID.Equals(attr))
                {
                    commonMethods.SetObjectNodeAttributesAndProperties(currObject, newObj);
                    findObject = currObject;
                    return true;
                }
                return false;
            });
            if (findObject != null)
            {
                return findObject;
            }
            for (int i = 0; i < obj.ChildObjects.Count; i++)
            {
                findObject = FindObjectsIDForAndUpdateInAvatar(obj.ChildObjects[i], objID, newObj);
                if (findObject != null)
                {
                    break;
                }
            }
            return findObject;
        }

        /// <summary>
        /// Adds the nine property names that FindSearchedNodeInAvatar already compares as fixed
        /// attributes, ObjectPath included.
        /// </summary>
        private void GetSearchCriteriaList()
        {
            searchedCriteria.Add(AAOABObjectPropertyName.Label);
            searchedCriteria.Add(AAOABObjectPropertyName.Role);
            searchedCriteria.Add(AAOABObjectPropertyName.ObjectType);
            searchedCriteria.Add(AAOABObjectPropertyName.WindowTitle);
            searchedCriteria.Add(AAOABObjectPropertyName.ObjectTop);
            searchedCriteria.Add(AAOABObjectPropertyName.ObjectLeft);
            searchedCriteria.Add(AAOABObjectPropertyName.ObjectHeight);
            searchedCriteria.Add(AAOABObjectPropertyName.ObjectWidth);
            searchedCriteria.Add(AAOABObjectPropertyName.ObjectPath);
        }

        /// <summary>
        /// True only when every criterion not in searchedCriteria is present on currNode and equals
        /// searchedNode's value. Properties are looked up before Attributes. An empty list gives
        /// false, and a key missing on searchedNode throws and gives false.
        /// </summary>
        private bool IsObjectPresentInForTheSearchedCriteria(ObjectNode currNode, ObjectNode searchedNode, List<object> nodeSearchCriteria)
        {
            bool retResult = false;
            try
            {
                foreach (object critName in nodeSearchCriteria)
                {
                    // Contains uses object equality, so only AAOABObjectPropertyName values are
                    // skipped. The same name passed as a string is compared by value instead.
                    if(searchedCriteria.Contains(critName))
                    {
                        retResult = true;
                        continue;
                    }
                    string retValue;
                    if (currNode.Properties.TryGetValue(critName.ToString(), out retValue))
                    {
                        if (retValue.Equals(searchedNode.Properties[critName.ToString()]))
                        {
                            retResult = true;
                            continue;
                        }
                        else
                        {
                            retResult = false;
                            break;
                        }
                    }
                    else if (currNode.Attributes.TryGetValue(critName.ToString(), out retValue))
                    {
                        if (retValue.Equals(searchedNode.Attributes[critName.ToString()]))
                        {
                            retResult = true;
                            continue;
                        }
                        else
                        {
                            retResult = false;
                            break;
                        }
                    }
                    // A criterion found in neither Properties nor Attributes fails the whole
                    // match.
                    retResult = false;
                    break;
                }
            }
            catch(Exception)
            {
                retResult = false;
            }
            return retResult;
        }

        /// <summary>
        /// Depth-first pre-order search from obj for a node whose Label, Role, ObjectType,
        /// WindowTitle and position and size attributes equal searchedNode's. Values are compared
        /// as strings, so "10" and "010" differ. On a hit the tree node itself becomes
        /// _returnObject and parentNode becomes _parentOfObject. On a miss the shared fields are
        /// left unchanged.
        /// </summary>
        private ObjectNode FindSearchedNodeInAvatar(ObjectNode obj, ObjectNode searchedNode, ObjectNode parentNode, bool isFromObjectAvatarPresent = false, List<object> nodeSearchCriteria = null)
        {
            ObjectNode findObject = null;
            if (obj.Attributes[AAOABObjectPropertyName.Label.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.Label.ToString()])
               && obj.Attributes[AAOABObjectPropertyName.Role.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.Role.ToString()]) &&
               obj.Attributes[AAOABObjectPropertyName.ObjectType.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.ObjectType.ToString()]) &&
               obj.Attributes[AAOABObjectPropertyName.WindowTitle.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.WindowTitle.ToString()]) &&
               obj.Attributes[AAOABObjectPropertyName.ObjectTop.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.ObjectTop.ToString()]) &&
               obj.Attributes[AAOABObjectPropertyName.ObjectLeft.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.ObjectLeft.ToString()]) &&
               obj.Attributes[AAOABObjectPropertyName.ObjectHeight.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.ObjectHeight.ToString()]) &&
               obj.Attributes[AAOABObjectPropertyName.ObjectWidth.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.ObjectWidth.ToString()] ))
            {
                // The path and the extra criteria are checked only in this mode. Without it, the
                // eight fixed attributes alone decide.
                if (isFromObjectAvatarPresent)
                {
                    if (obj.Attributes[AAOABObjectPropertyName.ObjectPath.ToString()].Equals(searchedNode.Attributes[AAOABObjectPropertyName.ObjectPath.ToString()]))
                    {
                        if (nodeSearchCriteria != null)
                        {
                            if (IsObjectPresentInForTheSearchedCriteria(obj, searchedNode, nodeSearchCriteria))
                            {
                                findObject = obj;
                                _parentOfObject = parentNode;
                                _returnObject = findObject;
                            }
                        }
                        else
                        {
                            findObject = obj;
                            _parentOfObject = parentNode;
                            _returnObject = findObject;
                        }
                    }
                }
                else
                {
                    findObject = obj;
                    _parentOfObject = parentNode;
                    _returnObject = findObject;
                }
            }
            if (findObject == null)
            {
                for (int i = 0; i < obj.ChildObjects.Count; i++)
                {
                    findObject = FindSearchedNodeInAvatar(obj.ChildObjects[i], searchedNode, obj, isFromObjectAvatarPresent, nodeSearchCriteria);
                    if (findObject != null)
                    {
                        break;
                    }
                }
            }
            return findObject;
        }

        /// <summary>
        /// Visits every node in pre-order and tests whether (x, y) lies strictly inside its
        /// rectangle. Edge points miss: Left 10, Width 20 hits x from 11 to 29 only. A hidden node
        /// is not tested, but its children still are, because the loop below runs for every node.
        /// </summary>
        private void FindObjectsInAvatar(ObjectNode currObj, ObjectNode parentObject, int x, int y, Dictionary<string, string> idNameDict)
        {
            try
            {
                if (currObj.Attributes[AAOABObjectPropertyName.ObjectState.ToString()].ToLower().Contains(commonMethods.StateInVisible.ToLower()))
                {
                }
                else
                {
                    int objLeft = Convert.ToInt32(currObj.Attributes[AAOABObjectPropertyName.ObjectLeft.ToString()]);
                    if (objLeft < x)
                    {
                        int objTop = Convert.ToInt32(currObj.Attributes[AAOABObjectPropertyName.ObjectTop.ToString()]);
                        if (objTop < y)
                        {
                            int width = Convert.ToInt32(currObj.Attributes[AAOABObjectPropertyName.ObjectWidth.ToString()]);
                            if (objLeft + width > x)
                            {
                                int height = Convert.ToInt32(currObj.Attributes[AAOABObjectPropertyName.ObjectHeight.ToString()]);
                                if (objTop + height > y)
                                {
                                    var objLabel = currObj.Attributes[AAOABObjectPropertyName.Label.ToString()];
                                    if (string.IsNullOrEmpty(objLabel))
                                    {
                                        objLabel = "Empty";
                                    }
                                    var objRole = currObj.Attributes[AAOABObjectPropertyName.Role.ToString()];
                                    string result;
                                    // Only the first label seen for an ObjectId is stored;
                                    // existing keys in the caller's dictionary are kept.
                                    var resultKeyExist = idNameDict.TryGetValue(currObj.Attributes[AAOABObjectPropertyName.ObjectId.ToString()], out result);
                                    if (!resultKeyExist)
                                    {
                                        idNameDict.Add(currObj.Attributes[AAOABObjectPropertyName.ObjectId.ToString()], objLabel + " - " + objRole);
                                    }
                                    bool isReplace = true;
                                    if (_returnObject != null)
                                    {
                                        // The current best is kept only when its area is positive
                                        // and smaller than the new one. Example: 100x50 = 5000
                                        // against 40x20 = 800 replaces it. Equal areas also
                                        // replace, so the later node in pre-order wins.
                                        int prevArea = Convert.ToInt32(_returnObject.Attributes[AAOABObjectPropertyName.ObjectWidth.ToString()]) * Convert.ToInt32(_returnObject.Attributes[AAOABObjectPropertyName.ObjectHeight.ToString()]);
                                        int newArea = Convert.ToInt32(currObj.Attributes[AAOABObjectPropertyName.ObjectWidth.ToString()]) * Convert.ToInt32(currObj.Attributes[AAOABObjectPropertyName.ObjectHeight.ToString()]);
                                        if (prevArea > 0)
                                        {
                                            if (prevArea < newArea)
                                            {
                                                isReplace = false;
                                            }
                                        }
                                    }
                                    if (isReplace)
                                    {
                                        _returnObject = new ObjectNode();
                                        _parentOfObject = new ObjectNode();

                                        commonMethods.SetObjectNodeAttributesAndProperties(_returnObject, currObj);
                                        commonMethods.SetObjectNodeAttributesAndProperties(_parentOfObject, parentObject);

                                        // Like FindObjectsIDInAvatar, the stored copy shares the
                                        // original children.
                                        _returnObject.ChildObjects = currObj.ChildObjects;
                                    }
                                }
                            }


                        }
                    }
                }

                for (int i = 0; i < currObj.ChildObjects.Count; i++)
                {
                    FindObjectsInAvatar(currObj.ChildObjects[i], currObj, x, y, idNameDict);
                }

            }
            catch (Exception)
            {
                // Only the local parameter is cleared; the caller's dictionary keeps the entries
                // added so far. An exception in a node's own checks skips its children, while its
                // siblings are still visited by the parent's loop.
                idNameDict = null;
            }
        }
        /// <summary>
        /// Builds technology from the avatar's Technology and Platform. An ApplicationType string
        /// that is not a member name, including null, maps to None.
        /// </summary>
        private AAOABTechnology GetTechnologyFromAvatar()
        {
            AAOABTechnology technology = new AAOABTechnology(_avatar.Technology, _avatar.Platform);
            try
            {
                technology.applicationType = (AAOABApplicationType)Enum.Parse(typeof(AAOABApplicationType), _avatar.ApplicationType);
            }
            catch (ArgumentException)
            {
                technology.applicationType = AAOABApplicationType.None;
            }
            return technology;
        }

        private string GetWindowTitle()
        {
            string windowTitle = string.Empty;
            windowTitle = _avatar.WindowTitle;
            return windowTitle;
        }

        /// <summary>
        /// Flattens the node's Attributes into name/value pairs in enumeration order; an empty map
        /// gives an empty list.
        /// </summary>
        private List<AAOABObjectProperty> GetObjectAttributes(ObjectNode returnObject)
        {
            List<AAOABObjectProperty> retResult = new List<AAOABObjectProperty>();
            if (returnObject.Attributes.Count != 0)
            {
                AAOABObjectProperty prop;
                foreach (KeyValuePair<string, string> pair in returnObject.Attributes)
                {
                    prop = new AAOABObjectProperty(pair.Key, pair.Value);
                    retResult.Add(prop);
                }
            }
            return retResult;
        }

        /// <summary>
        /// Same as GetObjectAttributes for the Properties map.
        /// </summary>
        private List<AAOABObjectProperty> GetObjectProperties(ObjectNode returnObject)
        {
            List<AAOABObjectProperty> retResult = new List<AAOABObjectProperty>();
            if (returnObject.Properties.Count != 0)
            {
                AAOABObjectProperty prop;
                foreach (KeyValuePair<string, string> pair in returnObject.Properties)
                {
                    prop = new AAOABObjectProperty(pair.Key, pair.Value);
                    retResult.Add(prop);
                }
            }
            return retResult;
        }
        /// <summary>
        /// Returns the item texts of list, combo, menu and status-bar objects; any other role or
        /// any exception gives an empty list. A StatusBar or Menu pattern with an ItemStatus
        /// property takes its items from that string instead of from child nodes.
        /// </summary>
        private List<AAObjectItem> GetItemsForAAObject(ObjectNode returnObject)
        {
            try
            {
                var items = new List<AAObjectItem>();
                var itemRoles = new List<string>();
                var role = returnObject.Attributes[AAOABObjectPropertyName.Role.ToString()];
                if (returnObject.Properties["Pattern"].Equals("StatusBar") || returnObject.Properties["Pattern"].Equals("Menu"))
                {
                    if (returnObject.Properties.ContainsKey("ItemStatus"))
                    {
                        GetItemsFromString(returnObject.Properties["ItemStatus"], items);
                        return items;
                    }
                }
                // Role must be an exact AAOABObjectType member name, or Enum.Parse throws and the
                // catch returns an empty list.
                var type = (AAOABObjectType)Enum.Parse(typeof(AAOABObjectType), returnObject.Attributes[AAOABObjectPropertyName.Role.ToString()]);
                switch (type)
                {
                    // Each group lists the roles of the descendants whose labels count as items.
                    // GetItems also checks the object itself.
                    case AAOABObjectType.TreeListItem:
                    case AAOABObjectType.ListItem:
                    case AAOABObjectType.List:
                        itemRoles.Add(AAOABObjectType.ListItem.ToString());
                        itemRoles.Add(AAOABObjectType.TreeListItem.ToString());
                        GetItems(returnObject, items, itemRoles);
                        break;
                    case AAOABObjectType.ComboBox:
                    case AAOABObjectType.ComboList:
                    case AAOABObjectType.EditComboBox:
                        itemRoles.Add(AAOABObjectType.ComboList.ToString());
                        itemRoles.Add(AAOABObjectType.Hyperlink.ToString());
                        itemRoles.Add(AAOABObjectType.Common.ToString());
                        GetItems(returnObject, items, itemRoles);
                        break;

                    case AAOABObjectType.Menu:
                    case AAOABObjectType.MenuBar:
                    case AAOABObjectType.MenuItem:
                    case AAOABObjectType.ToolBar:
                        itemRoles.Add(AAOABObjectType.MenuItem.ToString());
                        itemRoles.Add(AAOABObjectType.Text.ToString());
                        GetItems(returnObject, items, itemRoles);
                        break;

                    case AAOABObjectType.StatusBar:
                    case AAOABObjectType.StatusBarPane:
                        itemRoles.Add(AAOABObjectType.StatusBarPane.ToString());
                        itemRoles.Add(AAOABObjectType.Text.ToString());
                        GetItems(returnObject, items, itemRoles);
                        break;

                    default:
                        return new List<AAObjectItem>();
                }
                return items;
            }
            catch (Exception)
            {
                var retItems = new List<AAObjectItem>();
                return retItems;
            }
        }

        /// <summary>
        /// Splits on '|' and keeps empty entries. Example: "A||B" gives three items, "A", "" and
        /// "B".
        /// </summary>
        private void GetItemsFromString(string str, List<AAObjectItem> items)
        {
            if (!string.IsNullOrEmpty(str))
            {
                var delimiters = new string[] { "|" };
                var itemsList = str.Split(delimiters, StringSplitOptions.None);
                for (int i = 0; i < itemsList.Length; i++)
                {
                    items.Add(new AAObjectItem(itemsList[i]));

                }
            }
        }

        /// <summary>
        /// Pre-order walk adding the non-empty Label of each node, the start node included, whose
        /// Role is in itemRoles. An exception at a node skips its subtree, but the parent's loop
        /// continues with the next sibling.
        /// </summary>
        private void GetItems(ObjectNode returnObject, List<AAObjectItem> items, List<string> itemRoles)
        {
            try
            {
                var role = returnObject.Attributes[AAOABObjectPropertyName.Role.ToString()];
                if (itemRoles.Contains(role))
                {
                    var text = returnObject.Attributes[AAOABObjectPropertyName.Label.ToString()];
                    if (!string.IsNullOrEmpty(text))
                    {
                        items.Add(new AAObjectItem(text));
                    }
                }
                for (int i = 0; i < returnObject.ChildObjects.Count; i++)
                {
                    GetItems(returnObject.ChildObjects[i], items, itemRoles);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
