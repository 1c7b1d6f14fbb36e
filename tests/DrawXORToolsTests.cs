/*
 * Runs DrawXORTools on a bitmap's Graphics, captures the GDI calls it makes into a trace file, and
 * compares those lines with expected call sequences. The tests check pen style and colour, the XOR
 * raster mode, the brush choice and coordinates. They also check that created pens are deselected
 * and deleted, and that group start and end calls pair up.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace DisplayBaseItems
{
    /// <summary>
    /// Reads back, from the gdi32 stand-in's trace, what DrawXORTools asked GDI to draw.
    /// The trace is named by an environment variable, so these tests stay in one class and run in turn.
    /// </summary>
    public class DrawXORToolsTests
    {
        /// <summary>
        /// Runs draw on a Graphics from a Bitmap and returns the traced GDI calls without their device context.
        /// </summary>
        static string[] Trace(Action<Graphics> draw)
        {
            // A new temporary file per call keeps traces apart, and the variable is set before any
            // drawing so that the drawing is written to this file.
            string path = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("GDI32_TRACE", path);
            using (Bitmap bitmap = new Bitmap(50, 50))
            using (Graphics dc = Graphics.FromImage(bitmap))
            {
                draw(dc);
            }
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            // Handle values change between runs, so each " 0x" followed by hex digits is cut:
            // "SelectObject 0x1f pen ..." becomes "SelectObject pen ...". Colours carry no 0x
            // prefix, so they stay.
            return lines.Select(line => Regex.Replace(line, " 0x[0-9a-f]+", "")).ToArray();
        }

        [Fact]
        public void RectangleIsXorOutlineWithDefaultPenAndIsCleanedUp()
        {
            DrawXORTools tools = new DrawXORTools();
            string[] trace = Trace(dc =>
            {
                tools.DrawAnXORRectangle(dc, 10, 20, 30, 40);
                dc.FillRectangle(Brushes.Black, 0, 0, 5, 5);    // throws while the handle is held
            });
            // The pen is created, XOR mode 7 is set, then the pen and the stock null brush 5 are
            // selected and the outline is drawn. The earlier brush and pen are reselected before
            // the new pen is deleted. Default style 0 is PS_SOLID, with width 1.
            Assert.Equal(new[]
            {
                "CreatePen 0 1 0000ff",
                "SetROP2 7",
                "SelectObject pen 0 1 0000ff",
                "GetStockObject 5",
                "SelectObject brush 5",
                "Rectangle 10 20 30 40 mode 7 pen 0 1 0000ff brush 5",
                "SelectObject brush 0",
                "SelectObject pen 0 1 000000",
                "DeleteObject pen 0 1 0000ff",
            }, trace);
        }

        [Fact]
        public void LineGoesFromStartToEndInXor()
        {
            DrawXORTools tools = new DrawXORTools();
            string[] trace = Trace(dc => tools.DrawAnXORLine(dc, 10, 20, 30, 40));
            // Only the drawing entry is checked, and its brush 5 shows that single lines also
            // select the null brush.
            Assert.Contains("LineTo 30 40 from 10 20 mode 7 pen 0 1 0000ff brush 5", trace);
        }

        [Fact]
        public void GroupDrawsEveryShapeWithOnePenFromItsStyleAndColour()
        {
            DrawXORTools tools = new DrawXORTools();
            string[] trace = Trace(dc =>
            {
                tools.StartDrawGroup(dc, DrawXORTools.PenStyles.PS_DASH, Color.Red);
                tools.DrawAnXORLineGroup(dc, 1, 2, 3, 4);
                tools.DrawAnXORLineGroup(dc, 5, 6, 7, 8);
                tools.DrawAnXORMultiPointLineGroup(dc, new[] { new Point(1, 1), new Point(9, 2), new Point(4, 7) });
                tools.EndDrawGroup(dc);
            });
            // One pen serves all three shapes, and no brush is selected (brush 0). Color.Red is
            // COLORREF 0000ff, traced inverted as ffff00. PS_DASH is style 1, and Polyline lists
            // its point count, 3.
            Assert.Equal(new[]
            {
                "CreatePen 1 1 ffff00",
                "SetROP2 7",
                "SelectObject pen 1 1 ffff00",
                "MoveToEx 1 2",
                "LineTo 3 4 from 1 2 mode 7 pen 1 1 ffff00 brush 0",
                "MoveToEx 5 6",
                "LineTo 7 8 from 5 6 mode 7 pen 1 1 ffff00 brush 0",
                "Polyline 3 1,1 9,2 4,7 mode 7 pen 1 1 ffff00 brush 0",
                "SelectObject pen 0 1 000000",
                "DeleteObject pen 1 1 ffff00",
            }, trace);
        }

        [Fact]
        public void PenStyleAndLineColorAreWhatSingleShapesDrawWith()
        {
            DrawXORTools tools = new DrawXORTools();
            tools.PenStyle = DrawXORTools.PenStyles.PS_DOT;
            tools.LineColor = Color.FromArgb(0x12, 0x34, 0x56);
            string[] trace = Trace(dc =>
            {
                tools.DrawAnXORRectangle(dc, 1, 2, 3, 4);
                tools.DrawAnXORLine(dc, 1, 2, 3, 4);
            });
            // PS_DOT is style 2, and Color.FromArgb(0x12, 0x34, 0x56) is COLORREF 563412, which is
            // traced inverted as a9cbed.
            Assert.Contains("Rectangle 1 2 3 4 mode 7 pen 2 1 a9cbed brush 5", trace);
            Assert.Contains("LineTo 3 4 from 1 2 mode 7 pen 2 1 a9cbed brush 5", trace);
            // The inversion stays in the pen, so LineColor reads back as it was set.
            Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56), tools.LineColor);
        }

        [Fact]
        public void RepeatedStartAndEndWithoutStartAreIgnored()
        {
            DrawXORTools tools = new DrawXORTools();
            string[] trace = Trace(dc =>
            {
                tools.EndDrawGroup(dc);
                tools.StartDrawGroup(dc, DrawXORTools.PenStyles.PS_SOLID, Color.Red);
                tools.StartDrawGroup(dc, DrawXORTools.PenStyles.PS_DOT, Color.Blue);
                tools.DrawAnXORLineGroup(dc, 1, 2, 3, 4);
                tools.EndDrawGroup(dc);
                tools.EndDrawGroup(dc);
            });
            // Only the first StartDrawGroup counts, giving a solid red pen rather than a dotted
            // blue one. The leading EndDrawGroup and the second closing one add no calls.
            Assert.Equal(new[]
            {
                "CreatePen 0 1 ffff00",
                "SetROP2 7",
                "SelectObject pen 0 1 ffff00",
                "MoveToEx 1 2",
                "LineTo 3 4 from 1 2 mode 7 pen 0 1 ffff00 brush 0",
                "SelectObject pen 0 1 000000",
                "DeleteObject pen 0 1 ffff00",
            }, trace);
        }
    }
}
