using System;
using System.Drawing;
using System.IO;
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
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(20, 10))
            {
                bitmap.Save(filename);
            }
            return filename;
        }

        [Fact]
        public void WindowShowsTheCurrentFrameOnItsCanvas()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal("Simple Animator", form.Text);
                Assert.Same(form.frames[form.current].Draw(true, true), form.canvas.Image);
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
                Assert.Equal(Path.GetFileName(second), form.partList.SelectedItem);
                Assert.Equal(new SizeF(20, 10), child.Size);

                form.partX.Value = 10;
                form.parent.SelectedIndex = 1;
                Assert.Same(parent, child.Parent);
                form.partList.SelectedIndex = 0;
                form.partX.Value = 50;
                form.rotation.Value = 90;
                form.Redraw();
                // The child's origin, 10 right of the parent's, turns with it to 10 below.
                PointF origin = child.CalculateOriginLocation();
                Assert.Equal(50, origin.X, 3);
                Assert.Equal(10, origin.Y, 3);

                form.DeletePart();
                Assert.Null(child.Parent);
                Assert.Same(child, Assert.Single(frame.Parts));
            }
        }
    }
}
