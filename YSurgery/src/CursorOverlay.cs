/*
 * Produces annotated screenshots for recorded actions. A point given relative to a window is
 * walked up the parent chain until it sits inside some window's client area. It is then shifted by
 * that window's client position onto the window's WindowScreenShot, where a red ring and the
 * cursor picture are drawn. For two points, a hatched line joins them as well. CaptureLineBetween
 * relies on FindWinAndClone_AndAdjustPtAlongWay replacing its window argument, because the second
 * point is converted into the window the first search picked.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using YGlobalDefinitions;
using YGlobalDefinitions.YResources;

namespace YSurgery
{
    public class CursorOverlay
    {
        /// <summary>
        /// Cursor picture stamped onto every capture; set once in the static constructor and shared
        /// by all calls.
        /// </summary>
        private static Cursor m_cur;
        static CursorOverlay()
        {
            m_cur = CurSet1.Error;
        }


        #region Public Methods
        public static Bitmap CaptureAt(YWinBase win, Point pt)
        {
            // Points come in as client coordinates of the window, as the hierarchy walk reads them.
            Bitmap cloneMain = FindWinAndClone_AndAdjustPtAlongWay(ref win, ref pt);
            CursorOverlay.DrawIconAndCoordinates(cloneMain, pt, false);
            return cloneMain;
        }
        public static Bitmap CaptureAtMarked(YWinBase win, Point pt)
        {
            Bitmap cloneMain = FindWinAndClone_AndAdjustPtAlongWay(ref win, ref pt);
            CursorOverlay.DrawIconAndCoordinates(cloneMain, pt, true);
            return cloneMain;
        }
        public static Bitmap CaptureLineBetween(YWinBase win, Point A, Point B)
        {
            YWinBase topWin = win;

            Bitmap cloneMain;
            // Both searches use the by-value overload, so A and B keep their original coordinates
            // here; only the heights of the windows found are compared.
            int clWinSizeA = FindWinInHierarchy(win, A).Height;
            int clWinSizeB = FindWinInHierarchy(win, B).Height;
            // The point whose window is shorter picks the screenshot, and equal heights go to B.
            // Example: A found in a 30-pixel-high box and B in a 400-pixel-high form gives the
            // box's screenshot.
            if (clWinSizeA < clWinSizeB)
            {
                cloneMain = FindWinAndClone_AndAdjustPtAlongWay(ref win, ref A);

                // win now refers to the window found for A, so B is converted from topWin's frame
                // into it and shifted by its client position, putting both points on the same
                // bitmap.
                B = Utilities.AddPoints(YWinBase.Win_ScreenToClient(topWin, win, B, false), win.ClientPosition);
            }
            else
            {
                cloneMain = FindWinAndClone_AndAdjustPtAlongWay(ref win, ref B);

                A = Utilities.AddPoints(YWinBase.Win_ScreenToClient(topWin, win, A, false), win.ClientPosition);
            }


            // B gets the ring and cursor, A only the cursor, and the line is drawn last so it lies
            // over both.
            CursorOverlay.DrawIconAndCoordinates(cloneMain, B, false);


            Graphics grFromImage = Graphics.FromImage(cloneMain);

            // draw ico
            DrawCursor(grFromImage, A);

            // set conditions
            grFromImage.SmoothingMode = SmoothingMode.AntiAlias;

            HatchBrush brush = new HatchBrush(HatchStyle.Percent50, Color.MediumVioletRed, Color.PaleGreen);
            Pen pen = new Pen(brush, 1);
            grFromImage.DrawLine(pen, A.X, A.Y, B.X, B.Y);

            brush.Dispose();
            pen.Dispose();
            grFromImage.Dispose();

            return cloneMain;
        }


        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Replaces win with the window found for pt and pt with a position on that window's
        /// screenshot. For example, client point (15,20) with ClientPosition (4,30) becomes
        /// (19,50).
        /// </summary>
        static Bitmap FindWinAndClone_AndAdjustPtAlongWay(ref YWinBase win, ref Point pt)
        {
            win = FindWinInHierarchy(win, ref pt);
            pt = Utilities.AddPoints(pt, win.ClientPosition);
            return win.WindowScreenShot;
        }
        /// <summary>
        /// Returns the first window up the chain whose client area holds pt with the IsInBounds
        /// margin, converting pt into each parent's frame as it climbs. If no window fits, the top
        /// window is returned with pt in its frame, so null comes back only for a null win.
        /// </summary>
        static YWinBase FindWinInHierarchy(YWinBase win, ref Point pt)
        {
            YWinBase winPar = win;
            while (winPar != null)
            {
                if (IsInBounds(winPar, pt))
                    return winPar;

                YWinBase lastParent = winPar;
                winPar = winPar.Parent;
                if (winPar != null)
                    pt = YWinBase.Win_ScreenToClient(lastParent, winPar, pt, false);
                else
                    return lastParent;
            }
            return null;
        }
        static YWinBase FindWinInHierarchy(YWinBase win, Point pt)
        {
            return FindWinInHierarchy(win, ref pt);
        }

        /// <summary>
        /// Accepts a point only at least 10 pixels inside every client edge. With ClientWidth 100,
        /// X from 10 to 90 passes and 95 fails; a client area under 20 pixels wide or high accepts
        /// no point.
        /// </summary>
        static bool IsInBounds(YWinBase win, Point pt)
        {
            const int GRANULARITY = 10;
            if (win.ClientWidth < pt.X + GRANULARITY
                || win.ClientHeight < pt.Y + GRANULARITY
                || pt.X - GRANULARITY < 0 || pt.Y - GRANULARITY < 0)
                return false;

            return true;
        }

        /// <summary>
        /// Draws a red ring of radius 10 (a 20 by 20 rectangle) centred on ptPos with a 2-pixel
        /// pen. The double-click mark uses a 1-pixel pen and adds an inner ring of radius 5, and
        /// the cursor is drawn last.
        /// </summary>
        static void DrawIconAndCoordinates(Bitmap cloneMain, Point ptPos, bool bDblClickIcon)
        {
            const int RADIUS = 5 * 2;

            const int PEN_WIDTH = 2;
            int penWidthIndent = PEN_WIDTH;
            if (bDblClickIcon)
                penWidthIndent /= 2;

            Graphics grFromImage = Graphics.FromImage(cloneMain);
            Pen pen = new Pen(Brushes.Red, penWidthIndent);

            Rectangle iconRect = new Rectangle(ptPos.X - RADIUS, ptPos.Y - RADIUS,
                RADIUS * 2, RADIUS * 2);

            grFromImage.DrawEllipse(pen, iconRect);

            if (bDblClickIcon)
            {
                const int IN_RADIUS = RADIUS / 2;
                Rectangle inRect = new Rectangle(ptPos.X - IN_RADIUS, ptPos.Y - IN_RADIUS,
                    IN_RADIUS * 2, IN_RADIUS * 2);
                grFromImage.DrawEllipse(pen, inRect);
            }

            DrawCursor(grFromImage, ptPos);

            pen.Dispose();
            grFromImage.Dispose();
        }

        /// <summary>
        /// The cursor keeps its own size and has its top-left corner at ptPos, so it is not centred
        /// on the point.
        /// </summary>
        private static void DrawCursor(Graphics grFromImage, Point ptPos)
        {
            Rectangle iconRect = new Rectangle(ptPos.X, ptPos.Y,
                CursorOverlay.m_cur.Size.Width, CursorOverlay.m_cur.Size.Height);

            CursorOverlay.m_cur.Draw(grFromImage, iconRect);
        }

        #endregion
    }

    [Serializable]
    public abstract class YExtraData
    { }

    /// <summary>
    /// Selected tab index and text, as YTabControl.ExtraData builds them from its getter delegates.
    /// </summary>
    [Serializable]
    public class YExtraTabControl : YExtraData
    {

        public string SelText;
        public int SelIndex;

        public YExtraTabControl(int Index, string seltext)
        {
            SelIndex = Index;
            SelText = seltext;
        }
    }
}
