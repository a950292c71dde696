/*
 * Holds every string and font the user sees and picks Japanese or English on each read from one
 * static flag. The flag starts from the current culture and can be forced with
 * OverrideLanguageConfiguration. Error-code descriptions sit in two parallel Hashtables filled by
 * DefineErrorInformation; errorInformationTable finds nothing until that has run. The dialog
 * helpers wrap MessageBox with fixed buttons and icons. A few names and labels also depend on
 * CurrentConfig.isFor61S. Strings are built and fonts created fresh on each call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DATACONNECTION
{
	/// <summary>
	/// 表示文字列格納クラス
	/// </summary>
	public static class FsmText
	{
		#region 定数定義
		/// <summary>
		/// Face names passed to new Font. If a face is not installed, GDI+ uses a default face
		/// instead of failing.
		/// </summary>
		private const string JPN_FONT_NAME = "MS PGothic";
		private const string ENG_FONT_NAME = "Arial";
		/// <summary>
		/// This is read at each use rather than hard-coded, so messages use the platform line break
		/// (CR LF on Windows).
		/// </summary>
		private static string NEW_LINE { get { return System.Environment.NewLine; } }

		/// <summary>
		/// Starts APPLICATION_NAME and is the default title of the message helpers below.
		/// </summary>
		public const string APPLICATION_BASE_NAME = "Data Connection";

		#endregion

		#region プロパティ定義

		/// <summary>
		/// Every text and font getter in this class reads this flag each time it is called, so a
		/// change through OverrideLanguageConfiguration shows up on the next read. Text already
		/// assigned to a control keeps the old language until it is read and assigned again.
		/// </summary>
		public static bool isJapanese {
			// There is no setter here; in the code shown, OverrideLanguageConfiguration is the
			// only way the flag changes.
			get {
				return isJapanese_;
			}
		}

		/// <summary>
		/// Read once when the static field initializer runs, and again each time the fallback
		/// branch of OverrideLanguageConfiguration runs. A culture change between those moments can
		/// therefore give a different default.
		/// </summary>
		private static bool isJapanese_default {
			get {
				// True only when the current culture is exactly Japanese (Japan). Any other
				// culture, including other Japanese-named cultures, gives English.
				return (System.Globalization.CultureInfo.CurrentCulture.EnglishName.Equals("Japanese (Japan)"));
			}
		}

		// default value
		private static bool isJapanese_ = isJapanese_default;

		/// <summary>
		/// ダイアログ背後に残っている画面の更新の際に表示エラーが生じることを避けるための工夫
		/// </summary>
		public static void OverrideLanguageConfiguration(string language)
		{
			// Throws NullReferenceException on a null language. The match ignores case, so
			// "japanese" and "English" are accepted. Any other value, including an empty string,
			// goes back to the culture-based default instead of keeping the current choice.
			switch (language.ToUpper()) {
				case "JAPANESE":
					isJapanese_ = true;
					break;
				case "ENGLISH":
					isJapanese_ = false;
					break;
				// Because this branch reads the culture again, passing any unknown name also
				// undoes an earlier override.
				default:
					isJapanese_ = isJapanese_default;
					break;
			}
		}

		#region Error Information

		/// <summary>
		/// The two tables always hold the same keys, because AddErrorInformation writes both at
		/// once. Lookups are ordinal and case-sensitive, so a code must match its key exactly,
		/// spaces included.
		/// </summary>
		private static Hashtable errorInformationTableEng = new Hashtable();
		/// <summary>
		/// Both tables are static and start empty. Until DefineErrorInformation or
		/// AddErrorInformation has run, every lookup gets null from the Hashtable indexer.
		/// </summary>
		private static Hashtable errorInformationTableJpn = new Hashtable();

		/// <summary>
		/// Returns the live table for the language in effect at the moment of the call. A reference
		/// kept by a caller does not follow a later language change, and changes made through it
		/// alter the shared table.
		/// </summary>
		public static Hashtable errorInformationTable
		{
			get
			{
				// Reads isJapanese on each access, so two accesses can return different tables if
				// the language changes in between.
				if (isJapanese)
					return errorInformationTableJpn;
				else
					return errorInformationTableEng;
			}
		}

		/// <summary>
		/// Uses the indexer rather than Add, so a repeated identifier replaces the earlier texts
		/// instead of throwing. Calling DefineErrorInformation more than once is therefore
		/// harmless.
		/// </summary>
		public static void AddErrorInformation(string identifier, string informationEng, string informationJpn)
		{
			// The English table is written first. A null identifier makes this first assignment
			// throw ArgumentNullException, so neither table changes. Null texts are stored as they
			// are.
			errorInformationTableEng[identifier] = informationEng;
			errorInformationTableJpn[identifier] = informationJpn;
		}

		#endregion

		#endregion

		#region ダイアログ

		// overwrite
		public static DialogResult ShowOverwriteDialog(string fileName)
		{
			// Two line breaks put a blank line between the question and the file name.
			return MessageBox.Show(MESSAGE_OVERWRITE_FILE + NEW_LINE + NEW_LINE + fileName,
				TITLE_OVERWRITE, MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning);
		}

		/// <summary>
		/// The default title has to be a compile-time constant, so it uses APPLICATION_BASE_NAME
		/// rather than the model-specific APPLICATION_NAME.
		/// </summary>
		public static DialogResult ShowInformationMessage(string message, string title = APPLICATION_BASE_NAME)
		{
			// This box has only an OK button, so closing it in any normal way returns OK. The
			// Information icon is the only thing that sets it apart from ShowErrorMessage.
			return MessageBox.Show(message,
				title, MessageBoxButtons.OK,
				MessageBoxIcon.Information);
		}

		/// <summary>
		/// Returns true only for OK. Cancel, and closing the box with its close button (which
		/// reports Cancel), both give false.
		/// </summary>
		public static bool ShowQuestionMessage(string message, string title = APPLICATION_BASE_NAME)
		{
			// Asks with OK and Cancel, not Yes and No, and uses the Information icon, so the
			// caller's message is answered by OK or Cancel.
			return MessageBox.Show(message,
				title, MessageBoxButtons.OKCancel,
				MessageBoxIcon.Information).Equals(DialogResult.OK);
		}

		/// <summary>
		/// Same shape as ShowInformationMessage but with the Error icon; with this button set the
		/// result is OK.
		/// </summary>
		public static DialogResult ShowErrorMessage(string message, string title = APPLICATION_BASE_NAME)
		{
			return MessageBox.Show(message,
				title, MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}

		/// <summary>
		/// Builds a one-line summary that includes only the fields that are not empty. For example,
		/// ("A", "1.0", "") gives "---   Model: A   Version: 1.0   ---". When all three are empty
		/// it returns "" instead of a bare frame. A null argument is not equal to "", so it still
		/// adds its label with no value after it.
		/// </summary>
		public static string FormatSplicerInforomation(string modelName, string version, string serialNo)
		{
			// Begins with the opening frame and adds each part with three leading spaces and a
			// label in the current language. In Japanese, ("", "", "12") gives "---   シリアルNo.： 12
			// ---".
			string infomation = "---";

			if (modelName != "")
				infomation += ((isJapanese) ? ("   モデル： ") : ("   Model: ")) + modelName;
			if (version != "")
				infomation += ((isJapanese) ? ("   バージョン： ") : ("   Version: ")) + version;
			if (serialNo != "")
				infomation += ((isJapanese) ? ("   シリアルNo.： ") : ("   Serial No.: ")) + serialNo;
			infomation += "   ---";

			// This is exactly the string left when all three parts were skipped: "---" plus "
			// ---".
			if (infomation == "---   ---")
				return "";

			// Every non-empty result begins with "---" and ends with "   ---", so callers can show
			// it as it is.
			return infomation;
		}

		#endregion

		#region アプリケーション名
		/// <summary>
		/// Selected by CurrentConfig.isFor61S on every read. For example, when that flag is true
		/// this gives "Data Connection For 61S", and otherwise "Data Connection For 62S".
		/// </summary>
		public static string APPLICATION_NAME { get { return APPLICATION_BASE_NAME + ((CurrentConfig.isFor61S) ? (" " + APP_NAME_61S) : (" " + APP_NAME_62S)); } }
		/// <summary>
		/// Adds Application.ProductVersion, read from the assembly, inside square brackets after
		/// the model-specific name. It reads the flag and the language again on every access.
		/// </summary>
		public static string APPLICATION_NAME_WITH_VERSION { get { return (APPLICATION_NAME + " [ Version " + Application.ProductVersion + " ]"); } }
		/// <summary>
		/// These are plain static fields rather than constants, so assigning to them changes
		/// APPLICATION_NAME from then on.
		/// </summary>
		public static string APP_NAME_61S = "For 61S";
		public static string APP_NAME_62S = "For 62S";
		public static string APP_NAME_UNK = "2015.04.17";
		#endregion

		#region エラー表示文字列

		/// <summary>
		/// AddErrorInformation(エラー文字列, 英語表示, 日本語表示)の形式で記入する
		/// </summary>
		public static void DefineErrorInformation()
		{
			// "NOERROR" and "No Error" are separate keys, so both spellings of the no-error code
			// resolve to a description.
			AddErrorInformation("NOERROR", "No Error", "エラーなし");

			// Side-specific codes start with L-, R- or L-R-, with no space after the hyphen. The
			// Japanese texts follow the same pattern with 左-, 右- and 左右-.
			AddErrorInformation("L-R Bad Fiber Position", "L-R Bad Fiber Position", "左右-ファイバセット位置エラー");
			AddErrorInformation("L-Bad Fiber Position", "L-Bad Fiber Position", "左-ファイバセット位置エラー");
			AddErrorInformation("R-Bad Fiber Position", "R-Bad Fiber Position", "右-ファイバセット位置エラー");

			// Each fault is registered once per side or axis and once without a prefix. A code is
			// found only if its exact variant is listed.
			AddErrorInformation("Bad Fiber Position", "Bad Fiber Position", "ファイバセット位置エラー");

			AddErrorInformation("L-R Too Long Fiber", "L-R Too Long Fiber", "左右-ファイバが長すぎます");
			AddErrorInformation("L-Too Long Fiber", "L-Too Long Fiber", "左-ファイバが長すぎます");
			AddErrorInformation("R-Too Long Fiber", "R-Too Long Fiber", "右-ファイバが長すぎます");

			AddErrorInformation("Too Long Fiber", "Too Long Fiber", "ファイバが長すぎます");

			AddErrorInformation("L-R Too Dusty Fiber", "L-R Too Dusty Fiber", "左右-ファイバに汚れがあります");
			AddErrorInformation("L-Too Dusty Fiber", "L-Too Dusty Fiber", "左-ファイバに汚れがあります");
			AddErrorInformation("R-Too Dusty Fiber", "R-Too Dusty Fiber", "右-ファイバに汚れがあります");

			AddErrorInformation("Too Dusty Fiber", "Too Dusty Fiber", "ファイバに汚れがあります");

			// Here the key and the English text differ: the key writes FiberCount as one word
			// while the displayed text has a space. A code must use the joined spelling to be
			// found.
			AddErrorInformation("L-R Mismatch FiberCount", "L-R Mismatch Fiber Count", "左右-心線数が違います");
			AddErrorInformation("L-Mismatch FiberCount", "L-Mismatch Fiber Count", "左-心線数が違います");
			AddErrorInformation("R-Mismatch FiberCount", "R-Mismatch Fiber Count", "右-心線数が違います");

			AddErrorInformation("Mismatch FiberCount", "Mismatch Fiber Count", "心線数が違います");

			// Axis variants put the axis letters directly before the word, with no space or
			// hyphen, as in XYDark. This differs from the L- and R- prefixes above.
			AddErrorInformation("XYDark Back Ground", "XYDark Back Ground", "XY 画面が暗くなっています");
			AddErrorInformation("XDark Back Ground", "XDark Back Ground", "X 画面が暗くなっています");
			AddErrorInformation("YDark Back Ground", "YDark Back Ground", "Y 画面が暗くなっています");

			AddErrorInformation("Dark Back Ground", "Dark Back Ground", "画面が暗くなっています");

			AddErrorInformation("XYCamera Trouble", "XYCamera Trouble", "XY カメラ異常!");
			AddErrorInformation("XCamera Trouble", "XCamera Trouble", "X カメラ異常!");
			AddErrorInformation("YCamera Trouble", "YCamera Trouble", "Y カメラ異常!");

			AddErrorInformation("Camera Trouble", "Camera Trouble", "カメラ異常!");

			// Overrun keys put the motor name directly before "Motor". "Motor Overrun Clamp"
			// places its qualifier after the words, so a code must use that exact order.
			AddErrorInformation("ZLMotor Overrun", "ZLMotor Overrun", "ZL モータオーバーラン");
			AddErrorInformation("ZRMotor Overrun", "ZRMotor Overrun", "ZR モータオーバーラン");
			AddErrorInformation("XMotor Overrun", "XMotor Overrun", "X モータオーバーラン");
			AddErrorInformation("YMotor Overrun", "YMotor Overrun", "Y モータオーバーラン");
			AddErrorInformation("XYMotor Overrun", "XYMotor Overrun", "XY モータオーバーラン");
			AddErrorInformation("Focus XMotor Overrun", "Focus XMotor Overrun", "フォーカスX モータオーバーラン");
			AddErrorInformation("Focus YMotor Overrun", "Focus YMotor Overrun", "フォーカスY モータオーバーラン");
			AddErrorInformation("Motor Overrun Clamp", "Motor Overrun Clamp", "クランプモータオーバーラン");
			// The bare "Motor Overrun" is a key of its own; a prefixed code does not fall back to
			// it.
			AddErrorInformation("Motor Overrun", "Motor Overrun", "モータオーバーラン");
			AddErrorInformation("FCSMotor Overrun", "FCSMotor Overrun", "FCS モータオーバーラン");
			AddErrorInformation("ZMotor Overrun", "ZMotor Overrun", "Z モータオーバーラン");
			AddErrorInformation("Cover FMotor Overrun", "Cover FMotor Overrun", "風防（前）モータオーバーラン");
			AddErrorInformation("Cover RMotor Overrun", "Cover RMotor Overrun", "風防（後）カバーモータオーバーラン");
			AddErrorInformation("HeaterMotor Overrun", "HeaterMotor Overrun", "加熱器モータオーバーラン");

			// This Trouble group has the same motors, key for key, as the Overrun group above. The
			// Japanese texts end in 異常! instead of オーバーラン.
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

			AddErrorInformation("Cover Opend", "Cover Opend", "風防が開いています");

			// From here on, most entries are single codes with no side or axis variants, and the
			// key is also the English text.
			AddErrorInformation("Too Left Arc", "Too Left Arc", "放電位置ズレ左寄り");
			AddErrorInformation("Too Right Arc", "Too Right Arc", "放電位置ズレ右寄り");
			AddErrorInformation("Weak Arc Power", "Weak Arc Power", "放電パワーが弱すぎます");
			AddErrorInformation("Strong Arc Power", "Strong Arc Power", "放電パワーが強すぎます");
			AddErrorInformation("No Arc Discharge", "No Arc Discharge", "異常!放電が飛びません");
			AddErrorInformation("Temperature Sensor NG", "Temperature Sensor NG", "温度センサ値異常!");
			AddErrorInformation("Battery Data NG", "Battery Data NG", "バッテリーデータ異常!");
			AddErrorInformation("Low Battery Voltage", "Low Battery Voltage", "バッテリ残量が減っています!");
			AddErrorInformation("Heater Oven Trouble", "Heater Oven Trouble", "加熱ヒータ温度異常!");
			AddErrorInformation("Communication Error", "Communication Error", "通信エラー");
			AddErrorInformation("Fiber Separated", "Fiber Separated", "ファイバ離れ!");
			AddErrorInformation("Sheath Clamp Error", "Sheath Clamp Error", "シースクランプエラー");
			// These three codes share one Japanese text, so they cannot be told apart in Japanese.
			// The English texts still differ.
			AddErrorInformation("CoverMotor Trouble", "CoverMotor Trouble", "風防開閉トラブル");
			AddErrorInformation("CoverMotor Overrun", "CoverMotor Overrun", "風防開閉トラブル");
			AddErrorInformation("Cover Trouble", "Cover Trouble", "風防開閉トラブル");

			AddErrorInformation("Different Fiber", "Different Fiber", "ファイバ種類が違います");
			AddErrorInformation("No Electrodes", "No Electrodes", "電極棒が装着されていません!");
			AddErrorInformation("Internal Error", "Internal Error", "内部エラー");
			AddErrorInformation("Pressure Sensor NG", "Pressure Sensor NG", "圧力センサ値異常!");
			// The cleave codes list L- and R- before L-R-, the reverse of the groups above. Order
			// does not matter, since each is a separate key.
			AddErrorInformation("L-Cleave Shape NG", "L-Cleave Shape NG", "左-端面形状不良!");
			AddErrorInformation("R-Cleave Shape NG", "R-Cleave Shape NG", "右-端面形状不良!");
			AddErrorInformation("L-R Cleave Shape NG", "L-R Cleave Shape NG", "左右-端面形状不良!");
			AddErrorInformation("Cleave Shape NG", "Cleave Shape NG", "端面形状不良!");
			AddErrorInformation("L-Large Cleave Angle", "L-Large Cleave Angle", "左-端面角大きい!");
			AddErrorInformation("R-Large Cleave Angle", "R-Large Cleave Angle", "右-端面角大きい!");
			AddErrorInformation("L-R Large Cleave Angle", "L-R Large Cleave Angle", "左右-端面角大きい!");
			AddErrorInformation("Large Cleave Angle", "Large Cleave Angle", "端面角大きい!");
			AddErrorInformation("Large Fiber Angle", "Large Fiber Angle", "ファイバ接続角大きい!");
			// Another case where the key and the English text differ: the code is "Arc Discharge
			// Delayed" but the English display is shorter.
			AddErrorInformation("Arc Discharge Delayed", "Arc Delay", "放電遅れ発生!");
			AddErrorInformation("Large Fiber Offset", "Large Fiber Offset", "軸ずれ大きい!");
			AddErrorInformation("Fat Fiber", "Fat Fiber", "太り発生!");
			AddErrorInformation("Thin Fiber", "Thin Fiber", "細り発生!");
			AddErrorInformation("Too Tapering Fiber", "Too Tapering Fiber", "テーパ接続による細り!");
			AddErrorInformation("Bubble In Fiber", "Bubble In Fiber", "気泡発生!");
			AddErrorInformation("High Loss Estimated", "High Loss Estimated", "推定ロス大きい!");
			AddErrorInformation("Large Gap Difference", "Large Gap Difference", "端面不揃い!");
			AddErrorInformation("Heater Not Closed", "Heater Not Closed", "加熱機フタが閉じていません!");
			AddErrorInformation("Dust Burned", "Dust Burned", "ゴミ燃焼発生!");
			AddErrorInformation("Arc Dust", "Arc Dust", "放電汚れ発生!");
			// Registered last and separate from "NOERROR". Its Japanese text ends with an
			// exclamation mark, while the NOERROR text does not.
			AddErrorInformation("No Error", "No Error", "エラーなし!");
		}
		#endregion

		#region メニュー
		/// <summary>
		/// Each text getter is a conditional on isJapanese that runs on every read; no value is
		/// cached.
		/// </summary>
		public static string MENU_CAPTION_SETTING { get { return (isJapanese) ? ("設定") : ("Setting"); } }
		/// <summary>
		/// The ampersand marks the following letter as the keyboard mnemonic. The same letter is
		/// used in both languages.
		/// </summary>
		public static string MENU_CAPTION_HELP { get { return (isJapanese) ? ("ヘルプ(&H)") : ("Help(&H)"); } }
		public static string MENU_CAPTION_MODEL_SELECT { get { return (isJapanese) ? ("機種選択") : ("Model Select"); } }

		public static string MENU_CAPTION_INSTRUCTION { get { return (isJapanese) ? ("取扱説明書(&I)") : ("Instruction(&I)"); } }

		/// <summary>
		/// Each font getter creates a new Font on every call. Font is IDisposable, so the caller
		/// owns the instance it receives. Japanese text uses a bold face one to four points smaller
		/// than the English face.
		/// </summary>
		public static Font FONT_TAB_CAPTION { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 12, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 13)); } }
		public static string TAB_CAPTION_LIVE_VIDEO { get { return (isJapanese) ? ("モニタ") : ("Live Video"); } }
		public static string TAB_CAPTION_MEMORY { get { return (isJapanese) ? ("メモリ") : ("Memory"); } }
		public static string TAB_CAPTION_SPLICE_RESULT { get { return (isJapanese) ? ("接続結果") : ("Splice Result"); } }
		public static string TAB_CAPTION_CAMERA_IMAGE { get { return (isJapanese) ? ("画像") : ("Camera Image"); } }
		/// <summary>
		/// Differs from MENU_CAPTION_SETTING only in English, where it is plural; the Japanese text
		/// is the same.
		/// </summary>
		public static string TAB_CAPTION_SETTING { get { return (isJapanese) ? ("設定") : ("Settings"); } }
		public static string TAB_CAPTION_SPLICE_MODE { get { return (isJapanese) ? ("接続モード") : ("Splice Mode Settings"); } }
		public static string TAB_CAPTION_HEAT_MODE { get { return (isJapanese) ? ("加熱モード") : ("Heater Mode Settings"); } }
		public static string TAB_CAPTION_UTILITY { get { return (isJapanese) ? ("その他の設定") : ("Other Settings"); } }
		public static string TAB_CAPTION_CONFIG_CODE { get { return (isJapanese) ? ("コンフィグコード") : ("Configuration Code"); } }
		public static string TAB_CAPTION_ERROR_REPORT { get { return (isJapanese) ? ("エラー報告") : ("Error Report"); } }
		public static string TAB_CAPTION_UPDATE { get { return (isJapanese) ? ("ファームウェアの更新") : ("Firmware Update"); } }

		/// <summary>
		/// Context-menu texts. MENU_SAVE_AS ends with " ..." only in English.
		/// </summary>
		public static string MENU_COPY_TO_CLIPBOARD { get { return (isJapanese) ? ("クリップボードにコピー") : ("Copy to the clipboard"); } }
		public static string MENU_SAVE_AS { get { return (isJapanese) ? ("名前を付けて保存") : ("Save as ..."); } }
		public static string MENU_COPY { get { return (isJapanese) ? ("コピー") : ("Copy"); } }
		public static string MENU_CUT { get { return (isJapanese) ? ("切り取り") : ("Cut"); } }
		public static string MENU_CLEAR { get { return (isJapanese) ? ("クリア") : ("Clear"); } }
		public static string MENU_CLEAR_ALL { get { return (isJapanese) ? ("全てクリア") : ("Clear all"); } }
		#endregion

		#region ボタン

		/// <summary>
		/// FONT_BUTTON_DEFAULT and FONT_BUTTON_MIDDLE are the same in Japanese, 10pt bold. They
		/// differ only in the English size, 11 against 12.
		/// </summary>
		public static Font FONT_BUTTON_DEFAULT { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 10, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 11)); } }
		public static Font FONT_BUTTON_MIDDLE { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 10, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 12)); } }
		/// <summary>
		/// This is the only button font that is bold in English, so it is bold in both languages.
		/// </summary>
		public static Font FONT_BUTTON_CHECK { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 10, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 11, FontStyle.Bold)); } }
		/// <summary>
		/// The sheet key fonts do not depend on the language setting.
		/// </summary>
		public static Font FONT_BUTTON_SHEET_KEY { get { return (new Font("Times New Roman", 11, FontStyle.Bold | FontStyle.Italic)); } }
		public static Font FONT_BUTTON_SHEET_KEY_LARGE { get { return (new Font("Times New Roman", 14, FontStyle.Bold | FontStyle.Italic)); } }
		/// <summary>
		/// Unlike the other sheet key fonts, the arrow font is not italic and is much larger, at
		/// 20pt.
		/// </summary>
		public static Font FONT_BUTTON_SHEET_KEY_ARROW { get { return (new Font("Times New Roman", 20, FontStyle.Bold)); } }

		public static string BUTTON_START_VIDEO { get { return (isJapanese) ? ("画像表示開始") : ("Start Live Video"); } }
		public static string BUTTON_STOP_VIDEO { get { return (isJapanese) ? ("画像表示終了") : ("Stop Live Video"); } }
		public static string CHECKBOX_ROTATE { get { return (isJapanese) ? ("反転") : ("Rotate"); } }
		public static string BUTTON_DOWNLOAD { get { return (isJapanese) ? ("受信") : ("Download"); } }
		public static string BUTTON_UPLOAD { get { return (isJapanese) ? ("送信") : ("Upload"); } }
		public static string BUTTON_SAVE { get { return (isJapanese) ? ("ファイルに保存") : ("Save File"); } }
		public static string BUTTON_OPEN { get { return (isJapanese) ? ("ファイルの読込") : ("Open File"); } }
		public static string BUTTON_DOWNLOAD_ALL { get { return (isJapanese) ? ("全設定を受信") : ("Download All Settings"); } }
		public static string BUTTON_UPLOAD_ALL { get { return (isJapanese) ? ("全設定を送信") : ("Upload All Settings"); } }
		public static string BUTTON_DOWNLOAD_ALL_MEMORY { get { return (isJapanese) ? ("全メモリを受信") : ("Download All Memories"); } }
		/// <summary>
		/// These aliases always return the same text as the property they forward to, so changing
		/// the target changes both.
		/// </summary>
		public static string BUTTON_SAVE_ALL { get { return (BUTTON_SAVE); } }
		public static string BUTTON_OPEN_ALL { get { return (BUTTON_OPEN); } }
		/// <summary>
		/// The English caption has a space between the dot and XLS; the Japanese caption does not.
		/// </summary>
		public static string BUTTON_EXCEL { get { return (isJapanese) ? (".XLSファイルに保存") : ("Save As . XLS"); } }
		public static string BUTTON_IMAGE_DOWNLOAD { get { return (isJapanese) ? ("画像の受信") : ("Download Images"); } }
		public static string BUTTON_DOWNLOAD_ERROR_DATA { get { return (isJapanese) ? ("全エラーデータの受信") : ("Download All Error Data"); } }
		public static string BUTTON_CREATE_ERROR_REPORT { get { return (isJapanese) ? ("エラー報告ファイルの作成") : ("Create an Error Report"); } }
		/// <summary>
		/// The Japanese caption is much longer than the English one, so a control sized for English
		/// may cut it off.
		/// </summary>
		public static string BUTTON_REMOVE_ALL_ERROR_DATA { get { return (isJapanese) ? ("融着接続機に記録された全エラーデータの削除") : ("Remove All Error Data"); } }

		/// <summary>
		/// Both languages use 16pt here; only the face and the bold style differ.
		/// </summary>
		public static Font FONT_BUTTON_UPGRADE { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 16, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 16)); } }
		public static string BUTTON_UPGRADE_FROM_FILE { get { return (isJapanese) ? ("更新ファイルを使用してインストール") : ("Install using an update file"); } }
		public static string BUTTON_DOWNLOAD_AND_UPGRADE { get { return (isJapanese) ? ("最新ファームウェアのダウンロードとインストール") : ("Download and install latest firmware"); } }
		public static string BUTTON_CHECK_UPDATE { get { return (isJapanese) ? ("ファームウェア情報を手動で確認") : ("Check the firmware information"); } }
		/// <summary>
		/// Forwards to BUTTON_CHECK_UPDATE, so both buttons always show the same caption.
		/// </summary>
		public static string BUTTON_CHECK_UPDATE_2 { get { return (BUTTON_CHECK_UPDATE); } }

		#endregion

		#region ラベル画面文字列

		/// <summary>
		/// Same size and style as FONT_BUTTON_DEFAULT, but each call returns a new instance, so
		/// disposing one does not affect the other.
		/// </summary>
		public static Font FONT_LABEL_DEFAULT { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 10, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 11)); } }
		public static Font FONT_LABEL_INFORMATION { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 10, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 12, FontStyle.Bold)); } }
		public static Font FONT_LABEL_UPGRADE { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 12, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 14)); } }
		public static Font FONT_LABEL_CHECKBOX { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 10, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 12)); } }
		public static Font FONT_LABEL_PANEL_CAPTION { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 12, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 13)); } }
		/// <summary>
		/// Gives exactly the same font as FONT_LABEL_PANEL_CAPTION in both languages, though the
		/// names differ.
		/// </summary>
		public static Font FONT_LABEL_LITTLE { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 12, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 13)); } }
		public static Font FONT_LABEL_MIDDLE { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 14, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 16, FontStyle.Bold)); } }
		/// <summary>
		/// The Japanese label sizes run 10 to 16pt and the English ones 11 to 20pt, so English
		/// labels are always the larger of the two.
		/// </summary>
		public static Font FONT_LABEL_LARGE { get { return (isJapanese) ? (new Font(JPN_FONT_NAME, 16, FontStyle.Bold)) : (new Font(ENG_FONT_NAME, 20, FontStyle.Bold)); } }
		/// <summary>
		/// Always English, whatever the language setting.
		/// </summary>
		public static Font FONT_LABEL_LARGE_ENG { get { return (new Font(ENG_FONT_NAME, 20, FontStyle.Bold)); } }

		/// <summary>
		/// The English connection states are upper case, while the Japanese ones are full
		/// sentences.
		/// </summary>
		public static string LABEL_CONNECT { get { return (isJapanese) ? ("接続されています") : ("CONNECTED"); } }
		/// <summary>
		/// Same text as LABEL_CONNECT. There is no separate wording for upgrade mode.
		/// </summary>
		public static string LABEL_CONNECT_UPGRADE_MODE { get { return (LABEL_CONNECT); } }
		public static string LABEL_DESCONNECT { get { return (isJapanese) ? ("接続されていません") : ("DISCONNECTED"); } }
		public static string LABEL_ERROR_CONNECTION { get { return (isJapanese) ? ("通信エラー") : ("CONNECTION ERROR"); } }
		public static string LABEL_GETTING_INFORMATION { get { return (isJapanese) ? ("情報取得中 ...") : ("GETTING INFORMATION ..."); } }
		public static string LABEL_IMPROPER_MODEL { get { return (isJapanese) ? ("適切でない機種が接続されています") : ("IMPROPER MACHINE IS CONNECTED"); } }
		public static string LABEL_IMPROPER_SERIAL { get { return (isJapanese) ? ("シリアルが違います") : ("SERIAL NUMBER IS DIFFERENT"); } }
		public static string LABEL_IMPROPER_WORD { get { return (isJapanese) ? ("文字が不正です") : ("IMPROPER WORD"); } }
		public static string LABEL_IMPROPER_FORMAT { get { return (isJapanese) ? ("フォーマットが違います") : ("IMPROPER FORMAT"); } }
		/// <summary>
		/// The range is written out as text in both languages and is not built from any constant,
		/// so any change to the accepted range has to be copied here by hand.
		/// </summary>
		public static string LABEL_IMPROPER_DATARANGE { get { return (isJapanese) ? ("入力範囲は2013.01.01～2099.12.31です") : ("RANGE IS BETWEEN 2013.01.01 AND 2099.12.31"); } }

		public static string LABEL_LIVE_VIDEO_CAUTION { get { return (isJapanese) ? ("PCの能力が不足している場合は画像表示をオフにしてください。") : ("Please turn off video if PC's performance is too low to run the program."); } }

		public static string LABEL_SHEET_KEY_PANEL { get { return (isJapanese) ? ("シートキー操作") : ("Sheet Key Operation"); } }

		public static string LABEL_IMAGE_NO { get { return (isJapanese) ? ("画像 No.") : ("Image No."); } }
		public static string LABEL_START_NUM { get { return (isJapanese) ? ("開始 No.") : ("Start No."); } }
		public static string LABEL_END_NUM { get { return (isJapanese) ? ("終了 No.") : ("End No."); } }
		public static string LABEL_SAVED_DATE { get { return (isJapanese) ? ("保存日時") : ("Saved Date"); } }
		/// <summary>
		/// Both branches return the same English text, so this label is the same in every language.
		/// </summary>
		public static string LABEL_NO_IMAGE { get { return (isJapanese) ? ("No Image") : ("No Image"); } }
		public static string LABEL_ERROR { get { return (isJapanese) ? ("エラー") : ("Error"); } }
		public static string LABEL_IMAGE { get { return (isJapanese) ? ("画像") : ("Image"); } }

		public static string LABEL_FIRMWARE_INFORMAITON { get { return (isJapanese) ? ("ファームウェア情報") : ("Firmware information"); } }
		public static string LABEL_LATEST_TYPE { get { return (isJapanese) ? ("モデル") : ("Model"); } }
		public static string LABEL_LATEST_VERSION { get { return (isJapanese) ? ("バージョン") : ("Version"); } }
		public static string LABEL_DATE { get { return (isJapanese) ? ("更新日") : ("Updated"); } }
		public static string LABEL_SIZE { get { return (isJapanese) ? ("ファイルサイズ") : ("Size"); } }
		public static string LABEL_RECEIVE_ERROR { get { return (isJapanese) ? ("受信エラー") : ("Receive Error"); } }
		public static string LABEL_UPGRADE_OVER_INTERNET { get { return (isJapanese) ? ("インターネット上の最新ファームウェアのインストール") : ("Installing the latest firmware released on the internet site"); } }
		public static string LABEL_UPGRADE_FROM_FILE { get { return (isJapanese) ? ("更新ファイルを使用してファームウェアをインストール") : ("Installing the firmware using an update file"); } }
		public static string LABEL_CHECK_VERSION_AT_LOGON { get { return (isJapanese) ? ("ファームウェア情報の自動確認") : ("Check the firmware information automatically"); } }
		/// <summary>
		/// Three sentences joined with NEW_LINE; the Japanese and English versions hold the same
		/// three points in the same order.
		/// </summary>
		public static string LABEL_NOTICE_UPGRADE
		{
			get
			{
				return ((isJapanese) ? ("インターネットに接続できない場合は、本機能を使用してください。" + NEW_LINE + "本機能を使用するには、ファームウェアの更新ファイルが必要です。" + NEW_LINE + "更新ファイルをご希望の場合は、購入代理店にお問い合わせください。") :
					("Use this function if the PC cannot access to the Internet." + NEW_LINE + "The update file is necessary for this function." + NEW_LINE + "Please contact distributor to get update file."));
			}
		}
		/// <summary>
		/// Returns "62S" whenever the 61S flag is false. There is no third value.
		/// </summary>
		public static string LABEL_MODEL_61S { get { return ((CurrentConfig.isFor61S)? ("61S") : ("62S")); } }
		#endregion

		#region ステータス

		/// <summary>
		/// Progress texts end with " ..." in both languages; STATUS_COMPLETE and the failure texts
		/// do not.
		/// </summary>
		public static string STATUS_RECEIVING { get { return (isJapanese) ? ("受信中 ...") : ("Receiving ..."); } }
		public static string STATUS_SENDING { get { return (isJapanese) ? ("送信中 ...") : ("Sending ..."); } }
		public static string STATUS_SAVING { get { return (isJapanese) ? ("保存中 ...") : ("Saving ..."); } }
		public static string STATUS_LOADING { get { return (isJapanese) ? ("読込中 ...") : ("Loading ..."); } }
		public static string STATUS_DOWNLOADING { get { return (isJapanese) ? ("ダウンロード中 ...") : ("Downloading ..."); } }
		/// <summary>
		/// Both variants forward to STATUS_DOWNLOADING and so always show the same text.
		/// </summary>
		public static string STATUS_DOWNLOADING1 { get { return (STATUS_DOWNLOADING); } }
		public static string STATUS_DOWNLOADING2 { get { return (STATUS_DOWNLOADING); } }
		public static string STATUS_CHECKING { get { return (isJapanese) ? ("確認中 ...") : ("Checking ..."); } }
		public static string STATUS_COMPLETE { get { return (isJapanese) ? ("完了") : ("Completed"); } }
		public static string STATUS_LOADING_FILE { get { return (isJapanese) ? ("ファイル読込中 ...") : ("Loading File ..."); } }
		public static string STATUS_CHANGING_UPGRADE_MODE { get { return (isJapanese) ? ("更新モード 切替中 ...") : ("Changing to Upgrade Mode ..."); } }
		public static string STATUS_UPGRADING { get { return (isJapanese) ? ("ファームウェア更新中 ...") : ("Upgrading Firmware ..."); } }
		public static string STATUS_FAILED_UPGRADING { get { return (isJapanese) ? ("ファームウェア更新に失敗しました") : ("Failed to Upgrade Firmware"); } }
		public static string STATUS_GETTING_INFORMATION { get { return (isJapanese) ? ("更新情報取得中 ...") : ("Getting Update Information ..."); } }
		public static string STATUS_CANNOT_GET_INFORMATION { get { return (isJapanese) ? ("更新情報の取得に失敗しました") : ("Update Information Can Not Be Gotten."); } }
		public static string STATUS_UPGRADE_COMPLETED { get { return (isJapanese) ? ("ファームウェアの更新が完了しました") : ("Firmware Upgrade Was Completed."); } }
		#endregion

		#region ダイアログ示文字列

		/// <summary>
		/// TITLE_SAVE_FILE is also the title of the dialog in FileIO.SaveJpgFile, so in English the
		/// JPEG save dialog reads "Save Setting File".
		/// </summary>
		public static string TITLE_OPEN_FILE { get { return (isJapanese) ? ("ファイルを開く") : ("Open Setting File"); } }
		public static string TITLE_SAVE_FILE { get { return (isJapanese) ? ("ファイルに保存") : ("Save Setting File"); } }
		/// <summary>
		/// Used by ShowOverwriteDialog together with MESSAGE_OVERWRITE_FILE.
		/// </summary>
		public static string TITLE_OVERWRITE { get { return (isJapanese) ? ("上書き保存") : ("Overwrite"); } }

		/// <summary>
		/// A double NEW_LINE leaves a blank line between the notice and the question; the messages
		/// below repeat this pattern.
		/// </summary>
		public static string MESSAGE_DIFFERENT_MODEL { get { return (isJapanese) ? ("異なる機種の融着機が接続されました。" + NEW_LINE + NEW_LINE + "開いているデータを保存しますか？") : ("Different model of splicer was connected." + NEW_LINE + NEW_LINE + "Do you save the opend data?"); } }
		public static string MESSAGE_OVERWRITE_FILE { get { return (isJapanese) ? ("ファイルが既に存在します。上書きしますか？") : ("File already exists. Overwrite?"); } }
		public static string MESSAGE_RESET_ALL_PARAMETER { get { return (isJapanese) ? ("全ての設定データは工場出荷値に変更されます." + NEW_LINE + NEW_LINE + "よろしいですか？") : ("All parameters in this mode will be reset to original factory values." + NEW_LINE + NEW_LINE + "Is it OK?"); } }
		public static string MESSAGE_OVERWRITE_SPLICER_SETTINGS { get { return (isJapanese) ? ("融着接続機の設定を上書きしますか？") : ("Overwrite settings of the splicer?"); } }
		public static string MESSAGE_ERROR_DATA_EXIST { get { return (isJapanese) ? ("エラー情報が融着接続機に記録されています。" + NEW_LINE + NEW_LINE + "内容を取得しますか？") : ("There is error data in the memory of the splicer." + NEW_LINE + NEW_LINE + "Do you download the data?"); } }
		public static string MESSAGE_REMOVE_ALL_ERROR_DATA { get { return (isJapanese) ? ("融着接続機に記録されているエラーデータを全て削除しますか？") : ("Do you remove all of error data in the splicer?"); } }
		/// <summary>
		/// The escaped double quotes put the program name in quotes in both languages.
		/// </summary>
		public static string MESSAGE_NEW_PC_APPLICATION_FOUND { get { return (isJapanese) ? ("\"Data Connection\"の新しいバージョンが見つかりました.") : ("Newer version of \"Data Connection\" is found."); } }
		public static string MESSAGE_FIRMWARE_UP_TO_DATE { get { return (isJapanese) ? ("ファームウェアは最新です.") : ("The firmware of the splicer is up to date."); } }
		public static string MESSAGE_NEW_FIRMWARE_FOUND { get { return (isJapanese) ? ("融着接続機のファームウェアの新しい更新があります.") : ("New version of firmware for splicers is available now."); } }
		/// <summary>
		/// The model is inserted as given, between spaces inside the parentheses.
		/// </summary>
		public static string MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK(string model) { return (isJapanese) ? ("融着接続機 ( " + model + " ) のファームウェアの新しい更新があります." + NEW_LINE + NEW_LINE + "新しいファームウェアをインストールしますか.") : ("New version of firmware for splicers ( " + model + " ) is available now." + NEW_LINE + NEW_LINE + "Do you install the new firmware?"); }
		public static string MESSAGE_START_UPGRADE { get { return (isJapanese) ? ("ファームウェアの更新を開始します.") : ("The firmware upgrade will start."); } }
		/// <summary>
		/// The English text begins with the same sentence as MESSAGE_START_UPGRADE and adds the USB
		/// cable warning as a second paragraph.
		/// </summary>
		public static string MESSAGE_BEFORE_FIRMWARE_UPGRADE { get { return (isJapanese) ? ("ファームウェア更新を開始します." + NEW_LINE + NEW_LINE + "更新中はUSBケーブルを抜かないでください.") : ("The firmware upgrade will start." + NEW_LINE + NEW_LINE + "Do not disconnect the USB cable during upgrading."); } }
		public static string MESSAGE_UPGRADING { get { return (isJapanese) ? ("ファームウェア更新中です." + NEW_LINE + NEW_LINE + "更新が完了してからData Connectionを終了してください.") : ("The upgrade is in execution." + NEW_LINE + NEW_LINE + "Close Data Connection after the upgrade is completed."); } }
		public static string MESSAGE_UPDATE_SUCCEED { get { return (isJapanese) ? ("ファームウェアの更新が完了しました.") : ("Firmware update is Completed."); } }
		/// <summary>
		/// The current version is listed before the new one, which is the reverse of the parameter
		/// order.
		/// </summary>
		public static string MESSAGE_COMPARE_VERSION(string newVersion, string currentVersion) { return (isJapanese) ? ("現在のファームウェアのバージョン : " + currentVersion + NEW_LINE + NEW_LINE + "最新のファームウェアのバージョン : " + newVersion + NEW_LINE + NEW_LINE + "ファームウェアはすでに最新です.") : ("The version of the present firmware : " + currentVersion + NEW_LINE + NEW_LINE + "The version of the new firmware : " + newVersion + NEW_LINE + NEW_LINE + "The firmware has already been updated with the latest version."); }
		/// <summary>
		/// Same layout as MESSAGE_COMPARE_VERSION, with the current version first, but it adds
		/// three line breaks and a closing question.
		/// </summary>
		public static string MESSAGE_COMPARE_VERSION_AND_ASK(string newVersion, string currentVersion) { return (isJapanese) ? ("現在のファームウェアのバージョン : " + currentVersion + NEW_LINE + NEW_LINE + "最新のファームウェアのバージョン : " + newVersion + NEW_LINE + NEW_LINE + "既に最新のファームウェアがインストールされています." + NEW_LINE + NEW_LINE + NEW_LINE + "続行しますか?") : ("The version of the present firmware : " + currentVersion + NEW_LINE + NEW_LINE + "The version of the new firmware : " + newVersion + NEW_LINE + NEW_LINE + "The firmware has already been updated with the latest version." + NEW_LINE + NEW_LINE + NEW_LINE + "Do you install the firmware anyway?"); }
		/// <summary>
		/// Declared as a method with no parameters rather than a property, so it is called with
		/// parentheses. The text depends only on the language.
		/// </summary>
		public static string MESSAGE_DIFFERENT_MODEL_AND_ASK() { return (isJapanese) ? ("機種が異なります." + NEW_LINE + NEW_LINE + "続行しますか?") : ("Splicer Model Error." + NEW_LINE + NEW_LINE + "Do you install the firmware anyway?"); }
		public static string MESSAGE_WARN_OLD_FIRMWARE { get { return (isJapanese) ? ("古いバージョンのファームウェアをインストールすると、" + NEW_LINE + NEW_LINE + "融着接続機の動作に問題が発生する可能性があります." + NEW_LINE + NEW_LINE + "続行しますか?") : ("The old version of firmware may cause." + NEW_LINE + NEW_LINE + "some troubles to the splicer." + NEW_LINE + NEW_LINE + "Do you install the firmware anyway?"); } }
		public static string MESSAGE_UPDATE_SUCCEED_AND_RESTART { get { return (isJapanese) ? ("ファームウェアの更新が完了しました." + NEW_LINE + NEW_LINE + "融着接続機を再起動します.") : ("Firmware update is Completed." + NEW_LINE + NEW_LINE + "Splicer will restart."); } }
		public static string MESSAGE_UPDATE_CANCELED { get { return (isJapanese) ? ("\"Data Connection\"は更新されていません.") : ("\"Data Connection\" was not Updated."); } }
		public static string MESSAGE_NEWER_FIRMWARE_APPLIED { get { return (isJapanese) ? ("融着接続機にはより新しいファームウェアが適用されています." + NEW_LINE + NEW_LINE + "続行しますか.") : ("Newer firmware is applied to splicer." + NEW_LINE + NEW_LINE + "Continue ?"); } }
		/// <summary>
		/// Only the English text embeds APPLICATION_NAME, so it changes with the 61S flag. The
		/// Japanese text is fixed.
		/// </summary>
		public static string MESSAGE_UPDATE_ITSSELF { get { return (isJapanese) ? ("本ソフトウェアの更新を行います。" + NEW_LINE + NEW_LINE + "融着接続機のファームウェアはインストールされません。") : ("\"" + APPLICATION_NAME + "\" will update itself." + NEW_LINE + NEW_LINE + "The firmware of the splicer will not be upgraded at this time,"); } }

		/// <summary>
		/// Single words, lower case in English.
		/// </summary>
		public static string MESSAGE_SUCCESS { get { return (isJapanese) ? ("成功") : ("success"); } }
		public static string MESSAGE_FAILURE { get { return (isJapanese) ? ("失敗") : ("failure"); } }
		public static string MESSAGE_MEMORY_NONE { get { return (isJapanese) ? ("データがありません.") : ("No data in memory."); } }
		public static string MESSAGE_MEMORY_NO { get { return (isJapanese) ? ("メモリ番号") : ("Memory No."); } }

		#endregion

		#region エラー表示文字列

		/// <summary>
		/// The file name is shown inside double quotes.
		/// </summary>
		public static string ERROR_FILE_CANNOT_OPEN(string filename) { return (isJapanese) ? ("\"" + filename + "\" を読み込めません。 ") : ("Can not open \"" + filename + "\"."); }
		public static string ERROR_SPLICER_NOT_CONNECTED { get { return (isJapanese) ? ("融着接続機が接続されていません.") : ("The splicer is not connected."); } }
		public static string ERROR_SPLICER_NOT_READY { get { return (isJapanese) ? ("通信エラー" + NEW_LINE + "融着接続機の画面を\"準備OK\"にしてください.") : ("Communication Error" + NEW_LINE + "Splicer may not be in ready state."); } }
		/// <summary>
		/// Japanese numbers the two steps with circled digits; English uses "1." and "2.".
		/// </summary>
		public static string ERROR_SPLICER_NOT_READY2 { get { return (isJapanese) ? ("通信エラー" + NEW_LINE + "①融着接続機の画面を\"準備OK\"にしてください." + NEW_LINE + "②融着接続機のファームウェアバージョンが最新かどうか確認してください.") : ("Communication Error" + NEW_LINE + "1.Splicer may not be in ready state." + NEW_LINE + "2.Please confirm whether the splicer firmware version is the newest or not."); } }
		public static string ERROR_COMMUNICATION { get { return (isJapanese) ? ("通信エラー") : ("Communication Error"); } }
		public static string ERROR_CONNECTION_BUSY { get { return (isJapanese) ? ("データ通信中です.") : ("Wait while transferring data."); } }
		public static string ERROR_DIFFERENT_MODEL { get { return (isJapanese) ? ("機種が異なります.") : ("Splicer Model Error."); } }
		public static string ERROR_FILE_NOT_PROPER { get { return (isJapanese) ? ("適切なファイルを選択してください.") : ("Select proper file."); } }
		public static string ERROR_NOT_NUMERIC { get { return (isJapanese) ? ("数値を入力してください.") : ("Input numeric data."); } }
		public static string ERROR_INDEX_RANGE_ERROR { get { return (isJapanese) ? ("数値が範囲外です.") : ("Index Range Error."); } }
		/// <summary>
		/// For example, 20 gives "Input Within 20 characters." in English and "20文字以内で入力してください." in
		/// Japanese.
		/// </summary>
		public static string ERROR_STRING_LENGTH(int length) { return (isJapanese) ? (length.ToString() + "文字以内で入力してください.") : ("Input Within " + length.ToString() + " characters."); }
		/// <summary>
		/// Same Japanese text as MESSAGE_MEMORY_NONE, but a different English text.
		/// </summary>
		public static string ERROR_NO_DATA { get { return (isJapanese) ? ("データがありません.") : ("Not input data."); } }
		public static string ERROR_NETWORK_CONNECTION { get { return (isJapanese) ? ("インターネットに接続できません.") : ("Cannot connect to the Internet site."); } }
		public static string ERROR_GETTING_INFORMATION { get { return (isJapanese) ? ("更新情報を取得できません.") : ("Cannot get the update information."); } }
		public static string ERROR_FILE_DOWNLOAD { get { return (isJapanese) ? ("ダウンロード中にエラーが発生しました.") : ("Error occurred during download."); } }
		public static string ERROR_FILE_EXTRACT { get { return (isJapanese) ? ("ファイルの展開中にエラーが発生しました.") : ("An Error occuerrd while extracting the file."); } }
		public static string ERROR_VERSION_MISMATCH { get { return (isJapanese) ? ("ファームウェアのバージョンが一致しません.") : ("Version mismatch of firmware was found."); } }
		public static string ERROR_FAILED_GETTING_FIRMWARE { get { return (isJapanese) ? ("ファームウェアの取得に失敗しました.") : ("Getting firmware was failed."); } }
		public static string ERROR_REQUEST_UPGRADE_MODE { get { return (isJapanese) ? ("更新モードへの移行に失敗しました.") : ("Changing to update mode was failed."); } }
		public static string ERROR_FAILED_UPGRADING_FIRMWARE { get { return (isJapanese) ? ("ファームウェアの更新に失敗しました.") : ("Upgrading firmware was failed."); } }
		public static string ERROR_USB_CONNECTION { get { return (isJapanese) ? ("接続エラーにより中断しました.") : ("Aborted by an connection error."); } }
		public static string ERROR_CANNOT_INPUT { get { return (isJapanese) ? ("入力できません.") : ("Cannot input."); } }
		public static string ERROR_INPUT { get { return (isJapanese) ? ("入力エラー") : ("Input Error."); } }
		/// <summary>
		/// Same English text as ERROR_FILE_NOT_PROPER, but a different Japanese wording.
		/// </summary>
		public static string ERROR_FILE_OPEN { get { return (isJapanese) ? ("正しいファイルを選択してください.") : ("Select proper file."); } }
		public static string ERROR_READ_CONFIG { get { return (isJapanese) ? ("コンフィグレーションの読み込み失敗.") : ("Read Error of Configuration Code."); } }
		/// <summary>
		/// ERROR_READ_CONFIG with " (Serial, Model)" added in both languages, written out in full
		/// rather than built from it.
		/// </summary>
		public static string ERROR_SERIAL_OR_MODEL { get { return (isJapanese) ? ("コンフィグレーションの読み込み失敗. (Serial, Model)") : ("Read Error of Configuration Code. (Serial, Model)"); } }
		/// <summary>
		/// Same Japanese text as ERROR_SPLICER_NOT_CONNECTED; only the English wording differs.
		/// </summary>
		public static string ERROR_DESCONNECT { get { return (isJapanese) ? ("融着接続機が接続されていません.") : ("Splicer isn't connected."); } }
		/// <summary>
		/// Built on every read as two paragraphs, like LABEL_NOTICE_UPGRADE.
		/// </summary>
		public static string ERROR_UNEXPECTED
		{
			get
			{
				return ((isJapanese) ? ("予期しないエラーが発生しました。" + NEW_LINE + NEW_LINE + "購入代理店にお問い合わせください。") :
					("An unexpected error occurred." + NEW_LINE + NEW_LINE + "Please contact to distributor."));
			}
		}
		#endregion
	}
}
