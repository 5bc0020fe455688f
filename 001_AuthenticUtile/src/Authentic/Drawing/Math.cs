/*
 * Integer 2D geometry built on System.Drawing.Point and a local Vector type. A Vector is an x/y
 * offset, a Line is an anchor point with a direction vector, and a Segment holds both endpoints,
 * the vector from A to B and the Line through them. Each constructor derives whatever the caller
 * did not pass, and every property is read-only afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Authentic.Drawing
{
    public class Line
    {
        public Line(Point _a, Vector _v)
        {
            A = _a;
            this.Vector = _v;
        }
        public Line(Point _a, Point _b)
        {
            A = _a;
            // The direction is B minus A, so points (1, 2) and (4, 6) give the vector (3, 4).
            this.Vector = new Vector(_b.X - A.X, _b.Y - A.Y);
        }
        public Point A { get; }
        public Vector Vector { get; }
    }

    public class Segment
    {
        public Segment(Point _a, Point _b)
        {
            this.A = _a;
            this.B = _b;
            this.Vector = new Vector(B.X - A.X, B.Y - A.Y);
            this.Line = new Line(A, B);
        }

        public Segment(Point _a, Vector _v)
        {
            this.A = _a;
            this.Vector = _v;
            // B is A moved by the vector, e.g. A (1, 2) with vector (3, 4) gives B (4, 6).
            this.B = new Point(A.X + this.Vector.X, A.Y + this.Vector.Y);
            this.Line = new Line(A, B);
        }

        public Point A { get; }
        public Point B { get; }
        public Vector Vector { get; }
        public Line Line { get; }
    }

    public class Vector
    {
        public Vector(int _x, int _y)
        {
            this.X = _x;
            this.Y = _y;
        }
        public Vector(Size s)
        {
            X = s.Width;
            Y = s.Height;
        }

        public int X { get; }
        public int Y { get; }
    }
}
