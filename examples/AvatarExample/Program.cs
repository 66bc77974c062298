/*
 * Shows a small login form, copies its client area from the screen into a bitmap, and gives that
 * image and the window's details to an AvatarAccessBridge to create a window avatar. It then asks
 * the bridge which objects lie at two points and gets each object's image, asks the bridge to
 * save, and reopens the file at the same path with AvatarFile to print every avatar it holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AAAvatarAccessBridge;
using Automation.ObjectAccessibility;
using Automation.ObjectModel;
using TA.Core.CommonFiles.Avatar;
using TA.Core.TaskModel.WindowModel;

namespace AvatarExample
{
    /// <summary>
    /// Makes a window avatar of a small form, finds its objects at two points, saves the avatar file and reads it back
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Form form = new Form();
            form.Text = "Login";
            form.ClientSize = new Size(240, 110);
            form.Controls.Add(new Label { Text = "User", Bounds = new Rectangle(10, 12, 60, 20) });
            form.Controls.Add(new TextBox { Text = "ada", Bounds = new Rectangle(80, 10, 140, 20) });
            form.Controls.Add(new Button { Text = "Sign in", Bounds = new Rectangle(80, 60, 90, 30) });
            form.Show();
            // Pumps pending window messages so the form and its controls paint before the screen
            // copy below; without it the captured pixels may not show the form yet.
            Application.DoEvents();

            Bitmap image = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(image))
            {
                // PointToScreen(Point.Empty) turns the client origin into screen coordinates, so
                // only the 240x110 client area is copied, not the title bar or borders, while
                // WindowSize below takes the full form size.
                g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, form.ClientSize);
            }

            AvatarFile avatarFile = new AvatarFile();
            avatarFile.FilePath = Path.Combine(Path.GetTempPath(), "AvatarExample.avf");
            AvatarAccessBridge bridge = new AvatarAccessBridge(avatarFile);
            WindowStructure window = new WindowStructure();
            window.Title = form.Text;
            window.Handle = form.Handle;
            window.Location = form.Location;
            window.WindowSize = form.Size;
            string avatarID;
            // The technology is passed as an enum name and parsed back by the AAOABTechnology
            // constructor, so a misspelled name would throw there.
            bridge.CreateWindowAvatar(window, image, new AAOABTechnology(AAOABTechnologyType.AAOABTech_MSAA.ToString(), "Windows"), true, out avatarID);
            Console.WriteLine("Window avatar " + avatarID);

            // Both points fall inside control rectangles: (100,20) is in the TextBox at 80..220 by
            // 10..30, and (120,75) is in the Button at 80..170 by 60..90.
            foreach (Point point in new[] { new Point(100, 20), new Point(120, 75) })
            {
                Dictionary<string, string> names;
                AAObjectNode node = bridge.GetAAObjectNodeFromXY(avatarID, point.X, point.Y, out names);
                // The attribute name is matched against the enum member's name "ObjectId", so the
                // node must carry an attribute named exactly that.
                string objectID = node.objNode.Attributes.Find(attribute => attribute.Name == AAOABObjectPropertyName.ObjectId.ToString()).Value;
                Console.WriteLine("At " + point + ": " + node.objNode.Name + " (" + node.objNode.Role + "); all objects there: " + string.Join(", ", names.Values));
                Console.WriteLine("  object image: " + bridge.GetObjectImageFromObjectID(avatarID, objectID).Size);
            }

            bridge.SaveAvatarFile();
            form.Close();

            // The path constructor loads the XML at once, so it only works after the save above
            // has written the file there.
            AvatarFile readBack = new AvatarFile(avatarFile.FilePath);
            Console.WriteLine("Read back " + readBack.FilePath + ":");
            foreach (Avatar avatar in readBack.Avatars)
            {
                // ReadAvatar leaves Image and RootNode null when their elements are absent, so
                // this line relies on every saved avatar having both.
                Console.WriteLine("  " + avatar.Name + ", " + avatar.Type + ", image " + avatar.Image.Size + ", " + avatar.RootNode.ChildObjects.Count + " child objects");
            }
        }
    }
}
