/*
 * Builds a closed GraphicsPath for a rectangle in which any combination of corners is rounded with
 * a quarter-circle of a given radius. The main Create traces the outline clockwise from the
 * top-left corner. Each corner is either an arc or two straight lines meeting at the square
 * corner, and straight edges join the corners. The shorter overloads fill in the rectangle's
 * fields, the default radius 5 and RectangleCorners.All.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GPS_Viewer
{
    public abstract class RoundedRectangle
    {
        /// <summary>
        /// Bit flags, so corners can be combined. For example, TopLeft | BottomRight is 9 and
        /// rounds only those two corners.
        /// </summary>
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }


        public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            // Worked example with x=0, y=0, width=100, height=50 and radius=5: xw=100, yh=50,
            // xwr=95, yhr=45, xr=5, yr=5, r2=10, xwr2=90 and yhr2=40. The top-right arc then sits
            // in the box (90,0,10,10). The radius is not limited, so a 2*radius larger than the
            // width or height makes the arc boxes overlap.
            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            int r2 = radius * 2;
            int xwr2 = xw - r2;
            int yhr2 = yh - r2;

            GraphicsPath p = new GraphicsPath();

            // AddArc and AddLine append to the same figure, so each segment is joined to the end
            // of the previous one. CloseFigure then draws the last side back to the start.
            p.StartFigure();

            //Top Left Corner
            if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
            { p.AddArc(x, y, r2, r2, 180, 90); }
            else
            {
                // A square corner is drawn as two lines through (x,y). They start and end at the
                // same points an arc would, so the straight edges that follow connect either way.
                p.AddLine(x, yr, x, y);
                p.AddLine(x, y, xr, y);
            }

            // Angles are measured clockwise from the positive x axis in screen coordinates. The
            // arcs therefore sweep from 180, 270, 0 and 90 degrees, moving clockwise around the
            // shape.
            p.AddLine(xr, y, xwr, y);

            if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
            { p.AddArc(xwr2, y, r2, r2, 270, 90); }
            else
            { 
                p.AddLine(xwr, y, xw, y); 
                p.AddLine(xw, y, xw, yr); }

            p.AddLine(xw, yr, xw, yhr);

            if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
            { p.AddArc(xwr2, yhr2, r2, r2, 0, 90); }
            else
            {
                p.AddLine(xw, yhr, xw, yh);
                p.AddLine(xw, yh, xwr, yh);
            }

            p.AddLine(xwr, yh, xr, yh);

            if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
            { p.AddArc(x, yhr2, r2, r2, 90, 90); }
            else
            {
                p.AddLine(xr, yh, x, yh);
                p.AddLine(x, yh, x, yhr);
            }

            p.AddLine(x, yhr, x, yr);

            p.CloseFigure();

            return p;
        }

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners corners)
        { return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, corners); }

        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        { return Create(x, y, width, height, radius, RectangleCorners.All); }

        public static GraphicsPath Create(Rectangle rect, int radius)
        { return Create(rect.X, rect.Y, rect.Width, rect.Height, radius); }

        /// <summary>
        /// A radius of 5 and all four corners rounded are the defaults when only the rectangle is
        /// given.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height)
        { return Create(x, y, width, height, 5); }

        public static GraphicsPath Create(Rectangle rect)
        { return Create(rect.X, rect.Y, rect.Width, rect.Height); }
    }
}
