/*
 * Holds fixed layout values for the forms, grouped into nested structs: tab-page offsets and
 * sizes, the index panel, grid-cell fonts and colors, and input-form dimensions. Every member is a
 * constant or a static readonly value created once when its struct is first used, so each Font
 * here is a single shared instance. Most Tab and IndexPanel values are built from
 * ADJUST_TAB_WIDTH, so changing that one constant moves several offsets and sizes together. Many
 * Size values have negative components, so adding one to a containing size shrinks it.
 */
using System;
using System.Drawing;

namespace DATACONNECTION
{
    /// <summary>
    /// Compress visual design of form
    /// </summary>
    public class DCVisual
    {
        #region for Tab

        public struct Tab
        {
            /// <summary>
            /// Base step of -2 used in several places: ADJUST_LODATION_BUTTON_PANEL becomes (-2,
            /// -2), LOCATION becomes (-2, 20), and FormMain multiplies it by 6 for its tab control
            /// width delta of -12.
            /// </summary>
            public const int ADJUST_TAB_WIDTH = -2;
            public const int TAB_HEIGHT = 24;

            public readonly static Point  ADJUST_LOCATION_MAIN   = new Point(0, 0);
            public readonly static Point  ADJUST_LOCATION_SUB    = new Point(0, 0);
            public readonly static Point  ADJUST_LODATION_PANEL   = new Point(0, 0);
            public readonly static Point  ADJUST_LODATION_GRID   = new Point(0, 56);
            public readonly static Point  ADJUST_LODATION_BUTTON_PANEL = new Point(ADJUST_TAB_WIDTH, ADJUST_TAB_WIDTH);
            public readonly static Size   ADJUST_SIZE_MAIN       = new Size (ADJUST_TAB_WIDTH * 4, -50);//(-8, -50)
            public readonly static Size   ADJUST_SIZE_SUB        = new Size(ADJUST_TAB_WIDTH * 2, -26);    //(-4, -26)
            public readonly static Size   ADJUST_SIZE_PANEL      = new Size(ADJUST_TAB_WIDTH * 2, ADJUST_TAB_WIDTH * 4); //(-4, -8)
            /// <summary>
            /// Negating the -2 step gives a positive width of 2 with no height change.
            /// </summary>
            public readonly static Size   ADJUST_SIZE_GRID       = new Size(-ADJUST_TAB_WIDTH, 0);
            public readonly static Size   TAB_SIZE               = new Size(160, 22);
            /// <summary>
            /// Static readonly, so this one Font object is reused by every caller for the life of
            /// the process.
            /// </summary>
            public readonly static Font   TAB_FONT               = new Font("Arial Unicode MS", 11, FontStyle.Regular, GraphicsUnit.Point);
            public readonly static Point  LOCATION               = new Point(ADJUST_TAB_WIDTH, 20);
        }

        #endregion

        #region for Index Panel (right upper side)

        public struct IndexPanel
        {
            public readonly static Point   PANEL_LOCATION     = new Point(8, 8);
            public readonly static Size    PANEL_SIZE         = new Size (240, 40);
            /// <summary>
            /// Reuses the Tab step, so changing ADJUST_TAB_WIDTH also moves the index panel.
            /// </summary>
            public readonly static Size    LOCATION_ADJUST    = new Size(DCVisual.Tab.ADJUST_TAB_WIDTH * 2, 0);    //(-4,0)
            public readonly static Size    SIZE_TEXTBOX       = new Size(44,12);
            public readonly static Font    FONT_LABEL         = new Font("Arial Unicode MS", 9, FontStyle.Regular, GraphicsUnit.Point); 
        }
        #endregion

        #region Grid Cell Style

        public struct GridCell 
        {
            public const int CELL_HEIGHT = 20;
            public const int CELL_WIDTH  = 136;

            /// <summary>
            /// The three grid fonts have the same face, size and style but are separate Font
            /// instances.
            /// </summary>
            public readonly static Font FONT_CELL         = new Font("Arial", 10, FontStyle.Bold, GraphicsUnit.Point);
            public readonly static Font FONT_TITLE_CELL   = new Font("Arial", 10, FontStyle.Bold, GraphicsUnit.Point);
            public readonly static Font FONT_TITLE_CELL_FOR_MEM = new Font("Arial", 10, FontStyle.Bold, GraphicsUnit.Point);

            /// <summary>
            /// Foreground and background colors come in enable/disable pairs, with separate title
            /// and header colors after them.
            /// </summary>
            public readonly static Color COLOR_FORE_ENABLE       = Color.Black;
            public readonly static Color COLOR_FORE_DISABLE      = Color.DimGray;
            public readonly static Color COLOR_BACK_ENABLE       = Color.White;
            public readonly static Color COLOR_BACK_DISABLE       = Color.LightGray;
            public readonly static Color COLOR_BACK_TITLE         = Color.DarkGray;
            public readonly static Color COLOR_FORE_TITLE_HEADER  = Color.White;
            public readonly static Color COLOR_BACK_TITLE_HEADER  = Color.Black;
            public readonly static Color COLOR_BACK_MEM_ODD       = Color.AliceBlue;
            public readonly static Color COLOR_BACK_MEM_EVEN      = Color.GhostWhite;
            public readonly static Color COLOR_FORE_MEM_ERR       = Color.Red;
            public readonly static Color COLOR_BORDER             = Color.Black;
        }
        #endregion

        #region Input Form Style

        public struct InputForm 
        {
            /// <summary>
            /// These are plain integers rather than Size or Point values, so callers build their
            /// own geometry from them.
            /// </summary>
            public const int PANEL_WIDTH  = 80;
            public const int PANEL_HEIGHT = 160;
            public const int PANEL_TOP    = 80;
            public const int BAR_THICKNESS= 8 ;
            public const int BUTTON_HEIGHT= 24;
            public const int SCROLLBAR_WIDTH= 50;
            public const int SCROLLBAR_GAP= 10 ;

            public readonly static Color PANEL_COLOR = Color.LightSkyBlue;
        }
        #endregion
    }
}
