using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DisplayBaseItems
{
    /// <summary>
    /// Summary description for DrawXORTools.
    /// </summary>
    public class DrawXORTools
    {

        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y) { X = x; Y = y; }

            public static implicit operator Point(POINT p) {
                return new Point(p.X, p.Y);
            }
            public static implicit operator POINT(Point p) {
                return new POINT(p.X, p.Y);
            }
        }
        [DllImport("gdi32.dll")]
        static extern int SetROP2(IntPtr hdc, int enDrawMode);

        [DllImport("gdi32.dll")]
        static extern IntPtr CreatePen(PenStyles enPenStyle, int nWidth, int crColor);

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

        [DllImport("gdi32.dll")]
        static extern void Rectangle(IntPtr hdc, int X1, int Y1, int X2, int Y2);

        [DllImport("gdi32.dll")]
        static extern bool Polyline(IntPtr hdc, POINT[] lpPts, int NumPoints);

        [DllImport("gdi32.dll")]
        static extern void LineTo(IntPtr hdc, int X1, int Y1);

        [DllImport("gdi32.dll")]
        static extern void MoveToEx(IntPtr hdc, int X1, int Y1, IntPtr RetPtr);

        [DllImport("gdi32.dll")]
        static extern IntPtr GetStockObject(int brStyle);


        int NULL_BRUSH = 5;
        int R2_XORPEN = 7; // Draw pen color XOR background color
        public enum PenStyles { PS_SOLID = 0, PS_DASH = 1, PS_DOT = 2, PS_DASHDOT = 3, PS_DASHDOTDOT = 4 };

        /// <summary>
        /// Used by the single-shape methods until LineColor is set. It already holds the value
        /// passed to CreatePen.
        /// </summary>
        int LinePenColor = 255;    // Color.Red;

        /// <summary>
        /// Constructor
        /// </summary>
        public DrawXORTools()
        {
        }

        IntPtr m_gdiPen;
        IntPtr m_hdc;
        IntPtr m_oldPen;
        bool StartDrawDone = false;

        public void StartDrawGroup(Graphics dc, PenStyles PenStyle, Color LineColor)
        {
            // Repeated starts are ignored, so only the first pen, colour and device context are
            // kept until EndDrawGroup.
            if (StartDrawDone == false)
            {
                // insert code for XOR OFFSET drawing

                int theColour = ColorTranslator.ToWin32(LineColor);
                // Inverts the native colour value and keeps only the low 24 bits. For example,
                // Color.Red gives ToWin32 0x0000FF, ~ gives 0xFFFFFF00, and the mask leaves
                // 0xFFFF00.
                theColour = (~theColour) & 0xffffff;
                m_gdiPen = CreatePen(PenStyle, 1, theColour);

                m_hdc = dc.GetHdc();        // Device contex for a buffer
                // With XOR, drawing the same shape a second time restores the original pixels.
                SetROP2(m_hdc, R2_XORPEN);  //  Draw in there with XOR      
                m_oldPen = SelectObject(m_hdc, m_gdiPen);
            }

            StartDrawDone = true;
        }
        public void EndDrawGroup(Graphics dc)
        {
            if (StartDrawDone == true)
            {
                // insert code for restoring back from XOR OFFSET drawing

                SelectObject(m_hdc, m_oldPen);
                // The old pen is selected back first so the pen being deleted is no longer
                // selected into the context.
                DeleteObject(m_gdiPen);
                // Must pair with the GetHdc in StartDrawGroup. The Graphics object cannot be drawn
                // on while the handle is held.
                dc.ReleaseHdc(m_hdc);        // Device context for a buffer
                StartDrawDone = false;
            }
        }

        /// <summary>
        /// Property to set the style of frame line drawn
        /// </summary>
        public PenStyles PenStyle
        {
            set
            {
                penStyle = value;
            }
            get
            {
                return penStyle;
            }
        }
        PenStyles penStyle;

        public Color LineColor
        {
            set
            {
                LinePenColor = ColorTranslator.ToWin32(value);
                // Stores the value in the same inverted 24-bit form that StartDrawGroup computes.
                LinePenColor = (~LinePenColor) & 0xffffff;
            }
            get
            {
                return ColorTranslator.FromWin32((~LinePenColor) & 0xffffff);
            }
        }

        public void DrawAnXORRectangle(Graphics dc, int X1, int Y1, int X2, int Y2)
        {
            IntPtr m_hdc;
            IntPtr gdiPen;
            IntPtr oldPen;

            m_hdc = dc.GetHdc();        // Device context for a buffer
            // Each single-shape call creates its own pen and context and releases both before
            // returning, so these calls are independent of any group.
            gdiPen = CreatePen(penStyle, 1, LinePenColor);

            SetROP2(m_hdc, R2_XORPEN);  //  Draw in there with XOR      
            oldPen = SelectObject(m_hdc, gdiPen);
            // Selecting the null brush means only the outline is XORed and the interior is left
            // untouched.
            IntPtr oldBrush = SelectObject(m_hdc, GetStockObject(NULL_BRUSH));
            Rectangle(m_hdc, X1, Y1, X2, Y2);
            // Restores the brush and pen before the pen is deleted and the handle released.
            SelectObject(m_hdc, oldBrush);
            SelectObject(m_hdc, oldPen);
            DeleteObject(gdiPen);
            dc.ReleaseHdc(m_hdc);        // Device context for a buffer
        }

        public void DrawAnXORLine(Graphics dc, int X1, int Y1, int X2, int Y2)
        {
            IntPtr m_hdc;
            IntPtr gdiPen;
            IntPtr oldPen;

            m_hdc = dc.GetHdc();        // Device context for a buffer
            gdiPen = CreatePen(penStyle, 1, LinePenColor);

            SetROP2(m_hdc, R2_XORPEN);  //  Draw in there with XOR      
            oldPen = SelectObject(m_hdc, gdiPen);
            IntPtr oldBrush = SelectObject(m_hdc, GetStockObject(NULL_BRUSH));

            MoveToEx(m_hdc, X1, Y1, IntPtr.Zero);
            LineTo(m_hdc, X2, Y2);

            SelectObject(m_hdc, oldBrush);
            SelectObject(m_hdc, oldPen);
            DeleteObject(gdiPen);
            dc.ReleaseHdc(m_hdc);        // Device context for a buffer
   
        }

        public void DrawAnXORLineGroup(Graphics dc, int X1, int Y1, int X2, int Y2)
        {
            // Uses the context and pen set up by StartDrawGroup, so this must be called between
            // StartDrawGroup and EndDrawGroup.
            MoveToEx(m_hdc, X1, Y1, IntPtr.Zero);
            LineTo(m_hdc, X2, Y2);
        }

        public void DrawAnXORMultiPointLineGroup(Graphics dc, Point[] thePoints)
        {
            // Copies into the sequential POINT struct so the array can be passed to Polyline.
            POINT[] points = new POINT[thePoints.Length];
            for (int i = 0; i < thePoints.Length; i++)
            {
                points[i].X = thePoints[i].X;
                points[i].Y = thePoints[i].Y;
            }
            // Also draws on the context from StartDrawGroup, so it needs an active group.
            Polyline(m_hdc, points, thePoints.Length);
        }
    }
}
