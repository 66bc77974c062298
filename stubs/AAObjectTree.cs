// Stand-in for the accessibility engine. The real AAObjectTree reads the operating system's accessibility
// layer (MSAA, Java Access Bridge) of any program's window; this one reads only the WinForms windows of
// this process, so that the avatar access bridge can make window avatars of a live window.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AAAvatarAccessBridge;
using Automation.ObjectModel;

namespace Automation.ObjectAccessibility
{
    /// <summary>
    /// Reads the accessibility object tree of a window of this process (stand-in for the accessibility engine)
    /// </summary>
    public class AAObjectTree
    {
        /// <summary>
        /// True when the Java applications are 64 bit; not used by this stand-in
        /// </summary>
        public bool IsJava64BitFlag { get; set; }

        /// <summary>
        /// The technology the tree was read with
        /// </summary>
        public AAOABTechnology installPluginTech;

        /// <summary>
        /// The root object of the window; null when no window of this process has the handle
        /// </summary>
        public AAObjectNode RootNode { get; private set; }

        /// <summary>
        /// Reads the object tree of the window with the given handle
        /// </summary>
        /// <param name="windowHandle"></param>
        /// <param name="mode"></param>
        /// <param name="technology"></param>
        public void Create(IntPtr windowHandle, AAOABTechnologyMode mode, AAOABTechnology technology)
        {
            installPluginTech = technology;
            Control window = Control.FromHandle(windowHandle);
            if (window != null)
            {
                RootNode = CreateNode(window, window, null, string.Empty, technology);
            }
        }

        private AAObjectNode CreateNode(Control window, Control control, AAObject parent, string path, AAOABTechnology technology)
        {
            AAOABObjectType role = AAOABObjectType.Common;
            IList items = new object[0];
            if (control is ComboBox)
            {
                role = AAOABObjectType.ComboBox;
                items = ((ComboBox)control).Items;
            }
            else if (control is ListBox)
            {
                role = AAOABObjectType.List;
                items = ((ListBox)control).Items;
            }
            else if (control is Label)
            {
                role = AAOABObjectType.Text;
            }
            else if (control is TabControl)
            {
                role = AAOABObjectType.Tab;
            }
            else if (control is TabPage)
            {
                role = AAOABObjectType.TabItem;
            }
            Rectangle bounds = control == window ? window.ClientRectangle : window.RectangleToClient(control.Parent.RectangleToScreen(control.Bounds));

            AAObjectNode node = new AAObjectNode();
            node.objNode = new AAObject();
            node.objNode.Technology = technology;
            node.objNode.WindowTitle = window.Text;
            AddAttribute(node.objNode, AAOABObjectPropertyName.Label.ToString(), control.Text);
            AddAttribute(node.objNode, AAOABObjectPropertyName.Role.ToString(), role.ToString());
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectType.ToString(), control.GetType().Name);
            AddAttribute(node.objNode, AppConstants.Attribute.Class, control.GetType().FullName);
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectLeft.ToString(), bounds.Left.ToString());
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectTop.ToString(), bounds.Top.ToString());
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectWidth.ToString(), bounds.Width.ToString());
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectHeight.ToString(), bounds.Height.ToString());
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectPath.ToString(), path);
            AddAttribute(node.objNode, AAOABObjectPropertyName.ObjectState.ToString(), control.Visible ? "Visible" : "Invisible");
            node.objNode.Properties.Add(new AAOABObjectProperty("Pattern", role.ToString()));
            node.objNode.GetAttributeList();
            node.objParent = parent;

            foreach (object item in items)
            {
                node.Items.Add(new AAObjectItem(item.ToString()));
            }
            for (int i = 0; i < control.Controls.Count; i++)
            {
                string childPath = path == string.Empty ? (i + 1).ToString() : path + "|" + (i + 1);
                node.Children.Add(CreateNode(window, control.Controls[i], node.objNode, childPath, technology));
            }
            return node;
        }

        private void AddAttribute(AAObject aaObject, string name, string value)
        {
            aaObject.Attributes.Add(new AAOABObjectProperty(name, value));
        }
    }
}
