/*
 * Declares the callback signatures passed between forms and worker code. They cover main-form
 * control, progress reporting, USB attach, ready and transfer state, tab handling, live video,
 * secret display, range and startup setting, and firmware update information. Some are public and
 * some internal.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DATACONNECTION
{
    //handle about main form
    public delegate void DelCloseMainForm();
    /// <summary>
    /// color is typed object with a null default, so callers may omit it.
    /// </summary>
    internal delegate void DelChangeStatus(string status, object color = null);
    internal delegate void DelTouchControl();
    internal delegate bool DelTouchControlReturnBool();
    public delegate void DelEnableControls(bool enable);

    //handle about progress
    public delegate void DelStartProgress(int min, int max, string state);
    public delegate void DelReportProgress(int progress);
    public delegate void DelEndProgress();

    //handle about device check
    public delegate void DelUsbAttach(bool isAttached);
    public delegate void DelUsbAttachforTab(bool isAttached, bool attachmodel);
    public delegate void DelUsbReady(bool isReady);
    public delegate void DelUsbTransfer(bool isTransferring);

    //handle about tab
    public delegate void DelRemoveTabPage(int index);
    public delegate void DelSelectTab(TabPage tabPage);
    public delegate void DelMouseWheel(int delta, Point absolutePoint);

    internal delegate void DelLiveVideoTerminated();
    public delegate void DelShowSecret();
    public delegate void DelSetRange(int start, int end);
    public delegate void DelSetStartup();
    internal delegate void DelShowUpdateInformation(VersionManager.StInfoFirmware infoSplicer);
    internal delegate void DelGetUpdateInformationFromServer();
}
