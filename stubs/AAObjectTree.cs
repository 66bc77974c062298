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
            node.objNode = CreateObject(window, control.Text, role, control, bounds, path, control.Visible, technology);
            node.objParent = parent;

            for (int i = 0; i < control.Controls.Count; i++)
            {
                node.Children.Add(CreateNode(window, control.Controls[i], node.objNode, ChildPath(path, i + 1), technology));
            }
            for (int i = 0; i < items.Count; i++)
            {
                node.Items.Add(new AAObjectItem(items[i].ToString()));
                Rectangle itemBounds = bounds;
                AAOABObjectType itemRole = AAOABObjectType.ComboList;
                if (control is ListBox)
                {
                    itemBounds = window.RectangleToClient(control.RectangleToScreen(((ListBox)control).GetItemRectangle(i)));
                    itemRole = AAOABObjectType.ListItem;
                }
                AAObjectNode itemNode = new AAObjectNode();
                itemNode.objNode = CreateObject(window, items[i].ToString(), itemRole, items[i], itemBounds, ChildPath(path, control.Controls.Count + i + 1), control is ListBox, technology);
                itemNode.objParent = node.objNode;
                node.Children.Add(itemNode);
            }
            return node;
        }

        private AAObject CreateObject(Control window, string label, AAOABObjectType role, object source, Rectangle bounds, string path, bool visible, AAOABTechnology technology)
        {
            AAObject aaObject = new AAObject();
            aaObject.Technology = technology;
            aaObject.WindowTitle = window.Text;
            AddAttribute(aaObject, AAOABObjectPropertyName.Label.ToString(), label);
            AddAttribute(aaObject, AAOABObjectPropertyName.Role.ToString(), role.ToString());
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectType.ToString(), source.GetType().Name);
            AddAttribute(aaObject, AppConstants.Attribute.Class, source.GetType().FullName);
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectLeft.ToString(), bounds.Left.ToString());
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectTop.ToString(), bounds.Top.ToString());
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectWidth.ToString(), bounds.Width.ToString());
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectHeight.ToString(), bounds.Height.ToString());
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectPath.ToString(), path);
            AddAttribute(aaObject, AAOABObjectPropertyName.ObjectState.ToString(), visible ? "Visible" : "Invisible");
            aaObject.Properties.Add(new AAOABObjectProperty("Pattern", role.ToString()));
            aaObject.GetAttributeList();
            return aaObject;
        }

        private string ChildPath(string path, int number)
        {
            return path == string.Empty ? number.ToString() : path + "|" + number;
        }

        private void AddAttribute(AAObject aaObject, string name, string value)
        {
            aaObject.Attributes.Add(new AAOABObjectProperty(name, value));
        }
    }
}
