using System.Drawing;
using Automation.ObjectAccessibility;

namespace TA.Core.CommonFiles.Avatar
{
    /// <summary>
    /// The details of an avatar given to the caller
    /// </summary>
    public class AvatarInfo
    {
        /// <summary>
        /// The id of the avatar
        /// </summary>
        public string AvatarID { get; set; }

        /// <summary>
        /// The name of the avatar
        /// </summary>
        public string AvatarName { get; set; }

        /// <summary>
        /// The title of the avatar's window
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// A copy of the avatar's image
        /// </summary>
        public Image AvatarImage { get; set; }

        /// <summary>
        /// The root object of the avatar
        /// </summary>
        public AAObjectNode FirstChild { get; set; }

        /// <summary>
        /// The kind of the avatar
        /// </summary>
        public Avatar.AvatarTypes AvatarType { get; set; }

        /// <summary>
        /// The technology of the avatar
        /// </summary>
        public string AvatarTechnology { get; set; }
    }
}
