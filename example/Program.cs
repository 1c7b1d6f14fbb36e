/*
 * Draws XOR shapes with DrawXORTools onto a 200 by 200 bitmap, labelling each demo on standard
 * error: a dashed red rectangle drawn, erased and redrawn elsewhere, then a single line, then a
 * dotted blue group.
 */
using System;
using System.Drawing;
using DisplayBaseItems;

namespace Example
{
    /// <summary>
    /// Uses DrawXORTools as a Windows Forms caller does, on a Graphics from a Bitmap.
    /// </summary>
    class Program
    {
        static void Main()
        {
            using (Bitmap bitmap = new Bitmap(200, 200))
            using (Graphics dc = Graphics.FromImage(bitmap))
            {
                DrawXORTools tools = new DrawXORTools();
                tools.PenStyle = DrawXORTools.PenStyles.PS_DASH;
                tools.LineColor = Color.Red;

                Console.Error.WriteLine("Rubber-band rectangle, then moved (the old one drawn again to erase it):");
                tools.DrawAnXORRectangle(dc, 10, 10, 60, 40);
                // Drawing the same rectangle again in XOR mode restores the pixels under it, which
                // erases the first outline.
                tools.DrawAnXORRectangle(dc, 10, 10, 60, 40);
                tools.DrawAnXORRectangle(dc, 20, 20, 80, 70);

                Console.Error.WriteLine("XOR line:");
                tools.DrawAnXORLine(dc, 0, 0, 100, 50);

                Console.Error.WriteLine("Group of a line and a multi-point line:");
                // The group pen comes from these arguments, not from PenStyle and LineColor, and
                // it lasts until EndDrawGroup.
                tools.StartDrawGroup(dc, DrawXORTools.PenStyles.PS_DOT, Color.Blue);
                tools.DrawAnXORLineGroup(dc, 5, 5, 50, 5);
                tools.DrawAnXORMultiPointLineGroup(dc, new Point[] { new Point(0, 0), new Point(30, 60), new Point(90, 10) });
                tools.EndDrawGroup(dc);
            }
        }
    }
}
