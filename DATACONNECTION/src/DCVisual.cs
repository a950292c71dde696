/*
 * Holds the fixed layout values, fonts and colours shared by the data-connection forms. They are
 * grouped into nested structs by screen area: tab windows, an index panel, grid cells and an input
 * form. The structs have no instance members, so callers read the static readonly Point, Size,
 * Font and Color values and the int constants directly. Several Size values have negative parts,
 * so they only make sense as offsets added to another size, not as sizes on their own.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DATACONNECTION
{
    public class DCVisual
    {
        /// <summary>
        /// Layout values for tabbed windows; TabFormMemory places its TabControl at
        /// ADJUST_LOCATION_SUB.
        /// </summary>
        public struct Tab
        {
            static public readonly Point ADJUST_LOCATION_MAIN = new Point(0, 0);
            static public readonly Point ADJUST_LOCATION_SUB = new Point(0, 0);
            static public readonly Size ADJUST_SIZE_MAIN = new Size(-8, -50);
            static public readonly Size ADJUST_SIZE_SUB = new Size(-4, -26);
            static public readonly Point ADJUST_LODATION_PANEL = new Point(0, 0);
            static public readonly Size ADJUST_SIZE_PANEL = new Size(-4, -8);
            static public readonly Point ADJUST_LODATION_GRID = new Point(0, 56);
            static public readonly Size ADJUST_SIZE_GRID = new Size(2, 0);
            /// <summary>
            /// ADJUST_TAB_WIDTH is a const, so its value of -2 is fixed at compile time. This point
            /// is therefore (-2, -2), even though the constant is declared below it.
            /// </summary>
            static public readonly Point ADJUST_LODATION_BUTTON_PANEL = new Point(ADJUST_TAB_WIDTH, ADJUST_TAB_WIDTH);
            public const int ADJUST_TAB_WIDTH = -2;
            public const int TAB_HEIGHT = 24;
            /// <summary>
            /// The tab header is 160 by 22, two pixels less than TAB_HEIGHT.
            /// </summary>
            static public readonly Size TAB_SIZE = new Size(160, TAB_HEIGHT - 2);
            /// <summary>
            /// The fonts are single static objects shared by every caller, so no caller may dispose
            /// them.
            /// </summary>
            static public readonly Font TAB_FONT = new Font("Arial Unicode MS", 11, FontStyle.Regular, GraphicsUnit.Point);
            /// <summary>
            /// This works out to (-2, 20): shifted left by ADJUST_TAB_WIDTH and down by TAB_HEIGHT
            /// minus 4.
            /// </summary>
            static public readonly Point LOCATION = new Point(ADJUST_TAB_WIDTH, TAB_HEIGHT - 4);
        }
        public struct IndexPanel
        {
            static public readonly Point PANEL_LOCATION = new Point(8, 8);
            static public readonly Size PANEL_SIZE = new Size(240, 40);
            static public readonly Size LOCATION_ADJUST = new Size(-4, 0);
            static public readonly Size SIZE_TEXTBOX = new Size(44, 12);
            static public readonly Font FONT_LABEL = new Font("Arial Unicode MS", 9, FontStyle.Regular, GraphicsUnit.Point);
        }
        public struct GridCell
        {
            /// <summary>
            /// The three fonts have the same settings but are separate objects, so changing one
            /// leaves the other cell kinds as they are.
            /// </summary>
            static public readonly Font FONT_CELL = new Font("Arial", 10, FontStyle.Bold);
            static public readonly Font FONT_TITLE_CELL = new Font("Arial", 10, FontStyle.Bold);
            static public readonly Font FONT_TITLE_CELL_FOR_MEM = new Font("Arial", 10, FontStyle.Bold);

            // 20151211 2015年12月モデルより、セル高さを変更します。
            public const int CELL_HEIGHT = 20;
            public const int CELL_WIDTH = 136;
            public const int CELL_WIDTH_OTHER = 240;
            public const int CELL_WIDTH_HEATER = 200;

            static public readonly Color COLOR_FORE_ENABLE = Color.Black;
            static public readonly Color COLOR_FORE_DISABLE = Color.DimGray;
            static public readonly Color COLOR_BACK_ENABLE = Color.White;
            static public readonly Color COLOR_BACK_DISABLE = Color.LightGray;
            static public readonly Color COLOR_BACK_TITLE = Color.DarkGray;
            static public readonly Color COLOR_FORE_TITLE_HEADER = Color.White;
            static public readonly Color COLOR_BACK_TITLE_HEADER = Color.Black;
            static public readonly Color COLOR_BACK_MEM_ODD = Color.AliceBlue;
            static public readonly Color COLOR_BACK_MEM_EVEN = Color.GhostWhite;
            static public readonly Color COLOR_FORE_MEM_ERR = Color.Red;

            static public readonly Color COLOR_BORDER = Color.Black;
        }
        /// <summary>
        /// Unlike the other groups, these are plain int constants rather than Point or Size values.
        /// </summary>
        public struct InputForm
        {
            static public readonly Color PANEL_COLOR = Color.LightSkyBlue;
            public const int PANEL_WIDTH = 80;
            public const int PANEL_HEIGHT = 160;
            public const int PANEL_TOP = 80;
            public const int BAR_THICKNESS = 8;
            public const int BUTTON_HEIGHT = 24;
            public const int SCROLLBAR_WIDTH = 50;
            public const int SCROLLBAR_GAP = 10;
        }
    }
}
