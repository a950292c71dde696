/*
 * Supplies the program's user-visible text, fonts and message-box helpers in either Japanese or
 * English, choosing the language from one static flag, isJapanese_. The flag is set from the
 * current culture when the class's static fields are initialised, and
 * OverrideLanguageConfiguration can replace it later. Every language-dependent getter, table
 * access and message builder reads the flag again at each call and caches nothing. Error
 * descriptions live in two parallel Hashtables that stay empty until DefineErrorInformation fills
 * them through AddErrorInformation. Lookups made before that return null. All state is static and
 * shared by every caller in the process.
 */
using System;
using System.Drawing;

namespace DATACONNECTION
{
    /// <summary>
    /// Every text and font getter checks isJapanese at the moment it is read. Text already copied
    /// into a control keeps the language it had at that time, so a language change after forms are
    /// built needs the controls to be relabelled.
    /// </summary>
    public static class FsmText
    {
        /// <summary>
        /// Face used by the Japanese branch of each language-dependent Font getter below. The
        /// sheet-key getters name their own face directly and do not use it.
        /// </summary>
        private const String JPN_FONT_NAME  = "MS PGothic";
        /// <summary>
        /// Face used by the English branches, and by FONT_LABEL_LARGE_ENG whichever language is
        /// active.
        /// </summary>
        private const String ENG_FONT_NAME  = "Arial";

        /// <summary>
        /// This is a const because it is the default value of the optional title parameters below.
        /// C# requires such defaults to be compile-time constants, and callers compile the value
        /// into their own code.
        /// </summary>
        public const String APPLICATION_BASE_NAME = "Data Connection";
        /// <summary>
        /// The full name that lists the supported models. It is not a parameter default, but as a
        /// public const it is still copied at compile time into any other assembly that reads it.
        /// Such assemblies see a change only after they are rebuilt. It appears in the English text
        /// of MESSAGE_UPDATE_ITSSELF and in APPLICATION_NAME_WITH_VERSION.
        /// </summary>
        public const String APPLICATION_NAME = "Data Connection 70S 70R 19S 19R";

        /// <summary>
        /// This is a property rather than a constant because Environment.NewLine is only known at
        /// run time. The messages are built at each call with it.
        /// </summary>
        private static String NEW_LINE {
            // Environment.NewLine is CR LF on Windows, where these Windows Forms messages are
            // shown. Two NEW_LINE values in a row therefore produce one blank line in a message
            // box or label.
            get { return Environment.NewLine; }
        }

        /////////////////////////
        // 多言語対応 API for other class
        private static bool isJapanese_ = isJapanese_default;
        /// <summary>
        /// This is read-only outside the class. OverrideLanguageConfiguration is the only way to
        /// change it after the class is initialised.
        /// </summary>
        public static bool isJapanese {
            // Each language-dependent getter reads this at the moment it is called. The value seen
            // is whatever the static initialiser or OverrideLanguageConfiguration stored last.
            get { return isJapanese_; }
        }

        // デフォルトのロケール設定において、日本語かどうか判定
        private static bool isJapanese_default {
            // Evaluated when the static field isJapanese_ is initialised, and again on each
            // fallback in OverrideLanguageConfiguration. Each evaluation reads CurrentCulture of
            // the calling thread at that moment, so the starting language depends on the culture
            // of the thread that runs the type initialiser.
            get {
                // Matches only when the current culture's English name is exactly "Japanese
                // (Japan)", using an ordinal, case-sensitive comparison. A neutral Japanese
                // culture, whose English name is just "Japanese", falls through to English.
                return System.Globalization.CultureInfo.CurrentCulture.EnglishName.Equals("Japanese (Japan)");
            }
        }

        // コマンドラインオプションによる言語設定への変更
        public static void OverrideLanguageConfiguration(String language) {
            // The argument must not be null, because ToUpper would throw. Matching ignores case
            // for the two accepted words.
            switch (language.ToUpper()) {
                // ToUpper makes the match ignore case for this word, so "japanese", "Japanese" and
                // "JAPANESE" all reach this case and force Japanese whatever the culture is.
                case "JAPANESE": // 日本語強制
                    // From here on, every language-dependent getter returns its Japanese text
                    // until the flag is set again.
                    isJapanese_ = true;
                    break;
                case "ENGLISH":  // 英語強制
                    // Forces English even when the culture is Japanese (Japan).
                    isJapanese_ = false;
                    break;
                // Any other word, including an empty string, does not keep the previous setting.
                // It re-reads the current culture, so a forced language can be undone this way.
                default: // その他の場合、各国語設定に従う
                    // Example: with the culture Japanese (Japan), passing "auto" sets the flag
                    // back to true. With an English culture, the same call sets it to false.
                    isJapanese_ = isJapanese_default;
                    break;
            }
        }


        /////////////////////////
        // エラー情報の管理 API for other class
        private static System.Collections.Hashtable errorInformationTableEng = new System.Collections.Hashtable();
        /// <summary>
        /// Parallel to errorInformationTableEng. AddErrorInformation writes the same key into both
        /// tables, so every identifier it registers resolves in either language. Both tables use
        /// the default Hashtable comparer, so string keys must match exactly, including case.
        /// </summary>
        private static System.Collections.Hashtable errorInformationTableJpn = new System.Collections.Hashtable();

        /// <summary>
        /// Returns the table for the language current at access time. A caller that keeps this
        /// reference keeps that language even if the setting changes later. A missing key gives
        /// null from the Hashtable indexer, not an exception.
        /// </summary>
        public static System.Collections.Hashtable errorInformationTable {
            get {
                // Example: after DefineErrorInformation, reading errorInformationTable["Camera
                // Trouble"] gives "カメラ異常!" when isJapanese is true and "Camera Trouble" otherwise.
                // Before DefineErrorInformation has run, both tables are empty and every lookup
                // gives null.
                return isJapanese ? errorInformationTableJpn : errorInformationTableEng;
            }
        }

        // Add an error information to each multi-lanaguage table
        public static void AddErrorInformation(string identifier, string informationEng, string informationJpn) {
            // Indexer assignment overwrites instead of throwing on a duplicate key. That is why
            // calling DefineErrorInformation twice does no harm. A repeated identifier keeps only
            // its last pair of texts.
            errorInformationTableEng[identifier] = informationEng;
            // Written after the English table. A null identifier throws on the first write, before
            // either table is changed. As long as entries are added only through this method, the
            // two tables keep the same set of keys.
            errorInformationTableJpn[identifier] = informationJpn;
        }

        // エラー情報テーブルへの登録
        public static void DefineErrorInformation() {
            // ファイバセット
            AddErrorInformation("NOERROR", "No Error", "エラーなし");
            // The fiber entries come in four forms: L-R for both sides, L- for the left, R- for
            // the right, and a form with no side prefix. The Japanese texts follow the same
            // pattern with 左右-, 左- and 右-. Each form is its own key, so a caller must look up the
            // exact prefixed string.
            AddErrorInformation("L-R Bad Fiber Position", "L-R Bad Fiber Position", "左右-ファイバセット位置エラー");
            AddErrorInformation("L-Bad Fiber Position", "L-Bad Fiber Position", "左-ファイバセット位置エラー");
            AddErrorInformation("R-Bad Fiber Position", "R-Bad Fiber Position", "右-ファイバセット位置エラー");
            AddErrorInformation("Bad Fiber Position", "Bad Fiber Position", "ファイバセット位置エラー");
            AddErrorInformation("L-R Too Long Fiber", "L-R Too Long Fiber", "左右-ファイバが長すぎます");
            AddErrorInformation("L-Too Long Fiber", "L-Too Long Fiber", "左-ファイバが長すぎます");
            AddErrorInformation("R-Too Long Fiber", "R-Too Long Fiber", "右-ファイバが長すぎます");
            AddErrorInformation("Too Long Fiber", "Too Long Fiber", "ファイバが長すぎます");
            AddErrorInformation("L-R Too Dusty Fiber", "L-R Too Dusty Fiber", "左右-ファイバに汚れがあります");
            AddErrorInformation("L-Too Dusty Fiber", "L-Too Dusty Fiber", "左-ファイバに汚れがあります");
            AddErrorInformation("R-Too Dusty Fiber", "R-Too Dusty Fiber", "右-ファイバに汚れがあります");
            AddErrorInformation("Too Dusty Fiber", "Too Dusty Fiber", "ファイバに汚れがあります");
            // The key has no space in "FiberCount", but the English display text does. The key and
            // the shown text are independent of each other.
            AddErrorInformation("L-R Mismatch FiberCount", "L-R Mismatch Fiber Count", "左右-心線数が違います");
            // Follows the same L-R, L-, R- and unprefixed pattern as the fiber groups above. The
            // key and the English text differ in the same way for all four forms.
            AddErrorInformation("L-Mismatch FiberCount", "L-Mismatch Fiber Count", "左-心線数が違います");
            AddErrorInformation("R-Mismatch FiberCount", "R-Mismatch Fiber Count", "右-心線数が違います");
            AddErrorInformation("Mismatch FiberCount", "Mismatch Fiber Count", "心線数が違います");

            // カーソル
            AddErrorInformation("XYDark Back Ground", "XYDark Back Ground", "XY 画面が暗くなっています");
            AddErrorInformation("XDark Back Ground", "XDark Back Ground", "X 画面が暗くなっています");
            AddErrorInformation("YDark Back Ground", "YDark Back Ground", "Y 画面が暗くなっています");
            AddErrorInformation("Dark Back Ground", "Dark Back Ground", "画面が暗くなっています");

            // カメラ
            AddErrorInformation("XYCamera Trouble", "XYCamera Trouble", "XY カメラ異常!");
            AddErrorInformation("XCamera Trouble", "XCamera Trouble", "X カメラ異常!");
            AddErrorInformation("YCamera Trouble", "YCamera Trouble", "Y カメラ異常!");
            AddErrorInformation("Camera Trouble", "Camera Trouble", "カメラ異常!");

            // 各種モータ
            AddErrorInformation("ZLMotor Overrun", "ZLMotor Overrun", "ZL モータオーバーラン");
            AddErrorInformation("ZRMotor Overrun", "ZRMotor Overrun", "ZR モータオーバーラン");
            AddErrorInformation("XMotor Overrun", "XMotor Overrun", "X モータオーバーラン");
            AddErrorInformation("YMotor Overrun", "YMotor Overrun", "Y モータオーバーラン");
            AddErrorInformation("XYMotor Overrun", "XYMotor Overrun", "XY モータオーバーラン");
            AddErrorInformation("Focus XMotor Overrun", "Focus XMotor Overrun", "フォーカスX モータオーバーラン");
            AddErrorInformation("Focus YMotor Overrun", "Focus YMotor Overrun", "フォーカスY モータオーバーラン");
            AddErrorInformation("Motor Overrun Clamp", "Motor Overrun Clamp", "クランプモータオーバーラン");
            AddErrorInformation("Motor Overrun", "Motor Overrun", "モータオーバーラン");
            AddErrorInformation("FCSMotor Overrun", "FCSMotor Overrun", "FCS モータオーバーラン");
            AddErrorInformation("ZMotor Overrun", "ZMotor Overrun", "Z モータオーバーラン");
            AddErrorInformation("Cover FMotor Overrun", "Cover FMotor Overrun", "風防（前）モータオーバーラン");
            AddErrorInformation("Cover RMotor Overrun", "Cover RMotor Overrun", "風防（後）カバーモータオーバーラン");
            AddErrorInformation("HeaterMotor Overrun", "HeaterMotor Overrun", "加熱器モータオーバーラン");

            // The trouble entries mirror the overrun entries key for key, with "Trouble" in place
            // of "Overrun". Every Japanese text here ends in 異常! instead of オーバーラン.
            AddErrorInformation("ZLMotor Trouble", "ZLMotor Trouble", "ZL モータ異常!");
            AddErrorInformation("ZRMotor Trouble", "ZRMotor Trouble", "ZR モータ異常!");
            AddErrorInformation("XMotor Trouble", "XMotor Trouble", "X モータ異常!");
            AddErrorInformation("YMotor Trouble", "YMotor Trouble", "Y モータ異常!");
            AddErrorInformation("XYMotor Trouble", "XYMotor Trouble", "XY モータ異常!");
            AddErrorInformation("Focus XMotor Trouble", "Focus XMotor Trouble ", "フォーカスX モータ異常!");
            AddErrorInformation("Focus YMotor Trouble", "Focus YMotor Trouble", "フォーカスY モータ異常!");
            AddErrorInformation("Motor Trouble Clamp", "Motor Trouble Clamp", "クランプ モータ異常!");
            AddErrorInformation("Motor Trouble", "Motor Trouble", "モータ異常!");
            AddErrorInformation("FCSMotor Trouble", "FCSMotor Trouble", "FCS モータ異常!");
            AddErrorInformation("ZMotor Trouble", "ZMotor Trouble", "Z モータ異常!");
            AddErrorInformation("Cover FMotor Trouble", "Cover FMotor Trouble", "風防（前）モータ異常!");
            AddErrorInformation("Cover RMotor Trouble", "Cover RMotor Trouble", "風防（後）モータ異常!");
            AddErrorInformation("HeaterMotor Trouble", "HeaterMotor Trouble", "加熱器モータ異常!");
            // Lookup compares the whole key, so this entry is found only when the key is spelled
            // exactly as given here.
            AddErrorInformation("Cover Opend", "Cover Opend", "風防が開いています");

            // 放電関連
            AddErrorInformation("Too Left Arc", "Too Left Arc", "放電位置ズレ左寄り");
            AddErrorInformation("Too Right Arc", "Too Right Arc", "放電位置ズレ右寄り");
            AddErrorInformation("Weak Arc Power", "Weak Arc Power", "放電パワーが弱すぎます");
            AddErrorInformation("Strong Arc Power", "Strong Arc Power", "放電パワーが強すぎます");
            AddErrorInformation("No Arc Discharge", "No Arc Discharge", "異常!放電が飛びません");

            // その他のエラー
            AddErrorInformation("Temperature Sensor NG", "Temperature Sensor NG", "温度センサ値異常!");
            AddErrorInformation("Battery Data NG", "Battery Data NG", "バッテリーデータ異常!");
            AddErrorInformation("Low Battery Voltage", "Low Battery Voltage", "バッテリ残量が減っています!");
            AddErrorInformation("Heater Oven Trouble", "Heater Oven Trouble", "加熱ヒータ温度異常!");
            // This key and its Japanese text match the strings that ERROR_COMMUNICATION returns.
            // The table entry and that property are separate, though, so changing one does not
            // change the other.
            AddErrorInformation("Communication Error", "Communication Error", "通信エラー");
            AddErrorInformation("Fiber Separated", "Fiber Separated", "ファイバ離れ!");
            AddErrorInformation("Sheath Clamp Error", "Sheath Clamp Error", "シースクランプエラー");

            // 2012/02/29 アロンアルファ型ヒータ搭載での変更
            AddErrorInformation("CoverMotor Trouble", "CoverMotor Trouble", "風防開閉トラブル");
            AddErrorInformation("CoverMotor Overrun", "CoverMotor Overrun", "風防開閉トラブル");
            AddErrorInformation("Cover Trouble", "Cover Trouble", "風防開閉トラブル");

            // 70R_v1.12 ドキュメントに記載があるのに実装されていなかった。
            AddErrorInformation("Different Fiber", "Different Fiber", "ファイバ種類が違います");
            AddErrorInformation("No Electrodes", "No Electrodes", "電極棒が装着されていません!");
            AddErrorInformation("Internal Error", "Internal Error", "内部エラー");
            AddErrorInformation("Pressure Sensor NG", "Pressure Sensor NG", "圧力センサ値異常!");

            // 接続品質エラー
            AddErrorInformation("L-Cleave Shape NG", "L-Cleave Shape NG", "左-端面形状不良!");
            AddErrorInformation("R-Cleave Shape NG", "R-Cleave Shape NG", "右-端面形状不良!");
            AddErrorInformation("L-R Cleave Shape NG", "L-R Cleave Shape NG", "左右-端面形状不良!");
            AddErrorInformation("Cleave Shape NG", "Cleave Shape NG", "端面形状不良!");
            AddErrorInformation("L-Large Cleave Angle", "L-Large Cleave Angle", "左-端面角大きい!");
            AddErrorInformation("R-Large Cleave Angle", "R-Large Cleave Angle", "右-端面角大きい!");
            AddErrorInformation("L-R Large Cleave Angle", "L-R Large Cleave Angle", "左右-端面角大きい!");
            AddErrorInformation("Large Cleave Angle", "Large Cleave Angle", "端面角大きい!");
            AddErrorInformation("Large Fiber Angle", "Large Fiber Angle", "ファイバ接続角大きい!");
            // The key "Arc Discharge Delayed" is shown in English as "Arc Delay". Renaming the
            // display text must not touch the key.
            AddErrorInformation("Arc Discharge Delayed", "Arc Delay", "放電遅れ発生!");
            AddErrorInformation("Large Fiber Offset", "Large Fiber Offset", "軸ずれ大きい!");
            AddErrorInformation("Fat Fiber", "Fat Fiber", "太り発生!");
            AddErrorInformation("Thin Fiber", "Thin Fiber", "細り発生!");
            AddErrorInformation("Too Tapering Fiber", "Too Tapering Fiber", "テーパ接続による細り!");
            AddErrorInformation("Bubble In Fiber", "Bubble In Fiber", "気泡発生!");
            AddErrorInformation("High Loss Estimated", "High Loss Estimated", "推定ロス大きい!");
            AddErrorInformation("Large Gap Difference", "Large Gap Difference", "端面不揃い!");

            // v3.02追加分
            AddErrorInformation("Heater Not Closed", "Heater Not Closed", "加熱機フタが閉じていません!");
            AddErrorInformation("Dust Burned", "Dust Burned", "ゴミ燃焼発生!");
            AddErrorInformation("Arc Dust", "Arc Dust", "放電汚れ発生!");

            // チェック項目
            AddErrorInformation("LED Check", "LED Check", "照明検査");
            AddErrorInformation("Dust Check", "Dust Check", "画面汚れ検査");
            AddErrorInformation("Motor Check", "Motor Check", "モータ動作検査");
            AddErrorInformation("Motor Calibration", "Motor Calibration", "モータスピード校正");
            AddErrorInformation("Arc Calibration", "Arc Calibration", "放電検査");
            // The Japanese text uses full-width characters for I/O. The key and the English text
            // use ASCII, so the slash in the key is a plain '/'.
            AddErrorInformation("I/O Port Check", "I/O Port Check", "Ｉ／Ｏ検査");
            AddErrorInformation("Memory Check", "Memory Check", "メモリ検査");

            // Unlike the "NOERROR" entry, the Japanese text here ends in '!'. The key a caller
            // uses therefore decides which of the two Japanese texts is shown.
            AddErrorInformation("No Error", "No Error", "エラーなし!");
        }





        /////////////////////////
        // フォント API for other class

        // Tab
        public static Font FONT_TAB_CAPTION {
            // Each read constructs a new Font and keeps no reference to it, so two reads give two
            // separate objects, each held by whoever received it. Sizes are in points: Japanese 12
            // bold, English 13 regular.
            get {
                return isJapanese ?
                    new Font(JPN_FONT_NAME, 12, FontStyle.Bold) :
                    new Font(ENG_FONT_NAME, 13, FontStyle.Regular);
            }
        }

        public static String TAB_CAPTION_LIVE_VIDEO {
            get {
                // As with every string getter here, both texts are literals, and the flag picks
                // one at this read. A tab labelled from it keeps that text until the text is
                // assigned again.
                return isJapanese ? "モニタ" : "Live Video";
            }
        }

        public static String TAB_CAPTION_MEMORY {
            get {
                return isJapanese ? "メモリ" : "Memory";
            }
        }

        public static String TAB_CAPTION_SPLICE_RESULT {
            get {
                return isJapanese ? "接続結果" : "Splice Result";
            }
        }

        public static String TAB_CAPTION_CAMERA_IMAGE {
            get {
                return isJapanese ? "画像" : "Camera Image";
            }
        }

        public static String TAB_CAPTION_SETTING {
            get {
                return isJapanese ? "設定" : "Settings";
            }
        }

        public static String TAB_CAPTION_SPLICE_MODE {
            get {
                // The Japanese caption is shorter than the English one, which adds "Settings". The
                // same holds for TAB_CAPTION_HEAT_MODE, and TAB_CAPTION_UTILITY also ends in
                // "Settings" in English.
                return isJapanese ? "接続モード" : "Splice Mode Settings";
            }
        }
        public static String TAB_CAPTION_HEAT_MODE {
            get {
                return isJapanese ? "加熱モード" : "Heater Mode Settings";
            }
        }
        public static String TAB_CAPTION_UTILITY {
            get {
                return isJapanese ? "その他の設定" : "Other Settings";
            }
        }
        public static String TAB_CAPTION_CONFIG_CODE {
            get {
                return isJapanese ? "コンフィグコード" : "Configuration Code";
            }
        }
        public static String TAB_CAPTION_ERROR_REPORT {
            get {
                return isJapanese ? "エラー報告" : "Error Report";
            }
        }
        public static String TAB_CAPTION_UPDATE {
            get {
                return isJapanese ? "ファームウェアの更新" : "Firmware Update";
            }
        }

        // Context Menu
        public static String MENU_COPY_TO_CLIPBOARD {
            get {
                return isJapanese ? "クリップボードにコピー" : "Copy to the clipboard";
            }
        }
        public static String MENU_SAVE_AS {
            get {
                return isJapanese ? "名前を付けて保存" : "Save as ...";
            }
        }

        public static String MENU_COPY {
            get {
                return isJapanese ? "コピー" : "Copy";
            }
        }
        public static String MENU_CUT {
            get {
                return isJapanese ? "切り取り" : "Cut";
            }
        }
        public static String MENU_CLEAR {
            get {
                return isJapanese ? "クリア" : "Clear";
            }
        }
        public static String MENU_CLEAR_ALL {
            get {
                return isJapanese ? "全てクリア" : "Clear all";
            }
        }

        // Button 11pt
        public static Font FONT_BUTTON_DEFAULT {
            // Japanese 10-point bold, English 11-point regular. FONT_BUTTON_MIDDLE and
            // FONT_BUTTON_CHECK have the same Japanese branch, so only the English side tells
            // these three apart.
            get {
                return isJapanese ?
                    new Font(JPN_FONT_NAME, 10, FontStyle.Bold) :
                    new Font(ENG_FONT_NAME, 11, FontStyle.Regular);
            }
        }

        // Button 12pt
        public static Font FONT_BUTTON_MIDDLE {
            // English is one point larger than FONT_BUTTON_DEFAULT. The Japanese result is the
            // same as there.
            get {
                return isJapanese ?
                    new Font(JPN_FONT_NAME, 10, FontStyle.Bold) :
                    new Font(ENG_FONT_NAME, 12, FontStyle.Regular);
            }
        }

        // Button Check 11bp
        public static Font FONT_BUTTON_CHECK {
            // English differs from FONT_BUTTON_DEFAULT only in being bold.
            get {
                return isJapanese ?
                    new Font(JPN_FONT_NAME, 10, FontStyle.Bold) :
                    new Font(ENG_FONT_NAME, 11, FontStyle.Bold); 
            }
        }

        // シートキー
        public static Font FONT_BUTTON_SHEET_KEY {
            get {
                // Does not read isJapanese, so the sheet-key fonts are the same in both languages.
                // The three sheet-key getters share one face: 11 and 14 points are bold italic,
                // and 20 points is bold only.
                return new Font("Times New Roman", 11, FontStyle.Bold | FontStyle.Italic);
            }
        }
        public static Font FONT_BUTTON_SHEET_KEY_LARGE {
            get {
                return new Font("Times New Roman", 14, FontStyle.Bold | FontStyle.Italic);
            }
        }
        public static Font FONT_BUTTON_SHEET_KEY_ARROW {
            get {
                return new Font("Times New Roman", 20, FontStyle.Bold);
            }
        }

        // モニタ画面
        public static String BUTTON_START_VIDEO {
            get {
                // Start and stop are two independent strings. Nothing here tracks which of the two
                // a control is showing.
                return isJapanese ? "画像表示開始" : "Start Live Video";
            }
        }
        public static String BUTTON_STOP_VIDEO {
            get {
                return isJapanese ? "画像表示終了" : "Stop Live Video";
            }
        }
        public static String CHECKBOX_ROTATE {
            get {
                return isJapanese ? "反転" : "Rotate";
            }
        }

        // 送受信ボタン
        public static String BUTTON_DOWNLOAD {
            get {
                return isJapanese ? "受信" : "Download";
            }
        }
        public static String BUTTON_UPLOAD {
            get {
                return isJapanese ? "送信" : "Upload";
            }
        }
        /// <summary>
        /// The Japanese text is the same as TITLE_SAVE_FILE's, while the English texts differ.
        /// </summary>
        public static String BUTTON_SAVE { // ファイルに保存
            get {
                return isJapanese ? "ファイルに保存" : "Save File";
            }
        }
        /// <summary>
        /// The Japanese wording differs from TITLE_OPEN_FILE's, which is ファイルを開く.
        /// </summary>
        public static String BUTTON_OPEN { // ファイルを開く
            get {
                return isJapanese ? "ファイルの読込" : "Open File";
            }
        }

        public static String BUTTON_DOWNLOAD_ALL {
            get {
                return isJapanese ? "全設定を受信" : "Download All Settings";
            }
        }
        public static String BUTTON_UPLOAD_ALL {
            get {
                return isJapanese ? "全設定を送信" : "Upload All Settings";
            }
        }
        public static String BUTTON_DOWNLOAD_ALL_MEMORY {
            get {
                return isJapanese ? "全メモリを受信" : "Download All Memories";
            }
        }
        /// <summary>
        /// This is an alias, so changing BUTTON_SAVE changes this label too.
        /// </summary>
        public static String BUTTON_SAVE_ALL { // ファイルに保存
            get {
                return BUTTON_SAVE;
            }
        }
        /// <summary>
        /// This is an alias of BUTTON_OPEN.
        /// </summary>
        public static String BUTTON_OPEN_ALL { // ファイルを開く
            get {
                return BUTTON_OPEN;
            }
        }
        public static String BUTTON_EXCEL { // Excelに保存
            get {
                return isJapanese ? ".XLSファイルに保存" : "Save As . XLS";
            }
        }


        // エラー履歴
        public static string BUTTON_IMAGE_DOWNLOAD {
            get {
                return isJapanese ? "画像の受信" : "Download Images";
            }
        }
        public static string BUTTON_DOWNLOAD_ERROR_DATA {
            get {
                return isJapanese ? "全エラーデータの受信" : "Download All Error Data";
            }
        }
        public static string BUTTON_CREATE_ERROR_REPORT {
            get {
                return isJapanese ? "エラー報告ファイルの作成" : "Create an Error Report";
            }
        }
        public static string BUTTON_REMOVE_ALL_ERROR_DATA {
            get {
                // Only the Japanese text says where the data is removed from, namely the fusion
                // splicer. The English text is much shorter.
                return isJapanese ?  "融着接続機に記録された全エラーデータの削除": "Remove All Error Data";
            }
        }

        // アップグレード
        public static Font FONT_BUTTON_UPGRADE {
            get {
                // Both languages use 16 points. Only the face and the bold style differ.
                return isJapanese ?
                    new Font(JPN_FONT_NAME, 16, FontStyle.Bold) :
                    new Font(ENG_FONT_NAME, 16, FontStyle.Regular);
            }
        }

        public static string BUTTON_UPGRADE_FROM_FILE {
            get {
                return isJapanese ? "更新ファイルを使用してインストール" : "Install using an update file";
            }
        }
        public static string BUTTON_DOWNLOAD_AND_UPGRADE {
            get {
                return isJapanese ? "最新ファームウェアのダウンロードとインストール" : "Download and install latest firmware";
            }
        }
        public static string BUTTON_CHECK_UPDATE {
            get {
                // BUTTON_CHECK_UPDATE_2 returns this same text, so an edit here changes both.
                return isJapanese ? "ファームウェア情報を手動で確認" : "Check the firmware information";
            }
        }
        /// <summary>
        /// This is an alias of BUTTON_CHECK_UPDATE. Two buttons can carry the same text while
        /// keeping separate names.
        /// </summary>
        public static string BUTTON_CHECK_UPDATE_2 {
            get {
                return BUTTON_CHECK_UPDATE;
            }
        }




        // Label

        public static Font FONT_LABEL_DEFAULT {
            get {
                // Gives the same faces, sizes and styles as FONT_BUTTON_DEFAULT, but as a separate
                // getter, so the two can be changed apart.
                return isJapanese ?
                new Font(JPN_FONT_NAME, 10, FontStyle.Bold) :
                new Font(ENG_FONT_NAME, 11, FontStyle.Regular);
            }
        }

        // Label 12bp
        public static Font FONT_LABEL_INFORMATION {
            get { 
                // English is bold here, so in English this and FONT_BUTTON_CHECK differ only in
                // size, 12 against 11.
                return isJapanese ?
                new Font(JPN_FONT_NAME, 10, FontStyle.Bold) :
                new Font(ENG_FONT_NAME, 12, FontStyle.Bold); 
            }
        }

        // for Upgrade Panel Caption
        public static Font FONT_LABEL_UPGRADE {
            get {
                // English is 14-point regular, one point larger than FONT_LABEL_PANEL_CAPTION. The
                // Japanese branch is 12-point bold in both.
                return isJapanese ?
                // Label 12bp
                new Font(JPN_FONT_NAME, 12, FontStyle.Bold) :
                new Font(ENG_FONT_NAME, 14, FontStyle.Regular);
            }
        }

        public static Font FONT_LABEL_PANEL_CAPTION {
            get {
                // Same values as FONT_TAB_CAPTION: Japanese 12 bold, English 13 regular.
                return isJapanese ? 
                // Label 12bp
                new Font(JPN_FONT_NAME, 12, FontStyle.Bold) : 
                new Font(ENG_FONT_NAME, 13, FontStyle.Regular);
            }
        }

        // Label 12bp
        public static Font FONT_LABEL_LITTLE {
            get {
                // Gives the same sizes and styles as FONT_LABEL_PANEL_CAPTION, as a separate
                // getter.
                return isJapanese ?
                new Font(JPN_FONT_NAME, 12, FontStyle.Bold) :
                new Font(ENG_FONT_NAME, 13, FontStyle.Regular); 
            }
        }
        // Label 14bp
        public static Font FONT_LABEL_MIDDLE {
            get            {
                // Both branches are bold, and English is two points larger.
                return isJapanese ?
                new Font(JPN_FONT_NAME, 14, FontStyle.Bold) :
                new Font(ENG_FONT_NAME, 16, FontStyle.Bold);

            }
        }
        // Label 16bp
        public static Font FONT_LABEL_LARGE {
            get            {
                // The English branch, 20-point bold, equals FONT_LABEL_LARGE_ENG, so the two agree
                // whenever isJapanese is false.
                return isJapanese ?
                new Font(JPN_FONT_NAME, 16, FontStyle.Bold) :
                new Font(ENG_FONT_NAME, 20, FontStyle.Bold);
            }
        }
        /// <summary>
        /// This is English-only regardless of isJapanese, for text that is always drawn in Latin
        /// letters.
        /// </summary>
        public static Font FONT_LABEL_LARGE_ENG {
            get {
                return new Font(ENG_FONT_NAME, 20, FontStyle.Bold);
            }
        }


        public static String LABEL_CONNECT {
            get {
                // In English, the status and input-check texts from here to
                // LABEL_IMPROPER_DATARANGE are all in capitals. The Japanese texts are ordinary
                // sentences.
                return isJapanese ? "接続されています" : "CONNECTED";
            }
        }
        /// <summary>
        /// This is an alias of LABEL_CONNECT, so the upgrade-mode status reads the same as a normal
        /// connection.
        /// </summary>
        public static String LABEL_CONNECT_UPGRADE_MODE { get { return LABEL_CONNECT;}}

        public static String LABEL_DESCONNECT {
            get {
                return isJapanese ? "接続されていません" : "DISCONNECTED";
            }
        }

        public static String LABEL_ERROR_CONNECTION {
            get {
                // The Japanese text equals ERROR_COMMUNICATION's Japanese, but the English
                // differs: CONNECTION ERROR against Communication Error.
                return isJapanese ? "通信エラー" : "CONNECTION ERROR";
            }
        }
        public static String LABEL_GETTING_INFORMATION {
            get {
                return isJapanese ? "情報取得中 ..." : "GETTING INFORMATION ...";
            }
        }

        public static String LABEL_IMPROPER_MODEL {
            get {
                return isJapanese ? "適切でない機種が接続されています" : "IMPROPER MACHINE IS CONNECTED";
            }
        }

        public static String LABEL_IMPROPER_SERIAL {
            get {
                return isJapanese ? "シリアルが違います" : "SERIAL NUMBER IS DIFFERENT";
            }
        }
        public static String LABEL_IMPROPER_WORD {
            get {
                return isJapanese ? "文字が不正です" : "IMPROPER WORD";
            }
        }
        public static String LABEL_IMPROPER_FORMAT {
            get {
                return isJapanese ? "フォーマットが違います" : "IMPROPER FORMAT";
            }
        }
        public static String LABEL_IMPROPER_DATARANGE {
            get {
                // Both languages spell out the same fixed date range as literal text. The two must
                // be edited together.
                return isJapanese ? "入力範囲は2013.01.01～2099.12.31です" : "RANGE IS BETWEEN 2013.01.01 AND 2099.12.31";
            }
        }
        // motor 画像表示調整ページ
        public static string LABEL_LIVE_VIDEO_CAUTION {
            get {
                return isJapanese ? "PCの能力が不足している場合は画像表示をオフにしてください。" : "Please turn off video if PC's performance is too low to run the program.";
            }
        }

        // motor シートキー操作
        public static string LABEL_SHEET_KEY_PANEL {
            get{
                return isJapanese ? "シートキー操作" : "Sheet Key Operation";
            }
        }
        // motor 選択表示
        public static string LABEL_IMAGE_NO {
            get {
                return isJapanese ? "画像 No." : "Image No.";
            }
        }
        public static string LABEL_START_NUM {
            get {
                return isJapanese ? "開始 No." : "Start No.";
            }
        }
        public static string LABEL_END_NUM {
            get {
                return isJapanese ? "終了 No." : "End No.";
            }
        }
        public static string LABEL_SAVED_DATE {
            get {
                return isJapanese ? "保存日時" : "Saved Date";
            }
        }
        public static string LABEL_NO_IMAGE {
            get {
                // Both languages return the same English text.
                return isJapanese ? "No Image" : "No Image";
            }
        }
        public static string LABEL_ERROR {
            get {
                return isJapanese ? "エラー" : "Error";
            }
        }
        public static string LABEL_IMAGE {
            get {
                return isJapanese ? "画像" : "Image";
            }
        }




        // ファームウェアアップデートページ表示ラベル
        public static string LABEL_FIRMWARE_INFORMAITON {
            get {
                return isJapanese ? "ファームウェア情報" : "Firmware information";
            }
        }
        public static string LABEL_LATEST_TYPE {
            get {
                return isJapanese ? "モデル" : "Model";
            }
        }
        public static string LABEL_LATEST_VERSION {
            get {
                return isJapanese ? "バージョン" : "Version";
            }
        }
        public static string LABEL_DATE {
            get {
                return isJapanese ? "更新日" : "Updated";
            }
        }
        public static string LABEL_SIZE {
            get {
                return isJapanese ? "ファイルサイズ" : "Size";
            }
        }
        public static string LABEL_RECEIVE_ERROR {
            get {
                return isJapanese ? "受信エラー" : "Receive Error" ;
            }
        }
        public static string LABEL_UPGRADE_OVER_INTERNET {
            get {
                return isJapanese ? "インターネット上の最新ファームウェアのインストール" : "Installing the latest firmware released on the internet site";
            }
        }
        public static string LABEL_UPGRADE_FROM_FILE {
            get {
                return isJapanese ? "更新ファイルを使用してファームウェアをインストール" : "Installing the firmware using an update file";
            }
        }
        public static string LABEL_CHECK_VERSION_AT_LOGON {
            get {
                // Only the English text is split over two lines, to fit the same control width as
                // the shorter Japanese text.
                return isJapanese ? "情報の自動確認" : "Check information" + NEW_LINE + "automatically";
            }
        }
        public static string LABEL_NOTICE_UPGRADE {
            get {
                // Each language gives three sentences joined by NEW_LINE, so the text shows as
                // three lines in either language.
                return isJapanese ? "インターネットに接続できない場合は、本機能を使用してください。" + NEW_LINE +
                     "本機能を使用するには、ファームウェアの更新ファイルが必要です。" + NEW_LINE +
                     "更新ファイルをご希望の場合は、購入代理店にお問い合わせください。" :
                     "Use this function if the PC cannot access to the Internet." + NEW_LINE +
                     "The update file is necessary for this function." + NEW_LINE +
                     "Please contact distributor to get update file.";
            }
        }
        /// <summary>
        /// The model labels are the same in both languages. Each is the set of models listed in
        /// APPLICATION_NAME, with or without "+".
        /// </summary>
        public static string LABEL_MODEL_70S {
            get {
                return "70S";
            }
        }
        public static string LABEL_MODEL_70R {
            get {
                // Puts three model names into one label, separated by single spaces.
                // LABEL_MODEL_70RP does the same with '+' after each name.
                return "70R 19S 19R";
            }
        }
        public static string LABEL_MODEL_70SP {
            get {
                return "70S+";
            }
        }
        public static string LABEL_MODEL_70RP {
            get {
                return "70R+ 19S+ 19R+";
            }
        }

        // 操作状態表示ラベル
        public static string STATUS_RECEIVING {
            get {
                // The statuses for an operation in progress end in " ..." in both languages, while
                // STATUS_COMPLETE does not.
                return isJapanese ? "受信中 ..." : "Receiving ...";
            }
        }
        public static string STATUS_SENDING {
            get {
                return isJapanese ? "送信中 ..." : "Sending ...";
            }
        }
        public static string STATUS_SAVING {
            get {
                return isJapanese ? "保存中 ..." : "Saving ...";
            }
        }
        public static string STATUS_LOADING {
            get {
                return isJapanese ? "読込中 ..." : "Loading ...";
            }
        }
        public static string STATUS_DOWNLOADING {
            get {
                return isJapanese ? "ダウンロード中 ..." : "Downloading ...";
            }
        }
        /// <summary>
        /// This and STATUS_DOWNLOADING2 both return STATUS_DOWNLOADING. They exist as separate
        /// names only for separate uses.
        /// </summary>
        public static string STATUS_DOWNLOADING1 {
            get {
                return STATUS_DOWNLOADING;
            }
        }
        public static string STATUS_DOWNLOADING2 {
            get {
                return STATUS_DOWNLOADING;
            }
        }
        public static string STATUS_CHECKING {
            get {
                return isJapanese ? "確認中 ..." : "Checking ...";
            }
        }
        public static string STATUS_COMPLETE {
            get {
                return isJapanese ? "完了" : "Completed";
            }
        }
        public static string STATUS_LOADING_FILE {
            get {
                return isJapanese ? "ファイル読込中 ..." : "Loading File ...";
            }
        }

        public static string STATUS_CHANGING_UPGRADE_MODE {
            get {
                return isJapanese ? "更新モード 切替中 ..." : "Changing to Upgrade Mode ...";
            }
        }

        public static string STATUS_UPGRADING {
            get {
                return isJapanese ? "ファームウェア更新中 ..." : "Upgrading Firmware ...";
            }
        }

        public static string STATUS_UPGRADING_INSTRUCTION {
            get {
                return isJapanese ? "内蔵取扱説明書データ更新中 ..." : "Upgrading Instruction Manual ...";
            }
        }
        public static string STATUS_UPGRADING_BLEMODULE {
            get {
                return isJapanese ? "BLEモジュール更新中 ..." : "Upgrading BLE Module ...";
            }
        }


        public static string STATUS_UPDATING {
            get {
                // The Japanese text separates its two parts with a full-width space, and the
                // English with two ASCII spaces.
                return isJapanese ? "アップデート中 ...　暫くお待ち下さい。" : "Updating ...  Please wait.";
            }
        }

        public static string STATUS_FAILED_UPGRADING {
            get {
                return isJapanese ? "ファームウェア更新に失敗しました" : "Failed to Upgrade Firmware";
            }
        }

        public static string STATUS_GETTING_INFORMATION {
            get {
                return isJapanese ? "更新情報取得中 ..." : "Getting Update Information ...";
            }
        }

        public static string STATUS_CANNOT_GET_INFORMATION {
            get {
                return isJapanese ? "更新情報の取得に失敗しました" : "Update Information Can Not Be Gotten.";
            }
        }

        public static string STATUS_UPGRADE_COMPLETED {
            get {
                return isJapanese ? "ファームウェアの更新が完了しました" : "Firmware Upgrade Was Completed.";
            }
        }



        public static String TITLE_OPEN_FILE {
            get {
                // The file dialog titles are localised. The message-box helpers below, by
                // contrast, default to APPLICATION_BASE_NAME as their title, which is the same
                // text in both languages.
                return isJapanese ? "ファイルを開く" : "Open Setting File";
            }
        }
        public static String TITLE_SAVE_FILE {
            get {
                return isJapanese ? "ファイルに保存" : "Save Setting File";
            }
        }
        public static String TITLE_OVERWRITE {
            get {
                // Used as the caption by ShowOverwriteDialog.
                return isJapanese ? "上書き保存" : "Overwrite";
            }
        }

        /// <summary>
        /// The file name goes after a blank line, below the question. Callers should overwrite only
        /// when the result is DialogResult.OK.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowOverwriteDialog(String fileName) {
            // Reads MESSAGE_OVERWRITE_FILE and TITLE_OVERWRITE at call time, so the dialog follows
            // the current language. For "a.dat" in English, the box shows "File already exists.
            // Overwrite?", a blank line, then "a.dat", with OK and Cancel buttons and the
            // exclamation icon.
            return System.Windows.Forms.MessageBox.Show(
                MESSAGE_OVERWRITE_FILE + NEW_LINE + NEW_LINE + fileName,
                TITLE_OVERWRITE,
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
        }



        /////////////////////////
        // MessageBox表示関数 API for other class

        public static System.Windows.Forms.DialogResult ShowInformationMessage(String message, String title = APPLICATION_BASE_NAME) {
            // The title is APPLICATION_BASE_NAME unless the caller passes another, and that
            // default does not change with the language. Asterisk is the same value as
            // MessageBoxIcon.Information.
            return System.Windows.Forms.MessageBox.Show(
                message, title,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Returns true only for OK. Cancel, Esc or closing the box all give false, so callers
        /// treat anything but OK as a refusal.
        /// </summary>
        public static Boolean ShowQuestionMessage(String message, String title = APPLICATION_BASE_NAME) {
            // Same icon and default title as ShowInformationMessage. The only difference is the
            // added Cancel button and the conversion of the result to a Boolean.
            return System.Windows.Forms.MessageBox.Show(
                message, title,
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Asterisk).Equals(System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Hand is the same value as MessageBoxIcon.Error.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowErrorMessage(String message, String title = APPLICATION_BASE_NAME) {
            // Only the icon separates this from ShowInformationMessage. Both have a single OK
            // button and the same default title.
            return System.Windows.Forms.MessageBox.Show(
                message, title,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Hand);
        }





        /////////////////////////
        // メッセージ取得 API for other class

        // Message
        public static String MESSAGE_DIFFERENT_MODEL {
            get {
                // Both languages give a statement, a blank line and then a question. The first
                // sentence is the same as in MESSAGE_OVERWRITE_SPLICER_SETTINGS_DIFFERENT_MODEL.
                return isJapanese ?
                    "異なる機種の融着機が接続されました。" + NEW_LINE + NEW_LINE + "開いているデータを保存しますか？" :
                    "Different model of splicer was connected." + NEW_LINE + NEW_LINE + "Do you save the opend data?";
            }
        }

        // ファイル保存時のメッセージ
        public static String MESSAGE_OVERWRITE_FILE { 
            get {
                // Contains no NEW_LINE. ShowOverwriteDialog adds the blank line and the file name
                // after it.
                return isJapanese ?
                    "ファイルが既に存在します。上書きしますか？" :
                    "File already exists. Overwrite?";
            } 
        } 

        // 設定を工場出荷時に置き換えて良いかどうかのメッセージ
        public static String MESSAGE_RESET_ALL_PARAMETER {
            get {
                return isJapanese ?
                    "全ての設定データは工場出荷値に変更されます." + NEW_LINE + NEW_LINE + "よろしいですか？" :
                    "All parameters in this mode will be reset to original factory values." + NEW_LINE + NEW_LINE + "Is it OK?";
            }
        }

        // 融着機に転送して良いかどうかのメッセージ
        public static String MESSAGE_OVERWRITE_SPLICER_SETTINGS {
            get {
                return isJapanese ? 
                    "融着接続機の設定を上書きしますか？" : 
                    "Overwrite settings of the splicer?";
            }
        }

        // 融着機と異なる機種のデータを別機種の融着機に転送して良いかどうかのメッセージ
        public static String MESSAGE_OVERWRITE_SPLICER_SETTINGS_DIFFERENT_MODEL {
            get {
                // Joins the first sentence of MESSAGE_DIFFERENT_MODEL with the question of
                // MESSAGE_OVERWRITE_SPLICER_SETTINGS. Both are copied as literals rather than read
                // from those getters, so an edit to either must be repeated here to keep them
                // matching.
                return isJapanese ?
                    "異なる機種の融着機が接続されました。" + NEW_LINE + NEW_LINE + "融着接続機の設定を上書きしますか？" :
                    "Different model of splicer was connected." + NEW_LINE + NEW_LINE + "Overwrite settings of the splicer?";
            }
        }

        // 融着機にエラーログが存在している場合のメッセージ
        public static string MESSAGE_ERROR_DATA_EXIST {
            get {
                return isJapanese ? 
                    "エラー情報が融着接続機に記録されています。" + NEW_LINE + NEW_LINE + "内容を取得しますか？" :
                    "There is error data in the memory of the splicer." + NEW_LINE + NEW_LINE + "Do you download the data?";
            }
        }

        // 融着接続機に記録されているエラーデータを全て削除しますか？
        public static string MESSAGE_REMOVE_ALL_ERROR_DATA {
            get {
                return isJapanese ?
                    "融着接続機に記録されているエラーデータを全て削除しますか？" :
                    "Do you remove all of error data in the splicer?";
            }
        }

        // 新しいPCソフトウェアが見つかった
        public static string MESSAGE_NEW_PC_APPLICATION_FOUND {
            get { 
                return isJapanese ?
                    "\"" + APPLICATION_BASE_NAME + "\"" + "の新しいバージョンが見つかりました.":
                    "Newer version of \"" + APPLICATION_BASE_NAME + "\" is found.";
            }
        }

        // ファームウェアは最新です
        public static string MESSAGE_FIRMWARE_UP_TO_DATE {
            get {
                return isJapanese ?
                "ファームウェアは最新です.":
                "The firmware of the splicer is up to date.";
            }
        }
        // 新しいファームウェアが見つかった
        public static string MESSAGE_NEW_FIRMWARE_FOUND {
            get {
                return isJapanese ?
                "融着接続機のファームウェアの新しい更新があります.":
                "New version of firmware for splicers is available now.";
            }
        }
        // 新しい内蔵取扱説明書
        public static string MESSAGE_NEW_INSTRUCTION_FOUND {
            get {
                return isJapanese ?
                "内蔵取扱説明書の新しいデータがあります.":
                "New instcution manual data is available now.";
            }
        }
        // 新しいファームウェアが見つかった ー 更新しますか？
        public static string MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK( string model) {
            // A method rather than a property, because the model is inserted into the sentence.
            // For "70S", the English text starts "New version of firmware for splicers ( 70S ) is
            // available now.", followed by a blank line and the question. A null model is
            // concatenated as an empty string, which leaves "(  )".
            return isJapanese ?
            "融着接続機 ( " + model + " ) のファームウェアの新しい更新があります." + NEW_LINE + NEW_LINE + "新しいファームウェアをインストールしますか." :
            "New version of firmware for splicers ( " + model + " ) is available now." + NEW_LINE + NEW_LINE + "Do you install the new firmware?";
        }

        // 更新を開始します
        public static string MESSAGE_START_UPGRADE {
            get {
                // The English text is the first sentence of MESSAGE_BEFORE_FIRMWARE_UPGRADE. That
                // message adds a blank line and a warning about the USB cable.
                return isJapanese ?
                "ファームウェアの更新を開始します.":
                "The firmware upgrade will start.";
            }
        }

        // 更新を開始します 切り替え中には通信ケーブルを抜かないで下さい
        public static string MESSAGE_BEFORE_FIRMWARE_UPGRADE {
            get {
                return isJapanese ?
                "ファームウェア更新を開始します." + NEW_LINE + NEW_LINE + "更新中はUSBケーブルを抜かないでください." :
                "The firmware upgrade will start." + NEW_LINE + NEW_LINE + "Do not disconnect the USB cable during upgrading.";
            }
        }

        // 更新中です 完了するまで抜かないで下さい
        public static string MESSAGE_UPGRADING {
            get {
                // Both texts name the application as plain words, not through
                // APPLICATION_BASE_NAME, so a change to that constant does not reach this message.
                return isJapanese ?
                "ファームウェア更新中です." + NEW_LINE + NEW_LINE + "更新が完了してからData Connectionを終了してください." :
                "The upgrade is in execution." + NEW_LINE + NEW_LINE + "Close Data Connection after the upgrade is completed.";
            }
        }

        // 更新が完了しました
        public static string MESSAGE_UPDATE_SUCCEED {
            get {
                return isJapanese ?
                "ファームウェアの更新が完了しました.":
                "Firmware update is Completed.";
            }
        }
        // 現在のバージョンと最新のバージョンの件
        public static string MESSAGE_COMPARE_VERSION( String newVersion, String currentVersion) {
            // newVersion is the first parameter, but currentVersion is printed first. For
            // newVersion "B" and currentVersion "A", the English text reads "...present firmware :
            // A", a blank line, "...new firmware : B", a blank line, then the closing sentence.
            // Swapping the arguments at a call site swaps the versions shown.
            return isJapanese ?
            "現在のファームウェアのバージョン : " + currentVersion + NEW_LINE + NEW_LINE +
            "最新のファームウェアのバージョン : " + newVersion + NEW_LINE + NEW_LINE +
            "ファームウェアはすでに最新です." :
            "The version of the present firmware : " + currentVersion + NEW_LINE + NEW_LINE +
            "The version of the new firmware : " + newVersion + NEW_LINE + NEW_LINE +
            "The firmware has already been updated with the latest version.";
        }
        // 現在のバージョンと最新のバージョンの件　ー　更新しますか
        public static string MESSAGE_COMPARE_VERSION_AND_ASK(String newVersion, String currentVersion) {
            // Same parameter order and the same first three lines as MESSAGE_COMPARE_VERSION.
            // Three NEW_LINE values then put two blank lines before the question.
            return isJapanese ?
            "現在のファームウェアのバージョン : " + currentVersion + NEW_LINE + NEW_LINE +
            "最新のファームウェアのバージョン : " + newVersion + NEW_LINE + NEW_LINE +
            "既に最新のファームウェアがインストールされています." + NEW_LINE + NEW_LINE + NEW_LINE +
            "続行しますか?" :
            "The version of the present firmware : " + currentVersion + NEW_LINE + NEW_LINE +
            "The version of the new firmware : " + newVersion + NEW_LINE + NEW_LINE +
            "The firmware has already been updated with the latest version." + NEW_LINE + NEW_LINE + NEW_LINE +
            "Do you install the firmware anyway?";
        }

        // 融着接続機の機種が違う場合 続行していいか
        public static string MESSAGE_DIFFERENT_MODEL_AND_ASK() {
            // Its first sentence in each language matches ERROR_DIFFERENT_MODEL. This form adds a
            // blank line and a question, and it is a method that takes no parameters.
            return isJapanese ?
            "機種が異なります." + NEW_LINE + NEW_LINE + "続行しますか?":
            "Splicer Model Error." + NEW_LINE + NEW_LINE + "Do you install the firmware anyway?";
        }

        // BLEモジュールデータの書き込みに失敗しました.
        public static string MESSAGE_FAILED_UPGRADING_BLEMODULE {
            get {
                return isJapanese ?
                "BLEモジュールデータの書き込みに失敗しました.":
                "Writing BLE module data was failed.";
            }
        }

        // 古いファームウェアだと問題が発生します
        public static string MESSAGE_WARN_OLD_FIRMWARE {
            get {
                // Both languages split the text into three parts separated by blank lines, and the
                // last part is the question.
                return isJapanese ?
                "古いバージョンのファームウェアをインストールすると、" + NEW_LINE + NEW_LINE +
                    "融着接続機の動作に問題が発生する可能性があります." + NEW_LINE + NEW_LINE + "続行しますか?" :
                "The old version of firmware may cause." + NEW_LINE + NEW_LINE +
                "some troubles to the splicer." + NEW_LINE + NEW_LINE + "Do you install the firmware anyway?";
            }
        }
        // 更新が完了しました 再起動します
        public static string MESSAGE_UPDATE_SUCCEED_AND_RESTART {
            get {
                // The first part repeats MESSAGE_UPDATE_SUCCEED as a literal, so an edit to either
                // must be made in both.
                return isJapanese ?
                "ファームウェアの更新が完了しました." + NEW_LINE + NEW_LINE + "融着接続機を再起動します.":
                "Firmware update is Completed." + NEW_LINE + NEW_LINE + "Splicer will restart.";
            }
        }

        // 融着接続機のファームウェアを更新しない件
        public static string MESSAGE_UPDATE_SKIPPED_AND_RESTART {
            get {
                // The Japanese text puts the reason before the restart notice. The English text
                // states the restart first and gives the reason on the next line.
                return isJapanese ?
                "ファームウェアの更新をスキップしました." + NEW_LINE + NEW_LINE +
                    "内蔵取扱説明書 または BLEモジュールアップデートのため." + NEW_LINE +
                    "融着接続機を再起動します." :
                "Firmware update is skipped." + NEW_LINE + NEW_LINE +
                    "Splicer will restart" + NEW_LINE + "to update instcution manual or BLE module data.";
            }
        }

        // 取扱説明書のデータの更新が完了しました
        public static string MESSAGE_INSTRUCTION_UPDATED {
            get {
                return isJapanese ?
                "データの更新が完了しました.":
                "Data update is Completed.";
            }
        }

        // BLEモジュールの更新が完了しました 再起動します
        public static string MESSAGE_BLE_UPDATE_SUCCEED_AND_RESTART {
            get {
                // Same layout as MESSAGE_UPDATE_SUCCEED_AND_RESTART, with the BLE module in place
                // of the firmware.
                return isJapanese ?
                "BLEモジュールの更新が完了しました." + NEW_LINE + NEW_LINE + "融着接続機を再起動します.":
                "BLE Module update is Completed." + NEW_LINE + NEW_LINE + "Splicer will restart.";
            }
        }

        // Data Connection を更新しない場合
        public static string MESSAGE_UPDATE_CANCELED {
            get {
                // Quotes APPLICATION_BASE_NAME the same way as MESSAGE_NEW_PC_APPLICATION_FOUND.
                // In English it reads: "Data Connection" was not Updated.
                return isJapanese ?
                "\"" + APPLICATION_BASE_NAME + "\"" + "は更新されていません.":
                "\"" + APPLICATION_BASE_NAME + "\"" + " was not Updated.";
            }
        }

        // 更新すると最新のファームウェアが消える
        public static string MESSAGE_NEWER_FIRMWARE_APPLIED {
            get {
                return isJapanese ?
                "融着接続機にはより新しいファームウェアが適用されています." + NEW_LINE + NEW_LINE + "続行しますか.":
                "Newer firmware is applied to splicer." + NEW_LINE + NEW_LINE + "Continue ?";
            }
        }


        // BLEモジュールの更新方式が違う機種の場合
        public static string MESSAGE_CANT_UPGRADE_BLEMODULE {
            get {
                return isJapanese ?
                "BLEモジュール更新に問題があります." + NEW_LINE + NEW_LINE + "基板を交換して下さい.":
                "Can't upgrad the BLE module." + NEW_LINE + NEW_LINE + "Please replace the board.";
            }
        }

        // 融着接続機が接続されている場合にDataConnectionを更新する
        public static string MESSAGE_UPDATE_ITSSELF {
            // Only the English text names APPLICATION_NAME. The Japanese text refers to the
            // software generically.
            get {
                return isJapanese ?
                "本ソフトウェアの更新を行います。"  + NEW_LINE + NEW_LINE +
                "融着接続機のファームウェアはインストールされません。":
                "\"" + APPLICATION_NAME + "\"" + " will update itself." + NEW_LINE + NEW_LINE +
                "The firmware of the splicer will not be upgraded at this time,";
            }
        }

        // success
        public static string MESSAGE_SUCCESS {
            get {
                // MESSAGE_SUCCESS and MESSAGE_FAILURE return single result words with no
                // punctuation in either language.
                return isJapanese ?
                "成功": "success";
            }
        }

        // failure
        public static string MESSAGE_FAILURE {
            get {
                return isJapanese ?
                "失敗": "failure";
            }
        }
        public static string MESSAGE_MEMORY_NONE {
            get {
                return isJapanese ?
                "データがありません." : "No data in memory.";
            }
        }
        public static string MESSAGE_MEMORY_NO {
            get {
                return isJapanese ?
                "メモリ番号" : "Memory No.";
            }
        }



        /////////////////////////
        // Warning API for other class

        // エラー種別
        public static String ERROR_FILE_CANNOT_OPEN(String filename) {
            // Quotes the file name in both languages. For "a.dat", the English text is: Can not
            // open "a.dat". A null name gives a pair of empty quotes, since C# string
            // concatenation treats null as empty.
            return isJapanese ?
                "\"" + filename + "\"" + " を読み込めません。 " :
                "Can not open \"" + filename + "\".";
        }
        public static string ERROR_SPLICER_NOT_CONNECTED {
            get {
                return isJapanese ?
                "融着接続機が接続されていません." : "The splicer is not connected.";
            }
        }
        public static string ERROR_SPLICER_NOT_READY {
            get {
                // Two lines: the generic communication error, then a hint.
                // ERROR_SPLICER_NOT_READY2 repeats the same first line, numbers this hint and adds
                // a second one.
                return isJapanese ?
                "通信エラー" + NEW_LINE + "融着接続機の画面を\"準備OK\"にしてください." :
                "Communication Error" + NEW_LINE + "Splicer may not be in ready state.";
            }
        }
        public static string ERROR_SPLICER_NOT_READY2 {
            get {
                return isJapanese ?
                "通信エラー" + NEW_LINE + "①融着接続機の画面を\"準備OK\"にしてください." + NEW_LINE +"②融着接続機のファームウェアバージョンが最新かどうか確認してください." :
                "Communication Error" + NEW_LINE + "1.Splicer may not be in ready state." + NEW_LINE +
                    "2.Please confirm whether the splicer firmware version is the newest or not.";
            }
        }
        public static string ERROR_COMMUNICATION {
            get {
                // The same pair of texts opens ERROR_SPLICER_NOT_READY and
                // ERROR_SPLICER_NOT_READY2, where it is written as literals rather than read from
                // here.
                return isJapanese ?
                "通信エラー" : "Communication Error";
            }
        }
        public static string ERROR_CONNECTION_BUSY {
            get {
                return isJapanese ?
                "データ通信中です.": "Wait while transferring data.";
            }
        }
        public static string ERROR_DIFFERENT_MODEL {
            get {
                return isJapanese ?
                "機種が異なります.": "Splicer Model Error.";
            }
        }
        public static string ERROR_FILE_NOT_PROPER {
            get {
                return isJapanese ?
                "適切なファイルを選択してください.": "Select proper file.";
            }
        }
        public static string ERROR_NOT_NUMERIC {
            get {
                return isJapanese ?
                "数値を入力してください.": "Input numeric data.";
            }
        }
        public static string ERROR_INDEX_RANGE_ERROR {
            get {
                return isJapanese ?
                "数値が範囲外です.": "Index Range Error.";
            }
        }
        /// <summary>
        /// The count is formatted into both languages. For example, 20 gives "20文字以内で入力してください." or
        /// "Input Within 20 characters.".
        /// </summary>
        public static string ERROR_STRING_LENGTH(int length) {
            return isJapanese ?
                length.ToString() + "文字以内で入力してください." : 
                "Input Within " + length.ToString() +" characters.";
        }
        public static string ERROR_NO_DATA {
            get {
                return isJapanese ?
                "データがありません.": "Not input data.";
            }
        }

        public static string ERROR_NETWORK_CONNECTION {
            get {
                return isJapanese ?
                "インターネットに接続できません.": "Cannot connect to the Internet site.";
            }
        }
        public static string ERROR_GETTING_INFORMATION {
            get {
                return isJapanese ?
                "更新情報を取得できません.": "Cannot get the update information.";
            }
        }
        public static string ERROR_FILE_DOWNLOAD { 
            get {
                return isJapanese ?
                "ダウンロード中にエラーが発生しました.": "Error occurred during download.";
            }
        }
        public static string ERROR_FILE_EXTRACT {
            get {
                return isJapanese ?
                "ファイルの展開中にエラーが発生しました.": "An Error occuerrd while extracting the file.";
            }
        }
        public static string ERROR_VERSION_MISMATCH {
            get {
                return isJapanese ?
                "ファームウェアのバージョンが一致しません.": "Version mismatch of firmware was found.";
            }
        }

        // 取扱説明書の更新に失敗しました．
        public static string ERROR_FAILED_UPGRADING_INSTRUCTION {
            get {
                return isJapanese ?
                "データの書き込みに失敗しました.": "Writing data was failed.";
            }
        }

        // ファームウェアの取得に失敗しました．
        public static string ERROR_FAILED_GETTING_FIRMWARE {
            get {
                return isJapanese ?
                "ファームウェアの取得に失敗しました.": "Getting firmware was failed.";
            }
        }

        // 更新モードへの移行に失敗しました．
        public static string ERROR_REQUEST_UPGRADE_MODE {
            get {
                return isJapanese ?
                "更新モードへの移行に失敗しました.": "Changing to update mode was failed.";
            }
        }

        // ファームウェアの更新に失敗しました．
        public static string ERROR_FAILED_UPGRADING_FIRMWARE {
            get {
                return isJapanese ?
                "ファームウェアの更新に失敗しました.": "Upgrading firmware was failed.";
            }
        }

        // USB通信エラーにより強制中断しました．
        public static string ERROR_USB_CONNECTION {
            get {
                return isJapanese ?
                "接続エラーにより中断しました.": "Aborted by an connection error.";
            }
        }

        // このバージョンのファームウェアは　アップグレードできない
        public static string ERROR_VERSION_NOT_AVAILABLE {
            get {
                return isJapanese ?
                "このバージョンのファームウェアは対応しておりません.": "This version of firmware is not available.";
            }
        }

        // アドレスマップ入力エラー
        public static string ERROR_CANNOT_INPUT {
            get {
                return isJapanese ?
                "入力できません.": "Cannot input.";
            }
        }

        // motor アドレスマップ入力エラー
        public static string ERROR_INPUT {
            get {
                return isJapanese ?
                "入力エラー": "Input Error.";
            }
        }

        // Configuration Code read
        public static string ERROR_FILE_OPEN {
            get {
                // The English text is the same as ERROR_FILE_NOT_PROPER's, but the Japanese
                // wording differs, so the two getters do not give the same result in Japanese.
                return isJapanese ?
                 "正しいファイルを選択してください.": "Select proper file.";
            }
        }
        public static string ERROR_READ_CONFIG {
            get {
                // ERROR_SERIAL_OR_MODEL gives this same text with " (Serial, Model)" added,
                // written as a separate literal.
                return isJapanese ?
                "コンフィグレーションの読み込み失敗.": "Read Error of Configuration Code.";
            }
        }

        // Configuration Code read
        public static string ERROR_SERIAL_OR_MODEL {
            get {
                return isJapanese ?
                "コンフィグレーションの読み込み失敗. (Serial, Model)": "Read Error of Configuration Code. (Serial, Model)";
            }
        }
        // Configuration Code read
        public static string ERROR_DESCONNECT {
            get {
                // The Japanese text is identical to ERROR_SPLICER_NOT_CONNECTED's, but the English
                // wording differs.
                return isJapanese ?
                "融着接続機が接続されていません.": "Splicer isn't connected.";
            }
        }
        public static string ERROR_UNEXPECTED {
            get {
                return isJapanese ?
                "予期しないエラーが発生しました。" + NEW_LINE + NEW_LINE + "購入代理店にお問い合わせください。" : // 2013/04/04 More descriptive.
                "An unexpected error occurred." + NEW_LINE + NEW_LINE + "Please contact to distributor.";
            }
        }




        /////////////////////////
        // 融着機情報 API for other class
        public static String FormatSplicerInforomation(String modelName, String version, String serialNo) {

            // Starts with the opening marker. Each part that is present appends three spaces, a
            // label and its value, and the closing marker is added last.
            String content = "---";
            // Emptiness is tested with != "", so a null argument counts as present. A null
            // modelName throws at Replace, so it must be passed as "" when unknown. A null version
            // or serialNo adds its label with nothing after it.
            if (modelName != "") {
                // Replaces every lowercase "plus", case-sensitively. For example, "Xplus" becomes
                // "X+", while "XPlus" is left unchanged.
                modelName = modelName.Replace("plus", "+");
                // The label is chosen by isJapanese at this call. Example: in Japanese with "70S",
                // this appends "   モデル： 70S", using a full-width colon.
                content += (isJapanese ? "   モデル： " : "   Model: ") + modelName;
            }
            if (version != "") {
                content += (isJapanese ? "   バージョン： " : "   Version: ") + version;
            }
            // Example with only serialNo "A1" in English: "---   Serial No.: A1   ---".
            if (serialNo != "") {
                content += (isJapanese ? "   シリアルNo.： " : "   Serial No.: ") + serialNo;
            }
            content += "   ---";
            // The result equals "---   ---" only when all three inputs were empty, in either
            // language. In that case an empty string is returned instead of bare dashes. With all
            // three set, the English result reads "---   Model: <model>   Version: <version>
            // Serial No.: <serial>   ---".
            if (content == "---   ---") content = ""; // No information available.
            // Every non-empty result begins with "---" and ends with "   ---", so a caller can
            // test for "" to learn that no information was given.
            return content;
        }

        // Version付きアプリケーション名
        public static String APPLICATION_NAME_WITH_VERSION { get { return APPLICATION_NAME + " [ Version " + System.Windows.Forms.Application.ProductVersion + " ]"; } }
    }

}
