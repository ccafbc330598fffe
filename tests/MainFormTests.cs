/*
 * These tests drive MainForm as a user would: they show the window, add parts from freshly written
 * PNG files, set the side panel's fields and press toolbar buttons. They call Tick directly
 * instead of waiting for the timer, so playback steps happen exactly when the test asks. They read
 * the form's internal fields to check the frames list, the current index and the controls. Each
 * test builds its own form inside using, so its window is disposed at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Windows Forms from several test threads at once is not safe under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Simple_Animator.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Writes a 20×10 PNG for a part to load
        /// </summary>
        private static string WritePng()
        {
            // A fresh Guid name keeps tests from sharing an image file.
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(20, 10))
            {
                // AddPart gives the part this image's size, so the tests can expect a Size of 20
                // by 10.
                bitmap.Save(filename);
            }
            return filename;
        }

        /// <summary>
        /// Clicks the toolbar button with this text
        /// </summary>
        private static void Click(MainForm form, string text)
        {
            // First throws if no item has this text. PerformClick runs the same handler as a
            // user's click, so Loop's CheckOnClick also toggles Checked.
            form.toolStrip.Items.Cast<ToolStripItem>().First(item => item.Text == text).PerformClick();
        }

        [Fact]
        public void WindowShowsTheCurrentFrameOnItsCanvas()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal("Simple Animator", form.Text);
                // The canvas shows the bitmap that Draw hands back, and a second Draw returns that
                // same object.
                Assert.Same(form.frames[form.current].Draw(true, true), form.canvas.Image);
                // With AutoSize, the canvas takes the default frame's 320 by 240 size.
                Assert.Equal(new Size(320, 240), form.canvas.Size);
            }
        }

        [Fact]
        public void ChildPartFollowsItsParentUntilTheParentIsDeleted()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                form.AddPart(WritePng());
                string second = WritePng();
                form.AddPart(second);
                Frame frame = form.frames[0];
                Part parent = frame.Parts[0], child = frame.Parts[1];
                // AddPart selects the new part, so the fields below now act on the second part.
                Assert.Equal(Path.GetFileName(second), form.partList.SelectedItem);
                Assert.Equal(new SizeF(20, 10), child.Size);

                form.partX.Value = 10;
                // Index 0 in the parent list is "(none)", so index 1 is part 0.
                form.parent.SelectedIndex = 1;
                Assert.Same(parent, child.Parent);
                // Selecting part 0 refills the fields while filling is set, so the next two
                // changes move and turn only the parent.
                form.partList.SelectedIndex = 0;
                form.partX.Value = 50;
                form.rotation.Value = 90;
                // Frame.Draw runs here before the child's origin is read.
                form.Redraw();
                // The child's origin, 10 right of the parent's, turns with it to 10 below.
                PointF origin = child.CalculateOriginLocation();
                // The third argument allows for float rounding in the 90-degree turn.
                Assert.Equal(50, origin.X, 3);
                Assert.Equal(10, origin.Y, 3);

                // The selection is still part 0, the parent, so the child is the part that
                // remains.
                form.DeletePart();
                Assert.Null(child.Parent);
                Assert.Same(child, Assert.Single(frame.Parts));
            }
        }

        [Fact]
        public void AddedFrameMovesItsOwnChildWithItsOwnParent()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                form.AddPart(WritePng());
                form.AddPart(WritePng());
                // This makes part 0 the second part's parent before the frame is copied.
                form.parent.SelectedIndex = 1;
                // AddFrame inserts the copy at index 1 and shows it.
                Click(form, "Add frame");
                Assert.Equal(1, form.current);
                Assert.Equal("Frame 2 / 2", form.frameLabel.Text);

                form.partList.SelectedIndex = 0;
                form.partX.Value = 50;
                form.Tick();
                // Moving part 0 in the copy moves the copy's child, so the clone's Parent link
                // points into its own frame.
                Assert.Equal(50, form.frames[1].Parts[1].CalculateOriginLocation().X);
                form.frames[0].Draw(true, true);
                // The first frame's child keeps origin X 0 because its parent was not moved.
                Assert.Equal(0, form.frames[0].Parts[1].CalculateOriginLocation().X);
            }
        }

        [Fact]
        public void PlaybackStopsAtTheLastFrameUnlessLooping()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Click(form, "Add frame");
                Click(form, "Add frame");
                // The two added frames left current at 2; Stop goes back to frame 0.
                Click(form, "Stop");
                Assert.Equal(0, form.current);
                Click(form, "Play");
                form.Tick();
                form.Tick();
                // The two ticks step from frame 0 to 1 and then to 2.
                Assert.Equal(2, form.current);
                // This tick finds the last frame with Loop unchecked, so it clears playing and
                // stays on frame 2.
                form.Tick();
                Assert.False(form.playing);
                Assert.Equal(2, form.current);

                Click(form, "Loop");
                Click(form, "Play");
                form.Tick();
                // With Loop checked, a tick on the last frame wraps to frame 0.
                Assert.Equal(0, form.current);
                form.Tick();
                Click(form, "Pause");
                form.Tick();
                // While paused, the tick only redraws, so current stays at 1.
                Assert.Equal(1, form.current);
                Click(form, "Stop");
                Assert.Equal(0, form.current);
            }
        }

        [Fact]
        public void FrameSizeReachesEveryFrame()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Click(form, "Add frame");
                // ResizeFrames resizes every frame, not just the current one at index 1.
                form.frameWidth.Value = 400;
                form.Tick();
                Assert.All(form.frames, frame => Assert.Equal(new Size(400, 240), frame.Size));
                // After the redraw the canvas takes the size of the resized bitmap.
                Assert.Equal(new Size(400, 240), form.canvas.Size);
            }
        }

        [Fact]
        public void SavedAnimationOpensAsItWas()
        {
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            using (MainForm saved = new MainForm())
            using (MainForm opened = new MainForm())
            {
                saved.Show();
                // The width is set first, so both frames are saved at 200 by 240.
                saved.frameWidth.Value = 200;
                saved.AddPart(WritePng());
                saved.AddPart(WritePng());
                saved.partX.Value = 5;
                saved.partHeight.Value = 7;
                saved.originY.Value = 3;
                saved.rotation.Value = 45;
                saved.parent.SelectedIndex = 1;
                Click(saved, "Add frame");
                // This change reaches only the copy in the second frame, so the two saved frames
                // differ.
                saved.partY.Value = 9;
                saved.SaveAnimation(filename);

                opened.Show();
                opened.OpenAnimation(filename);
                Assert.Equal("Frame 1 / 2", opened.frameLabel.Text);
                Assert.Equal(2, opened.partList.Items.Count);
                Assert.Equal(200, opened.frameWidth.Value);
                Assert.Equal(saved.frames.Count, opened.frames.Count);
                for (int i = 0; i < saved.frames.Count; i++)
                {
                    Frame expected = saved.frames[i], actual = opened.frames[i];
                    Assert.Equal(expected.Size, actual.Size);
                    Assert.Equal(expected.Parts.Count, actual.Parts.Count);
                    for (int j = 0; j < expected.Parts.Count; j++)
                    {
                        Part part = expected.Parts[j], copy = actual.Parts[j];
                        Assert.Equal(part.ImageFilename, copy.ImageFilename);
                        Assert.Equal(part.Size, copy.Size);
                        Assert.Equal(part.Location, copy.Location);
                        Assert.Equal(part.Origin, copy.Origin);
                        Assert.Equal(part.Rotation, copy.Rotation);
                        Assert.Equal(expected.Parts.IndexOf(part.Parent), actual.Parts.IndexOf(copy.Parent));
                    }
                }
                // The saved ParentIndex brings back the child's link to the first part of the same
                // frame.
                Assert.Same(opened.frames[1].Parts[0], opened.frames[1].Parts[1].Parent);
            }
        }

        [Fact]
        public void OpeningAFileThatIsNotAnAnimationKeepsTheAnimation()
        {
            string filename = Path.GetTempFileName();
            // This text is not a saved animation, so Load throws before the form's frames are
            // replaced.
            File.WriteAllText(filename, "not an animation");
            using (MainForm form = new MainForm())
            {
                form.Show();
                Frame frame = form.frames[0];
                Assert.Throws<InvalidOperationException>(() => form.OpenAnimation(filename));
                Assert.Same(frame, Assert.Single(form.frames));
            }
        }
    }
}
