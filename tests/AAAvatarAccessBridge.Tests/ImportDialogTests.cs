/*
 * Each test saves a file with two object avatars, "Main - Ok" and "Main - Cancel", then renames
 * the in-memory copies to "Old", so that every avatar in the saved file clashes by ID with one
 * already in the bridge. The test then imports that saved file. Answer must run before
 * ImportAvatars, because its Windows Forms timer ticks on the thread's message loop, which the
 * dialogs run while the import waits. The asked list keeps each answered box in order, so titles
 * and texts can be checked after the import returns. Names shows which avatars were replaced.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TA.Core.CommonFiles.Avatar;
using Xunit;
using static AAAvatarAccessBridge.Tests.TestObjects;

namespace AAAvatarAccessBridge.Tests
{
    /// <summary>
    /// Imports a file whose avatars are already in the bridge's file, answering the dialog as a person would
    /// </summary>
    public class ImportDialogTests
    {
        /// <summary>
        /// The bridge edits this object in place, so file.Avatars shows the results of each import
        /// directly.
        /// </summary>
        private readonly AvatarFile file = new AvatarFile();
        private readonly AvatarAccessBridge bridge;
        private readonly string path = TempPath();
        private readonly List<MemoryBox> asked = new List<MemoryBox>();

        public ImportDialogTests()
        {
            bridge = new AvatarAccessBridge(file);
            string objectID;
            // Both avatars sit in window "Main", so their names are the title, a dash and the
            // label.
            ObjectAvatar(bridge, "Ok", out objectID);
            ObjectAvatar(bridge, "Cancel", out objectID);
            // Saving happens before the rename, so the file keeps the original names under the
            // same IDs.
            bridge.SaveAvatarFile(path);
            foreach (Avatar avatar in file.Avatars)
            {
                avatar.Name = "Old";
            }
        }

        /// <summary>
        /// Clicks the given buttons of the dialogs that the import opens, one a dialog
        /// </summary>
        private void Answer(params MemoryBoxResult[] answers)
        {
            Queue<MemoryBoxResult> queue = new Queue<MemoryBoxResult>(answers);
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                // A box stays in OpenForms until it closes, so without the asked check a later
                // tick could click it a second time.
                MemoryBox box = Application.OpenForms.OfType<MemoryBox>().FirstOrDefault(form => form.Visible && !asked.Contains(form));
                if (box != null)
                {
                    // Each answer's enum name doubles as the button's control name; for example,
                    // YesToAll clicks the control named "YesToAll".
                    asked.Add(box);
                    ((Button)box.Controls[queue.Dequeue().ToString()]).PerformClick();
                    if (queue.Count == 0)
                    {
                        timer.Dispose();
                    }
                }
            };
            timer.Start();
        }

        private string[] Names()
        {
            return file.Avatars.Select(avatar => avatar.Name).ToArray();
        }

        [Fact]
        public void YesReplacesTheExistingAvatarAndNoKeepsIt()
        {
            // The first conflict ("Ok") is replaced and the second keeps "Old".
            Answer(MemoryBoxResult.Yes, MemoryBoxResult.No);

            Assert.True(bridge.ImportAvatars(path));

            Assert.Equal(new[] { "Main - Ok", "Old" }, Names());
            Assert.Equal("Multiple Avatars Detected", asked[0].Title);
            Assert.Equal("Replace existing Avatar \"Old\" with the Avatar \"Main - Ok\" ?", asked[0].LabelText);
        }

        [Fact]
        public void YesToAllAnswersForAllTheConflicts()
        {
            // One YesToAll also settles the second conflict, so only one box appears.
            Answer(MemoryBoxResult.YesToAll);

            Assert.True(bridge.ImportAvatars(path));

            Assert.Equal(new[] { "Main - Ok", "Main - Cancel" }, Names());
            Assert.Single(asked);
        }

        [Fact]
        public void NoToAllAnswersForAllTheConflicts()
        {
            List<string> overwritten;
            Answer(MemoryBoxResult.NoToAll);

            Assert.True(bridge.ImportAvatars(path, out overwritten));

            Assert.Equal(new[] { "Old", "Old" }, Names());
            Assert.Single(asked);
        }

        [Fact]
        public void CancelStopsTheImport()
        {
            List<string> overwritten;
            // The two Cancel answers go to two separate imports, each of which shows one box.
            Answer(MemoryBoxResult.Cancel, MemoryBoxResult.Cancel);

            // The plain overload reports false on Cancel, while the overload with the overwritten
            // list reports true; neither renames anything.
            Assert.False(bridge.ImportAvatars(path));
            Assert.True(bridge.ImportAvatars(path, out overwritten));

            Assert.Equal(new[] { "Old", "Old" }, Names());
            Assert.Equal(2, asked.Count);
        }

        [Fact]
        public void SkippedAvatarsAreAskedForAndAddedAsOverwritten()
        {
            // The second avatar is deleted and then passed as skipped under the name "Saved". The
            // No answer goes to the "Ok" conflict and Yes to the skipped one, which is re-added at
            // the end and listed as overwritten.
            string skippedID = file.Avatars[1].ID;
            bridge.DeleteAvatarsFromFile(new[] { skippedID });
            List<string> overwritten;
            Answer(MemoryBoxResult.No, MemoryBoxResult.Yes);

            Assert.True(bridge.ImportAvatars(path, out overwritten, new Dictionary<string, string> { { skippedID, "Saved" } }));

            Assert.Equal(new[] { "Old", "Main - Cancel" }, Names());
            Assert.Equal(new[] { skippedID }, overwritten);
            Assert.Equal("Avatar Access Bridge", asked[1].Title);
            // StartsWith is used because the box's text goes on past the question.
            Assert.StartsWith("Replace existing Avatar \"Saved\" with the Avatar \"Main - Cancel\" ?", asked[1].LabelText);
            Assert.NotNull(asked[1].MsgIcon);
        }
    }
}
