using Xunit;

// Windows Forms from several test threads at once is not safe under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Simple_Animator.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void WindowShowsTheCurrentFrameOnItsCanvas()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal("Simple Animator", form.Text);
                Assert.Same(form.frames[form.current].Draw(true, true), form.canvas.Image);
                Assert.Equal(new System.Drawing.Size(320, 240), form.canvas.Size);
            }
        }
    }
}
