/*
 * These tests build a real form holding a hidden button, a label, a text box, a combo box and a
 * list box, show it, and let the bridge read the form's object tree through its handle into window
 * avatars. The constructor runs for every test, so each test gets a fresh form and an empty
 * AvatarFile, and Dispose closes the form. FormWindow supplies the live handle; a structure
 * without one records error 10. The tests cover reading the tree, keeping IDs on update, look-ups
 * by ID and by point, and list items as children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Automation.ObjectAccessibility;
using Automation.ObjectModel;
using TA.Core.CommonFiles.Avatar;
using TA.Core.TaskModel.WindowModel;
using Xunit;
using static AAAvatarAccessBridge.Tests.TestObjects;

namespace AAAvatarAccessBridge.Tests
{
    public class WindowAvatarTests : IDisposable
    {
        private readonly AvatarFile file = new AvatarFile();
        private readonly AvatarAccessBridge bridge;
        private readonly Form form = new Form();
        private readonly TextBox textBox = new TextBox();
        private readonly Label label = new Label();

        public WindowAvatarTests()
        {
            bridge = new AvatarAccessBridge(file);
            form.Text = "Main";
            form.ClientSize = new Size(300, 200);
            label.Text = "Name";
            label.Bounds = new Rectangle(10, 10, 100, 20);
            textBox.Text = "Ada";
            textBox.Bounds = new Rectangle(10, 40, 150, 20);
            ComboBox comboBox = new ComboBox();
            comboBox.Items.AddRange(new object[] { "Red", "Blue" });
            comboBox.Bounds = new Rectangle(10, 80, 150, 20);
            Button hidden = new Button();
            hidden.Text = "Hidden";
            // The hidden button lies inside the text box's bounds (20..70 by 42..58 within 10..160
            // by 40..60), so point look-ups must skip it.
            hidden.Bounds = new Rectangle(20, 42, 50, 16);
            hidden.Visible = false;
            ListBox listBox = new ListBox();
            listBox.Items.AddRange(new object[] { "Tea", "Coffee" });
            listBox.Bounds = new Rectangle(170, 10, 120, 100);
            // This order sets the order of the avatar's children: Hidden, Name, Ada, then the
            // combo box and list box, which have empty labels.
            form.Controls.AddRange(new Control[] { hidden, label, textBox, comboBox, listBox });
            form.Show();
            // Pending messages are processed so the shown form and its controls are in place
            // before the bridge reads them.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Close();
        }

        private WindowStructure FormWindow()
        {
            WindowStructure window = Window(form.Text);
            window.Handle = form.Handle;
            return window;
        }

        private ObjectNode Child(Avatar avatar, string label)
        {
            // Find returns null when no label matches, and callers index the result directly.
            return avatar.RootNode.ChildObjects.Find(node => node.Attributes["Label"] == label);
        }

        private string CreateAvatar(out Avatar avatar)
        {
            string avatarID;
            avatar = bridge.CreateWindowAvatar(FormWindow(), Image(), Technology(), true, out avatarID);
            return avatarID;
        }

        [Fact]
        public void CreateWindowAvatarReadsTheWindowTree()
        {
            Avatar avatar;
            string avatarID = CreateAvatar(out avatar);

            Assert.Same(avatar, bridge.GetAvatarFromID(avatarID));
            Assert.Equal(Avatar.AvatarTypes.Window, avatar.Type);
            Assert.Equal("Main", avatar.RootNode.Attributes["Label"]);
            Assert.Equal(new[] { "Hidden", "Name", "Ada", "", "" }, avatar.RootNode.ChildObjects.ConvertAll(node => node.Attributes["Label"]));
            ObjectNode textBoxNode = Child(avatar, "Ada");
            // The coordinates equal the text box's Bounds within the form. Its path "3" follows
            // its place after Hidden (1) and Name (2).
            Assert.Equal(new[] { "10", "40", "150", "20", "3", "Visible", "Main" }, new[] { "ObjectLeft", "ObjectTop", "ObjectWidth", "ObjectHeight", "ObjectPath", "ObjectState", "WindowTitle" }
                .Select(name => textBoxNode.Attributes[name]));
            Assert.Equal("Invisible", Child(avatar, "Hidden").Attributes["ObjectState"]);
        }

        [Fact]
        public void CreateWindowAvatarOfNoWindowGivesError10()
        {
            string avatarID, text, code;
            bridge.CreateWindowAvatar(Window("Main"), Image(), Technology(), true, out avatarID);
            bridge.GetAABLastError(out text, out code);
            Assert.Equal("10", code);
            Assert.Empty(file.Avatars);
        }

        [Fact]
        public void UpdateWindowAvatarKeepsTheIDsOfMatchedObjects()
        {
            Avatar avatar;
            string avatarID = CreateAvatar(out avatar);
            string rootID = avatar.RootNode.Attributes["ObjectId"];
            string textBoxID = Child(avatar, "Ada").Attributes["ObjectId"];
            string labelID = Child(avatar, "Name").Attributes["ObjectId"];
            // A moved object keeps its ID, while a relabelled one is treated as a new object and
            // gets a fresh ID.
            textBox.Left = 20;
            label.Text = "Surname";

            avatar = bridge.UpdateWindowAvatar(FormWindow(), Image(), Technology(), avatarID);

            Assert.Equal(avatarID, avatar.ID);
            Assert.Equal(rootID, avatar.RootNode.Attributes["ObjectId"]);
            Assert.Equal(textBoxID, Child(avatar, "Ada").Attributes["ObjectId"]);
            Assert.Equal("20", Child(avatar, "Ada").Attributes["ObjectLeft"]);
            Assert.NotEqual(labelID, Child(avatar, "Surname").Attributes["ObjectId"]);
        }

        [Fact]
        public void LookUpObjectsByNodeAndByID()
        {
            Avatar avatar;
            string avatarID = CreateAvatar(out avatar);
            string textBoxID = Child(avatar, "Ada").Attributes["ObjectId"];

            AAObjectNode node = bridge.GetAAObjectNodeFromObjectID(avatarID, textBoxID);
            Assert.Equal("Ada", node.objNode.Name);
            // The parent of a child looked up by ID is the root window node.
            Assert.Equal("Main", node.objParent.Name);
            Assert.Equal(textBoxID, bridge.GetObjectIDFromAAObjectNode(avatarID, node));
            AAObjectNode found;
            Assert.Equal(textBoxID, bridge.GetObjectIDAndAAObjectNodeFromAAObjectNode(avatarID, node, out found));
            Assert.Equal("Ada", found.objNode.Name);
            AAObject textBoxObject = bridge.GetAAObjectFromObjectID(avatarID, textBoxID);
            // AAObject reports the bounds attributes as numbers.
            Assert.Equal(new[] { 10, 40, 150, 20 }, new[] { textBoxObject.Left, textBoxObject.Top, textBoxObject.Width, textBoxObject.Height });
            Assert.Equal("Ada", bridge.GetAAObjectNodeFromObjectID(avatar, textBoxID).objNode.Name);
            Assert.Equal("Main", bridge.GetFirstChildFromAvatar(avatarID).objNode.Name);
            Assert.Equal(AAOABObjectType.Common, bridge.GetFirstChildFromAvatar(avatar).objNode.Role);
            Assert.Null(bridge.GetAAObjectNodeFromObjectID(avatarID, "no such object"));
            // A node not found in the avatar gives an empty string, not null.
            Assert.Equal(string.Empty, bridge.GetObjectIDFromAAObjectNode(avatarID, Node("Ok")));
        }

        [Fact]
        public void OneAAAvatarAnswersEachLookUpAfresh()
        {
            Avatar avatar;
            CreateAvatar(out avatar);
            string textBoxID = Child(avatar, "Ada").Attributes["ObjectId"];
            // The wrapper is built once and asked several times. The asserts show that these calls
            // leave the avatar's root label and its five children unchanged.
            AAAvatar aaAvatar = new AAAvatar(avatar);

            aaAvatar.GetAvatarFirstChild();
            Assert.Equal("Ada", aaAvatar.GetAAObjectNodeFromObjectID(textBoxID).objNode.Name);
            Assert.Equal("Main", avatar.RootNode.Attributes["Label"]);
            Assert.Equal(5, avatar.RootNode.ChildObjects.Count);
            // 200,150 lies inside the 300x200 form but outside every control (the list box ends at
            // 290,110), so the root is returned.
            Assert.Equal("Main", aaAvatar.GetAAObjectNodeListFromXY(200, 150, new Dictionary<string, string>()).objNode.Name);
            Assert.Null(aaAvatar.GetAAObjectNodeFromObjectID("no such object"));
        }

        [Fact]
        public void ObjectAtAPointIsTheSmallestVisibleOne()
        {
            Avatar avatar;
            string avatarID = CreateAvatar(out avatar);
            Dictionary<string, string> names;

            // The point 30,50 lies inside both the text box and the hidden button, and the visible
            // text box wins. The names trace each containing object from the root down, written as
            // "label - role".
            AAObjectNode node = bridge.GetAAObjectNodeFromXY(avatar, 30, 50, out names);

            Assert.Equal("Ada", node.objNode.Name);
            Assert.Equal(new[] { "Main - Common", "Ada - Common" }, names.Values);
            Assert.Equal("Main", bridge.GetAAObjectNodeFromXY(avatarID, 200, 150, out names).objNode.Name);
            Assert.Single(names);
        }

        [Fact]
        public void ItemsOfComboBoxesAndListBoxesAreChildObjects()
        {
            Avatar avatar;
            string avatarID = CreateAvatar(out avatar);
            Dictionary<string, string> names;

            // 30,90 falls inside the combo box (10..160 by 80..100). Its items come back both from
            // the point look-up and from the look-up by ID.
            AAObjectNode comboBoxNode = bridge.GetAAObjectNodeFromXY(avatarID, 30, 90, out names);
            Assert.Equal(AAOABObjectType.ComboBox, comboBoxNode.objNode.Role);
            Assert.Equal(new[] { "Red", "Blue" }, comboBoxNode.Items.Select(item => item.Item));
            string comboBoxID = bridge.GetObjectIDFromAAObjectNode(avatarID, comboBoxNode);
            Assert.Equal(new[] { "Red", "Blue" }, bridge.GetAAObjectNodeFromObjectID(avatarID, comboBoxID).Items.Select(item => item.Item));
            // 180,15 is five pixels below the list box's top edge, inside its first row, so the
            // item "Tea" is returned instead of the list box.
            AAObjectNode itemNode = bridge.GetAAObjectNodeFromXY(avatarID, 180, 15, out names);
            Assert.Equal("Tea", itemNode.objNode.Name);
            Assert.Equal(AAOABObjectType.ListItem, itemNode.objNode.Role);
        }

        [Fact]
        public void SaveAAObjectNodeToAvatarReplacesAChildObject()
        {
            Avatar avatar;
            CreateAvatar(out avatar);
            string textBoxID = Child(avatar, "Ada").Attributes["ObjectId"];
            AAObjectNode node = bridge.GetAAObjectNodeFromObjectID(avatar, textBoxID);
            node.objNode.Attributes.Find(attribute => attribute.Name == "Label").Value = "Grace";

            // Saving by ID replaces that child in place, so its ID stays while its label becomes
            // "Grace".
            bridge.SaveAAObjectNodeToAvatar(avatar, textBoxID, node);

            Assert.Equal(textBoxID, Child(avatar, "Grace").Attributes["ObjectId"]);
        }

        [Fact]
        public void UpdateAvatarTitleNamesAWindowAvatarByItsTitle()
        {
            Avatar avatar;
            CreateAvatar(out avatar);

            // A window avatar is named by its title alone, unlike an object avatar's "title -
            // class".
            Assert.True(bridge.UpdateAvatarTitle(avatar, "Renamed"));
            Assert.Equal("Renamed", avatar.Name);
        }
    }
}
