/// 必要 dll


using System.Drawing;

using System.Drawing.Drawing2D;

using System.Drawing.Text;

using System.Windows.Forms;




namespace GPS_Viewer

{
    /// <summary>
    /// Static helpers that draw or fill a circle from its center and radius by turning them into
    /// the bounding square that the GDI+ ellipse calls take.
    /// </summary>
    public class DrawHelper

    {

        #region 畫圖工具

        /// <summary>
        /// Outlines the circle with the pen; for example cx 10, cy 20, r 5 gives the square at (5,
        /// 15), 10 by 10.
        /// </summary>
        public static void draw_circle(Graphics gc, Pen pen, int cx, int cy, int r) {

            Rectangle recleft = new Rectangle(cx - r, cy - r, 2 * r, 2 * r);

            gc.DrawEllipse(pen, recleft);

        }

        /// <summary>
        /// Same square as the pen overload, but filled with the brush.
        /// </summary>
        public static void draw_circle(Graphics gc, Brush brush, int cx, int cy, int r) {

            Rectangle recleft = new Rectangle(cx - r, cy - r, 2 * r, 2 * r);

            gc.FillEllipse(brush, recleft);

        }

        /// <summary>
        /// Point form of the filled version; p.X and p.Y take the place of cx and cy.
        /// </summary>
        public static void draw_circle(Graphics gc, Brush brush, Point p, int r) {

            Rectangle recleft = new Rectangle(p.X - r, p.Y - r, 2 * r, 2 * r);

            gc.FillEllipse(brush, recleft);

        }

        /// <summary>
        /// Point form of the outlined version.
        /// </summary>
        public static void draw_circle(Graphics gc, Pen pen, Point p, int r) {

            Rectangle recleft = new Rectangle(p.X - r, p.Y - r, 2 * r, 2 * r);

            gc.DrawEllipse(pen, recleft);

        }

        #endregion

    }

}
