using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
        internal FlowLayoutPanel sidePanel;
        internal ListBox partList;
        internal NumericUpDown partX, partY, partWidth, partHeight, originX, originY, rotation;
        internal ComboBox parent;

        /// <summary>
        /// True while the fields are filled from a part, so that their change events leave it alone
        /// </summary>
        private bool filling;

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

            toolStrip.Items.Add("Add part", Resources.AddTableHS, (sender, e) => AskFile(new OpenFileDialog(), "Images|*.png;*.bmp;*.jpg;*.jpeg;*.gif", AddPart));
            toolStrip.Items.Add("Delete part", Resources.BuilderDialog_delete, (sender, e) => DeletePart());

            sidePanel = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 160, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            partList = new ListBox { Height = 100 };
            partList.SelectedIndexChanged += (sender, e) => FillFields();
            sidePanel.Controls.Add(partList);
            // The range allows negative offsets and large canvases.
            partX = AddField("X", -10000, 10000);
            partY = AddField("Y", -10000, 10000);
            partWidth = AddField("Width", -10000, 10000);
            partHeight = AddField("Height", -10000, 10000);
            originX = AddField("Origin X", -10000, 10000);
            originY = AddField("Origin Y", -10000, 10000);
            rotation = AddField("Rotation", -360, 360);
            sidePanel.Controls.Add(new Label { Text = "Parent", AutoSize = true });
            parent = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            parent.SelectedIndexChanged += (sender, e) => ApplyFields();
            sidePanel.Controls.Add(parent);

            Text = "Simple Animator";
            ClientSize = new Size(800, 560);
            // The fill control is added first so that it takes the room the toolbar leaves.
            Controls.Add(canvasPanel);
            Controls.Add(sidePanel);
            Controls.Add(toolStrip);
        }

        private NumericUpDown AddField(string label, int minimum, int maximum)
        {
            sidePanel.Controls.Add(new Label { Text = label, AutoSize = true });
            NumericUpDown field = new NumericUpDown { Minimum = minimum, Maximum = maximum };
            field.ValueChanged += (sender, e) => ApplyFields();
            sidePanel.Controls.Add(field);
            return field;
        }

        /// <summary>
        /// Asks for a file with a dialog and hands its name on, unless the user cancels
        /// </summary>
        private void AskFile(FileDialog dialog, string filter, Action<string> job)
        {
            using (dialog)
            {
                dialog.Filter = filter;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    job(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Adds a part made from an image file to the current frame, at the image's size, and selects it
        /// </summary>
        internal void AddPart(string filename)
        {
            Part part = new Part(filename);
            // The constructor leaves Size empty, which would draw nothing.
            part.Size = part.Image.Size;
            frames[current].Parts.Add(part);
            frames[current].SelectedPart = frames[current].Parts.Count - 1;
            ShowParts();
        }

        /// <summary>
        /// Removes the selected part from the current frame and frees its image; its children are
        /// left with no parent
        /// </summary>
        internal void DeletePart()
        {
            if (partList.SelectedIndex < 0)
            {
                return;
            }
            Frame frame = frames[current];
            Part part = frame.Parts[partList.SelectedIndex];
            frame.Parts.Remove(part);
            foreach (Part child in frame.Parts)
            {
                if (child.Parent == part)
                {
                    child.Parent = null;
                }
            }
            part.Dispose();
            frame.SelectedPart = 0;
            ShowParts();
        }

        /// <summary>
        /// Lists the current frame's parts in draw order and selects the frame's SelectedPart
        /// </summary>
        private void ShowParts()
        {
            Frame frame = frames[current];
            partList.Items.Clear();
            foreach (Part part in frame.Parts)
            {
                partList.Items.Add(Path.GetFileName(part.ImageFilename));
            }
            partList.SelectedIndex = frame.SelectedPart < frame.Parts.Count ? frame.SelectedPart : -1;
        }

        /// <summary>
        /// Makes the chosen part the frame's selected one and fills the fields from it
        /// </summary>
        private void FillFields()
        {
            int index = partList.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            Frame frame = frames[current];
            frame.SelectedPart = index;
            Part part = frame.Parts[index];
            filling = true;
            partX.Value = (decimal)part.Location.X;
            partY.Value = (decimal)part.Location.Y;
            partWidth.Value = (decimal)part.Size.Width;
            partHeight.Value = (decimal)part.Size.Height;
            originX.Value = (decimal)part.Origin.X;
            originY.Value = (decimal)part.Origin.Y;
            rotation.Value = (decimal)part.Rotation;
            // Only parts drawn before this one can be its parent, so no Parent cycle can be made.
            parent.Items.Clear();
            parent.Items.Add("(none)");
            for (int i = 0; i < index; i++)
            {
                parent.Items.Add(partList.Items[i]);
            }
            parent.SelectedIndex = frame.Parts.IndexOf(part.Parent) + 1;
            filling = false;
        }

        /// <summary>
        /// Sets the selected part from the fields; the next redraw shows it
        /// </summary>
        private void ApplyFields()
        {
            if (filling || partList.SelectedIndex < 0)
            {
                return;
            }
            Frame frame = frames[current];
            Part part = frame.Parts[partList.SelectedIndex];
            part.Location = new PointF((float)partX.Value, (float)partY.Value);
            part.Size = new SizeF((float)partWidth.Value, (float)partHeight.Value);
            part.Origin = new PointF((float)originX.Value, (float)originY.Value);
            part.Rotation = (float)rotation.Value;
            part.Parent = parent.SelectedIndex > 0 ? frame.Parts[parent.SelectedIndex - 1] : null;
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
