using System.Drawing;
using System.IO;
using TA.Core.CommonFiles.Avatar;
using Xunit;
using static AAAvatarAccessBridge.Tests.TestObjects;

namespace AAAvatarAccessBridge.Tests
{
    public class AvatarFileTests
    {
        private readonly AvatarFile file = new AvatarFile();
        private readonly AvatarAccessBridge bridge;
        private readonly string avatarID;

        public AvatarFileTests()
        {
            // The file needs a path so that SaveAvatarFile() with no argument has somewhere to
            // write.
            file.FilePath = TempPath();
            bridge = new AvatarAccessBridge(file);
            string objectID;
            avatarID = ObjectAvatar(bridge, "Ok", out objectID);
        }

        [Fact]
        public void SavedFileReadsBackTheSameAvatars()
        {
            bridge.UpdateObjectAvatar(Window("Main"), Image(), Node("Ok"), Technology(), avatarID);
            Avatar saved = file.Avatars[0];
            // The child is added to the in-memory tree after the avatar was made, so the saved
            // file must carry later changes to the tree.
            saved.RootNode.ChildObjects.Add(new ObjectNode());
            saved.RootNode.ChildObjects[0].Attributes.Add("Label", "Child");
            file.Avatars.Add(new Avatar(file) { ID = "empty", Type = Avatar.AvatarTypes.Window });
            string otherPath = TempPath();

            bridge.SaveAvatarFile();
            bridge.SaveAvatarFile(otherPath);

            foreach (string path in new[] { file.FilePath, otherPath })
            {
                AvatarFile read = new AvatarFile(path);
                Assert.Equal(path, read.FilePath);
                Assert.Equal(2, read.Avatars.Count);
                Avatar avatar = read.Avatars[0];
                Assert.Equal(new object[] { saved.ID, saved.UpdateID, saved.Name, saved.Type, saved.Technology, saved.Platform, saved.ApplicationType, saved.WindowLeft, saved.WindowTop, saved.WindowWidth, saved.WindowHeight, saved.WindowState, saved.WindowTitle, saved.WindowTitleID },
                    new object[] { avatar.ID, avatar.UpdateID, avatar.Name, avatar.Type, avatar.Technology, avatar.Platform, avatar.ApplicationType, avatar.WindowLeft, avatar.WindowTop, avatar.WindowWidth, avatar.WindowHeight, avatar.WindowState, avatar.WindowTitle, avatar.WindowTitleID });
                Assert.Equal(new Size(200, 100), avatar.Image.Size);
                // Pixel 25,35 lies inside the red 40x10 rectangle that Image() draws at 20,30, so
                // this checks the pixels and not only the size.
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)avatar.Image).GetPixel(25, 35).ToArgb());
                Assert.Equal(saved.RootNode.Attributes, avatar.RootNode.Attributes);
                Assert.Equal(saved.RootNode.Properties, avatar.RootNode.Properties);
                Assert.Equal("Child", avatar.RootNode.ChildObjects[0].Attributes["Label"]);
                Assert.Null(read.Avatars[1].Image);
                Assert.Null(read.Avatars[1].RootNode);
            }
        }

        [Fact]
        public void ExportWritesTheAvatarsToANewOrAnExistingFile()
        {
            string path = TempPath();

            // Export to a path with no file yet creates the file.
            Assert.True(bridge.ExportAvatars(new[] { avatarID }, path));
            Assert.Equal(avatarID, new AvatarFile(path).Avatars[0].ID);
            // Exporting the same avatar again to the existing file adds to it, giving two avatars
            // with one ID.
            Assert.True(bridge.ExportAvatars(new[] { avatarID }, path));
            Assert.Equal(2, new AvatarFile(path).Avatars.Count);
            // An empty list of IDs still counts as success.
            Assert.True(bridge.ExportAvatars(new string[0], TempPath()));
        }

        [Fact]
        public void ImportAddsTheAvatarsOfAnotherFile()
        {
            AvatarFile other = new AvatarFile();
            AvatarAccessBridge otherBridge = new AvatarAccessBridge(other);
            string objectID;
            string otherID = ObjectAvatar(otherBridge, "Cancel", out objectID);
            string path = TempPath();
            otherBridge.SaveAvatarFile(path);

            Assert.True(bridge.ImportAvatars(path));
            Assert.Equal("Cancel", bridge.GetFirstChildFromAvatar(otherID).objNode.Name);
            Assert.Equal(objectID, bridge.GetAAObjectFromObjectID(otherID, objectID).Attributes.Find(a => a.Name == "ObjectId").Value);
            // A path with no file behind it makes the import fail.
            Assert.False(bridge.ImportAvatars(TempPath()));
        }

        [Fact]
        public void TransferCopiesAnAvatarOnceAndSavesTheTargetFile()
        {
            AvatarFile target = new AvatarFile();
            target.FilePath = TempPath();
            string otherPath = TempPath();

            Assert.True(bridge.TransfarAvatarAndSaveToFile(avatarID, target));
            Assert.Equal(avatarID, new AvatarFile(target.FilePath).Avatars[0].ID);
            Assert.False(bridge.TransfarAvatarAndSaveToFile(avatarID, target));
            Assert.False(bridge.TransfarAvatarAndSaveToFile(avatarID, target, otherPath));
            Assert.False(File.Exists(otherPath));

            AvatarFile second = new AvatarFile();
            // This target has no FilePath of its own, so the given path is where it is saved.
            Assert.True(bridge.TransfarAvatarAndSaveToFile(avatarID, second, otherPath));
            Assert.Equal(avatarID, new AvatarFile(otherPath).Avatars[0].ID);
            Assert.False(bridge.TransfarAvatarAndSaveToFile(avatarID, null));
        }
    }
}
