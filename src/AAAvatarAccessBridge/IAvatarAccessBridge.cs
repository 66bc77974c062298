using System;
using System.Collections.Generic;
using System.Drawing;
using TA.Core.CommonFiles.Avatar;
using Automation.ObjectAccessibility;
using System.Windows.Forms;
using TA.Core.TaskModel.WindowModel;
using Automation.ObjectModel;
using System.IO;
namespace AAAvatarAccessBridge
{
    public struct AvatarCmdSaveInfo
    {
        public string avatarId;
        public string objectId;
        public string updateId;
    }
    public enum MemoryBoxResult
    {
        Yes,
        YesToAll,
        No,
        NoToAll,
        Cancel
    }
     public interface IAvatarAccessBridge
    {
     
        /// <summary>
        /// Creates and returns a new Window avatar which contains:
        /// Accessibility for WindowStructure wndStruct tree structure,
        /// Set of images given by avatarImage number of image *3
        ///      1. first image is the regular image displayed an feed
        ///      2. second  image is a narrowed image displayed when object/recognition failes to narrow the results
        ///      3. third image is a search failed image displayed when the tool searches for the object and fails to locate a match
        /// avatarID=out parameter which specyfies the avatarid
        /// avatarTech=AAOABTechnology avatarTech
        /// isAddToFile=should it be added to the avatar file at all
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="avatarTech"></param>
        /// <param name="isAddToFile"></param>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        Avatar CreateWindowAvatar(WindowStructure wndStruct, Image avatarImage, AAOABTechnology avatarTech, bool isAddToFile, out string avatarID);
        /// <summary>
        /// Updates and returns the already existed Window Avatar identified by avatarIDToUpdate with the new Window avatar
        /// WindowStructure and needed avatarID for identifying the object
        /// </summary>
        /// <param name="wndStruct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="avatarTech"></param>
        /// <param name="avatarIDToUpdate"></param>
        /// <returns></returns>
        Avatar UpdateWindowAvatar(WindowStructure wndStruct, Image avatarImage, AAOABTechnology avatarTech, string avatarIDToUpdate);
        /// <summary>
        /// Creates and returns a new Object Avatar  which contains the same type of obj which is used for a window avatar
        ///      Parameter Set and Images are passed here as one image representing a object .
        ///      this will be stored in the avatar under the objectID created
        /// </summary>
        /// <param name="wndSturct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="aaObjectNode"></param>
        /// <param name="avatarTech"></param>
        /// <param name="isAddToFile"></param>
        /// <param name="avatarID"></param>
        /// <param name="objectID"></param>
        /// <returns></returns>
        Avatar CreateObjectAvatar(WindowStructure wndSturct, Image avatarImage, AAObjectNode aaObjectNode,AAOABTechnology avatarTech, bool isAddToFile, out string avatarID, out string objectID);
        /// <summary>
        /// Updates and returns the current avatar identified by avatarIDToUpdate with a new Object avatar
        /// </summary>
        /// <param name="wndSturct"></param>
        /// <param name="avatarImage"></param>
        /// <param name="aaObjectNode"></param>
        /// <param name="avatarTech"></param>
        /// <param name="avatarIDToUpdate"></param>
        /// <returns></returns>
        Avatar UpdateObjectAvatar(WindowStructure wndSturct, Image avatarImage, AAObjectNode aaObjectNode, AAOABTechnology avatarTech, string avatarIDToUpdate);

        /// <summary>
        /// Replaces the avatar identified by avatarID with newAvatar and returns the updated avatar.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="newAvatar"></param>
        /// <returns></returns>
        Avatar UpdateAvatar(string avatarID, Avatar newAvatar);


        bool IsObjectAvatarPresent(AAObjectNode aaObjNode, out AvatarCmdSaveInfo avatarCmdInfo, string selectedAvatarID="", List<string> ingnoreAvatarIds = null, bool CheckSearchedCriteria=false);
        bool IsObjectAvatarPresent(WindowStructure wndStruct, AAObjectNode aaObjNode, out AvatarCmdSaveInfo avatarCmdInfo, string selectedAvatarID = "", List<string> ingnoreAvatarIds = null, bool CheckSearchedCriteria = false);
        
        /// <summary>
        /// Checks whether an avatar of the given type is present for the window named windowName.
        /// selectedAvatarID can contain a selected avatarID
        /// </summary>
        /// <param name="windowName"></param>
        /// <param name="avatarType"></param>
        /// <param name="selectedAvatarID"></param>
        /// <param name="ignoreAvatarIds"></param>
        /// <returns></returns>
        bool IsAvatarPresent(string windowName, Avatar.AvatarTypes avatarType, string selectedAvatarID = "", List<string> ignoreAvatarIds = null);
        /// <summary>
        /// Checks whether the avatar based on the avatarID is present in memory
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        bool IsAvatarPresent(string avatarID);
        /// <summary>
        /// Returns the objID for the object passed having the avatarID as based reference.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="aaObjectNode"></param>
        /// <returns></returns>
        string GetObjectIDFromAAObjectNode(string avatarID, AAObjectNode aaObjectNode);
        /// <summary>
        /// Returns the objID and updated AAObjectNode which represent the aaObjectNode with the extra added information and any changes mande in the search.
        /// The returned value must always be the object which will eventually be passed to the AAEngine given by the avatar engine.
        /// Example: In gathering phase function SaveToAvatar is called, here the returned retAAObjectNode should not be aaObjectNode but a new AAObjectNode constructed 
        ///     architected from the current avatar available, with added some extra parameters ,like token s directory name.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="aaObjectNode"></param>
        /// <param name="retAAObjectNode"></param>
        /// <returns></returns>
        string GetObjectIDAndAAObjectNodeFromAAObjectNode(string  avatarID, AAObjectNode aaObjectNode, out AAObjectNode retAAObjectNode);
        /// <summary>
        /// Returns the AAObject representing the AAObjectNode associated object to the objID given
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        AAObject GetAAObjectFromObjectID(string avatarID, string objID);
       
        /// <summary>
        /// Returns the AAObjectNode representing the object with the ID=objID from the avatar named avatarID
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        AAObjectNode GetAAObjectNodeFromObjectID(string avatarID,string objID);
        
        /// <summary>
        /// Returns the AAObjectNode representing the object as part of the given avatar 
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        AAObjectNode GetAAObjectNodeFromObjectID(Avatar avatar,string objID);

        /// <summary>
        /// Updates the image of the just created avatar which at some point in time failed to be updated.
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="avatarImage"></param>
        /// <returns></returns>
        bool UpdateAvatarImage(Avatar avatar,Image avatarImage);
        bool UpdateAvatarImage(string avatarID, Image avatarImage);
        /// <summary>
        /// Saves the whole Avatar File from memory to the disk.
        /// </summary>
        /// <returns></returns>
        bool SaveAvatarFile();
        bool SaveAvatarFile(string path);

        /// <summary>
        /// Adds a avatar to file.
        /// </summary>
        /// <param name="avatarToAdd"></param>
        /// <returns></returns>
        bool AddAvatarToFile(Avatar avatarToAdd);
        /// <summary>
        /// Deletes the avatars from the Avatar File
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        bool DeleteAvatarsFromFile(string [] avatarID);

        /// <summary>
        /// Returns the GDI image representation of the object for the avatar named avatarID and the objID
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        Image GetObjectImageFromObjectID(string avatarID,string objID);
        /// <summary>
        /// Returns the GDI image representation of the object for the passed avatar object and the objID
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="objID"></param>
        /// <returns></returns>
        Image GetObjectImageFromObjectID(Avatar avatar,string objID);
        /// <summary>
        /// Returns thhe GDI image representing the window avatar.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        Image GetAvatarImageFromID(string avatarID);

        /// <summary>
        /// Saves accessibility for a object into an avatar described by avatar
        /// The avatar should be stored memory or read from a file , and  objID passed should exist in the Avatar TTA file.
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="objID"></param>
        /// <param name="objToSave"></param>
        Avatar SaveAAObjectNodeToAvatar(Avatar avatar, string objID,AAObjectNode objToSave);
        
        /// <summary>
        /// Saves accessibility for a object into an avatar described by avatarID
        /// The avatar should be stored memory or read from a file , and  objID passed should exist in the Avatar TTA file.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="objID"></param>
        /// <param name="objToSave"></param>
        Avatar SaveAAObjectNodeToAvatar(string avatarID, string objID, AAObjectNode objToSave);

        /// <summary>
        /// Exports all the avatars which are listed in avatarID and stores the .avf file into the filePath.
        /// </summary>
        /// <param name="avatarID"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        bool ExportAvatars(string[] avatarID, string filePath);
        /// <summary>
        /// Imports a new avatar or a list of avatars present as part of a .avf file into the avatar file as described from the application definition.
        /// skippedAvatarIDS is the list of avatar ids which matches existing ones.
        /// overwriteAvatarIds is a version of skippedAvatarIDS but contains the same avatars which were overwriten
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        bool ImportAvatars(string filePath,List<string> skippedAvatarIds=null);
        bool ImportAvatars(string filePath, out List<string> overwriteAvatarIds,Dictionary<string,string> skippedAvatarIds=null);

        /// <summary>
        /// This is like save to TTA but here just the Specific avatarID is transfered in other file by just adding the name.
        /// </summary>
        /// <param name="avatarFile"></param>
        bool TransfarAvatarAndSaveToFile(string avatarID, AvatarFile avatarFile);
        bool TransfarAvatarAndSaveToFile(string avatarID, AvatarFile avatarFile, string filePath);
        /// <summary>
        /// Based on the given avatar search for the object located at x,y
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="NameIDDict"></param>
        /// <returns></returns>
        AAObjectNode GetAAObjectNodeFromXY(Avatar avatar, int x, int y,out Dictionary<string,string> NameIDDict);
        AAObjectNode GetAAObjectNodeFromXY(string avatarID, int x, int y, out Dictionary<string,string> NameIDDict);
        /// <summary>
        /// Returs the last error that occurs inside the Avatar functioning.
        /// </summary>
        void GetAABLastError(out string errorText,out string errorCode);

        /// <summary>
        /// Returns the first child from the AAOject bounded to avatar.
        /// </summary>
        /// <param name="avatar"></param>
        /// <returns></returns>
        AAObjectNode GetFirstChildFromAvatar(Avatar avatar);
        AAObjectNode GetFirstChildFromAvatar(string avatarID);


        /// <summary>
        /// Return avatar window details by the give AvatarID
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        WindowStructure GetAvatarWindowDetails(string avatarID);

        /// <summary>
        /// Returns the avatar identified by the given avatarID
        /// </summary>
        /// <param name="avatarID"></param>
        /// <returns></returns>
        Avatar GetAvatarFromID(string avatarID);

        AvatarInfo GetAvatarInfoFromID(string avatarID);
        string GetAvatarUniqueIDFromID(string avatarID);
        string GetAvatarWindowTitleIDFromID(string avatarID);

    
        
    }
}
