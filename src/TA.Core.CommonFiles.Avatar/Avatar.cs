using System;
using System.Drawing;
using System.Windows.Forms;

namespace TA.Core.CommonFiles.Avatar
{
    /// <summary>
    /// A saved picture of an application's window or of one object in it: the image and its object tree
    /// </summary>
    public class Avatar
    {
        /// <summary>
        /// The kinds of avatar
        /// </summary>
        public enum AvatarTypes
        {
            Window,
            Object,
            ApplicationAvatar
        }

        /// <summary>
        /// Creates an empty avatar of the given avatar file; the caller adds it to the file
        /// </summary>
        /// <param name="avatarFile"></param>
        public Avatar(AvatarFile avatarFile)
        {
        }

        /// <summary>
        /// The kind of the avatar
        /// </summary>
        public AvatarTypes Type { get; set; }

        /// <summary>
        /// The accessibility technology the avatar was read with
        /// </summary>
        public string Technology { get; set; }

        /// <summary>
        /// The platform of the technology
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// The application type of the technology
        /// </summary>
        public string ApplicationType { get; set; }

        /// <summary>
        /// The image of the window
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// The unique id of the avatar
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The id of the avatar's last update
        /// </summary>
        public string UpdateID { get; set; }

        /// <summary>
        /// The name of the avatar
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The path of the application of the window
        /// </summary>
        public string ApplicationPath { get; set; }

        /// <summary>
        /// The class of the window
        /// </summary>
        public string WindowClass { get; set; }

        /// <summary>
        /// The handle of the window
        /// </summary>
        public IntPtr WindowHandle { get; set; }

        /// <summary>
        /// The height of the window
        /// </summary>
        public int WindowHeight { get; set; }

        /// <summary>
        /// The width of the window
        /// </summary>
        public int WindowWidth { get; set; }

        /// <summary>
        /// The top of the window
        /// </summary>
        public int WindowTop { get; set; }

        /// <summary>
        /// The left of the window
        /// </summary>
        public int WindowLeft { get; set; }

        /// <summary>
        /// The state of the window
        /// </summary>
        public FormWindowState WindowState { get; set; }

        /// <summary>
        /// The title of the window
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// The id of the window title
        /// </summary>
        public string WindowTitleID { get; set; }

        /// <summary>
        /// The root of the avatar's object tree
        /// </summary>
        public ObjectNode RootNode { get; set; }
    }
}
