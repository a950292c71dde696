/*
 * Works out the program's folders and saves images to a file the user picks. ELNOZO_DIRECTORY adds
 * a DataConnection subfolder to the folder IniFile gives, and CreateDirectory makes that folder if
 * it is missing, so it should run before anything writes there. SaveJpgFile opens a save dialog at
 * a given start folder and writes the image as JPEG to the chosen path.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DATACONNECTION
{
    /// <summary>
    /// プログラムが使うフォルダとファイル保存
    /// </summary>
    static class FileIO
    {
        /// <summary>
        /// fsmdc.ini, definition.xml, ErrorLog を置くフォルダ
        /// </summary>
        public static string ELNOZO_DIRECTORY
        {
            get { return IniFile.ELNOZO_DIRECTORY + @"\DataConnection"; }
        }

        /// <summary>
        /// 実行ファイルのフォルダ
        /// </summary>
        public static string APPLICATION_DIRECTORY
        {
            get { return Path.GetDirectoryName(Application.ExecutablePath); }
        }

        /// <summary>
        /// プログラムのフォルダを作成する
        /// </summary>
        public static void CreateDirectory()
        {
            if (!Directory.Exists(ELNOZO_DIRECTORY))
            {
                Directory.CreateDirectory(ELNOZO_DIRECTORY);
            }
        }

        /// <summary>
        /// 画像をJPEGで保存する。保存しなかった場合は null を返す
        /// </summary>
        public static string SaveJpgFile(string initialDirectory, Image image)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = FsmText.TITLE_SAVE_FILE;
                dialog.Filter = "JPEG (*.jpg)|*.jpg";
                dialog.InitialDirectory = initialDirectory;
                // Cancelling, or closing the dialog, returns null before anything is written, so
                // callers must check for null before using the path.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                image.Save(dialog.FileName, ImageFormat.Jpeg);
                return dialog.FileName;
            }
        }
    }
}
