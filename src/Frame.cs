using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Simple_Animator
{
    /// <summary>
    /// A frame for an animation that has Parts and can be represented as a Bitmap
    /// </summary>
    public class Frame
    {
        private Stopwatch time;
        private List<Part> parts = new List<Part>();

        /// <summary>
        /// The parts this frame has
        /// </summary>
        public List<Part> Parts { get { return parts; } set { parts = value; } }

        /// <summary>
        /// The graphics this frame uses to draw the parts
        /// </summary>
        public Graphics Graphics { get { return g; } }

        /// <summary>
        /// The specified selected Part by its index
        /// </summary>
        public int SelectedPart;

        Bitmap bitmap;
        Graphics g;

        /// <summary>
        /// The width and height of this frame. Set within the Resize method
        /// </summary>
        public Size Size { get { return bitmap.Size; } }

        /// <summary>
        /// Create a new frame object, specifiing the size
        /// </summary>
        /// <param name="size"></param>
        public Frame(Size size)
        {
            // The stopwatch runs for the frame's lifetime and drives the moving gradient on the
            // selected outline and the origin markers.
            time = new Stopwatch();
            time.Start();
            bitmap = new Bitmap(size.Width, size.Height);
            g = Graphics.FromImage(bitmap);
        }

        /// <summary>
        /// Draws this frame onto a bitmap
        /// </summary>
        /// <param name="DrawBounds">If true all parts will have their bounds drawn, including the selected part which also has its origin drawn</param>
        /// <param name="DrawOrigins">If true all parts will have their origins drawn</param>
        /// <returns></returns>
        public Bitmap Draw(bool DrawBounds, bool DrawOrigins)
        {
            // The Graphics is rebuilt on demand so drawing can still target the current bitmap.
            if (g == null)
            {
                g = Graphics.FromImage(bitmap);
            }
            // The same bitmap is reused on every call, so the previous image must be wiped first.
            g.Clear(Color.Transparent);
            // The phase steps eight times per second and wraps below pi, so after the int cast it
            // is 0 to 3. For example, at 2.5 s: round(20) % 3.1416 = 1.15, giving 1.
            int phase = (int)((float)Math.Round(time.Elapsed.TotalSeconds * 8) % Math.PI);

            // Parts are drawn in list order, so later parts cover earlier ones and their outlines.
            foreach (Part part in parts)
            {
                part.Draw(g);
                if (DrawBounds)
                {
                    // A SelectedPart past the end of the list means no part is highlighted, and
                    // every part gets the plain outline.
                    if (SelectedPart < parts.Count)
                    {
                        if (part == parts[SelectedPart])
                        {
                            using (Brush brush = new LinearGradientBrush(new Point((int)(Math.Sin(phase) * 5), (int)(Math.Sin(phase) * 5)), new Point((int)(Math.Cos(phase) * 5) + 5, (int)(Math.Cos(phase) * 5) + 5), Color.Blue, Color.Yellow))
                            using (Pen pen = new Pen(brush, 1))
                                g.DrawRectangle(pen, part.Bounds.X, part.Bounds.Y, part.Bounds.Width, part.Bounds.Height);
                        }
                        else
                        {
                            using (Pen pen = new Pen(Color.DarkBlue, 2))
                                g.DrawRectangle(pen, part.Bounds.X, part.Bounds.Y, part.Bounds.Width, part.Bounds.Height);
                        }
                    }
                    else
                    {
                        using (Pen pen = new Pen(Color.DarkBlue, 2))
                            g.DrawRectangle(pen, part.Bounds.X, part.Bounds.Y, part.Bounds.Width, part.Bounds.Height);
                    }
                }
                if (DrawOrigins)
                {
                    // This 4x4 circle is offset by 2 on each axis so that it is centred on the
                    // part's origin point.
                    using (Brush brush = new LinearGradientBrush(new Point((int)(Math.Sin(phase) * 5), (int)(Math.Sin(phase) * 5)), new Point((int)(Math.Cos(phase) * 5) + 5, (int)(Math.Cos(phase) * 5) + 5), Color.Purple, Color.Orange))
                    using (Pen pen = new Pen(brush, 2))
                        g.DrawEllipse(pen, part.CalculateOriginLocation().X - 2, part.CalculateOriginLocation().Y - 2, 4, 4);
                }
            }
            // The caller gets the frame's own bitmap, which the next Draw overwrites and Resize or
            // Dispose frees.
            return bitmap;
        }

        /// <summary>
        /// Changes the width and Height values of this Frame. This method also redraws the frame after resizing
        /// </summary>
        /// <param name="Width">The new width value</param>
        /// <param name="Height">The new height value</param>
        public void Resize(int Width, int Height)
        {
            // The new bitmap starts empty. The redraw below fills it, with bounds and origins
            // always shown.
            g.Dispose();
            bitmap.Dispose();
            bitmap = new Bitmap(Width, Height);
            g = Graphics.FromImage(bitmap);
            Draw(true, true);
        }

        /// <summary>
        /// Create a deep clone of this Frame object. Creates also a deep clone of each Part contained within this Frame
        /// </summary>
        /// <returns></returns>
        public Frame Clone()
        {
            // The clone gets a fresh stopwatch, and its SelectedPart starts at the default of 0
            // rather than being copied.
            Frame frame = new Frame(bitmap.Size);
            // A separate list is needed so that later adding or removing parts on either frame
            // does not affect the other.
            frame.parts = new List<Part>();
            foreach (Part part in parts)
            {
                frame.Parts.Add(part.Clone());
            }
            // Part.Clone keeps the source's Parent, so links inside this frame are pointed at the
            // clones.
            foreach (Part part in frame.Parts)
            {
                int parentIndex = parts.IndexOf(part.Parent);
                if (parentIndex >= 0)
                {
                    part.Parent = frame.Parts[parentIndex];
                }
            }
            return frame;
        }

        /// <summary>
        /// Disposes all Disposable objects within this Frame
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Dispose();
            }
            g.Dispose();
            bitmap.Dispose();
        }
    }
}
