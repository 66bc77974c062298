using System;
using System.Drawing;
using System.Windows.Forms;

namespace TA.Core.TaskModel.WindowModel
{
    /// <summary>
    /// The details of an application's window
    /// </summary>
    public class WindowStructure
    {
        /// <summary>
        /// The title of the window
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The handle of the window
        /// </summary>
        public IntPtr Handle { get; set; }

        /// <summary>
        /// The path of the application of the window
        /// </summary>
        public string ApplicationPath { get; set; }

        /// <summary>
        /// The class of the window
        /// </summary>
        public string WindowClass { get; set; }

        /// <summary>
        /// The location of the window on the screen
        /// </summary>
        public Point Location;

        /// <summary>
        /// The size of the window
        /// </summary>
        public Size WindowSize;

        /// <summary>
        /// The state of the window
        /// </summary>
        public FormWindowState WindowState { get; set; }
    }
}
