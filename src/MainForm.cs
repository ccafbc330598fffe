using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Simple_Animator.Properties;

namespace Simple_Animator
{
    /// <summary>
    /// The main window: edits the frames of an animation on a canvas and plays them back
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The animation, one Frame after another
        /// </summary>
        internal List<Frame> frames = new List<Frame> { new Frame(new Size(320, 240)) };

        /// <summary>
        /// The index in frames of the frame being edited or shown
        /// </summary>
        internal int current;

        internal ToolStrip toolStrip;
        internal Panel canvasPanel;
        internal PictureBox canvas;
        internal Timer timer;

        /// <summary>
        /// Creates the window with one empty frame
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            Redraw();
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            canvasPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // AutoSize keeps the canvas as large as the frame's bitmap, and the panel scrolls it.
            canvas = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, BackgroundImage = Resources.TransparentTile, BackgroundImageLayout = ImageLayout.Tile };
            canvasPanel.Controls.Add(canvas);
            // Frame.Draw's outline gradient steps eight times a second, so the canvas is redrawn as
            // often.
            timer = new Timer { Interval = 125 };
            timer.Tick += (sender, e) => Redraw();
            timer.Start();

            Text = "Simple Animator";
            ClientSize = new Size(640, 400);
            // The fill control is added first so that it takes the room the toolbar leaves.
            Controls.Add(canvasPanel);
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// Shows the current frame on the canvas
        /// </summary>
        internal void Redraw()
        {
            canvas.Image = frames[current].Draw(true, true);
            // Draw returns the same bitmap each time, so the canvas is told that it changed.
            canvas.Invalidate();
        }
    }
}
