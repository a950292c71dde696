/*
 * Hosts five fixed buttons (upload, download, open, save, Excel) on a Panel and lines the shown
 * ones up against the right edge. The bool array given to the constructor decides which buttons
 * are shown. Masked buttons are blanked and hidden, and EnableButtons ANDs every enabled state
 * with the same mask. Callers attach click handlers once through AddEventHandler, then switch
 * availability with EnableButtons and DisableButtons, which run their changes on the panel's UI
 * thread through Invoke.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

// FSM画像転送機能用DLL
//   <<ボタンパネル定義>>

namespace DATACONNECTION
{
    // ↑         ↑              ↑
    // アップロード ダウンロード   テキストファイル
    //                    ↓             ↓
    //                  ファイル保存   エクセル出力
    internal class ButtonPanel : Panel
    {
        /// <summary>
        /// Index order is fixed: 0 upload, 1 download, 2 open, 3 save, 4 Excel; the mask, handler
        /// and label arrays use the same indices.
        /// </summary>
        public Button[] buttons_;
        /// <summary>
        /// This is the caller's array itself, not a copy, and it needs at least five entries
        /// because it is read again on every resize and enable.
        /// </summary>
        private bool[] mask_;

        /// <summary>
        /// Starts at 5 and drops by one for each masked button; at zero the resize handler skips
        /// layout entirely.
        /// </summary>
        private int numberOfButton_;
        public int buttonWidth = 100;
        // コンストラクタ
        public ButtonPanel(bool[] enable)
        {
            // The handler is attached before any button exists, so layout here is first done by
            // the explicit call at the end of the constructor.
            this.Resize += new EventHandler(ButtonPanel_Resize);
            // 画面の大きさ変更時の処理

            BorderStyle = BorderStyle.None;
            // 枠線の表示タイプ設定

            buttons_ = new Button[5];
            // ５個のボタンコントロールオブジェクトの配列作成
            mask_ = enable;
            // マスク条件の取得（ボタンDisの設定）

            for (int i = 0; i < buttons_.Length; i++)
            {                       // 個々のボタンコントロールオブジェクト作成
                buttons_[i] = new Button();
                this.Controls.Add(buttons_[i]);
                // ボタンを自パネルスペースに追加する（未表示）
                buttons_[i].Font = FsmText.FONT_BUTTON_DEFAULT;
            }

            buttons_[0].Text = FsmText.BUTTON_UPLOAD;   //  <<＜データ＞～
            buttons_[1].Text = FsmText.BUTTON_DOWNLOAD; //　              >>
            buttons_[2].Text = FsmText.BUTTON_OPEN;     //　ファイルを開く
            buttons_[3].Text = FsmText.BUTTON_SAVE;     //　ファイルへ保存
            buttons_[4].Text = FsmText.BUTTON_EXCEL;    //　エクセル表示

            numberOfButton_ = 5;

            for (int i = 0; i < buttons_.Length; i++)
            {
                if (mask_[i] == false)  // マスク条件 =false のボタンを非表示に！
                {
                    buttons_[i].Text = "";
                    buttons_[i].Visible = false;
                    numberOfButton_--;
                }
                buttons_[i].Enabled = false;    // はじめは＜ファイルを開く＞のみ有効
            }
            // Open is enabled whatever mask_[2] says; EnableButtons later recomputes it from the
            // mask.
            buttons_[2].Enabled = true; // ＜ファイルを開く＞の有効化

            // Passing null for sender and args works because the handler reads neither.
            ButtonPanel_Resize(null, null); // ボタンを表示する状態に
        }
        // リサイズ処理（可視の数から計算）
        private void ButtonPanel_Resize(object sender, EventArgs e)
        {
            // When every button is masked, sizes and locations are never set.
            if (numberOfButton_ <= 0) { return; }
            // ボタンが見えなければリターン

            int j = 0;
            // Buttons are placed right to left, and j advances only for unmasked ones. With Width
            // 600 and buttonWidth 100, the first visible button sits at x = 600-104+1 = 497 and
            // the next at 393.
            for (int i = buttons_.Length - 1; i >= 0; i--)
            {
                // Together with the (1,1) offset below, this leaves one pixel of panel above and
                // below each button.
                buttons_[i].Size = new Size(buttonWidth, this.Height - 2);
                //                     ボタン表示サイズを設定（横巾buttonWidth、パネル縦-2）
                buttons_[i].Location =
                    new Point(this.Width - (j + 1) * (buttons_[i].Width + 4), 0)
                    + new Size(1, 1);
                // ボタンのコントロール座標の設定
                //   右から順番に、（ボタン(巾+余白４)＊ガメ）＋１の位置に配置

                if (mask_[i] == true)
                {
                    // A masked button still receives a location, the same slot the next visible
                    // button to its left will take, but it stays hidden.
                    j = j + 1;
                }
                // ボタンの左方座標ガメの設定
                //   可視であれば、ガメの単位を１とする。非可視ならガメ単位は０
            }
        }

        public void AddEventHandler(EventHandler[] handler)
        {   // 各ボタンハンドラーの読込み
            // An array shorter than five attaches nothing at all, and entries past the fifth are
            // ignored; calling this twice adds each handler twice.
            if (handler.Length >= buttons_.Length)
            {
                for (int i = 0; i < buttons_.Length; i++)
                {
                    buttons_[i].Click += handler[i];
                }
            }
        }

        /// <summary>
        /// 画像の取り込みの終了によって当パネルのボタンを利用可能にする。
        /// </summary>
        /// <param name="dataReady"></param>
        public void EnableButtons(bool dataReady)
        {
            // Invoke runs the delegate synchronously on the thread that created the panel, so the
            // panel's window handle must already exist.
            this.Invoke(new DelTouchControl(delegate
            {
                // Upload needs mask, an attached device and ready data; download needs mask and
                // device; open needs only the mask; save and Excel need mask and data.
                buttons_[0].Enabled = mask_[0] && FsmUSBComm.isAttached && dataReady;
                buttons_[1].Enabled = mask_[1] && FsmUSBComm.isAttached;
                buttons_[2].Enabled = mask_[2];
                buttons_[3].Enabled = mask_[3] && dataReady;
                buttons_[4].Enabled = mask_[4] && dataReady;
            }
            ));
        }

        /// <summary>
        /// 当パネルのボタンをすべて利用不可にする。
        /// </summary>
        public void DisableButtons()
        {
            this.Invoke(new DelTouchControl(delegate
            {
                for (int i = 0; i < buttons_.Length; i++)
                {
                    buttons_[i].Enabled = false;
                }
            }
            ));
        }

        /// <summary>
        /// ボタンのラベルを変更する。空でないラベルだけを更新する。
        /// </summary>
        /// <param name="labels"></param>
        public void ChangeLabel(string[] labels)
        {
            for (int i = 0; i < 5; i++)
            {
                // labels must hold at least five entries; a null or empty entry keeps the current
                // text, so a caller can rename only some buttons.
                if (null == labels[i] || labels[i].Equals(""))
                {
                    continue;
                }
                // A hidden button can receive text here but stays invisible.
                buttons_[i].Text = labels[i];
            }
        }
    }
}
