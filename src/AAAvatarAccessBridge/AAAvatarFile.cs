using System;
using System.Collections.Generic;
using TA.Core.CommonFiles.Avatar;
using TA.Core.TaskModel.WindowModel;
using Automation.ObjectAccessibility;
using System.Drawing;

namespace AAAvatarAccessBridge
{
    /// <summary>
    /// Provides methods to check avatar type and update attribute name of avatar
    /// </summary>
    public class AAAvatarFile
    {
        /// <summary>
        /// Holds the caller's AvatarFile by reference, so every change made through this class is
        /// visible to whoever else holds that file.
        /// </summary>
        private AvatarFile avatarFile = null;
        /// <summary>
        /// Mirrors the IDs in avatarFile.Avatars; only AddAvatarToFile and DeleteAvatarsFromFile
        /// keep it in step. Changes made straight on the AvatarFile from GetAvatarFile are not
        /// reflected. Lookups here scan avatarFile.Avatars, not this list.
        /// </summary>
        private List<string> avatarIdsList;

        /// <summary>
        /// aFile must be non-null, because Avatars is read at once. The bridge only builds this
        /// class when its file is non-null.
        /// </summary>
        public AAAvatarFile(AvatarFile aFile)
        {
            avatarFile = aFile;
            avatarIdsList = new List<string>();
            foreach (Avatar avtr in avatarFile.Avatars)
            {
                avatarIdsList.Add(avtr.ID);
            }
        }

        /// <summary>
        /// Check if an avatar of the given type, other than the selected and ignored ones, has the given name
        /// </summary>
        /// <param name="windowName"></param>
        /// <param name="avatarType"></param>
        /// <param name="selectedAvatarID"></param>
        /// <param name="ignoreAvatarids"></param>
        /// <returns>True if such an avatar is already present, else false</returns>
        public bool IsAvatarPresent(string windowName, Avatar.AvatarTypes avatarType, string selectedAvatarID, List<string> ignoreAvatarids)
        {
            // Any exception during the scan is swallowed and reported as "not present".
            bool result = false;
            try
            {
                // A null ignore list is treated as empty, so Contains below needs no null check.
                if (ignoreAvatarids == null)
                {
                    ignoreAvatarids = new List<string>();
                }

                foreach (Avatar avt in avatarFile.Avatars)
                {
                    // The selected avatar is skipped, so an avatar never clashes with its own
                    // name.
                    if (avt.Type == avatarType && !avt.ID.Equals(selectedAvatarID) && !ignoreAvatarids.Contains(avt.ID))
                    {
                        // string.Equals is ordinal and case-sensitive, so "Main" and "main" count
                        // as different names.
                        if (avt.Name.Equals(windowName))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public bool IsAvatarPresent(string avatarID)
        {
            bool result = false;
            try
            {
                Avatar avt = GetAvatarFromAvatarID(avatarID);
                if (avt != null)
                {
                    result = true;
                }
            }
            catch
            {
            }

            return result;
        }

        public bool UpdateAvatarImage(string avatarID, Image avatarImage)
        {
            bool result = false;
            try
            {
                Avatar avt = GetAvatarFromAvatarID(avatarID);
                if (avt != null)
                {
                    avt.Image = avatarImage;
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Every call gives the avatar a fresh WindowTitleID. Window avatars take the title as
        /// their name. Other types append " - " and the root node's Class attribute, e.g. "Report"
        /// and "Grid" give "Report - Grid". If that lookup throws, the result is false, but
        /// WindowTitle and WindowTitleID are already changed.
        /// </summary>
        public bool UpdateAvatarTitle(Avatar avatar, string windowTitle)
        {
            bool result = false;
try{
            if (avatar != null)
            {
                avatar.WindowTitle = windowTitle;
                avatar.WindowTitleID = new CommonMethods().CreateUniqueID().ToString();

                if (avatar.Type == Avatar.AvatarTypes.Window)
                {
                    avatar.Name = windowTitle;
                }
                else
                {
                    avatar.Name = windowTitle + AppConstants.ClassAddOn + avatar.RootNode.Attributes[AppConstants.Attribute.Class];
                }
                result = true;
            }
        }catch{}
            return result;
        }

        public bool UpdateAvatarImage(Avatar avatar, Image avatarImage)
        {
            bool result = false;
            try
            {
                if (avatar != null)
                {
                    avatar.Image = avatarImage;
                    result = true;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Adds a new avatar object to AvatarFileEngine
        /// </summary>
        /// <param name="aaAvatar">New Avatar to be added</param>
        /// <returns></returns>
        public bool AddAvatarToFile(Avatar aaAvatar)
        {
            bool result = false;

            avatarFile.Avatars.Add(aaAvatar);
            avatarIdsList.Add(aaAvatar.ID);
            result = true;

            return result;
        }

        /// <summary>
        /// Deletes the avatars with the given IDs from AvatarFileEngine
        /// </summary>
        /// <param name="avatarID">IDs of the avatars to be deleted</param>
        /// <returns>True if the list is empty or any avatar was deleted, else false</returns>
        public bool DeleteAvatarsFromFile(string[] avatarID)
        {
            bool result = false;

            try
            {
                // An empty array counts as success. A null array throws inside the try and gives
                // false.
                if (avatarID.Length == 0)
                {
                    return true;
                }

                // IDs with no avatar are skipped, and the result is true if at least one avatar
                // was removed.
                for (int i = 0; i < avatarID.Length; i++)
                {
                    Avatar avtr = GetAvatarFromAvatarID(avatarID[i]);
                    if (avtr != null)
                    {
                        avatarIdsList.Remove(avtr.ID);
                        avatarFile.Avatars.Remove(avtr);
                        result = true;
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Saves the Avatar values to the ATF file
        /// </summary>
        /// <returns>Always false</returns>
        public bool SaveAvatarFile()
        {
            bool result = false;

              // Unlike the other members, failures from Save are not caught and reach the caller.
              avatarFile.Save();
              return result;
        }

        /// <summary>
        /// Saves file to the specific path
        /// </summary>
        /// <param name="path"></param>
        /// <returns>Always false</returns>
        public bool SaveAvatarFile(string path)
        {
            bool result = false;

            avatarFile.Save(path);
            return result;
        }

        /// <summary>
        /// Gets the Avatar from the specified AvatarID
        /// </summary>
        /// <param name="avatarID">ID of the required avatar</param>
        /// <returns>Avatar with the required avatar ID otherwise null</returns>
        public Avatar GetAvatarFromAvatarID(string avatarID)
        {
            // Linear scan where the first avatar with an equal ID wins. A null avatarID matches
            // nothing, and any exception yields null.
            Avatar avatarAdd = null;
            try
            {
                foreach (Avatar avt in avatarFile.Avatars)
                {
                    if (avt.ID.Equals(avatarID))
                    {
                        avatarAdd = avt;
                        break;
                    }
                }
            }
            catch { }
            return avatarAdd;
        }

        /// <summary>
        /// Search through the avatars of the window with the given title to see if passed AAObjNode has an avatar. If found, extracts avatar ID,
        /// update ID and object ID. The first object found is returned
        /// </summary>
        /// <param name="aaObjectNode">Node with all information on hierarchy</param>
        /// <param name="avatarCmdInfo">Avatar ID, object ID and update ID of the found object</param>
        /// <param name="selectedAvatarID">Selected Avatar ID</param>
        /// <param name="ignoreAvatarIds">Ignore these avatars</param>
        /// <param name="wndStruct">Window Structure</param>
        /// <param name="checkSearchedCriteria"></param>
        /// <returns>Boolean if found or not</returns>
        public bool IsObjectAvatarWithAAObjectNodePresent(AAObjectNode aaObjectNode, out AvatarCmdSaveInfo avatarCmdInfo, string selectedAvatarID, List<string> ignoreAvatarIds, WindowStructure wndStruct, bool checkSearchedCriteria)
        {
            bool result = false;
            // Every field is set first so the out struct is assigned on every path, including a
            // swallowed exception or no match.
            avatarCmdInfo.avatarId = string.Empty;
            avatarCmdInfo.objectId = string.Empty;
            avatarCmdInfo.updateId = string.Empty;

            if (ignoreAvatarIds == null)
            {
                ignoreAvatarIds = new List<string>();
            }

            try
            {
                // An empty title returns false without searching. Only object avatars recorded
                // under exactly this window title are tried.
                if (wndStruct.Title != string.Empty)
                {
                    foreach (Avatar avt in avatarFile.Avatars)
                    {
                        if (avt.Type == Avatar.AvatarTypes.Object && !avt.ID.Equals(selectedAvatarID) && !ignoreAvatarIds.Contains(avt.ID) && wndStruct.Title.Equals(avt.WindowTitle))
                        {
                            AAAvatar aaAvt = new AAAvatar(avt);
                            // The first avatar in file order that yields a non-empty object ID
                            // wins, so reordering Avatars can change which avatar is reported.
                            string objectID = aaAvt.GetObjectIDFromAAObjectNode(aaObjectNode, true, checkSearchedCriteria);
                            if (!objectID.Equals(string.Empty))
                            {
                                result = true;
                                avatarCmdInfo.avatarId = avt.ID;
                                avatarCmdInfo.objectId = objectID;
                                avatarCmdInfo.updateId = avt.UpdateID;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Same search as the overload above, but without the window-title filter; every object
        /// avatar in the file is tried.
        /// </summary>
        public bool IsObjectAvatarWithAAObjectNodePresent(AAObjectNode aaObjectNode, out AvatarCmdSaveInfo avatarCmdInfo, string selectedAvatarID, List<string> ignoreAvatarIds, bool checkSearchedCriteria)
        {
            bool result = false;
            avatarCmdInfo.avatarId = string.Empty;
            avatarCmdInfo.objectId = string.Empty;
            avatarCmdInfo.updateId = string.Empty;

            if (ignoreAvatarIds == null)
            {
                ignoreAvatarIds = new List<string>();
            }

            try
            {
                foreach (Avatar avt in avatarFile.Avatars)
                {
                    if (avt.Type == Avatar.AvatarTypes.Object && !avt.ID.Equals(selectedAvatarID) && !ignoreAvatarIds.Contains(avt.ID))
                    {
                        AAAvatar aaAvt = new AAAvatar(avt);
                        string objectID = aaAvt.GetObjectIDFromAAObjectNode(aaObjectNode, true, checkSearchedCriteria);
                        if (!objectID.Equals(string.Empty))
                        {
                            result = true;
                            avatarCmdInfo.avatarId = avt.ID;
                            avatarCmdInfo.objectId = objectID;
                            avatarCmdInfo.updateId = avt.UpdateID;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the AvatarFile
        /// </summary>
        /// <returns></returns>
        public AvatarFile GetAvatarFile()
        {
            // This is the live file, not a copy. Adding to its Avatars bypasses the ID list kept
            // here.
            return avatarFile;
        }
    }
}
