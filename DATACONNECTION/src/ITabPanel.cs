/*
 * Contract for a view that exposes a settable TabPage and a read-only main Panel.
 */
using System.Windows.Forms;

namespace DATACONNECTION
{
    //interface
    public interface ITabPanel
    {
        TabPage tabPage { get; set; }
        Panel mainPanel { get; }
    }
}
