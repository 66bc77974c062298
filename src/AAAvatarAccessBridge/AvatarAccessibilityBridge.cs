/*
 * Builds, stores and queries avatars: saved records of an application window's properties, image
 * and accessibility object tree, kept in an avatar file. Creation goes through
 * SetWindowAvatarProperty to fill the common fields. Window avatars then build a live object tree
 * with GetObjNodeFromWindowHandle, and CommonMethods converts the AAObjectNode into a plain
 * ObjectNode that becomes the avatar's RootNode. Lookups, updates, transfers, imports and exports
 * go through the AAAvatarFile wrapper, and per-avatar queries wrap an Avatar in AAAvatar. Many
 * methods overwrite the shared avatarObj field. Failures are mostly recorded in the last-error
 * fields rather than thrown, and callers read them through GetAABLastError.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Automation.ObjectAccessibility;
using TA.Core.CommonFiles.Avatar;
using TA.Core.TaskModel.WindowModel;
using Automation.ObjectModel;

namespace AAAvatarAccessBridge
{
    /// <summary>
    /// Every public operation needs the helpers the constructor creates only for a non-null
    /// AvatarFile; with a null file only the error fields are set, and later calls that touch
    /// aaAvatarFileObj or CommonMethodsObj would hit null references.
    /// </summary>
    public class AvatarAccessBridge :IAvatarAccessBridge
    {

        #region private members
        /// <summary>
        /// Set after each object tree creation in GetObjNodeFromWindowHandle, so it reflects the
        /// most recent window scanned, not any particular avatar.
        /// </summary>
        public AAOABTechnology installPluginTech;
        /// <summary>
        /// The file given to the constructor; CreateWindowAvatar and CreateObjectAvatar check it
        /// for null, and IsObjectAvatarPresent returns false while it is null.
        /// </summary>
        private AvatarFile avatarFileObj;
        /// <summary>
        /// Shared working avatar, overwritten by the create, update, transfer and several lookup
        /// methods; SetWindowAvatarProperty writes into this field, so callers must assign it
        /// first.
        /// </summary>
        private Avatar avatarObj;
        /// <summary>
        /// Conversion and utility helper: image conversion, unique IDs, node copying and logging;
        /// created only alongside a non-null file.
        /// </summary>
        private CommonMethods CommonMethodsObj;
        /// <summary>
        /// Wrapper over the active avatar file used for every ID lookup, add, delete, save and
        /// presence check.
        /// </summary>
        private AAAvatarFile aaAvatarFileObj;
        /// <summary>
        /// Error code and text are never cleared on success, and many paths set only the text, so
        /// the code can be left over from an earlier failure.
        /// </summary>
        private string sAABLastErrorCode;
        private string sAABLastErrorText;
        /// <summary>
        /// Per-instance counter for names of untitled windows; it is not derived from the file, so
        /// a new bridge starts again at 1.
        /// </summary>
        private int mnextWindowNameCounter;
        #endregion 
    #region public methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aFile"></param>
        public AvatarAccessBridge(AvatarFile aFile)
        {
            // Starting at 1 makes the first untitled window avatar "Avatar-1".
            mnextWindowNameCounter = 1;
            // On a null file the instance is still built, but with only error code 120 set and no
            // helpers.
            if (aFile != null)
            {
                avatarFileObj = aFile;
                CommonMethodsObj = new CommonMethods();
                aaAvatarFileObj = new AAAvatarFile(avatarFileObj);
            }
            else
            {
                sAABLastErrorCode = "120";
                sAABLastErrorText = "Error in opening avatar file";
            }
        }

        /// <summary>
        /// This method gets the errors occured while using the Avatar Access bridge.
        /// </summary>
        /// <param name="errorText"></param>
        /// <param name="errorCode"></param>
        public void GetAABLastError(out string errorText, out string errorCode)
        {
            // Returns whatever was last stored, possibly from an older call; both are null if
            // nothing was ever recorded.
            errorCode = sAABLastErrorCode;
            errorText = sAABLastErrorText;

        }

        /// <summary>
        /// Create Avatar for window 
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="avatarTech"></param>
        /// <param name="isAddToFile"></param>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public Avatar CreateWindowAvatar(WindowStructure wndStruct, System.Drawing.Image avatarImage, AAOABTechnology avatarTech, bool isAddToFile, out string avatarID)
        {
            // The out ID stays empty unless an object tree is obtained for the window.
            avatarID = string.Empty;
            try
            {
                // With no file nothing is built, and the method returns the current avatarObj,
                // which may be from an earlier call or null.
                if (avatarFileObj != null)
                {
                    // Assigned to the field before SetWindowAvatarProperty, which fills this field
                    // rather than taking the avatar as a parameter.
                    avatarObj = new Avatar(avatarFileObj);
                    
                    // Generates new ID, UpdateID and WindowTitleID, and names the avatar after the
                    // window title or the next "Avatar-n".
                    SetWindowAvatarProperty(wndStruct, avatarImage, avatarTech, Avatar.AvatarTypes.Window);
                    // Activation mode scans the live window by handle; a failed scan yields a null
                    // root, handled by the else branch.
                    AAObjectNode aaObj = GetObjNodeFromWindowHandle(wndStruct.Handle, avatarTech, AAOABTechnologyMode.AAOABTechModeActivation);
                    if (aaObj != null)
                    {
                        ObjectNode eObjectnode = new ObjectNode();
                        CommonMethodsObj.SetObjectNodeFromAAObjectNode(eObjectnode, aaObj);// For Window we need only matching criteria attributes so for that calling this method insted of SetObjectRootNodeFromAAObjectNode(eObjectnode, aaObj);
                        // Adds the window's descendants under the node that the previous call
                        // filled with the window's own attributes.
                        CommonMethodsObj.SetObjectRootNodeFromAAObjectNodeTree(eObjectnode, aaObj);
                        avatarObj.RootNode = eObjectnode;
                        avatarID = avatarObj.ID;
                        // When false, the avatar is only returned to the caller, who can add it
                        // later through AddAvatarToFile.
                        if (isAddToFile)
                        {
                            aaAvatarFileObj.AddAvatarToFile(avatarObj);
                        }
                    }
                    else
                    {
                        // Code 10: the returned avatar still has its properties set but no
                        // RootNode, and avatarID stays empty.
                        sAABLastErrorCode = "10";
                        sAABLastErrorText = "AAObjectNode for the window for which avatar has to be created is NULL.";
                    }
                }
            }
            catch (Exception ex)
            {
                // The error code is left unchanged here; the partly built avatarObj is still
                // returned.
                CommonMethodsObj.LogInfoToFile("Avatar Access Bridge > Create Window Avatar: " + ex.Message);
                sAABLastErrorText = ex.Message;
            }
            return avatarObj;
        }

        /// <summary>
        /// This method creates the object Avatar and save it to XML file
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="aaObjectNode"></param>
        /// <param name="avatarTech"></param>
        /// <param name="isAddToFile"></param>
        /// <param name="avatarID"></param>
        /// <param name="objectID"></param>
        /// <returns></returns>
        public TA.Core.CommonFiles.Avatar.Avatar CreateObjectAvatar(WindowStructure wndStruct, System.Drawing.Image avatarImage, AAObjectNode aaObjectNode, AAOABTechnology avatarTech, bool isAddToFile, out string avatarID,out string objectID)
        {
            // Both out IDs stay empty unless the node is present and conversion completes.
            avatarID = string.Empty;
            objectID = string.Empty;
            try
            {
                if (avatarFileObj != null)
                {
                    if (aaObjectNode != null)
                    {
                        // Same ordering rule as the window case: the field must hold the new
                        // avatar before the property helper runs.
                        avatarObj = new Avatar(avatarFileObj);
                        SetWindowAvatarProperty(wndStruct, avatarImage, avatarTech, Avatar.AvatarTypes.Object);
                        // The helper has just named the avatar after the window, so a window
                        // "Orders" and object "Save" give "Orders - Save".
                        avatarObj.Name = avatarObj.Name + " - " + aaObjectNode.objNode.Name;
                        ObjectNode objectnode = new ObjectNode();
                        CommonMethodsObj.SetObjectNodeFromAAObjectNode(objectnode, aaObjectNode);
                        // Object avatars take the node's items as children, unlike window avatars,
                        // which take the whole tree.
                        CommonMethodsObj.SetObjectRootNodeChildFromAAObjectNodeItems(objectnode, aaObjectNode);

                        // The object ID is read back from the converted node's attributes, keyed
                        // by the ObjectId enum name.
                        objectID = objectnode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];

                        avatarObj.RootNode = objectnode;
                        avatarID = avatarObj.ID;

                        if (isAddToFile)
                        {
                            aaAvatarFileObj.AddAvatarToFile(avatarObj);
                        }
                    }
                    else
                    {
                        // Code 20; no avatar is built in this case, so the returned avatarObj is
                        // whatever the field held before.
                        sAABLastErrorCode = "20";
                        sAABLastErrorText = "AAObjectNode for the object for which avatar has to be created is NULL.";
                    }
                }
            }
            catch (Exception ex)
            {
                // Code is not updated; avatarObj may be partly filled when returned.
                CommonMethodsObj.LogInfoToFile("Avatar Access Bridge > Create Object Avatar: " + ex.Message);
                sAABLastErrorText = ex.Message;
            }
            return avatarObj;
        }
        
        /// <summary>
        /// To check whether an object avatar is present or not.
        /// Singnature change on Selected AvatarID so object save in last upadted active smart file.
        /// </summary>
        /// <param name="aaObjNode"></param>
        /// <param name="avatarCmdInfo"></param>
        /// <param name="selectedAvatarID"></param>
        /// <param name="ignoreAvatarIds"></param>
        /// <param name="checkSearchedCriteria"></param>
        /// <returns></returns>
        public bool IsObjectAvatarPresent(AAObjectNode aaObjNode, out AvatarCmdSaveInfo avatarCmdInfo, string selectedAvatarID = "", List<string> ignoreAvatarIds = null, bool checkSearchedCriteria = false)
        {
            bool result = false;
            // The fields are assigned one by one so the out struct is fully set even when the
            // search is skipped.
            avatarCmdInfo.avatarId = string.Empty;
            avatarCmdInfo.objectId = string.Empty;
            avatarCmdInfo.updateId = string.Empty;
            // A null node or missing file returns false without recording an error.
            if (avatarFileObj != null && aaObjNode != null)
            {
                // The file-level search overwrites avatarCmdInfo with the IDs of the match it
                // finds.
                if (aaAvatarFileObj.IsObjectAvatarWithAAObjectNodePresent(aaObjNode, out avatarCmdInfo, selectedAvatarID, ignoreAvatarIds, checkSearchedCriteria))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above, but also hands the window structure to the file-level
        /// search.
        /// </summary>
        public bool IsObjectAvatarPresent(WindowStructure wndStruct, AAObjectNode aaObjNode, out AvatarCmdSaveInfo avatarCmdInfo, string selectedAvatarID = "", List<string> ingnoreAvatarIds = null, bool checkSearchedCriteria = false)
        {
            bool result = false;
            avatarCmdInfo.avatarId = string.Empty;
            avatarCmdInfo.objectId = string.Empty;
            avatarCmdInfo.updateId = string.Empty;
            if (avatarFileObj != null && aaObjNode != null)
            {
                if (aaAvatarFileObj.IsObjectAvatarWithAAObjectNodePresent(aaObjNode, out avatarCmdInfo, selectedAvatarID, ingnoreAvatarIds, wndStruct, checkSearchedCriteria))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// This method checks for the Avatar existance based on the window name and avatar type.
        /// </summary>
        /// <param name="windowName"></param>
        /// <param name="avatarType"></param>
        /// <param name="selectedAvatarID"></param>
        /// <param name="ignoreAvatarIds"></param>
        /// <returns></returns>
        public bool IsAvatarPresent(string windowName, Avatar.AvatarTypes avatarType, string selectedAvatarID = "", List<string> ignoreAvatarIds = null)
        {
            bool result = false;
            // No null guard: this goes straight to the file wrapper, filtered by type, selected ID
            // and ignore list.
            result = aaAvatarFileObj.IsAvatarPresent(windowName, avatarType, selectedAvatarID, ignoreAvatarIds);
            return result;
        }

        /// <summary>
        /// This method is used to check whether the avatar is 
        /// stored in file or not 
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public bool IsAvatarPresent(string avatarID)
        {
            bool result = false;
            // Checks only whether the ID exists in the active file.
            result = aaAvatarFileObj.IsAvatarPresent(avatarID);
            return result;
        }
        /// <summary>
        /// This method gets the object id of the corresponding object.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="aaObjectNode"></param>
        /// <returns></returns>
        public string GetObjectIDFromAAObjectNode(string avatarID, AAObjectNode aaObjectNode)
        {
            string objNode = string.Empty;
            // Overwrites the shared avatarObj with the looked-up avatar; there is no null check
            // before wrapping it.
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            AAAvatar avatar = new AAAvatar(avatarObj);
            // The two false flags are passed through as they stand to the AAAvatar search.
            objNode = avatar.GetObjectIDFromAAObjectNode(aaObjectNode, false, false);
            return objNode;
        }
        /// <summary>
        /// To get Avatar As well as object id
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="aaObjectNode"></param>
        /// <param name="retAAObjectNode"></param>
        /// <returns></returns>
        public string GetObjectIDAndAAObjectNodeFromAAObjectNode(string avatarID, AAObjectNode aaObjectNode, out AAObjectNode retAAObjectNode)
        {
            string objNode = string.Empty;
            // Also replaces the shared avatarObj; the matching node comes back through the out
            // parameter.
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            AAAvatar avatar = new AAAvatar(avatarObj);
            objNode = avatar.GetObjectIDAndAAObjectFromAAObjectNode(aaObjectNode,out retAAObjectNode);
            return objNode;
        }

        /// <summary>
        /// Finds the stored object by its ID within the given avatar; the initial AAObject is
        /// replaced by the lookup result.
        /// </summary>
        public AAObject GetAAObjectFromObjectID(string avatarID, string objID)
        {
            AAObject aaObj = new AAObject();
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            AAAvatar avatar = new AAAvatar(avatarObj);
            aaObj = avatar.GetAAObjectFromObjectID(objID);
            return aaObj;
        }

        /// <summary>
        /// To get Objet from given location
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="NameIDDict"></param>
        /// <returns></returns>
        public AAObjectNode GetAAObjectNodeFromXY(Avatar avatar, int x, int y, out Dictionary<string, string> NameIDDict)
        {
            // On a null avatar or an exception the caller gets an empty AAObjectNode, not null, so
            // the out dictionary (null then) is the failure signal.
            AAObjectNode objInfo = new AAObjectNode();
            Dictionary<string, string> idNameDict = new Dictionary<string, string>();
            NameIDDict = null;
            if (avatar != null)
            {
                try
                {
                    AAAvatar avatarObj = new AAAvatar(avatar);
                    // The lookup fills idNameDict as it goes; it is exposed only after the call
                    // returns without throwing.
                    objInfo = avatarObj.GetAAObjectNodeListFromXY(x, y, idNameDict);
                    NameIDDict = idNameDict;
                }
                catch (Exception ex)
                {
                    sAABLastErrorText = ex.Message;
                    NameIDDict = null;
                }
            }
            else
            {
                sAABLastErrorText = "Avatar object is Null";
            }
            return objInfo;
        }

        /// <summary>
        /// This method gets the object under cursor for the given avatar ID.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="NameIDDict"></param>
        /// <returns></returns>
        public AAObjectNode GetAAObjectNodeFromXY(string avatarID, int x, int y, out Dictionary<string, string> NameIDDict)
        {
            AAObjectNode objInfo = new AAObjectNode();
            // This local shadows the field, so this overload leaves the shared avatarObj
            // untouched.
            Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            if (avatarObj != null)
            {
                objInfo = GetAAObjectNodeFromXY(avatarObj, x, y, out NameIDDict);
            }
            else
            {
                // An unknown ID returns the empty node with a null dictionary, with no error text
                // recorded.
                NameIDDict = null;
            }
            return objInfo;
        }
        /// <summary>
        /// This method gets the first child item of avatar as there can be only 
        /// one child item for the avatar 
        /// </summary>
        /// <param name="avatar"></param>
        /// <returns></returns>
        public AAObjectNode GetFirstChildFromAvatar(Avatar avatar)
        {
            // Unlike the XY lookup, failure here yields null.
            AAObjectNode objInfo = null;
            if (avatar != null)
            {
                try
                {
                    AAAvatar avatarObj = new AAAvatar(avatar);
                    objInfo = avatarObj.GetAvatarFirstChild();
                }
                catch (Exception ex)
                {
                    sAABLastErrorText = ex.Message;
                    // Errors are logged both to the bridge module and to the failure-reason log.
                    TA.Common.Log.Write(TA.Common.Log.Modules.AvatarAccessBridge, TA.Common.Log.LogTypes.Error, "Error while fetching the first child for the avatar from avatar access bridge ", string.Empty, ex);
                    TA.Common.Log.Write(TA.Common.Log.Modules.FailureReason, TA.Common.Log.LogTypes.Error, "Avatar Access Bridge", string.Empty, ex);
                }
            }
            else
            {
                sAABLastErrorText = "Avatar object is Null";
                TA.Common.Log.Write(TA.Common.Log.Modules.AvatarAccessBridge, TA.Common.Log.LogTypes.Error, "Error while Creating the first child for the avatar", "Avatar object is Null");
                TA.Common.Log.Write(TA.Common.Log.Modules.FailureReason, TA.Common.Log.LogTypes.Error, "Avatar Access Bridge", "Avatar object is Null");

            }
            return objInfo;
        }
        /// <summary>
        /// This method gets the object avatar root node based on the id of the avatar.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public AAObjectNode GetFirstChildFromAvatar(string avatarID)
        {
            // An ID that is not found returns null without logging; only a found avatar reaches
            // the logging overload.
            AAObjectNode objNode = null;
            Avatar avatar = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            if (avatar != null)
            {
                objNode = GetFirstChildFromAvatar(avatar);
            }
            return objNode;
        }

        /// <summary>
        /// This method gets the avatar information for the given avatar id.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public AvatarInfo GetAvatarInfoFromID(string avatarID)
        {
            // Any failure, including a null lookup result that makes the ID access throw, is
            // logged and turns the whole result into null.
            AvatarInfo avatarInfoObj = new AvatarInfo();
            try
            {
                Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
                avatarInfoObj.AvatarID = avatarObj.ID;
                avatarInfoObj.AvatarName = avatarObj.Name;
                avatarInfoObj.WindowTitle = avatarObj.WindowTitle;
                // Cloning gives the info object its own Image, separate from the one stored in the
                // avatar.
                avatarInfoObj.AvatarImage = (System.Drawing.Image)avatarObj.Image.Clone();
                // GetFirstChildFromAvatar catches its own errors, so a failure there leaves
                // FirstChild null instead of nulling the whole info.
                avatarInfoObj.FirstChild = GetFirstChildFromAvatar(avatarObj);
                avatarInfoObj.AvatarType = avatarObj.Type;
                avatarInfoObj.AvatarTechnology = avatarObj.Technology;
            }
            catch (Exception ex)
            {
                TA.Common.Log.Write(TA.Common.Log.Modules.AvatarAccessBridge, TA.Common.Log.LogTypes.Error, "Error while fetching AvatarInfo from AVBrdige.", string.Empty, ex);
                TA.Common.Log.Write(TA.Common.Log.Modules.FailureReason, TA.Common.Log.LogTypes.Error, "Avatar Access Bridge", string.Empty, ex);
                avatarInfoObj = null;
            }
            return avatarInfoObj;
        }
        /// <summary>
        /// This method gets the avatar information for the given avatar.
        /// </summary>
        /// <param name="selAvatar"></param>
        /// <returns></returns>
        public AvatarInfo GetAvatarInfoFromAvatar(Avatar selAvatar)
        {
            // Builds info from an avatar already in hand, with no file lookup.
            AvatarInfo avatarInfoObj = new AvatarInfo();
            try
            {
                avatarInfoObj.AvatarID = selAvatar.ID;
                avatarInfoObj.AvatarName = selAvatar.Name;
                avatarInfoObj.AvatarImage = (System.Drawing.Image)selAvatar.Image.Clone();
                // This variant deliberately leaves FirstChild empty; the ID variant fills it.
                avatarInfoObj.FirstChild = null;
                avatarInfoObj.AvatarType = selAvatar.Type;
                avatarInfoObj.AvatarTechnology = selAvatar.Technology;
                avatarInfoObj.WindowTitle = selAvatar.WindowTitle;
            }
            catch (Exception ex)
            {
                TA.Common.Log.Write(TA.Common.Log.Modules.AvatarAccessBridge, TA.Common.Log.LogTypes.Error, "Error while fetching AvatarInfo from AVBrdige.", string.Empty, ex);
                TA.Common.Log.Write(TA.Common.Log.Modules.FailureReason, TA.Common.Log.LogTypes.Error, "Avatar Access Bridge", string.Empty, ex);
                avatarInfoObj = null;
            }
            return avatarInfoObj;
        }
        /// <summary>
        /// To update Avatar Image
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="avatarImage"></param>
        /// <returns></returns>
        public bool UpdateAvatarImage(string avatarID, Image avatarImage)
        {
            bool result = false;
            Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            // An unknown ID passes null on, and the overload below records the error text.
            result = UpdateAvatarImage(avatarObj, avatarImage);
            return result;
        }
        /// <summary>
        /// To update Avatar Image
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="avatarImage"></param>
        /// <returns></returns>
        public bool UpdateAvatarImage(Avatar avatar, Image avatarImage)
        {
            bool result = false;
            if (avatar != null)
            {
                // Converted the same way SetWindowAvatarProperty converts images before they are
                // stored.
                Image img = CommonMethodsObj.ConvertRowImageToBitmap(avatarImage);
                result = aaAvatarFileObj.UpdateAvatarImage(avatar, img);
            }
            else
            {
                sAABLastErrorText = "Avatar object is Null";
            }
            return result;
        }

        /// <summary>
        /// To update the avatar title
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="windowTitle"></param>
        /// <returns></returns>
        public bool UpdateAvatarTitle(string avatarID, string windowTitle)
        {
            bool result = false;
            Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            // As with the image, a failed lookup reaches the null branch of the overload below.
            result = UpdateAvatarTitle(avatarObj, windowTitle);
            return result;
        }

        /// <summary>
        /// To update the avatar title
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="windowTitle"></param>
        /// <returns></returns>
        public bool UpdateAvatarTitle(Avatar avatar, string windowTitle)
        {
            bool result = false;
            if (avatar != null)
            {
                result = aaAvatarFileObj.UpdateAvatarTitle(avatar, windowTitle);
            }
            else
            {
                sAABLastErrorText = "Avatar objct is Null";
            }
            return result;
        }
        /// <summary>
        /// To Add Avatar to avatar file and update the LastUpdated Tag in avatars
        /// </summary>
        /// <param name="avatarToAdd"></param>
        /// <returns></returns>
        public bool AddAvatarToFile(Avatar avatarToAdd)
        {
            bool result = false;
            if (avatarToAdd != null)
            {
                // Adds to the active file through the wrapper; a null avatar only sets the error
                // text.
                result = aaAvatarFileObj.AddAvatarToFile(avatarToAdd);
            }
            else
            {
                sAABLastErrorText = "Avatar object is null";
            }
            return result;
        }
        /// <summary>
        /// To save Avatar file to disk
        /// </summary>
        /// <returns></returns>
        public bool SaveAvatarFile()
        {
            bool result = false;
            // Writes the active file to its current location; SaveAvatarFile(path) writes it to
            // the given path instead.
            result = aaAvatarFileObj.SaveAvatarFile();
            return result;
        }

        public bool SaveAvatarFile(string path)
        {
            bool result = false;
            result = aaAvatarFileObj.SaveAvatarFile(path);
            return result;
        }
        /// <summary>
        /// To Remove Avatar from file
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public bool DeleteAvatarsFromFile(String[] avatarID)
        {
            bool result = false;
            // Takes several IDs at once and reports a single success flag from the wrapper.
            result = aaAvatarFileObj.DeleteAvatarsFromFile(avatarID);
            return result;
        }

        /// <summary>
        /// This method gets the window image from avatar
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public Image GetAvatarImageFromID(string avatarID)
        {
            Image result = null;
            Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            if (avatarObj != null)
            {
                // Returns the avatar's own Image instance, not a clone as GetAvatarInfoFromID
                // makes.
                result = avatarObj.Image;
            }
            return result;
        }

        /// <summary>
        /// To get the object image for a given avatar
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        public Image GetObjectImageFromObjectID(Avatar avatar, string objID)
        {
            Image img = null;
            if (avatar != null)
            {
                // The AAAvatar wrapper finds the object by ID within this avatar and returns its
                // image.
                AAAvatar avatarObj = new AAAvatar(avatar);
                img = avatarObj.GetObjectImageFromObjectID(objID);
            }
            else
            {
                sAABLastErrorText = "Avatar object is Null";
            }
            return img;
        }

        /// <summary>
        /// To get the object image for a given avatar
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        public Image GetObjectImageFromObjectID(string avatarID, string objID)
        {
            Image img = null;
            // No null check here, and the shared avatarObj is overwritten.
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            AAAvatar aaAvatar = new AAAvatar(avatarObj);
            img = aaAvatar.GetObjectImageFromObjectID(objID);
            return img;
        }
        /// <summary>
        /// To Save AAObject node to aaObject
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="objID"></param>
        /// <param name="objToSave"></param>
        /// <returns></returns>
        public Avatar SaveAAObjectNodeToAvatar(Avatar avatar, string objID, AAObjectNode objToSave)
        {
            if (avatar != null)
            {
                try
                {
                    // Updates the matching node inside the given avatar in place; the same
                    // reference is returned whether or not this succeeds.
                    AAAvatar avatarObj = new AAAvatar(avatar);
                    avatarObj.UpdateAAObjectNodeUsingObjID(objID, objToSave);
                }
                catch (Exception ex)
                {
                    sAABLastErrorText = ex.Message;
                }
            }
            else
            {
                sAABLastErrorText = "Avatar object is Null";
            }
            return avatar;
        }

        /// <summary>
        /// To Save AAObjectNode to Avatar
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="objID"></param>
        /// <param name="objToSave"></param>
        /// <returns></returns>
        public Avatar SaveAAObjectNodeToAvatar(string avatarID, string objID, AAObjectNode objToSave)
        {
            // Returns null for an unknown ID; otherwise the stored avatar, modified in place by
            // the overload above.
            Avatar avatar = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            if (avatar != null)
            {
                SaveAAObjectNodeToAvatar(avatar, objID, objToSave);
            }
            return avatar;
        }

        /// <summary>
        /// This method transfers the avatar stored in one file to another file based on the avatar id.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="avatarFile"></param>
        /// <returns></returns>
        public bool TransfarAvatarAndSaveToFile(string avatarID, AvatarFile avatarFile)
        {
            // Returns false with no error text when the destination already holds this ID, so
            // nothing is duplicated.
            bool result = false;
            if (avatarFile != null)
            {
                try
                {
                    // The destination file gets its own wrapper; the active file is only read
                    // from.
                    AAAvatarFile avatarFileObj_To = new AAAvatarFile(avatarFile);
                    if (avatarFileObj_To.IsAvatarPresent(avatarID))
                    {
                        return result;
                    }
                    // The source avatar comes from the active file and replaces the shared
                    // avatarObj.
                    avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
                    // A fresh avatar bound to the destination file receives copies of the source's
                    // properties, keeping the source avatar in its own file.
                    Avatar newAvatar = new Avatar(avatarFile);
                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(avatarObj, newAvatar);
                    avatarFileObj_To.AddAvatarToFile(newAvatar);
                    // Saves the destination file to its own path right away; the active file is
                    // not saved.
                    avatarFileObj_To.SaveAvatarFile();
                    result = true;
                }
                catch (Exception ex)
                {
                    // Code 130 for any failure during the transfer.
                    sAABLastErrorCode = "130";
                    sAABLastErrorText = ex.Message;
                }
            }
            else
            {
                // Here the null argument is the destination file, despite the message text.
                sAABLastErrorText = "Avatar object is Null";
            }
            return result;
        }

        /// <summary>
        /// This method transfers the avatar from active avatar file to file in given path.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="avatarFile"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool TransfarAvatarAndSaveToFile(string avatarID, AvatarFile avatarFile, string filePath)
        {
            // Same flow as the overload above, except that the destination is saved to filePath
            // and failures use code 140.
            bool result = false;
            if (avatarFile != null)
            {
                try
                {
                    AAAvatarFile avatarFileObj_To = new AAAvatarFile(avatarFile);
                    if (avatarFileObj_To.IsAvatarPresent(avatarID))
                    {
                        return result;
                    }
                    avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
                    Avatar newAvatar = new Avatar(avatarFile);
                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(avatarObj, newAvatar);
                    avatarFileObj_To.AddAvatarToFile(newAvatar);
                    // Saves the destination to the given path instead of its own path.
                    avatarFileObj_To.SaveAvatarFile(filePath);
                    result = true;
                }
                catch (Exception ex)
                {
                    sAABLastErrorCode = "140";
                    sAABLastErrorText = ex.Message;
                }
            }
            else
            {
                sAABLastErrorText = "Avatar File Name can not be NULL";
            }
            return result;
        }

        /// <summary>
        /// This method imports the avatars of the file in the given path into the active avatar file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="skippedAvatarIds"></param>
        /// <returns></returns>
        public bool ImportAvatars(string filePath, List<string> skippedAvatarIds = null)
        {
            
            // yesToAll and noToAll persist across the whole loop; yes and conflictCheck are reset
            // after every avatar.
            bool result = false;
            bool yesToAll = false;
            bool yes = false;
            bool noToAll = false;
            bool conflictCheck = false;
            
            try
            {
                // A null list is replaced with an empty one so the Contains check below never
                // meets null.
                if (skippedAvatarIds == null)
                {
                    skippedAvatarIds = new List<string>();
                }
                // A missing file returns false without setting any error.
                if (File.Exists(filePath))
                {
                    AvatarFile impAvatarFileObj = new AvatarFile(filePath);

                    foreach (Avatar orgAvatar in impAvatarFileObj.Avatars)
                    {
                        bool isSameIdPresent = false;
                        string orgAvatarName = string.Empty;
                        // A match by ID in the active file marks a conflict and supplies the
                        // existing name for the prompt.
                        Avatar existAvatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(orgAvatar.ID);
                        if (existAvatarObj != null)
                        {
                            isSameIdPresent = true;
                            orgAvatarName = existAvatarObj.Name;
                        }
                        // IDs in the caller's skip list are treated as conflicts even when the
                        // active file lacks them.
                        if (isSameIdPresent||skippedAvatarIds.Contains(orgAvatar.ID))
                        {
                            conflictCheck = true;
                            // The prompt appears only until the user picks a "to all" answer;
                            // after that the stored choice applies to every later conflict.
                            if (!yesToAll && !noToAll)
                            {
                                MemoryBox mb = new MemoryBox();
                                mb.ShowInTaskbar = false;
                                // An ID that is only in the skip list has no existing name, so
                                // "Unknown" is shown.
                                if (orgAvatarName == string.Empty)
                                {
                                    orgAvatarName = "Unknown";
                                }
                                MemoryBoxResult memoryResult = mb.ShowMemoryDialog("Replace existing Avatar \"" + orgAvatarName + "\" with the Avatar \"" + orgAvatar.Name + "\" ?", "Multiple Avatars Detected");
                                // Any result not matched here, such as a plain No, sets no flag,
                                // so that avatar is skipped.
                                switch (memoryResult)
                                {
                                    case MemoryBoxResult.YesToAll:
                                        yesToAll = true;
                                        break;
                                    case MemoryBoxResult.Yes:
                                        yes = true;
                                        break;
                                    case MemoryBoxResult.NoToAll:
                                        noToAll = true;
                                        break;
                                    case MemoryBoxResult.Cancel:
                                        // Cancel closes the import file and returns false, but
                                        // avatars already brought in by this call stay in the
                                        // active file.
                                        impAvatarFileObj.Close();
                                        return false;
                                }
                            }
                        }
                        // Example: with A new, then B and C already present, and YesToAll chosen
                        // at B, A is added, B is overwritten, and C is overwritten without a
                        // prompt.
                        if (conflictCheck)
                        {
                            if (yesToAll || yes)
                            {
                                // An existing avatar with the same ID is overwritten in place, so
                                // it keeps its identity in the active file.
                                if (isSameIdPresent)
                                {
                                    Avatar destAvatar = aaAvatarFileObj.GetAvatarFromAvatarID(orgAvatar.ID);
                                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(orgAvatar, destAvatar);
                                }
                                else
                                {
                                    // A conflict caused only by the skip list adds a new avatar
                                    // instead.
                                    Avatar destAvatar = new Avatar(aaAvatarFileObj.GetAvatarFile());
                                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(orgAvatar, destAvatar);
                                    aaAvatarFileObj.AddAvatarToFile(destAvatar);
                                }
                            }
                        }
                        else
                        {
                            // With no conflict, the avatar is copied into a new avatar bound to
                            // the active file and added.
                            Avatar destAvatar = new Avatar(aaAvatarFileObj.GetAvatarFile());
                            CommonMethodsObj.SetAvatarPropertyFromOnetoOther(orgAvatar, destAvatar);
                            aaAvatarFileObj.AddAvatarToFile(destAvatar);
                        }
                        // Resetting these per avatar keeps a one-time Yes from applying to the
                        // next conflict.
                        conflictCheck = false;
                        yes = false;
                    }
                    // The import file is closed once every avatar has been handled; the active
                    // file is not saved here.
                    impAvatarFileObj.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Code 150; the message is also written to the log file.
                sAABLastErrorCode = "150";
                sAABLastErrorText = ex.Message;
                CommonMethodsObj.LogInfoToFile(sAABLastErrorText);
            }
            return result;
        }
        
        /// <summary>
        /// Same import loop as above, but the skip map pairs IDs with display names, and
        /// overWriteAvatarIds returns the IDs added from that map.
        /// </summary>
        public bool ImportAvatars(string filePath,out List<string> overWriteAvatarIds, Dictionary<string, string> skippedAvatarIds = null)
        {

            bool result = false;
            bool yesToAll = false;
            bool yes = false;
            bool noToAll = false;
            bool conflictCheck = false;
            // Created before the try block so the out list is always assigned, even when an
            // exception is caught.
            overWriteAvatarIds = new List<string>();
            try
            {
                if (skippedAvatarIds == null)
                {
                    skippedAvatarIds = new Dictionary<string, string>();
                }
                if (File.Exists(filePath))
                {
                    AvatarFile impAvatarFileObj = new AvatarFile(filePath);

                    foreach (Avatar orgAvatar in impAvatarFileObj.Avatars)
                    {
                        bool isSameIdPresent = false;
                        string orgAvatarName = string.Empty;
                        Avatar existAvatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(orgAvatar.ID);
                        if (existAvatarObj != null)
                        {
                            isSameIdPresent = true;
                            orgAvatarName = existAvatarObj.Name;
                        }
                        // Keys of the map count as conflicts just like IDs already in the active
                        // file.
                        if (isSameIdPresent || skippedAvatarIds.ContainsKey(orgAvatar.ID))
                        {
                            conflictCheck = true;
                            if (!yesToAll && !noToAll)
                            {
                                MemoryBox mb = new MemoryBox();
                                mb.ShowInTaskbar = false;
                                // Unlike the other overload, this dialog sets its icon, title and
                                // label explicitly before showing.
                                mb.MsgIcon = TA.Common.Routines.GetImage("LorveVio.Resources.GlassAvatar.ico");
                                if (orgAvatarName == string.Empty)
                                {
                                    // TryGetValue leaves orgAvatarName null when the ID is not in
                                    // the map, so the prompt then shows an empty name.
                                    skippedAvatarIds.TryGetValue(orgAvatar.ID, out orgAvatarName);
                                }
                                mb.Title = TA.Common.Routines.GetProductTitle();
                                // The label spells out what each answer does for the user.
                                mb.LabelText = "Replace existing Avatar \"" + orgAvatarName + "\" with the Avatar \"" + orgAvatar.Name + "\" ?" + Environment.NewLine + Environment.NewLine + "(Yes: Import Avatar, No:Do not import Avatar, No to all: Do not import any )";
                                MemoryBoxResult memoryResult = mb.ShowMemoryDialog();
                                switch (memoryResult)
                                {
                                    case MemoryBoxResult.YesToAll:
                                        yesToAll = true;
                                        break;
                                    case MemoryBoxResult.Yes:
                                        yes = true;
                                        break;
                                    case MemoryBoxResult.NoToAll:
                                        noToAll = true;
                                        break;
                                    case MemoryBoxResult.Cancel:
                                        impAvatarFileObj.Close();
                                        // In this overload Cancel closes the import file and
                                        // returns true, unlike the other overload's false.
                                        return true;
                                }
                            }
                        }
                        if (conflictCheck)
                        {
                            if (yesToAll || yes)
                            {
                                if (isSameIdPresent)
                                {
                                    // Existing avatars are overwritten in place and are not added
                                    // to overWriteAvatarIds.
                                    Avatar destAvatar = aaAvatarFileObj.GetAvatarFromAvatarID(orgAvatar.ID);
                                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(orgAvatar, destAvatar);
                                }
                                else
                                {
                                    Avatar destAvatar = new Avatar(aaAvatarFileObj.GetAvatarFile());
                                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(orgAvatar, destAvatar);
                                    aaAvatarFileObj.AddAvatarToFile(destAvatar);
                                    // Only avatars added as new because of a skip-map conflict are
                                    // reported back to the caller.
                                    overWriteAvatarIds.Add(orgAvatar.ID);
                                }
                            }
                        }
                        else
                        {
                            // Avatars with no conflict are added without being recorded in
                            // overWriteAvatarIds.
                            Avatar destAvatar = new Avatar(aaAvatarFileObj.GetAvatarFile());
                            CommonMethodsObj.SetAvatarPropertyFromOnetoOther(orgAvatar, destAvatar);
                            aaAvatarFileObj.AddAvatarToFile(destAvatar);
                        }
                        conflictCheck = false;
                        yes = false;
                    }
                    impAvatarFileObj.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Same code 150 as the other overload.
                sAABLastErrorCode = "150";
                sAABLastErrorText = ex.Message;
                CommonMethodsObj.LogInfoToFile(sAABLastErrorText);
            }
            return result;
        }

        /// <summary>
        /// This method exports an avatar from one to another
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool ExportAvatars(string[] avatarID, string filePath)
        {
            bool result = false;
            try
            {
                // An empty ID array counts as success and leaves the target file untouched; a null
                // array throws and is reported as code 110.
                if (avatarID.Length == 0)
                {
                    return true;
                }
                AvatarFile expAvatarFile;
                // An existing target file is opened and appended to; otherwise a new file object
                // is given the path.
                if (File.Exists(filePath))
                {
                    expAvatarFile = new AvatarFile(filePath);
                }
                else
                {
                    expAvatarFile = new AvatarFile();
                    expAvatarFile.FilePath = filePath;
                }
                for (int i = 0; i < avatarID.Length; i++)
                {
                    Avatar pickAvatar = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID[i]);
                    // Each export is a fresh avatar bound to the export file, filled from the
                    // active file's avatar.
                    Avatar expAvatar = new Avatar(expAvatarFile);
                    CommonMethodsObj.SetAvatarPropertyFromOnetoOther(pickAvatar, expAvatar);
                    // Added straight to the Avatars collection rather than through a wrapper, then
                    // written by the Save below.
                    expAvatarFile.Avatars.Add(expAvatar);
                }
                // Save must come before Close so the new avatars reach disk.
                expAvatarFile.Save();
                expAvatarFile.Close();
                result = true;
            }
            catch (Exception ex)
            {
                // Code 110 for any failure during export.
                sAABLastErrorCode = "110";
                sAABLastErrorText = ex.Message;
            }
            return result;
        }

        public AAObjectNode GetAAObjectNodeFromObjectID(string avatarID, string objID)
        {
            AAObjectNode aaObj = null;
            try
            {
                // Overwrites the shared avatarObj; any failure, including an unknown ID, yields
                // null with the text recorded.
                avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
                AAAvatar avatar = new AAAvatar(avatarObj);
                aaObj = avatar.GetAAObjectNodeFromObjectID(objID);
            }
            catch (Exception ex)
            {
                sAABLastErrorText = ex.Message;
            }
            return aaObj;
        }

        public AAObjectNode GetAAObjectNodeFromObjectID(Avatar avatar, string objID)
        {
            AAObjectNode aaObj = null;
            if (avatar != null)
            {
                try
                {
                    // Same lookup as above, on an avatar already in hand, with a null check first.
                    AAAvatar avatarObj = new AAAvatar(avatar);
                    aaObj = avatarObj.GetAAObjectNodeFromObjectID(objID);
                }
                catch (Exception ex)
                {
                    sAABLastErrorText = ex.Message;
                }
            }
            else
            {
                sAABLastErrorText = "Avatar object is Null";
            }
            return aaObj;
        }

        /// <summary>
        /// This method gets the window details of the avatar based on the id of the avatar.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public WindowStructure GetAvatarWindowDetails(string avatarID)
        {
            // The initial value is replaced by the out parameter of GetWindowStructFromAvatar; the
            // shared avatarObj is also overwritten.
            WindowStructure wndStruct = new WindowStructure();
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            AAAvatar aaAvatar = new AAAvatar(avatarObj);
            aaAvatar.GetWindowStructFromAvatar(out wndStruct);
            return wndStruct;
        }

        /// <summary>
        /// This method updates the window avatar
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="avatarTech"></param>
        /// <param name="avatarIDToUpdate"></param>
        /// <returns></returns>
        public Avatar UpdateWindowAvatar(WindowStructure wndStruct, System.Drawing.Image avatarImage, AAOABTechnology avatarTech, string avatarIDToUpdate)
        {
            // The stored avatar is modified in place; nothing is saved to disk here.
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarIDToUpdate);
            // isUpdate true keeps the existing ID but generates a new UpdateID and WindowTitleID
            // and resets the name.
            SetWindowAvatarProperty(wndStruct, avatarImage, avatarTech, Avatar.AvatarTypes.Window,true);
            // The window is rescanned live; if the scan fails, only the properties above are
            // refreshed.
            AAObjectNode aaObj = GetObjNodeFromWindowHandle(wndStruct.Handle, avatarTech, AAOABTechnologyMode.AAOABTechModeActivation);
            if (aaObj != null)
            {
                ObjectNode eObjectnode = new ObjectNode();
                CommonMethodsObj.SetObjectNodeFromAAObjectNode(eObjectnode, aaObj);
                CommonMethodsObj.SetObjectRootNodeFromAAObjectNodeTree(eObjectnode, aaObj);
                AAAvatar avatar = new AAAvatar(avatarObj);
                // The new tree is passed through the AAAvatar wrapper and is also set on RootNode
                // directly.
                avatar.UpdateAvatarRootNode(eObjectnode);
                avatarObj.RootNode = eObjectnode;
            }

            return avatarObj;
        }



        /// <summary>
        /// This Method provide the avatar element based on the avatar id supplied
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="newAvatar"></param>
        /// <returns></returns>
        public Avatar UpdateAvatar(string avatarID, Avatar newAvatar)
        {
            // Copies from newAvatar onto the stored avatar, the same source-then-destination order
            // that the import methods use.
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            CommonMethodsObj.SetAvatarPropertyFromOnetoOther(newAvatar, avatarObj);
            return avatarObj;
        }

        /// <summary>
        /// This method is used to update the object avatar. This method is good to use when 
        /// there is any change in the GUI structure and hence need to update the avatar
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="aaObjectNode"></param>
        /// <param name="avatarTech"></param>
        /// <param name="avatarIDToUpdate"></param>
        /// <returns></returns>
        public Avatar UpdateObjectAvatar(WindowStructure wndStruct, System.Drawing.Image avatarImage, AAObjectNode aaObjectNode, AAOABTechnology avatarTech, string avatarIDToUpdate)
        {
            // Loads the stored avatar into the shared field; the rest of the method edits it in
            // place.
            avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarIDToUpdate);

            // This resets Name to the window title, so the suffix below gives "Title - Object"
            // again instead of adding a second suffix.
            SetWindowAvatarProperty(wndStruct, avatarImage, avatarTech, Avatar.AvatarTypes.Object, true);
            if (aaObjectNode != null)
            {
                avatarObj.Name = avatarObj.Name + " - " + aaObjectNode.objNode.Name;
                ObjectNode objectnode = new ObjectNode();
                CommonMethodsObj.SetObjectNodeFromAAObjectNode(objectnode, aaObjectNode);
                CommonMethodsObj.SetObjectRootNodeChildFromAAObjectNodeItems(objectnode, aaObjectNode);
                // Unlike CreateObjectAvatar, this applies both the item children and the full
                // subtree to the new node.
                CommonMethodsObj.SetObjectRootNodeFromAAObjectNodeTree(objectnode, aaObjectNode);

                // Carries the old root node's object ID onto the rebuilt node, so the avatar keeps
                // the object ID it had before.
                string id = avatarObj.RootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()];
                objectnode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()] = id;
                avatarObj.RootNode = objectnode;
            }
            return avatarObj;
        }
        #region Avatar file wrapper methods
        /// <summary>
        /// This method is used to get the avatar from the avatar file based on the available avatar id.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public Avatar GetAvatarFromID(string avatarID)
        {
            // Returns the avatar held by the active file, so changes to it affect that file's
            // contents.
            Avatar newAvatar = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            return newAvatar;
        }
        /// <summary>
        /// This method gets the update id of an avatar.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public string GetAvatarUniqueIDFromID(string avatarID)
        {
            Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            // An ID that the lookup doesn't resolve makes this property access throw.
            return avatarObj.UpdateID;
        }

        /// <summary>
        /// This method is used to get the window title id of an avatar.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        public string GetAvatarWindowTitleIDFromID(string avatarID)
        {
            Avatar avatarObj = aaAvatarFileObj.GetAvatarFromAvatarID(avatarID);
            // Same lookup and same behaviour on an unresolved ID as GetAvatarUniqueIDFromID.
            return avatarObj.WindowTitleID;
        }
        #endregion

        #endregion
        #region private methods
        /// <summary>
        /// This method sets the common avatar properties.
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="avatarTech"></param>
        /// <param name="avatarType"></param>
        /// <param name="isUpdate"></param>
        private void SetWindowAvatarProperty(WindowStructure wndStruct, Image avatarImage, AAOABTechnology avatarTech, Avatar.AvatarTypes avatarType, bool isUpdate = false)
        {
            // Writes into the shared avatarObj; any exception is swallowed, so the avatar can be
            // left partly filled.
            try
            {
                avatarObj.Type = avatarType;
                // The technology, platform and application type enums are stored by their names as
                // strings.
                avatarObj.Technology = avatarTech.techType.ToString();
                avatarObj.Platform = avatarTech.platformType.ToString();
                avatarObj.Image = CommonMethodsObj.ConvertRowImageToBitmap(avatarImage);
                avatarObj.ApplicationType = avatarTech.applicationType.ToString();
                 // Creation gets a new ID; updates keep the existing one so references to the
                 // avatar survive.
                 if (!isUpdate)
                {
                     avatarObj.ID = CommonMethodsObj.CreateUniqueID().ToString();
                }

                // UpdateID is regenerated on both create and update.
                avatarObj.UpdateID = CommonMethodsObj.CreateUniqueID().ToString();
                
                // Two untitled windows on one bridge become "Avatar-1" and "Avatar-2"; the counter
                // moves only on this branch.
                if (wndStruct.Title == string.Empty)
                {
                    avatarObj.Name = "Avatar-" + mnextWindowNameCounter;
                    mnextWindowNameCounter += 1;
                }
                else
                {
                    avatarObj.Name = wndStruct.Title;
                }
                avatarObj.ApplicationPath = wndStruct.ApplicationPath;
                avatarObj.WindowClass = wndStruct.WindowClass;
                // Size and position are copied from the window structure: height and width from
                // WindowSize, top and left from Location Y and X.
                avatarObj.WindowHandle = wndStruct.Handle;
                avatarObj.WindowHeight = wndStruct.WindowSize.Height;
                avatarObj.WindowWidth = wndStruct.WindowSize.Width;
                avatarObj.WindowTop = wndStruct.Location.Y;
                avatarObj.WindowLeft = wndStruct.Location.X;
                avatarObj.WindowState = wndStruct.WindowState;
                avatarObj.WindowTitle = wndStruct.Title;
                //Need to generate this ID always so window title value change will be not be prompt as ID difference in avatar and update avatar
                avatarObj.WindowTitleID = CommonMethodsObj.CreateUniqueID().ToString();
            }
            catch (Exception)
            {
                // Any exception here is ignored.
            }
        }

        /// <summary>
        /// This method gets the root object node of the window based on the window handle supplied.
        /// </summary>
        /// <param name="windowHandle"></param>
        /// <param name="avatarTech"></param>
        /// <param name="aaOABMode"></param>
        /// <returns></returns>
        private AAObjectNode GetObjNodeFromWindowHandle(IntPtr windowHandle, AAOABTechnology avatarTech, AAOABTechnologyMode aaOABMode)
        {
            // A fresh tree is built on every call, so no earlier scan is reused.
            AAObjectTree objTree = new AAObjectTree();
            try
            {
                // Only the Java Access Bridge technology needs the 64-bit flag set before Create
                // runs.
                if (avatarTech.techType.Equals(AAOABTechnologyType.AAOABTech_JavaAccessBridge))
                {
                    objTree.IsJava64BitFlag = TA.Common.JavaAPI.IsJava64BitFlag;
                }
                objTree.Create(windowHandle, aaOABMode, avatarTech);
                // The plugin technology the tree reports is exposed through the public field after
                // each successful Create.
                installPluginTech = objTree.installPluginTech;
            }
            catch (Exception ex)
            {
                TA.Common.Log.Write(TA.Common.Log.Modules.AvatarAccessBridge, TA.Common.Log.LogTypes.Error, "Error while creating the Windows Object Root node for the Avatar Access Bridge", string.Empty, ex);
                TA.Common.Log.Write(TA.Common.Log.Modules.FailureReason, TA.Common.Log.LogTypes.Error, "Avatar Access Bridge", string.Empty, ex);
                sAABLastErrorText = ex.Message;
            }
            // Returns the root node even after a failure, in whatever state the tree has it;
            // callers treat null as no tree.
            return objTree.RootNode;
        }

        /// <summary>
        /// This method is used to convert the AAObjectNode(advance object structure) to 
        /// AavatarObject Node (basic object structure to just hold the element values). This Avatar
        /// node is used for storing avatar in the avatar file.
        /// </summary>
        /// <param name="avatarObjectNode"></param>
        /// <param name="aaObjectNode"></param>
        private void SetAvatarChildFromSubObjectNodes(ObjectNode avatarObjectNode, AAObjectNode aaObjectNode)
        {
            // Copies only the node itself, with none of the item or tree calls that the create
            // methods add.
            CommonMethodsObj.SetObjectNodeFromAAObjectNode(avatarObjectNode, aaObjectNode);
        }
        #endregion
    }

}
