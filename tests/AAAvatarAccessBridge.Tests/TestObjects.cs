using System.Drawing;
using System.IO;
using AAAvatarAccessBridge;
using Automation.ObjectAccessibility;
using Automation.ObjectModel;
using TA.Core.TaskModel.WindowModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AAAvatarAccessBridge.Tests
{
    /// <summary>
    /// Builds the windows, images and object nodes that a caller hands to the bridge
    /// </summary>
    public static class TestObjects
    {
        /// <summary>
        /// The technology type name "AAOABTech_MSAA" is the display name the tests read back from
        /// avatars.
        /// </summary>
        public static AAOABTechnology Technology()
        {
            return new AAOABTechnology(AAOABTechnologyType.AAOABTech_MSAA.ToString(), "Windows");
        }

        public static WindowStructure Window(string title)
        {
            WindowStructure window = new WindowStructure();
            window.Title = title;
            // DetailsOfAnAvatar checks these exact values.
            window.Location = new Point(5, 6);
            window.WindowSize = new Size(200, 100);
            return window;
        }

        /// <summary>
        /// A 200x100 white image with a red rectangle where the object of Node() stands
        /// </summary>
        public static Bitmap Image()
        {
            Bitmap image = new Bitmap(200, 100);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                // The rectangle matches the 20,30 and 40x10 bounds of Node(), so the cut object
                // image is red throughout.
                g.FillRectangle(Brushes.Red, 20, 30, 40, 10);
            }
            return image;
        }

        /// <summary>
        /// An object as the accessibility engine gives it, at 20,30 with size 40x10
        /// </summary>
        public static AAObjectNode Node(string label, AAOABObjectType role = AAOABObjectType.Common, string pattern = "Edit")
        {
            AAObjectNode node = new AAObjectNode();
            node.objNode = new AAObject();
            node.objNode.Technology = Technology();
            node.objNode.WindowTitle = "Main";
            // Every node has path "1|2" and class "EditClass", and tests that change the path or
            // rename by class rely on these values.
            string[,] attributes = { { "Label", label }, { "Role", role.ToString() }, { "ObjectType", "Edit" }, { "ObjectTop", "30" },
                { "ObjectLeft", "20" }, { "ObjectHeight", "10" }, { "ObjectWidth", "40" }, { "ObjectPath", "1|2" }, { "ObjectState", "Visible" }, { "Class", "EditClass" } };
            for (int i = 0; i < attributes.GetLength(0); i++)
            {
                node.objNode.Attributes.Add(new AAOABObjectProperty(attributes[i, 0], attributes[i, 1]));
            }
            node.objNode.Properties.Add(new AAOABObjectProperty("Pattern", pattern));
            return node;
        }

        /// <summary>
        /// Creates an object avatar of Node(label) in window "Main" and adds it to the bridge's file
        /// </summary>
        public static string ObjectAvatar(AvatarAccessBridge bridge, string label, out string objectID)
        {
            string avatarID;
            // True adds the avatar to the bridge's file at once.
            bridge.CreateObjectAvatar(Window("Main"), Image(), Node(label), Technology(), true, out avatarID, out objectID);
            return avatarID;
        }

        public static string TempPath()
        {
            // A random name is used for each call, so no two tests or runs share a file.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".avf");
        }
    }
}
