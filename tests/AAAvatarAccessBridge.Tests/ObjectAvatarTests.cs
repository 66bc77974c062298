/*
 * These tests check how the bridge handles object avatars, each built from a window structure, an
 * image, an object node and a technology supplied by TestObjects. Every test gets a fresh, empty
 * AvatarFile that the bridge changes in place, so assertions read file.Avatars alongside the
 * bridge's own getters. Failures are not thrown; they are read afterwards as a code string through
 * GetAABLastError. Look-ups with an unknown ID give null, false or an empty string.
 */
using System.Collections.Generic;
using System.Drawing;
using Automation.ObjectAccessibility;
using Automation.ObjectModel;
using TA.Core.CommonFiles.Avatar;
using Xunit;
using static AAAvatarAccessBridge.Tests.TestObjects;

namespace AAAvatarAccessBridge.Tests
{
    public class ObjectAvatarTests
    {
        private readonly AvatarFile file = new AvatarFile();
        private readonly AvatarAccessBridge bridge;

        public ObjectAvatarTests()
        {
            // The file is built per test instance, so avatars never carry over from one test to
            // the next.
            bridge = new AvatarAccessBridge(file);
        }

        [Fact]
        public void OpenWithoutFileGivesError120()
        {
            string text, code;
            // Code 120 is recorded when the bridge has no file at all.
            new AvatarAccessBridge(null).GetAABLastError(out text, out code);
            Assert.Equal("120", code);
        }

        [Fact]
        public void CreateObjectAvatarStoresTheObjectWithItsItems()
        {
            AAObjectNode combo = Node("Colour", AAOABObjectType.ComboBox);
            combo.Items.Add(new AAObjectItem("Red"));
            combo.Items.Add(new AAObjectItem("Blue"));
            string avatarID, objectID;
            // The true flag adds the avatar to the file. Its name joins the window title and the
            // label: "Main" and "Colour" give "Main - Colour". Each combo item becomes a child
            // object whose Value is the item text and whose ControlTypeForCapture is "ListItem".
            Avatar avatar = bridge.CreateObjectAvatar(Window("Main"), Image(), combo, Technology(), true, out avatarID, out objectID);

            Assert.Same(avatar, file.Avatars[0]);
            Assert.Equal(Avatar.AvatarTypes.Object, avatar.Type);
            Assert.Equal("Main - Colour", avatar.Name);
            // The object ID is kept as a root-node attribute, keyed by the name of the ObjectId
            // property.
            Assert.Equal(objectID, avatar.RootNode.Attributes[AAOABObjectPropertyName.ObjectId.ToString()]);
            Assert.Equal("AAOABTech_MSAA", avatar.RootNode.Properties["AccTechTypeDisplayName"]);
            Assert.Equal(new[] { "Red", "Blue" }, avatar.RootNode.ChildObjects.ConvertAll(item => item.Attributes["Value"]));
            Assert.Equal("ListItem", avatar.RootNode.ChildObjects[0].Attributes["ControlTypeForCapture"]);
        }

        [Fact]
        public void CreateObjectAvatarOfNoObjectGivesError20()
        {
            string avatarID, objectID, text, code;
            // A null object records code 20 and adds nothing to the file.
            bridge.CreateObjectAvatar(Window("Main"), Image(), null, Technology(), true, out avatarID, out objectID);
            bridge.GetAABLastError(out text, out code);
            Assert.Equal("20", code);
            Assert.Empty(file.Avatars);
        }

        [Fact]
        public void UpdateObjectAvatarKeepsTheObjectID()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            // The update ID is read before the update so the test can show that an update issues a
            // new one.
            string updateID = bridge.GetAvatarUniqueIDFromID(avatarID);

            // The avatar keeps its ID, and its old object ID now leads to the new "Cancel" object.
            Avatar avatar = bridge.UpdateObjectAvatar(Window("Main"), Image(), Node("Cancel"), Technology(), avatarID);

            Assert.Equal(avatarID, avatar.ID);
            Assert.NotEqual(updateID, avatar.UpdateID);
            Assert.Equal("Cancel", bridge.GetAAObjectNodeFromObjectID(avatarID, objectID).objNode.Name);
        }

        [Fact]
        public void UpdateAvatarCopiesTheOtherAvatar()
        {
            string objectID, otherObjectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            Avatar other = bridge.GetAvatarFromID(ObjectAvatar(bridge, "Cancel", out otherObjectID));

            // UpdateAvatar writes the other avatar's name, root node (the same reference) and
            // image into the avatar already in the file, and returns that instance.
            Avatar avatar = bridge.UpdateAvatar(avatarID, other);

            Assert.Same(file.Avatars[0], avatar);
            Assert.Equal(other.Name, avatar.Name);
            Assert.Same(other.RootNode, avatar.RootNode);
            Assert.Equal(other.Image.Size, avatar.Image.Size);

            string noImageID, noImageObjectID;
            // The false flag leaves this avatar out of the file, and its image is null.
            Avatar noImage = bridge.CreateObjectAvatar(Window("Main"), null, Node("Help"), Technology(), false, out noImageID, out noImageObjectID);
            // The copy also takes the other avatar's ID and its null image, so the target ends up
            // with noImageID and no image.
            avatar = bridge.UpdateAvatar(avatar.ID, noImage);
            Assert.Equal(new object[] { "Main - Help", noImageID, null }, new object[] { avatar.Name, avatar.ID, avatar.Image });
        }

        [Fact]
        public void IsObjectAvatarPresentFindsTheSavedObjectInItsWindow()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            AvatarCmdSaveInfo info;

            // The two-argument overload matches on the node alone. The overload that takes a
            // window also needs the title to match, and a miss leaves info.avatarId empty.
            Assert.True(bridge.IsObjectAvatarPresent(Node("Ok"), out info));
            Assert.Equal(new[] { avatarID, objectID, bridge.GetAvatarUniqueIDFromID(avatarID) }, new[] { info.avatarId, info.objectId, info.updateId });
            Assert.True(bridge.IsObjectAvatarPresent(Window("Main"), Node("Ok"), out info));
            Assert.Equal(objectID, info.objectId);
            Assert.False(bridge.IsObjectAvatarPresent(Window("Other"), Node("Ok"), out info));
            Assert.Equal(string.Empty, info.avatarId);
            Assert.False(bridge.IsObjectAvatarPresent(Node("Cancel"), out info));
        }

        [Fact]
        public void IsObjectAvatarPresentPassesOverSelectedIgnoredAndOtherCriteria()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            AvatarCmdSaveInfo info;
            AAObjectNode sameCriteria = Node("Ok");
            sameCriteria.SearchCriteria = new List<object> { AAOABObjectPropertyName.Label, "Pattern" };
            AAObjectNode otherCriteria = Node("Ok", AAOABObjectType.Common, "Button");
            otherCriteria.SearchCriteria = new List<object> { "Pattern" };

            // An avatar ID passed as the selected ID, or in the ignored list, is passed over. The
            // final true flag also compares SearchCriteria, so the "Button" pattern fails against
            // the saved "Edit" pattern, yet it matches when that flag is left off.
            Assert.False(bridge.IsObjectAvatarPresent(Node("Ok"), out info, avatarID));
            Assert.False(bridge.IsObjectAvatarPresent(Window("Main"), Node("Ok"), out info, "", new List<string> { avatarID }));
            Assert.True(bridge.IsObjectAvatarPresent(sameCriteria, out info, "", null, true));
            Assert.False(bridge.IsObjectAvatarPresent(otherCriteria, out info, "", null, true));
            Assert.True(bridge.IsObjectAvatarPresent(otherCriteria, out info));
        }

        [Fact]
        public void IsObjectAvatarPresentChecksThePathAndCriteriaOfChildObjects()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Panel", out objectID);
            AAObjectNode panel = Node("Panel");
            panel.Children.Add(Node("Ok", AAOABObjectType.Common, "Button"));
            // The saved panel now has a child "Ok" whose pattern is "Button" and whose path is
            // "1|2".
            bridge.UpdateObjectAvatar(Window("Main"), Image(), panel, Technology(), avatarID);
            AvatarCmdSaveInfo info;
            AAObjectNode otherPath = Node("Ok");
            // Changing the path from "1|2" to "1|3" is enough to miss the child.
            otherPath.objNode.Attributes.Find(attribute => attribute.Name == "ObjectPath").Value = "1|3";
            AAObjectNode otherCriteria = Node("Ok");
            otherCriteria.SearchCriteria = new List<object> { "Pattern" };

            Assert.True(bridge.IsObjectAvatarPresent(Node("Ok"), out info));
            Assert.False(bridge.IsObjectAvatarPresent(otherPath, out info));
            // With criteria checked, the probe's "Edit" pattern differs from the child's saved
            // "Button".
            Assert.False(bridge.IsObjectAvatarPresent(otherCriteria, out info, "", null, true));
        }

        [Fact]
        public void IsAvatarPresentByNameAndTypeOrByID()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);

            // A name matches only together with the right type, and the same exclusions apply as
            // for objects. The one-string overload looks up by ID.
            Assert.True(bridge.IsAvatarPresent("Main - Ok", Avatar.AvatarTypes.Object));
            Assert.False(bridge.IsAvatarPresent("Main - Ok", Avatar.AvatarTypes.Window));
            Assert.False(bridge.IsAvatarPresent("Main - Ok", Avatar.AvatarTypes.Object, avatarID));
            Assert.False(bridge.IsAvatarPresent("Main - Ok", Avatar.AvatarTypes.Object, "", new List<string> { avatarID }));
            Assert.True(bridge.IsAvatarPresent(avatarID));
            Assert.False(bridge.IsAvatarPresent("no such avatar"));
        }

        [Fact]
        public void ImagesOfTheAvatarAndOfItsObject()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);

            // The avatar keeps the whole 200x100 image, while the object image is cut to the
            // object's 40x10 bounds at 20,30. Its pixel (39,9) maps to (59,39), the last pixel of
            // the red rectangle.
            Assert.Equal(new Size(200, 100), bridge.GetAvatarImageFromID(avatarID).Size);
            Bitmap objectImage = (Bitmap)bridge.GetObjectImageFromObjectID(avatarID, objectID);
            Assert.Equal(new Size(40, 10), objectImage.Size);
            Assert.Equal(Color.Red.ToArgb(), objectImage.GetPixel(39, 9).ToArgb());
            Assert.Equal(new Size(40, 10), bridge.GetObjectImageFromObjectID(bridge.GetAvatarFromID(avatarID), objectID).Size);

            // Both overloads replace the image; an unknown ID returns false.
            Assert.True(bridge.UpdateAvatarImage(avatarID, new Bitmap(30, 20)));
            Assert.Equal(new Size(30, 20), bridge.GetAvatarImageFromID(avatarID).Size);
            Assert.True(bridge.UpdateAvatarImage(bridge.GetAvatarFromID(avatarID), new Bitmap(50, 60)));
            Assert.Equal(new Size(50, 60), bridge.GetAvatarImageFromID(avatarID).Size);
            Assert.False(bridge.UpdateAvatarImage("no such avatar", new Bitmap(1, 1)));
        }

        [Fact]
        public void UpdateAvatarTitleRenamesAnObjectAvatarWithItsClass()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            string titleID = bridge.GetAvatarWindowTitleIDFromID(avatarID);

            // For an object avatar, the new name joins the title and the object's Class attribute,
            // not its label: "Renamed" and "EditClass". The rename also issues a new window title
            // ID.
            Assert.True(bridge.UpdateAvatarTitle(avatarID, "Renamed"));
            Avatar avatar = bridge.GetAvatarFromID(avatarID);
            Assert.Equal("Renamed - EditClass", avatar.Name);
            Assert.Equal("Renamed", avatar.WindowTitle);
            Assert.NotEqual(titleID, avatar.WindowTitleID);
            Assert.False(bridge.UpdateAvatarTitle((Avatar)null, "Renamed"));
        }

        [Fact]
        public void SaveAAObjectNodeToAvatarReplacesTheRootObject()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            string otherObjectID;
            ObjectAvatar(bridge, "Cancel", out otherObjectID);
            Avatar avatar = bridge.GetAvatarFromID(avatarID);
            AAObjectNode node = bridge.GetAAObjectNodeFromObjectID(avatar, objectID);
            // The node comes back editable, and the change counts only once it is saved back to
            // the avatar.
            node.objNode.Attributes.Find(attribute => attribute.Name == "Label").Value = "Saved";

            // Both overloads return the avatar they wrote to. The second avatar shows that the
            // object ID is resolved inside the given avatar only.
            Assert.Same(avatar, bridge.SaveAAObjectNodeToAvatar(avatarID, objectID, node));
            Assert.Same(avatar, bridge.SaveAAObjectNodeToAvatar(avatar, objectID, node));

            Assert.Equal("Saved", bridge.GetAAObjectFromObjectID(avatarID, objectID).Name);
        }

        [Fact]
        public void AddAndDeleteAvatars()
        {
            string avatarID, objectID;
            // The false flag creates the avatar without adding it, which is why it is absent until
            // AddAvatarToFile runs.
            Avatar avatar = bridge.CreateObjectAvatar(Window("Main"), Image(), Node("Ok"), Technology(), false, out avatarID, out objectID);
            Assert.False(bridge.IsAvatarPresent(avatarID));

            Assert.True(bridge.AddAvatarToFile(avatar));
            Assert.True(bridge.IsAvatarPresent(avatarID));
            Assert.False(bridge.AddAvatarToFile(null));
            // Deleting an unknown ID fails, while an empty array succeeds with nothing to do.
            Assert.False(bridge.DeleteAvatarsFromFile(new[] { "no such avatar" }));
            Assert.True(bridge.DeleteAvatarsFromFile(new[] { avatarID }));
            Assert.Empty(file.Avatars);
            Assert.True(bridge.DeleteAvatarsFromFile(new string[0]));
        }

        [Fact]
        public void DetailsOfAnAvatar()
        {
            string objectID;
            string avatarID = ObjectAvatar(bridge, "Ok", out objectID);
            Avatar avatar = bridge.GetAvatarFromID(avatarID);

            // Window details come from the WindowStructure given at creation: title "Main",
            // location 5,6 and size 200x100.
            var window = bridge.GetAvatarWindowDetails(avatarID);
            Assert.Equal("Main", window.Title);
            Assert.Equal(new Point(5, 6), window.Location);
            Assert.Equal(new Size(200, 100), window.WindowSize);
            AvatarInfo info = bridge.GetAvatarInfoFromID(avatarID);
            Assert.Equal(new object[] { avatarID, "Main - Ok", "Main", Avatar.AvatarTypes.Object, "AAOABTech_MSAA" },
                new object[] { info.AvatarID, info.AvatarName, info.WindowTitle, info.AvatarType, info.AvatarTechnology });
            Assert.Equal("Ok", info.FirstChild.objNode.Name);
            // The info holds a separate image instance, not the avatar's own.
            Assert.NotSame(avatar.Image, info.AvatarImage);
            // The by-avatar overload leaves FirstChild null, whereas the by-ID one fills it in.
            Assert.Null(bridge.GetAvatarInfoFromAvatar(avatar).FirstChild);
            Assert.Null(bridge.GetAvatarInfoFromID("no such avatar"));
            Assert.Equal(avatar.UpdateID, bridge.GetAvatarUniqueIDFromID(avatarID));
            Assert.Equal(avatar.WindowTitleID, bridge.GetAvatarWindowTitleIDFromID(avatarID));
        }
    }
}
