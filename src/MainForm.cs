using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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

        /// <summary>
        /// True while the frames play; the canvas then shows them without bounds or origins
        /// </summary>
        internal bool playing;

        internal ToolStrip toolStrip;
        internal Panel canvasPanel;
        internal PictureBox canvas;
        internal Timer timer;
        internal FlowLayoutPanel sidePanel;
        internal ListBox partList;
        internal NumericUpDown partX, partY, partWidth, partHeight, originX, originY, rotation;
        internal ComboBox parent;
        internal ToolStripLabel frameLabel;
        internal ToolStripButton loop;
        internal NumericUpDown frameWidth, frameHeight;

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
            ShowFrame(0);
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
            timer.Tick += (sender, e) => Tick();
            timer.Start();

            toolStrip.Items.Add("Add part", Resources.AddTableHS, (sender, e) => AskFile(new OpenFileDialog(), "Images|*.png;*.bmp;*.jpg;*.jpeg;*.gif", AddPart));
            toolStrip.Items.Add("Delete part", Resources.BuilderDialog_delete, (sender, e) => DeletePart());
            toolStrip.Items.Add("Add frame", Resources.WindowsHS, (sender, e) => AddFrame());
            toolStrip.Items.Add("Next frame", Resources.Arrow, (sender, e) => ShowFrame((current + 1) % frames.Count));
            frameLabel = new ToolStripLabel();
            toolStrip.Items.Add(frameLabel);
            toolStrip.Items.Add("Play", Resources.Run, (sender, e) => playing = true);
            toolStrip.Items.Add("Pause", Resources.Pause, (sender, e) => playing = false);
            toolStrip.Items.Add("Stop", Resources.Stop, (sender, e) =>
            {
                playing = false;
                ShowFrame(0);
            });
            loop = new ToolStripButton("Loop", Resources.RepeatHS) { CheckOnClick = true };
            toolStrip.Items.Add(loop);
            // The resources have no bitmaps for saving and opening.
            toolStrip.Items.Add("Save", null, (sender, e) => AskFile(new SaveFileDialog(), "Animations|*.xml", SaveAnimation));
            toolStrip.Items.Add("Open", null, (sender, e) =>
            {
                try
                {
                    AskFile(new OpenFileDialog(), "Animations|*.xml", OpenAnimation);
                }
                catch (InvalidOperationException exception)
                {
                    MessageBox.Show(this, exception.Message, Text);
                }
            });

            sidePanel = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 160, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            partList = new ListBox { Height = 100 };
            partList.SelectedIndexChanged += (sender, e) => FillFields();
            sidePanel.Controls.Add(partList);
            // The range allows negative offsets and large canvases.
            partX = AddField("X", -10000, 10000, ApplyFields);
            partY = AddField("Y", -10000, 10000, ApplyFields);
            partWidth = AddField("Width", -10000, 10000, ApplyFields);
            partHeight = AddField("Height", -10000, 10000, ApplyFields);
            originX = AddField("Origin X", -10000, 10000, ApplyFields);
            originY = AddField("Origin Y", -10000, 10000, ApplyFields);
            rotation = AddField("Rotation", -360, 360, ApplyFields);
            sidePanel.Controls.Add(new Label { Text = "Parent", AutoSize = true });
            parent = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            parent.SelectedIndexChanged += (sender, e) => ApplyFields();
            sidePanel.Controls.Add(parent);
            // Every frame keeps one size.
            frameWidth = AddField("Frame width", 1, 10000, ResizeFrames);
            frameHeight = AddField("Frame height", 1, 10000, ResizeFrames);

            Text = "Simple Animator";
            ClientSize = new Size(960, 640);
            // The fill control is added first so that it takes the room the toolbar and the side
            // panel leave.
            Controls.Add(canvasPanel);
            Controls.Add(sidePanel);
            Controls.Add(toolStrip);
        }

        private NumericUpDown AddField(string label, int minimum, int maximum, Action changed)
        {
            sidePanel.Controls.Add(new Label { Text = label, AutoSize = true });
            NumericUpDown field = new NumericUpDown { Minimum = minimum, Maximum = maximum };
            field.ValueChanged += (sender, e) => changed();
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
        /// Adds a part made from an image file to the current frame, at the image's size, and
        /// selects it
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
        /// Inserts a copy of the current frame after it and makes the copy current
        /// </summary>
        private void AddFrame()
        {
            frames.Insert(current + 1, frames[current].Clone());
            ShowFrame(current + 1);
        }

        /// <summary>
        /// Makes a frame current and shows its number, size and parts
        /// </summary>
        internal void ShowFrame(int index)
        {
            current = index;
            frameLabel.Text = "Frame " + (current + 1) + " / " + frames.Count;
            filling = true;
            frameWidth.Value = frames[current].Size.Width;
            frameHeight.Value = frames[current].Size.Height;
            filling = false;
            ShowParts();
        }

        private void ResizeFrames()
        {
            if (filling)
            {
                return;
            }
            foreach (Frame frame in frames)
            {
                frame.Resize((int)frameWidth.Value, (int)frameHeight.Value);
            }
            // Resize freed the bitmap that the canvas shows.
            Redraw();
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
        /// Saves every frame's size and parts to an XML file
        /// </summary>
        internal void SaveAnimation(string filename)
        {
            SaveFile saveFile = new SaveFile();
            saveFile.Frames = frames.Select(frame => new SaveFile.FrameInfo
            {
                Size = frame.Size,
                PartInfo = frame.Parts.Select(part => new SaveFile.PartInfo
                {
                    ImageFilename = part.ImageFilename,
                    Size = part.Size,
                    Location = part.Location,
                    Origin = part.Origin,
                    Rotation = part.Rotation,
                    // IndexOf gives -1, which means no parent, for a null Parent.
                    ParentIndex = frame.Parts.IndexOf(part.Parent)
                }).ToArray()
            }).ToArray();
            saveFile.Save(filename);
        }

        /// <summary>
        /// Replaces the animation with one saved in an XML file and shows its first frame. Throws
        /// InvalidOperationException, keeping the animation it had, for a file that is not a saved
        /// animation
        /// </summary>
        internal void OpenAnimation(string filename)
        {
            SaveFile saveFile = SaveFile.Load(filename);
            List<Frame> opened = new List<Frame>();
            foreach (SaveFile.FrameInfo info in saveFile.Frames)
            {
                Frame frame = new Frame(info.Size);
                frame.Parts = info.PartInfo.Select(part => new Part(part.ImageFilename)
                {
                    Size = part.Size,
                    Location = part.Location,
                    Origin = part.Origin,
                    Rotation = part.Rotation
                }).ToList();
                // Parents are set once every part of the frame exists.
                for (int i = 0; i < frame.Parts.Count; i++)
                {
                    int parentIndex = info.PartInfo[i].ParentIndex;
                    frame.Parts[i].Parent = parentIndex < 0 ? null : frame.Parts[parentIndex];
                }
                opened.Add(frame);
            }
            foreach (Frame frame in frames)
            {
                frame.Dispose();
            }
            frames = opened;
            ShowFrame(0);
            // The old frames' bitmaps, one of them on the canvas, are freed.
            Redraw();
        }

        /// <summary>
        /// Runs on each timer tick: while playing, steps to the next frame, then redraws
        /// </summary>
        internal void Tick()
        {
            if (playing)
            {
                if (current < frames.Count - 1)
                {
                    ShowFrame(current + 1);
                }
                else if (loop.Checked)
                {
                    ShowFrame(0);
                }
                else
                {
                    // Without Loop, playback stops on the last frame.
                    playing = false;
                }
            }
            Redraw();
        }

        /// <summary>
        /// Shows the current frame on the canvas
        /// </summary>
        internal void Redraw()
        {
            canvas.Image = frames[current].Draw(!playing, !playing);
            // Draw returns the same bitmap each time, so the canvas is told that it changed.
            canvas.Invalidate();
        }
    }
}
