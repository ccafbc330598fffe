/*
 * Positions a bitmap as one part of a jointed figure. Each part is drawn in a Size rectangle,
 * rotated by Rotation degrees about its Origin, moved by Location and then carried along by its
 * chain of Parent parts. Draw builds that matrix through CalculateTransform, which recurses up the
 * parents via GetParentTransform, and keeps it in the private transform field. Bounds and
 * CalculateOriginLocation read only that kept matrix, so they reflect the last Draw and need Draw
 * to have run once.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Simple_Animator
{
    public class Part
    {
        public static readonly Point PZERO = new Point(0, 0);

        #region Variables

        public SizeF Size;
        public PointF Location;
        public PointF Origin;

        public float Rotation;

        public Part Parent;

        public Bitmap Image;

        private string imageFilename;
        public string ImageFilename
        {
            get { return imageFilename; }
        }

        /// <summary>
        /// Set only by Draw and owned here, so the previous matrix is disposed when it is replaced.
        /// </summary>
        private Matrix transform;

        /// <summary>
        /// Axis-aligned box around the four transformed corners. For Size 20x10, Rotation 90,
        /// Origin and Location at zero, no parent and an identity Graphics transform, each corner
        /// maps (x,y) to (-y,x), giving left -10, top 0, right 0, bottom 20.
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                RectangleF bounds = new RectangleF(PZERO, Size);
                PointF[] pts =
                    {
                        new PointF(bounds.Left, bounds.Top),
                        new PointF(bounds.Right, bounds.Top),
                        new PointF(bounds.Left, bounds.Bottom),
                        new PointF(bounds.Right, bounds.Bottom)
                    };
                transform.TransformPoints(pts);
                PointF ptMin = Min(Min(pts[0], pts[1]), Min(pts[2], pts[3]));
                PointF ptMax = Max(Max(pts[0], pts[1]), Max(pts[2], pts[3]));
                bounds = RectangleF.FromLTRB(ptMin.X, ptMin.Y, ptMax.X, ptMax.Y);
                return bounds;
            }
        }

        private PointF Min(PointF p1, PointF p2)
        {
            return new PointF(Math.Min(p1.X, p2.X),
                Math.Min(p1.Y, p2.Y));
        }

        private PointF Max(PointF p1, PointF p2)
        {
            return new PointF(Math.Max(p1.X, p2.X),
                Math.Max(p1.Y, p2.Y));
        }

        #endregion

        public Part(string ImageFilename)
        {
            this.Image = (Bitmap)Bitmap.FromFile(ImageFilename);
            this.imageFilename = ImageFilename;
        }

        #region Draw and Loc

        public void Draw(Graphics graphics)
        {
            Matrix old = graphics.Transform;
            Matrix m = CalculateTransform(graphics);
            // The setter copies the matrix, so m can be kept.
            graphics.Transform = m;

            graphics.DrawImage(Image,
                new RectangleF(PZERO, Size));

            graphics.Transform = old;
            old.Dispose();

            if (this.transform != null)
                this.transform.Dispose();
            this.transform = m;
        }

        /// <summary>
        /// Matrix steps prepend by default, so a point is first shifted by -Origin, rotated,
        /// shifted back and then moved by Location. With Origin (10,0) and Location (100,50), the
        /// origin lands at (110,50) for any Rotation. The parent chain is appended, so it applies
        /// after these steps and after the Graphics transform.
        /// </summary>
        public Matrix CalculateTransform(Graphics graphics)
        {
            Matrix m = graphics.Transform;
            m.Translate(Location.X, Location.Y);
            m.Translate(Origin.X, Origin.Y);
            m.Rotate(Rotation);
            m.Translate(-Origin.X, -Origin.Y);

            if (Parent != null)
                using (Matrix parentTransform = GetParentTransform(Parent))
                    m.Multiply(parentTransform, MatrixOrder.Append);

            return m;
        }

        /// <summary>
        /// Same steps as CalculateTransform but without the Graphics transform, recursing so that
        /// grandparents apply after the nearer parent.
        /// </summary>
        private Matrix GetParentTransform(Part parent)
        {
            Matrix m = new Matrix();
            m.Translate(parent.Location.X, parent.Location.Y);
            m.Translate(parent.Origin.X, parent.Origin.Y);
            m.Rotate(parent.Rotation);
            m.Translate(-parent.Origin.X, -parent.Origin.Y);

            if (parent.Parent != null)
                using (Matrix parentTransform = GetParentTransform(parent.Parent))
                    m.Multiply(parentTransform, MatrixOrder.Append);
            return m;
        }

        public PointF CalculateOriginLocation()
        {
            PointF[] p = { this.Origin };
            transform.TransformPoints(p);
            return p[0];
        }


        #endregion

        /// <summary>
        /// Parent is shared rather than cloned, and the cached transform is not copied.
        /// </summary>
        public Part Clone()
        {
            Part p = new Part(this.imageFilename);
            // Reloads the file, then frees that image and takes a copy of the current one instead.
            p.Image.Dispose();
            p.Image = (Bitmap)this.Image.Clone();

            p.Location = this.Location;
            p.Origin = this.Origin;
            p.Parent = this.Parent;
            p.Rotation = this.Rotation;
            p.Size = this.Size;
            return p;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Image.Dispose();
        }

        #endregion
    }
}
