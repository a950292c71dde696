/*
 * Declares the delegate and interface contracts shared between UI and device code (USB attach and
 * transfer state, status text, progress reporting and tab panels), plus application-wide limits
 * and the identifiers used for update checks. VersionManager.GetUpdateInformation matches
 * FsmConstForUpdate's four firmware IDs and its PC software ID against the model attribute of each
 * Update entry. It then reports the four firmware summaries through DelShowUpdateInformation in a
 * fixed order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DATACONNECTION;


namespace DATACONNECTION
{
    public delegate void DelUsbAttach(bool isAttached);
    public delegate void DelUsbTransfer(bool isTransferring);
    internal delegate void DelGetUpdateInformationFromServer();
    internal delegate void DelTouchControl();
    internal delegate bool DelTouchControlReturnBool();
    /// <summary>
    /// color is typed object rather than Color so that it can default to null, which lets callers
    /// pass only the status text.
    /// </summary>
    internal delegate void DelChangeStatus(string status, object color = null);
    /// <summary>
    /// The parameters come in the fixed order 70S, 70R, 70S+, 70R+. VersionManager calls this first
    /// with a checking placeholder, then either with the parsed results or with a receive-error
    /// label in every date field.
    /// </summary>
    internal delegate void DelShowUpdateInformation(VersionManager.StInfoFirmware info70S, VersionManager.StInfoFirmware info70R, VersionManager.StInfoFirmware info70Sp, VersionManager.StInfoFirmware info70Rp);
    public delegate void DelShowSecret();
    public delegate void DelCloseMainForm();
    public delegate void DelSelectTab(TabPage tabPage);
    public delegate void DelEnableControls(bool enable);
    public delegate void DelMouseWheel(int delta, Point absolutePoint);
    internal delegate void DelLiveVideoTerminated();
    public delegate void DelUsbReady(bool isReady);
    public delegate void DelSetStartup();
    /*----------------------------------------------------------------*/
    /* Progress Bar */
    /*----------------------------------------------------------------*/
    public interface IProgressBar
    {
        /// <summary>
        /// Callers drive it in order: ProgressBarStart with the range and a state caption, any
        /// number of ProgressBarUpdate calls with values inside that range, then ProgressBarEnd.
        /// </summary>
        void ProgressBarStart(int startValue, int endValue, string state);
        void ProgressBarUpdate(int value);
        void ProgressBarEnd();
    }
    /// <summary>
    /// These delegates mirror the IProgressBar steps one for one, with DelSetRange able to change
    /// the range on its own between start and end.
    /// </summary>
    public delegate void DelStartProgress(int min, int max, string state);
    public delegate void DelReportProgress(int progress);
    public delegate void DelSetRange(int start, int end);
    public delegate void DelEndProgress();
    /*----------------------------------------------------------------*/
    /* Tab Panel */
    /*----------------------------------------------------------------*/
    public interface ITabPanel
    {
        /** 部品を乗せるパネルを指定 */
        Panel mainPanel { get; }
        /** TabPageを指定する */
        TabPage tabPage { set; get; }
    }
    /*----------------------------------------------------------------*/
    /* Tabの数を変更できるように */
    /*----------------------------------------------------------------*/
    public delegate void DelUsbAttachforTab(bool isAttached, bool attachmodel);
    /*----------------------------------------------------------------*/
    /* タブページにタブ削除の関数を作る */
    /*----------------------------------------------------------------*/
    public delegate void DelRemoveTabPage(int index);

    /// <summary>
    /// Values here differ from the 12-series FsmConst in DATACONNECTION_UNUSED: memory uses
    /// DEFAULT_MEMORY_COUNT 200 in place of that copy's MAX_MEMORY_COUNT 2000, and
    /// DATA_SIZE_LENS_COMP is 5128 instead of 10240.
    /// </summary>
    internal static class FsmConst
    {
        public const int MAX_SPLICE_MODE_COUNT = 100;
        public const int MAX_HEAT_MODE_COUNT = 30;
        public const int DEFAULT_MEMORY_COUNT = 200;

        public const int MAX_IMAGE_COUNT = 100;

        public const int DATA_SIZE_SECRET = 4096;
        public const int DATA_SIZE_FLUID = 1024;
        public const int DATA_SIZE_LENS_COMP = 5128;

        public const int KEY_WORD_LENGTH = 40;
    }

    /// <summary>
    /// The ID strings must match the model attribute text exactly, because GetUpdateInformation
    /// compares them in a switch, which uses ordinal, case-sensitive string equality. An entry with
    /// any other model is skipped. The "+" IDs fill the records that are read when
    /// FsmParam.IsPlus() is true.
    /// </summary>
    internal static class FsmConstForUpdate
    {
        public const string ID_FIRMWARE_70S = "Splicer70S";
        public const string ID_FIRMWARE_70R = "Splicer70R";
        public const string ID_FIRMWARE_70SP = "Splicer70S+";
        public const string ID_FIRMWARE_70RP = "Splicer70R+";
        /// <summary>
        /// Entries with this ID fill VersionManager.latestPcSoftware, whose version is compared
        /// with Application.ProductVersion.
        /// </summary>
        public const string ID_PC_SOFTWARE = "DataConnection";
        public const string EXECUTABLE_NAME = "DataConnection.exe";
        public const string DEFAULT_SERVER = "http://www.elnozo.example";
        public const string DEFAULT_LOCATION_UPDATE_INFORMATION = "/dev/splicers/70Series/Update/UpdateInformation.xml";
        public const string DEFAULT_LOCATION_DOWNLOADER = "/dev/splicers/common/DataConnection/Downloader.selnodor";
        public const string DIRECTORY_PROGRAM_FILES = "C:\\Program Files\\Elnozo\\Data Connection 70S 70R 19S 19R\\";
    }
}
