/*
 * Starts the Windows Forms message loop with FormMain as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace DATACONNECTION
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
