/*
 * Holds one parameter's definition: names, type, the modes where it is visible or editable,
 * per-mode value lists in English and Japanese, per-mode initial values and, for numeric types,
 * unit, range and decimal places. It is built either from an XML Parameter element or from a
 * '|'-separated definition line, and CreateElement writes it back as XML. Mode lookups try the
 * exact mode, then ALL_MODE or the model's fiber and sleeve tables from FsmParam, then
 * MODE_DEFAULT. Conversion methods move values between device commands, stored integer codes and
 * display text, scaling numbers by decimalPoint and rendering relative values as minus or plus
 * prefixes around a standard value. The model field, which those FsmParam lookups use as their
 * key, is assigned by the XML constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

namespace DATACONNECTION
{
    /// <summary>
    /// パラメータの定義を保持するクラス
    /// </summary>
    public class ParameterDefinition
    {
        #region 列挙型

        /// <summary>
        /// パラメータの種類を指定する
        /// </summary>
        public enum EnParamType
        {
            /// <summary> 
            /// 文字列 
            /// </summary>
            TYPE_STRING,

            /// <summary>
            ///  列挙 
            /// </summary>
            TYPE_ENUM,

            /// <summary>
            /// 絶対値 
            /// </summary>
            TYPE_ABSOLUTE,

            /// <summary>
            /// 相対値 
            /// </summary>
            TYPE_RELATIVE,

            /// <summary>
            /// 日付 
            /// </summary>
            TYPE_DATE,
            /// <summary>
            /// 入力用キャプション
            /// </summary>
            TYPE_CAPTION,
            /// <summary>
            /// Null値（エラー判定用）
            /// </summary>
            TYPE_NULL
        }
        #endregion

        #region パラメータ

        /// <summary> "Blank"モードを表す文字列 </summary>
        private const string MODE_BLANK = "BLANK";
        /// <summary> "ALL_MODE"モードを表す文字列 </summary>
        private const string MODE_ALL = "ALL_MODE";
        /// <summary> "Default"モードを表す文字列 </summary>
        private const string MODE_DEFAULT = "MODE_DEFAULT";

        /// <summary> ファイバタイプのパラメータ </summary>
        private const string ID_FIBERTYPE = "FIBERTYPE";
        /// <summary>  端面処理のパラメータ </summary>
        private const string ID_SLEEVE_TYPE = "SLEEVETYPE";

        /// <summary> パラメータ名称 </summary>
        private string identifier_;

        /// <summary> パラメータ名称 </summary>
        private string name_;

        /// <summary> パラメータ名称(日本語) </summary>
        private string nameJp_;

        /// <summary> モード別表示/非表示を保持する配列 </summary>
        private string[] visibleModes_;
        /// <summary> モード別編集可／不可を保持する配列 </summary>
        private string[] editableModes_;

        /// <summary> "ValueList"をKeyにモード別にHashtableで保持する </summary>
        private Hashtable valueListTable_ = new Hashtable();
        /// <summary> "ValueList"を日本語でHashtableで保持する </summary>
        private Hashtable valueListTableJp_ = new Hashtable();

        /// <summary> 初期値 </summary>
        private Hashtable initialValueTable_ = new Hashtable();
        /// <summary>
        /// 小数点文字列
        /// </summary>
        private string DECIMAL_POINT
        {
            // Formats 1.1 in the current culture and strips the digit 1, so what is left is the
            // culture's decimal separator, for example "." under en-US or "," under de-DE.
            get
            {
                //小数点にCurrentCoultureに従った小数点を表示する。
                return (1.1).ToString().Replace("1", "");
            }
        }


        /// <summary>
        /// 単位を保持する
        /// </summary>
        private string unit_;
        /// <summary>
        /// 最小値
        /// </summary>
        private int min_;
        /// <summary>
        /// 増分
        /// </summary>
        private int increment_;
        /// <summary>
        /// 最大値
        /// </summary>
        private int max_;

        /// <summary>
        /// coulmn2, 3のEnParamType
        /// </summary>
        private EnParamType type_;
        /// <summary>
        /// 小数点位置
        /// </summary>
        private int decimalPoint_;

        /// <summary>
        /// Fsmクラスの日本語表示のフラグ
        /// </summary>
        private bool isJapanese
        {
            get
            {
                // This is read again on every access, so a change of the FsmText language flag
                // changes name and valueListTable on their next use without rebuilding the
                // definition.
                return FsmText.isJapanese;
            }
        }

        #endregion

        #region パラメータのプロパティ

        /// <summary>
        /// パラメータの名称を取得する
        /// </summary>
        public string identifier
        {
            get
            {
                return identifier_;
            }
        }

        /// <summary>
        /// パラメータの表示名称を取得する
        /// </summary>
        public string name
        {
            // English is used when Japanese display is off, and also when no NameJp was defined,
            // so name never yields null only because the Japanese text is missing.
            get
            {
                // "英語"か日本語"か
                if (!isJapanese || nameJp_ == null)
                {
                    return name_;
                }
                else
                {
                    return nameJp_;
                }
            }
        }

        /// <summary>
        /// パラメータの単位を取得する
        /// </summary>
        public string unit
        {
            get
            {
                return unit_;
            }
        }

        /// <summary>
        /// パラメータのタイプを取得する
        /// </summary>
        public EnParamType type
        {
            get
            {
                return type_;
            }
        }

        /// <summary>
        /// パラメータのValueListテーブルを取得する
        /// </summary>
        private Hashtable valueListTable
        {
            // The whole table is chosen at once: if the Japanese table has any entry at all, it is
            // used for every mode, and a mode missing from it is not looked up in the English
            // table.
            get
            {
                // "英語"か日本語"か
                if (!isJapanese || valueListTableJp_.Count <= 0)
                {
                    return valueListTable_;
                }
                else
                {
                    return valueListTableJp_;
                }
            }
        }
        /// <summary>
        /// パラメータのvalueInitialテーブルを取得する
        /// </summary>
        private Hashtable initialValueTable
        {
            // There is no Japanese variant of this table; initial values are stored codes shared
            // by both languages and only turned into display text by GetInitial.
            get
            {
                return initialValueTable_;
            }
        }

        /// <summary>
        /// パラメータの最小値を取得する
        /// </summary>
        public int min
        {
            get
            {
                return min_;
            }
        }

        /// <summary>
        /// パラメータの増分を取得する
        /// </summary>
        public int increment
        {
            get
            {
                return increment_;
            }
        }

        /// <summary>
        /// パラメータの最大値を取得する
        /// </summary>
        public int max
        {
            get
            {
                return max_;
            }
        }

        /// <summary>
        /// パラメータ小数点の位置を取得する
        /// </summary>
        public int decimalPoint
        {
            get
            {
                return decimalPoint_;
            }
        }

        /// <summary>
        /// Copies every scalar field and makes shallow copies of the mode arrays and the three
        /// Hashtables; since their entries are strings, the copy's tables can gain or lose modes
        /// without touching this instance's tables.
        /// </summary>
        public ParameterDefinition Clone()
        {
            // Goes through the private parameterless constructor, so the copy starts with the
            // field-initializer Hashtables, which the steps below then replace.
            ParameterDefinition copy = new ParameterDefinition();
            copy.decimalPoint_ = this.decimalPoint_;
            if (this.editableModes_ != null)
            {
                copy.editableModes_ = (string[])this.editableModes_.Clone();
            }
            else
            {
                copy.editableModes_ = null;
            }
            copy.identifier_ = this.identifier_;
            copy.increment_ = this.increment_;
            // The table is cloned rather than shared because UpdateIntialValue removes and adds
            // entries, and a shared table would carry such edits into the other instance.
            if (this.initialValueTable_ != null)
            {
                copy.initialValueTable_ = (Hashtable)this.initialValueTable_.Clone();
            }
            else
            {
                copy.initialValueTable_ = null;
            }
            copy.max_ = this.max_;
            copy.min_ = this.min_;
            copy.name_ = this.name_;
            copy.nameJp_ = this.nameJp_;
            copy.type_ = this.type_;
            copy.unit_ = this.unit_;
            if (this.valueListTable_ != null)
            {
                copy.valueListTable_ = (Hashtable)this.valueListTable_.Clone();
            }
            else
            {
                valueListTable_ = null;
            }
            if (this.valueListTableJp_ != null)
            {
                copy.valueListTableJp_ = (Hashtable)this.valueListTableJp_.Clone();
            }
            else
            {
                copy.valueListTableJp_ = null;
            }
            if (this.visibleModes_ != null)
            {
                copy.visibleModes_ = (string[])this.visibleModes_.Clone();
            }
            else
            {
                copy.visibleModes_ = null;
            }
            return copy;
        }
        #endregion

        #region パラメータの定義処理

        /// <summary>
        /// Used by Clone, which fills every field itself.
        /// </summary>
        private ParameterDefinition()
        { }

        /// <summary>
        /// パラメータ定義バッファを作成する
        /// </summary>
        /// <param name="ID">パラメータ名称</param>
        /// <param name="paramElement">param要素</param>
        public ParameterDefinition(string ID, XmlElement paramElement, string modelname)
        {
            //定義登録
            // Identifier部
            identifier_ = ID;

            // Name部
            name_ = XMLTag.GetValueFromName(paramElement, "Name");

            // Name Japanese
            nameJp_ = XMLTag.GetValueFromName(paramElement, "NameJp");

            // Type部
            type_ = ReplaceTextToEnum(XMLTag.GetValueFromName(paramElement, "Type"));

            // Mode部
            visibleModes_ = DivideString(XMLTag.GetValueFromName(paramElement, "ModesForVisible"));
            // Mode部
            editableModes_ = DivideString(XMLTag.GetValueFromName(paramElement, "ModesForEditable"));


            // チェック定義部
            valueListTable_ = new Hashtable();
            // GetElementsByTagName searches all descendants of the element, not only its direct
            // children. Each ValueList needs a Mode attribute and a text first child, otherwise
            // reading it throws; when two elements share a Mode, the later one wins.
            XmlNodeList ValueListNodes = paramElement.GetElementsByTagName("ValueList");
            foreach (XmlElement ValueList in ValueListNodes)
            {
                valueListTable_[ValueList.Attributes["Mode"].Value] = ValueList.FirstChild.Value;
            }

            // Japanese value lists are read in the same way into a separate table, which
            // valueListTable prefers while Japanese display is on.
            valueListTableJp_ = new Hashtable();
            ValueListNodes = paramElement.GetElementsByTagName("ValueListJp");
            foreach (XmlElement ValueListJp in ValueListNodes)
            {
                valueListTableJp_[ValueListJp.Attributes["Mode"].Value] = ValueListJp.FirstChild.Value;
            }

            initialValueTable_ = new Hashtable();
            // Initial values are kept per Mode just like the value lists; GetInitial falls back to
            // the MODE_DEFAULT entry when a mode has none.
            ValueListNodes = paramElement.GetElementsByTagName("InitialValue");
            foreach (XmlElement InitialValue in ValueListNodes)
            {
                // A "~" stands for a space: CreateElement writes a blank initial value with each
                // space as "~", and this branch turns them back, so "~~~" becomes three spaces.
                if (InitialValue.InnerText.IndexOf("~") >= 0)
                {
                    initialValueTable_[InitialValue.Attributes["Mode"].Value] = InitialValue.FirstChild.Value.Replace("~", " ");
                }
                else
                {
                    // An empty InitialValue element has no first child, so reading its value
                    // throws and the catch stores a string of eight spaces as the blank value for
                    // that mode.
                    try
                    {
                        initialValueTable_[InitialValue.Attributes["Mode"].Value] = InitialValue.FirstChild.Value;
                    }
                    catch
                    {
                        initialValueTable_[InitialValue.Attributes["Mode"].Value] = "        ";
                    }
                }
            }

            // 数値パラメータ
            if (IsNumeral())
            {
                // Unit部
                unit_ = XMLTag.GetValueFromName(paramElement, "Unit");

                // 最小値部
                min_ = int.Parse(XMLTag.GetValueFromName(paramElement, "Minimum"));

                // 増分部
                increment_ = int.Parse(XMLTag.GetValueFromName(paramElement, "Increment"));

                // 最大値部
                max_ = int.Parse(XMLTag.GetValueFromName(paramElement, "Maximum"));

                //小数点の位置
                decimalPoint_ = int.Parse(XMLTag.GetValueFromName(paramElement, "DecimalPoint"));
            }

            // The model name becomes the key for the FsmParam fiber and sleeve tables and for
            // fiberNamesAndCommandSet, which IsVisible, IsEditable, GetValueList,
            // GetValueListEnglish, GetInitial and ReplaceCommandToText look up.
            model = modelname;
        }

        /// <summary>
        /// conf.xmlに保存できるよつに変換する
        /// </summary>
        /// <returns> paramタグ文字列(インデントしない)</returns>
        public XmlElement CreateElement(XmlDocument document)
        {
            // Writes the Parameter element in a fixed child order: Name, NameJp, Type, the mode
            // lists, ValueList, ValueListJp, InitialValue, then the numeric fields. The identifier
            // is not written into this element, and the raw English and Japanese tables are
            // written regardless of the current display language.
            System.Xml.XmlElement param = document.CreateElement("Parameter");

            System.Xml.XmlElement name = document.CreateElement("Name");
            System.Xml.XmlText nameString = document.CreateTextNode(name_);
            name.AppendChild(nameString);
            param.AppendChild(name);

            name = document.CreateElement("NameJp");
            nameString = document.CreateTextNode(nameJp_);
            name.AppendChild(nameString);
            param.AppendChild(name);

            System.Xml.XmlElement type = document.CreateElement("Type");
            // The enum goes back to the same short text that the XML constructor parses with
            // ReplaceTextToEnum, so a saved Type reloads as the same type.
            System.Xml.XmlText typeString = document.CreateTextNode(this.ReplaceEnumToText(this.type));
            type.AppendChild(typeString);
            param.AppendChild(type);

            // A mode list is written only when it is set; a null list means the parameter is
            // hidden or read-only in every mode, as IsVisible and IsEditable show.
            if (visibleModes_ != null)
            {
                System.Xml.XmlElement visibleModes = document.CreateElement("ModesForVisible");
                System.Xml.XmlText visibleModeString = document.CreateTextNode(CombineString(visibleModes_));
                visibleModes.AppendChild(visibleModeString);
                param.AppendChild(visibleModes);
            }

            if (editableModes_ != null)
            {
                System.Xml.XmlElement editableModes = document.CreateElement("ModesForEditable");
                System.Xml.XmlText editableModeString = document.CreateTextNode(CombineString(editableModes_));
                editableModes.AppendChild(editableModeString);
                param.AppendChild(editableModes);
            }

            // The keys are copied out and sorted so the ValueList elements come out in the same
            // order on every save, whatever order the Hashtable holds them in.
            string[] tableNames = new string[this.valueListTable_.Count];
            this.valueListTable_.Keys.CopyTo(tableNames, 0);
            Array.Sort(tableNames);
            foreach (string tableName in tableNames)
            {
                System.Xml.XmlElement valuelist = document.CreateElement("ValueList");
                System.Xml.XmlAttribute ModeAttribute;

                ModeAttribute = document.CreateAttribute("Mode");
                ModeAttribute.Value = tableName;

                valuelist.Attributes.Append(ModeAttribute);
                // Each mode becomes its own ValueList element, with the mode in the Mode attribute
                // and the comma-joined list as its text, which is the form the XML constructor
                // reads back.
                System.Xml.XmlText valuelistString = document.CreateTextNode((string)valueListTable_[tableName]);
                valuelist.AppendChild(valuelistString);
                param.AppendChild(valuelist);
            }

            // The Japanese lists are written the same way, sorted by mode, under ValueListJp.
            tableNames = new string[this.valueListTableJp_.Count];
            this.valueListTableJp_.Keys.CopyTo(tableNames, 0);
            Array.Sort(tableNames);
            foreach (string tableName in tableNames)
            {
                System.Xml.XmlElement valuelistJp = document.CreateElement("ValueListJp");
                System.Xml.XmlAttribute ModeAttribute;

                ModeAttribute = document.CreateAttribute("Mode");
                ModeAttribute.Value = tableName;

                valuelistJp.Attributes.Append(ModeAttribute);
                System.Xml.XmlText valuelistJpString = document.CreateTextNode((string)valueListTableJp_[tableName]);
                valuelistJp.AppendChild(valuelistJpString);
                param.AppendChild(valuelistJp);
            }

            // The initial values are written sorted by mode too, one InitialValue element per
            // mode.
            tableNames = new string[this.initialValueTable_.Count];
            this.initialValueTable_.Keys.CopyTo(tableNames, 0);
            Array.Sort(tableNames);
            foreach (string tableName in tableNames)
            {
                System.Xml.XmlElement valuelist = document.CreateElement("InitialValue");
                System.Xml.XmlAttribute ModeAttribute;

                ModeAttribute = document.CreateAttribute("Mode");
                ModeAttribute.Value = tableName;

                valuelist.Attributes.Append(ModeAttribute);

                string stmp = initialValueTable_[tableName].ToString().Trim();
                // A value made only of spaces is written with each space as "~", so eight spaces
                // become "~~~~~~~~"; the XML constructor turns them back into spaces. Any other
                // value is written unchanged, inner spaces included.
                if (stmp.Length == 0)
                {
                    stmp = initialValueTable_[tableName].ToString().Replace(" ", "~");
                }
                else
                {
                    stmp = initialValueTable_[tableName].ToString();
                }


                System.Xml.XmlText valuelistString = document.CreateTextNode(stmp);
                valuelist.AppendChild(valuelistString);
                param.AppendChild(valuelist);
            }

            // Numeric fields are written only for ABS, REL and DATE, the same types for which the
            // XML constructor reads them, so the two stay in step. Unit is left out when it was
            // never set.
            if (this.IsNumeral())
            {
                if (unit_ != null)
                {
                    System.Xml.XmlElement unit = document.CreateElement("Unit");
                    System.Xml.XmlText unitString = document.CreateTextNode(unit_);
                    unit.AppendChild(unitString);
                    param.AppendChild(unit);
                }

                System.Xml.XmlElement min = document.CreateElement("Minimum");
                System.Xml.XmlText minString = document.CreateTextNode(min_.ToString());
                min.AppendChild(minString);
                param.AppendChild(min);

                System.Xml.XmlElement increment = document.CreateElement("Increment");
                System.Xml.XmlText incrementString = document.CreateTextNode(increment_.ToString());
                increment.AppendChild(incrementString);
                param.AppendChild(increment);

                System.Xml.XmlElement max = document.CreateElement("Maximum");
                System.Xml.XmlText maxString = document.CreateTextNode(max_.ToString());
                max.AppendChild(maxString);
                param.AppendChild(max);

                System.Xml.XmlElement decimalPoint = document.CreateElement("DecimalPoint");
                System.Xml.XmlText decimalPointString = document.CreateTextNode(decimalPoint_.ToString());
                decimalPoint.AppendChild(decimalPointString);
                param.AppendChild(decimalPoint);
            }

            return param;
        }

        /// <summary>
        /// パラメータ定義バッファを作成する
        /// </summary>
        /// <param name="definition">重要事項説明書「Parameter一覧」のからコピペした形式の文字列</param>
        public ParameterDefinition(string definition)
        {
            // Fields are taken by position after splitting on '|': 0 identifier, 1 name, 2
            // Japanese name, 3 type, 4 visible modes, 5 editable modes, 6 value lists, 7 Japanese
            // value lists, 8 initial values, 9 unit, 10 minimum, 11 increment, 12 maximum, 13
            // decimal point.
            string[] strarray = definition.Split('|');

            //定義登録
            // Identifier部
            identifier_ = strarray[0].ToUpper();

            // Name部
            name_ = strarray[1];

            // Name部
            nameJp_ = strarray[2];

            // Type部
            type_ = ReplaceTextToEnum(strarray[3]);

            // CAP(タイトル)の場合はここで終了
            if (type == EnParamType.TYPE_CAPTION)
            {
                // A caption stops here, keeping null mode lists and empty tables, so IsVisible and
                // IsEditable return false for it.
                return;
            }
            // 項目が4つ未満になった場合ここで終了
            if (strarray.Length <= 4)
            {
                // This returns for lines with fewer than five fields. A line that gets past it is
                // indexed up to field 8, or to field 13 when numeric, so it must have at least
                // nine fields, or fourteen for a numeric type.
                return;
            }

            // Mode部
            if (strarray[4].Trim() != "")
            {
                // Spaces around commas are removed before splitting, so "A , B,C" becomes
                // ["A","B","C"]; a blank field leaves the list null, meaning hidden in every mode.
                visibleModes_ = Regex.Replace(strarray[4], @"\s*,\s*", ",").Split(',');
            }
            if (strarray[5].Trim() != "")
            {
                editableModes_ = Regex.Replace(strarray[5], @"\s*,\s*", ",").Split(',');
            }

            // チェック定義部
            valueListTable_ = CreateTable(strarray[6]);
            // The Japanese value lists and the initial values use the same "modes:value;" syntax
            // as the English value lists.
            valueListTableJp_ = CreateTable(strarray[7]);
            initialValueTable_ = CreateTable(strarray[8]);

            // 数値パラメータ
            if (IsNumeral())
            {
                // Unit部
                if (strarray[9].Trim() != "")
                {
                    // A blank unit stays null, and CreateElement then leaves the Unit element out.
                    unit_ = strarray[9];
                }

                // 最小値部
                min_ = int.Parse(strarray[10]);

                // 増分部
                increment_ = int.Parse(strarray[11]);

                // 最大値部
                max_ = int.Parse(strarray[12]);

                //小数点位置
                decimalPoint_ = int.Parse(strarray[13]);
            }
        }

        /// <summary>
        /// チェック定義バッファを作成する
        /// </summary>
        /// <param name="keyAndValue">重要事項説明書「Parameter一覧」から写したパラメータ定義(ex:"INTERVAL:　;1:100㎜;2:50㎜;3:500㎜")</param>
        /// <returns>チェック定義HashTable</returns>
        private Hashtable CreateTable(string keyAndValue)
        {
            // Parses "modes:value;modes:value" text; each comma-separated mode in a segment gets
            // the same trimmed value, so "A,B:x,y;C:z" maps A and B to "x,y" and C to "z".
            // Segments without ':' are skipped. Only the text between the first and second ':' is
            // kept, so "A:1:2" maps A to "1", and a mode repeated later is overwritten.
            Hashtable valueListTable = new Hashtable();

            // ";"区切りで各モードの定義部を切り出し
            foreach (string varray in keyAndValue.Split(';'))
            {
                // ":"を含んでいれば
                if (varray.IndexOf(':') >= 0)
                {
                    // モード定義、パラメータ定義、単位定義に分割
                    string[] valarray = varray.Split(':');

                    // ","区切りでモード定義を分割
                    string[] modearray = valarray[0].Split(',');

                    // パラメータ定義の前後空白削除
                    string parameter = valarray[1].Trim();

                    // モードの数だけKeyにしてHashTableに登録
                    foreach (string s in modearray)
                    {
                        // Keys are trimmed, so " A" and "A" are the same mode.
                        valueListTable[s.Trim()] = parameter;
                    }
                }
            }

            return valueListTable;
        }

        /// <summary>
        /// 初期値を更新する
        /// </summary>
        public void UpdateIntialValue(string mode, string text)
        {
            // The mode's old entry goes first, so the Add below can't fail on a duplicate key, and
            // an empty result leaves the mode with no entry. The text is converted from command
            // form to display form and then to a stored value, and a value equal to the
            // MODE_DEFAULT entry is not stored, so GetInitial falls back to the default instead.
            if (initialValueTable[mode] != null)
            {
                initialValueTable_.Remove(mode);
            }
            string value = ReplaceTextToValue(ReplaceCommandToText(text, mode, FsmParam.locale), mode);
            if (value == "")
            {
                return;
            }
            if (value != (string)initialValueTable[MODE_DEFAULT])
            {
                initialValueTable_.Add(mode, value);
            }
        }
        #endregion

        #region テキストと列挙子の変換処理

        /// <summary>
        /// text(param.ini等の文字列)と列挙子を相互に変換する
        /// </summary>
        /// <param name="value">変換値</param>
        /// <returns>変換結果</returns>
        private EnParamType ReplaceTextToEnum(string value)
        {
            // The match is exact and case-sensitive; any other text, null included, gives
            // TYPE_NULL, which IsNumeral treats as not numeric, so no numeric fields are read.
            switch (value)
            {
                case "STR": return EnParamType.TYPE_STRING;
                case "ENUM": return EnParamType.TYPE_ENUM;
                case "ABS": return EnParamType.TYPE_ABSOLUTE;
                case "REL": return EnParamType.TYPE_RELATIVE;
                case "DATE": return EnParamType.TYPE_DATE;
                case "CAP": return EnParamType.TYPE_CAPTION;
                default: return EnParamType.TYPE_NULL;
            }
        }

        /// <summary>
        /// text(param.ini等の文字列)と列挙子を相互に変換する
        /// </summary>
        /// <param name="value">変換値</param>
        /// <returns>変換結果</returns>
        private string ReplaceEnumToText(EnParamType value)
        {
            // This is the inverse of ReplaceTextToEnum for the six real types; TYPE_NULL has no
            // text and gives null.
            switch (value)
            {
                case EnParamType.TYPE_STRING: return "STR";
                case EnParamType.TYPE_ENUM: return "ENUM";
                case EnParamType.TYPE_ABSOLUTE: return "ABS";
                case EnParamType.TYPE_RELATIVE: return "REL";
                case EnParamType.TYPE_DATE: return "DATE";
                case EnParamType.TYPE_CAPTION: return "CAP";
                default: return null;
            }
        }

        #endregion

        #region 分割結合処理

        /// <summary>
        /// ','区切りで入力された文字列を',''で分解して切り分けする
        /// </summary>
        /// <param name="sourceString">変換地文字列</param>
        /// <returns>変換結果</returns>
        private string[] DivideString(string sourceString)
        {
            // null はそのまま返す
            if (sourceString == null)
            {
                return null;
            }
            else
            {
                // Items are not trimmed, so "a, b" gives ["a"," b"], and an empty string gives one
                // empty item rather than an empty array.
                return sourceString.Split(',');
            }
        }

        /// <summary>
        /// ','区切りで入力された文字列を','でつないだ文字列にして結合する
        /// </summary>
        /// <param name="stringArray">変換元文字列</param>
        /// <returns>変換結果</returns>
        private string CombineString(string[] stringArray)
        {
            // nullはそのまま返す
            if (stringArray == null)
            {
                return null;
            }
            else
            {
                // Inverse of DivideString: ["A","B"] becomes "A,B", which the XML constructor
                // splits back into the same array.
                return string.Join(",", stringArray);
            }
        }

        #endregion

        #region パラメータのモード関連メソッド

        /// <summary>
        /// 指定モードの場合のパラメータが表示可能かどうかを判定する
        /// </summary>
        /// <param name="mode">指定モード</param>
        /// <returns>パラメータ表示可否判定結果</returns>
        public bool IsVisible(string mode)
        {
            // nullの場合はすべて表示できない
            if (visibleModes_ == null)
            {
                // With no list the parameter is hidden in every mode, even when the mode is null.
                return false;
            }

            if (mode == null)
            {
                // A null mode means no mode is being filtered for, so a parameter that has any
                // visible-mode list is shown.
                return true;
            }

            // MODE_BLANKの場合にはALL_MODEで開く。　☆MODE_BLANK以外はすべてALL_MODEで開く。
            if (mode != MODE_BLANK && System.Array.IndexOf(visibleModes_, MODE_ALL) >= 0)
            {
                // ALL_MODE in the list makes the parameter visible in every mode except BLANK;
                // BLANK has to be listed itself.
                return true;
            }
            // 当該モードが含まれていれば表示可能
            if (System.Array.IndexOf(visibleModes_, mode) >= 0)
            {
                return true;
            }

            // ファイバタイプの判定
            if (System.Array.IndexOf(visibleModes_, FsmParam.GetFiberTablesForAllModelINI(model)[mode]) >= 0)
            {
                // The mode is mapped through the model's fiber table, and the mapped value is
                // matched against the list. If the table maps mode "M1" to "SM" and the list holds
                // "SM", the parameter is visible in M1. A mode missing from the table gives null,
                // which matches no item made by Split.
                return true;
            }

            // ファイバタイプの判定
            if (System.Array.IndexOf(visibleModes_, FsmParam.GetSleeveTablesForAllModelINI(model)[mode]) >= 0)
            {
                // The model's sleeve table is then tried in the same way as the fiber table.
                return true;
            }

            // 含まれていなければ表示不可能
            return false;
        }

        /// <summary>
        /// 指定モードの場合のパラメータが編集可能かどうかを判定する
        /// </summary>
        /// <param name="mode">指定モード</param>
        /// <returns>パラメータ編集可否判定結果</returns>
        public bool IsEditable(string mode)
        {
            // nullの場合はすべて編集できない
            if (editableModes_ == null)
            {
                // IsEditable checks the editable-mode list in the same order as IsVisible: a
                // missing list gives false, a null mode gives true, then ALL_MODE, exact mode,
                // fiber mapping and sleeve mapping.
                return false;
            }

            if (mode == null)
            {
                return true;
            }

            // MODE_BLANKの場合にはALL_MODEで開く。　☆MODE_BLANK以外はすべてALL_MODEで開く。
            if (mode != MODE_BLANK && System.Array.IndexOf(editableModes_, MODE_ALL) >= 0)
            {
                // ALL_MODE makes the parameter editable in every mode except BLANK.
                return true;
            }
            // 当該モードが含まれていれば表示可能
            if (System.Array.IndexOf(editableModes_, mode) >= 0)
            {
                return true;
            }

            // ファイバタイプの判定
            if (System.Array.IndexOf(editableModes_, FsmParam.GetFiberTablesForAllModelINI(model)[mode]) >= 0)
            {
                // A mode that maps through the model's fiber table to a listed key is editable.
                return true;
            }

            // ファイバタイプの判定
            if (System.Array.IndexOf(editableModes_, FsmParam.GetSleeveTablesForAllModelINI(model)[mode]) >= 0)
            {
                return true;
            }

            // 含まれていなければ表示不可能
            return false;
        }

        #endregion

        #region パラメータのタイプに関するメソッド

        /// <summary>
        /// パラメータ値が数値かどうかを判定する
        /// </summary>
        /// <returns>数値かどうかの判定結果</returns>
        public bool IsNumeral()
        {
            //識別子が一致すれば
            return type == EnParamType.TYPE_ABSOLUTE ||
                   type == EnParamType.TYPE_RELATIVE ||
                   type == EnParamType.TYPE_DATE;
        }
        #endregion

        #region 日本語表示・Coulmn2表示対応

        /// <summary>
        /// 対応モード識別子
        /// </summary>
        private string model;

        /// <summary>
        /// 指定モードのValueListを取得する
        /// </summary>
        /// <param name="mode">指定モード</param>
        /// <returns>指定モードのValueList</returns>
        public string[] GetValueList(string mode)
        {
            // The list is chosen in this order: exact mode, then the mode's fiber-table value used
            // as a key, then its sleeve-table value, then MODE_DEFAULT. A null mode or
            // MODE_DEFAULT goes straight to the default. It reads the language-selected table and
            // returns null when nothing matches.
            string valueList;
            Hashtable fiberTable = new Hashtable();
            Hashtable sleeveTable = new Hashtable();
            if (mode == null)
            {
                valueList = (string)valueListTable[MODE_DEFAULT];
            }
            else if (mode == MODE_DEFAULT)
            {
                valueList = (string)valueListTable[MODE_DEFAULT];
            }
            else
            {
                // The FsmParam tables are fetched only for a real mode, because only that path
                // needs the fiber and sleeve mappings.
                fiberTable = FsmParam.GetFiberTablesForAllModelINI(model);
                sleeveTable = FsmParam.GetSleeveTablesForAllModelINI(model);

                if (valueListTable[mode] != null)
                {
                    valueList = (string)valueListTable[mode];
                }
                else if (fiberTable[mode] != null
                    && valueListTable[(string)fiberTable[mode]] != null)
                {
                    valueList = (string)valueListTable[FsmParam.GetFiberTablesForAllModelINI(model)[mode]];
                }
                else if (sleeveTable[mode] != null
                    && valueListTable[(string)FsmParam.GetSleeveTablesForAllModelINI(model)[mode]] != null)
                {
                    valueList = (string)valueListTable[FsmParam.GetSleeveTablesForAllModelINI(model)[mode]];
                }
                else
                {
                    valueList = (string)valueListTable[MODE_DEFAULT];
                }
            }
            // The chosen list text is split on commas, so "Off,On" becomes ["Off","On"]; a null
            // list stays null.
            return DivideString(valueList);
        }

        //---------------------以下は機構的にかならず定義が入るので、無効値ではない
        /// <summary>
        /// 指定モードのValueListを取得する(常に英語)
        /// </summary>
        /// <param name="mode">指定モード</param>
        /// <returns>指定モードのValueList</returns>
        public string[] GetValueListEnglish(string mode)
        {
            if (this.identifier == ID_FIBERTYPE)
            {
                // For FIBERTYPE and SLEEVETYPE the command values are the model's fiber or sleeve
                // commands, not the ValueList. Fibers come in the Index order of the model's FiberList,
                // the order of the shown list; sleeves are in the Hashtable's order.
                return (string[])FsmParam.fiberNamesAndCommandSet[model];
            }
            // For SLEEVETYPE the values are the keys of the model's sleeve table, copied into an
            // array sized to its Count.
            if (this.identifier == ID_SLEEVE_TYPE)
            {
                string[] targetValueList = new string[FsmParam.GetSleeveTablesForAllModelINI(model).Count];
                FsmParam.GetSleeveTablesForAllModelINI(model).Keys.CopyTo(targetValueList, 0);

                return targetValueList;
            }
            string valueList;
            // Unlike GetValueList, this reads the English table directly, tries only the exact
            // mode and then MODE_DEFAULT, and uses no fiber or sleeve mapping.
            if (mode == null || valueListTable_[mode] == null)
            {
                valueList = (string)valueListTable_[MODE_DEFAULT];
            }
            else
            {
                valueList = (string)valueListTable_[mode];
            }
            return DivideString(valueList);
        }

        /// <summary>
        /// 指定モードのValueListを取得する　//------SV2
        /// </summary>
        /// <param name="locale">Language</param>
        /// <returns>指定モードのValueList</returns>
        public string[] GetLanguageList(string locale)
        {
            //文字コード
            if (identifier != "LANGUAGE") return new string[] { };

            // An empty array, never null, is returned for any parameter other than LANGUAGE, for a
            // null or empty locale, and for a locale with no list; the locale is used as the mode
            // key of the language-selected table.
            if (locale == null || locale == "") return new string[] { };
            //言語
            string valueList = (string)valueListTable[locale];
            if (valueList == null || valueList == "") return new string[] { };
            return DivideString(valueList);
        }

        /// <summary>
        /// 指定モードの初期値を取得する
        /// </summary>
        /// <param name="mode">指定モード</param>
        /// <returns>指定モードのValueList</returns>
        public string GetInitial(string mode)
        {
            // The empty string is the result when an SPL branch below is chosen but its swapped
            // key has no entry; that case does not fall back to MODE_DEFAULT.
            string initialValue = "";


            // A null mode and MODE_DEFAULT both read the default entry directly.
            if (mode == null || mode == MODE_DEFAULT)
            {
                initialValue = (string)initialValueTable[MODE_DEFAULT];
            }
            else if (initialValueTable[mode] != null)
            {
                initialValue = (string)initialValueTable[mode];
            }
            else if (identifier == "SPL" && mode.IndexOf("GI") >= 0)
            {
                // For SPL, a mode containing "GI" with no entry of its own borrows the entry of
                // the same mode with "GI" replaced by "MM", so "GI2" reads "MM2".
                if (initialValueTable[mode.Replace("GI", "MM")] != null)
                {
                    initialValue = (string)initialValueTable[mode.Replace("GI", "MM")];
                }
            }
            else if (identifier == "SPL" && mode.IndexOf("MM") >= 0)
            {
                // The reverse holds as well: for SPL, an "MM" mode with no entry borrows its "GI"
                // counterpart.
                if (initialValueTable[mode.Replace("MM", "GI")] != null)
                {
                    initialValue = (string)initialValueTable[mode.Replace("MM", "GI")];
                }
            }
            else if (FsmParam.GetFiberTablesForAllModelINI(model)[mode] != null
                && initialValueTable[(string)FsmParam.GetFiberTablesForAllModelINI(model)[mode]] != null)
            {
                // A fiber-table mapping is used only when the mapped key itself has an initial
                // value; otherwise the sleeve mapping is tried next.
                initialValue = (string)initialValueTable[(string)FsmParam.GetFiberTablesForAllModelINI(model)[mode]];
            }
            else if (FsmParam.GetSleeveTablesForAllModelINI(model)[mode] != null
                && initialValueTable[(string)FsmParam.GetSleeveTablesForAllModelINI(model)[mode]] != null)
            {
                initialValue = (string)initialValueTable[(string)FsmParam.GetSleeveTablesForAllModelINI(model)[mode]];
            }
            else
            {
                // MODE_DEFAULT is the last fallback.
                initialValue = (string)initialValueTable[MODE_DEFAULT];
            }
            // The stored value is turned into display text for the same mode, so enum indexes and
            // scaled numbers come out as the user sees them.
            return ReplaceValueToText(initialValue, mode);
        }

        #endregion

        #region コマンドとテキストの変換処理

        /// <summary>
        /// この行だけでは知ろうがないので、id+mode が必要になる
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public string ReplaceCommandToText(string value, string mode, string locale)
        {
            // A null command shows as empty text.
            if (value == null)
            {
                return "";
            }
            // In BLANK mode only the literal BLANK command is shown; every other command shows as
            // empty.
            if (mode == MODE_BLANK && value != MODE_BLANK)
            {
                return "";
            }
            switch (type)
            {
                case EnParamType.TYPE_ABSOLUTE:
                case EnParamType.TYPE_RELATIVE:
                    if (value == "INFINITY")
                    {
                        // The INFINITY command is shown as the infinity sign; ReplaceTextToCommand
                        // maps it back.
                        return "∞";
                    }
                    // Numeric commands are read against the English value list and re-rendered
                    // against the display list; see ConvertLangage.
                    return ConvertLangage(value, mode, false);
                case EnParamType.TYPE_ENUM:
                    if (identifier == ID_FIBERTYPE)
                    {
                        // For fiber type the command is looked up in the model's fiber table and
                        // the table's value is shown; an unknown command gives null.
                        return (string)FsmParam.GetFiberTablesForAllModelINI(model)[value];
                    }
                    if (identifier == ID_SLEEVE_TYPE)
                    {
                        return (string)FsmParam.GetSleeveTablesForAllModelINI(model)[value];
                    }
                    if (identifier == "LANGUAGE")
                    {
                        // For LANGUAGE the locale is used as the mode, so the lists are those
                        // keyed by locale.
                        mode = locale;
                    }
                    string valueText;
                    try
                    {
                        // The command's position in the English list picks the item at the same
                        // position in the display list. With English "OFF,ON", command "ON" shows
                        // the display list's second item. A command not found gives index -1, and
                        // a null list throws; either way the catch shows the command unchanged.
                        int valueIndex = System.Array.IndexOf(GetValueListEnglish(mode), value);

                        valueText = GetValueList(mode)[valueIndex];
                    }
                    catch//找不到
                    {
                        valueText = value;
                    }
                    return valueText;
                case EnParamType.TYPE_DATE:
                    // "YYYYMMDD" becomes "YYYY.MM.DD". The insert at 6 goes first so that position
                    // 4 still refers to the original text; a value shorter than six characters
                    // throws.
                    return value.Insert(6, ".").Insert(4, ".");
                default://string
                    if (identifier == "OPENPASSWORDBOOTLOCKFROM")//bootlocktime
                    {
                        if (value.Length == 8)
                        {
                            // The boot-lock string is shown in dotted date form only when it has
                            // exactly eight characters; other lengths are shown as they are.
                            return value.Insert(6, ".").Insert(4, ".");
                        }
                    }
                    return value;
            }
        }

        /// <summary>
        /// テキストをコマンドに変換する（ReplaceCommandToText の逆）
        /// </summary>
        /// <param name="text"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public string ReplaceTextToCommand(string text, string mode)
        {
            // Null and empty text are returned unchanged, so an empty field sends an empty
            // command.
            if (text == null || text == "")
            {
                return text;
            }
            switch (type)
            {
                case EnParamType.TYPE_ABSOLUTE:
                case EnParamType.TYPE_RELATIVE:
                    if (text == "∞")//INFINITY
                    {
                        // The infinity sign maps back to the INFINITY command.
                        return "INFINITY";
                    }
                    // Display text is re-read against the English list, then every ',' and Arabic
                    // decimal separator becomes '.', so "1,5" produced under a comma culture is
                    // sent as "1.5".
                    return Regex.Replace(ConvertLangage(text, mode, true), ",|٫", ".");
                case EnParamType.TYPE_ENUM:
                    //sleeve type
                    if (identifier == ID_SLEEVE_TYPE)
                    {
                        // Sleeve text is not looked up in any table; one to three digits followed
                        // by "mm" have the unit upper-cased, so "250mm" becomes "250MM".
                        return Regex.Replace(text, @"([0-9]{1,3})mm", @"$1MM");
                    }

                    if (identifier == "LANGUAGE")
                    {
                        // Here LANGUAGE takes FsmParam.locale as the mode, where
                        // ReplaceCommandToText takes a locale argument.
                        mode = FsmParam.locale;
                    }
                    int valueIndex;
                    string valueText;
                    try
                    {
                        // The inverse of the enum mapping in ReplaceCommandToText: the position in
                        // the display list picks the English item, and text that isn't found is
                        // sent unchanged.
                        valueIndex = System.Array.IndexOf(GetValueList(mode), text);
                        valueText = GetValueListEnglish(mode)[valueIndex];
                    }
                    catch
                    {
                        valueText = text;
                    }
                    return valueText;
                case EnParamType.TYPE_DATE:
                    // Every non-digit is dropped, so "YYYY.MM.DD" or "YYYY/MM/DD" both give
                    // "YYYYMMDD".
                    return Regex.Replace(text, @"[^0-9]", "");
                default://string
                    if (identifier == "OPENPASSWORDBOOTLOCKFROM")//bootlocktime
                    {
                        if (text.Length == 10)
                        {
                            // Boot-lock text of ten characters, the dotted form made by
                            // ReplaceCommandToText, is reduced to its eight digits; other lengths
                            // are sent unchanged.
                            return Regex.Replace(text, @"[^0-9]", "");
                        }
                    }
                    return text;
            }
        }

        #endregion

        #region 文字コードと値の変換処理

        /// <summary>
        /// 文字コードを表示用テキストに変換する
        /// </summary>
        /// <param name="value">文字コード</param>
        /// <returns>表示用テキスト</returns>
        public string ReplaceValueToText(string value, string mode = MODE_DEFAULT)
        {
            // nullの場合には空白を返す
            if (value == null)
            {
                // A missing initial value shows as empty text.
                return "";
            }


            // タイプが文字列だったら
            if (type == EnParamType.TYPE_STRING)
            {
                // Strings are shown as stored.
                return value;
            }
            // タイプが日付型だったら
            if (type == EnParamType.TYPE_DATE)
            {
                // 日付形式で返す
                return value.Insert(6, "/").Insert(4, "/");
            }



            // 数値に変換できるか
            int valueint;
            // Dates have already returned above, with '/' separators rather than the '.' used by
            // ReplaceCommandToText. Anything that is not an integer, such as "1.5", is returned
            // unchanged by the catch.
            try
            {
                valueint = int.Parse(value);
            }
            catch
            {
                return value;
            }


            // ValueListを取得
            string[] valueArray = GetValueList(mode);


            // タイプが列挙型だったら
            if (type == EnParamType.TYPE_ENUM)
            {
                // row3の表示文字を返す
                return (valueArray != null && valueint >= 0 && valueint < valueArray.Length) ? valueArray[valueint] : value;
            }

            // An enum has already returned above: its stored value is an index into the display
            // list, so "1" with "Off,On" shows "On", and an index out of range shows the raw
            // value. The result stays null only when the list has a single item and no branch
            // below applies.
            string valueString = null;

            // ValueListがnullでなければ
            if (valueArray != null)
            {
                // タイプが相対値でかつ要素数が4以上だったら
                if (type == EnParamType.TYPE_RELATIVE && valueArray.Length >= 4)
                {
                    // 標準値の取得
                    int standardValue;
                    // A relative list holds [standard value, standard text, minus prefix, plus
                    // prefix]; a standard value that does not parse becomes 10.
                    if (!int.TryParse(valueArray[0], out standardValue))
                    {
                        standardValue = 10;
                    }

                    // row1のテキストだったら
                    string standardString = valueArray[1];

                    // row2のテキストだったら
                    string minusString = valueArray[2];

                    // row3のテキストだったら
                    string plusString = valueArray[3];

                    // 標準値だったら
                    if (valueint == standardValue)
                    {
                        // row1を記録
                        valueString = standardString;
                    }
                    // row2とrow3およびデフォルト値の処理
                    else if (valueint < standardValue)
                    {
                        // With list "10,STD,-,+" and decimalPoint 1, value 10 shows "STD", value 3
                        // shows "-0.3" and value 25 shows "+2.5"; the prefix follows the absolute
                        // value itself, not its distance from the standard.
                        valueString = minusString + IntToStrDecimal(System.Math.Abs(valueint));
                    }
                    else if (valueint > standardValue)
                    {
                        valueString = plusString + IntToStrDecimal(System.Math.Abs(valueint));
                    }
                }
                // row3
                else if (valueArray.Length >= 2)
                {
                    // 該当値の有無の初期化
                    bool checkFlag = false;
                    // ループ
                    for (int index = 0; index < valueArray.Length / 2; index++)
                    {
                        // タイプ値を取得
                        int typeInt;
                        // Other lists are [value, text, value, text, ...] pairs; an odd last item
                        // is ignored and a value that does not parse counts as 10. With
                        // "0,Off,1,On", value 1 shows "On".
                        if (!int.TryParse(valueArray[index * 2], out typeInt))
                        {
                            typeInt = 10;
                        }

                        // 表示文字の取得
                        string text = valueArray[index * 2 + 1];

                        // 文字を表示用値と比較
                        if (valueint == typeInt)
                        {
                            // 表示文字を記録
                            valueString = text;
                            // The first matching pair wins, so a value listed twice always shows
                            // its first text.
                            checkFlag = true;
                            break;
                        }
                    }
                    // 該当値がない場合、デフォルト文字を記録
                    if (!checkFlag)
                    {
                        // A value with no pair is shown as a scaled number, so 7 with decimalPoint
                        // 1 shows "0.7".
                        valueString = IntToStrDecimal(valueint);
                    }
                }
            }
            else
            {
                // Without any list the value is only scaled by decimalPoint.
                valueString = IntToStrDecimal(valueint);
            }

            // 文字列を返す
            return valueString;
        }

        /// <summary>
        /// 表示用テキストを文字コードに変換する
        /// </summary>
        /// <param name="text">表示用テキスト</param>
        /// <returns>文字コード</returns>
        public string ReplaceTextToValue(string text, string mode)
        {
            // The inverse of ReplaceValueToText. Strings pass through, with the boot-lock string
            // reduced to digits. Then empty text is returned, dates are reduced to digits, and
            // enums return the text's index in the display list as a string, which is "-1" when
            // the text is not in it. Relative and pair lists are parsed last.
            if (type == EnParamType.TYPE_STRING)
            {
                if (identifier == "OPENPASSWORDBOOTLOCKFROM")
                {
                    return Regex.Replace(text, @"[^0-9]", "");
                }
                return text;
            }

            // nullの場合は処理しない
            if (text == null || text == "")
            {
                // Empty text stays empty, and UpdateIntialValue then stores no entry for the mode.
                return text;
            }

            // tpeが日付型だったら
            if (type == EnParamType.TYPE_DATE)
            {
                // Every non-digit is dropped, so "YYYY/MM/DD" is stored as "YYYYMMDD".
                return Regex.Replace(text, @"[^0-9]", "");
            }

            // ValueListを取得
            string[] valueArray = GetValueList(mode);

            // タイプが(列挙型だったら
            if (type == EnParamType.TYPE_ENUM)
            {
                // 該当"文字を返す"
                return System.Array.IndexOf(GetValueList(mode), text).ToString();
            }

            // 値に置換するための数値
            int valueint = 0;


            // ValueListがnullでなければ
            if (valueArray != null)
            {
                // タイプが相対値でかつ要素数が4以上だったら
                if (type == EnParamType.TYPE_RELATIVE && valueArray.Length >= 4)
                {
                    // 標準値の取得
                    int standardValue;
                    // The relative list uses the same four-item layout as ReplaceValueToText, with
                    // 10 as the fallback standard value.
                    if (!int.TryParse(valueArray[0], out standardValue))
                    {
                        standardValue = 10;
                    }

                    // 標準値
                    string standardString = valueArray[1];

                    // -値
                    string minusString = valueArray[2];

                    // +値
                    string plusString = valueArray[3];

                    // **値と最小、標準、最大の文字を比較 
                    // 標準値だったら
                    if (text == standardString)
                    {
                        // その値を記録
                        valueint = standardValue;
                    }
                    else if (text.IndexOf(minusString) >= 0)
                    {
                        // The minus prefix is removed and the rest parsed and negated, so "-0.3"
                        // with decimalPoint 1 gives -3. The minus prefix is checked before the
                        // plus prefix, and text matching neither prefix nor the standard text
                        // gives 0.
                        valueint = -StrDecimalToInt(text.Replace(minusString, ""));
                    }
                    else if (text.IndexOf(plusString) >= 0)
                    {
                        // The plus prefix is removed and the rest parsed as a positive scaled
                        // number, so "+2.5" with decimalPoint 1 gives 25.
                        valueint = StrDecimalToInt(text.Replace(plusString, ""));
                    }
                }
                else if (valueArray.Length >= 2)
                {
                    // 該当値の有無の初期化
                    bool checkFlag = false;

                    // ループ
                    for (int index = 0; index < valueArray.Length / 2; index++)
                    {
                        // タイプ値を取得
                        int typeInt;
                        // Pair lists are searched by text; the first match gives its value, and an
                        // unparsable value counts as 10.
                        if (!int.TryParse(valueArray[index * 2], out typeInt))
                        {
                            typeInt = 10;
                        }

                        // 表示文字の取得
                        string typeText = valueArray[index * 2 + 1];

                        // 文字を表示用値と比較
                        if (text == typeText)
                        {
                            // タイプ値を記録
                            valueint = typeInt;
                            checkFlag = true;
                            break;
                        }
                    }
                    // 該当値がない場合、デフォルト値を記録
                    if (!checkFlag)
                    {
                        // Text with no pair is parsed as a decimal number and scaled, so "0.7"
                        // with decimalPoint 1 gives 7; text that is not a number throws.
                        valueint = StrDecimalToInt(text);
                    }
                }
            }
            else
            {
                // Without a list the text is only parsed and scaled.
                valueint = StrDecimalToInt(text);
            }

            // int型に置き換えて、文字列を返す
            return valueint.ToString();
        }

        /// <summary>
        /// 英語のValueListと表示用のValueListの間で値のテキストを変換する
        /// </summary>
        /// <param name="text">変換地入力</param>
        /// <param name="mode">モード</param>
        /// <param name="toCommand">単方向</param>
        /// <returns>変換結果</returns>
        private string ConvertLangage(string text, string mode, bool toCommand)
        {
            //数値に置き換えるための変数
            int valueint = 0;
            //ValueListを取得
            string[] valueArray = toCommand ? GetValueList(mode) : GetValueListEnglish(mode);

            // Works in two stages: the text is parsed to an integer against the source list (the
            // display list when toCommand, otherwise the English list), then that integer is
            // formatted against the other list. Empty text, or a source list that is null, is
            // returned unchanged.
            if (text == "" || valueArray == null)
            {
                return text;
            }
            if (type == EnParamType.TYPE_RELATIVE && valueArray.Length >= 4)
            {
                //標準値の取得
                int standardValue;
                if (!int.TryParse(valueArray[0], out standardValue))
                {
                    // In this stage an unparsable standard value becomes 5.
                    standardValue = 5;
                }
                //標準値
                string standardString = valueArray[1];
                //標準-
                string minusString = valueArray[2];
                //標準+
                string plusString = valueArray[3];

                //**値と最小、標準、最大の文字を比較
                //標準値だったら
                if (text == standardString)
                {
                    //その値を記録
                    valueint = standardValue;
                }
                else if (text.IndexOf(minusString) >= 0)
                {
                    // As in ReplaceTextToValue, the minus prefix is stripped and the rest negated,
                    // and text matching none of the three leaves the value at 0.
                    valueint = -StrDecimalToInt(text.Replace(minusString, ""));
                }
                else if (text.IndexOf(plusString) >= 0)
                {
                    valueint = StrDecimalToInt(text.Replace(plusString, ""));
                }
            }
            //range3
            else if (valueArray.Length >= 2)
            {
                //該当値の有無の初期化
                bool checkFlag = false;
                //ループ
                for (int loop = 0; loop < valueArray.Length / 2; loop++)
                {
                    //タイプ値を取得
                    int typeInt;
                    // Pair values that do not parse count as 10 while parsing.
                    if (!int.TryParse(valueArray[loop * 2], out typeInt))
                    {
                        typeInt = 10;
                    }
                    //表示文字の取得
                    string typeText = valueArray[loop * 2 + 1];
                    //文字を表示用値と比較
                    if (text == typeText)
                    {
                        //タイプ値を記録
                        valueint = typeInt;
                        checkFlag = true;
                        break;
                    }
                }
                //該当値がない場合、デフォルト値を記録
                if (!checkFlag)
                {
                    valueint = StrDecimalToInt(text);
                }
            }

            // The lists swap for output, so a command read against the English list is rendered
            // with the display list, and the other way round.
            valueArray = toCommand ? GetValueListEnglish(mode) : GetValueList(mode);
            if (valueArray == null)
            {
                // Without a target list the input text is returned as is.
                return text;
            }

            if (type == EnParamType.TYPE_RELATIVE && valueArray.Length >= 4)
            {
                //標準値の取得
                int standardValue;
                // When formatting, an unparsable standard value becomes 5.
                if (!int.TryParse(valueArray[0], out standardValue))
                {
                    standardValue = 5;
                }
                //標準値
                string standardString = valueArray[1];
                //標準-
                string minusString = valueArray[2];
                //標準+
                string plusString = valueArray[3];

                //標準値だったら
                if (valueint == standardValue)
                {
                    //標準値を記録
                    text = standardString;
                }
                //標準値以下だったら
                else if (valueint < standardValue)
                {
                    // With English "10,STD,-,+" and a display list "10,Std,m,p", the command
                    // "-0.3" is parsed to -3 and rendered as "m0.3" when decimalPoint is 1.
                    text = minusString + IntToStrDecimal(System.Math.Abs(valueint));
                }
                //標準値以上だったら
                else if (valueint > standardValue)
                {
                    text = plusString + IntToStrDecimal(System.Math.Abs(valueint));
                }
            }
            //rang3
            else if (valueArray.Length >= 2)
            {
                //該当値の有無の初期化
                bool checkFlag = false;
                //ループ
                for (int loop = 0; loop < valueArray.Length / 2; loop++)
                {
                    //タイプ値を取得
                    int typeInt;
                    if (!int.TryParse(valueArray[loop * 2], out typeInt))
                    {
                        // When formatting, pair values that do not parse count as 5.
                        typeInt = 5;
                    }
                    //表示文字の取得
                    string typeText = valueArray[loop * 2 + 1];

                    //タイプ値の記録
                    if (valueint == typeInt)
                    {
                        //表示文字を記録
                        text = typeText;
                        checkFlag = true;
                        break;
                    }
                }
                //該当値がない場合、デフォルト値を記録
                if (!checkFlag)
                {
                    // A value with no pair is rendered as a scaled number, so 15 with decimalPoint
                    // 1 gives "1.5" in the current culture's format.
                    text = IntToStrDecimal(valueint);
                }
            }
            return text;
        }

        /// <summary>
        /// 10倍された値を小数定数値の文字列に各定義の位置に小数点を挿入して返します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>小数点が挿入された文字列</returns>
        private string IntToStrDecimal(int value)
        {
            // Format表現
            double vt = value * System.Math.Pow(0.1, decimalPoint);
            // The value is divided by 10 to the power decimalPoint and shown with exactly that
            // many decimals in the current culture, so 125 with decimalPoint 2 gives "1.25", or
            // "1,25" under a comma culture; decimalPoint 0 gives the plain integer.
            return vt.ToString("F" + decimalPoint.ToString());
        }

        /// <summary>
        /// 小数点の入った文字列をInt型の値に戻す
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>小数点が除去されたInt型の値</returns>
        private int StrDecimalToInt(string value)
        {
            // '.'を含む場合は英語(1033)のカルチャで解析し、それ以外は現在のカルチャで解析する。
            double doubleValue;
            // The result is the number times 10 to the power decimalPoint, rounded half away from
            // zero: "1.26" with decimalPoint 1 gives 12.6 and then 13, and "-1.26" gives -13. Text
            // that does not parse throws, and nothing in this class catches it on the numeric
            // paths.
            if (value.IndexOf('.') >= 0)
            {
                doubleValue = double.Parse(value, new System.Globalization.CultureInfo(1033)) * System.Math.Pow(10, decimalPoint);
            }
            else
            {
                // Text without '.' is parsed with CurrentConfig.currentCulture, so "1,5" under a
                // comma culture is read as 1.5.
                doubleValue = double.Parse(value, CurrentConfig.currentCulture) * System.Math.Pow(10, decimalPoint);
            }
            // 四捨五入
            return (int)((doubleValue > 0) ? System.Math.Floor(doubleValue + 0.5) : System.Math.Ceiling(doubleValue - 0.5));

        }

        #endregion

        #region lockbootTest変数の変換処理

        /// <summary>
        /// 装置から取得した文字列を変換して、モード文字列の配列を作成する。
        /// </summary>
        /// <param name="strArray">文字列</param>
        /// <returns>モード文字列配列</returns>
        public string[] ReceiveDataToStr(string[] strArray, string mode = MODE_DEFAULT)
        {
            // The mode's language-selected list is read as comma-separated "code=name" pairs, such
            // as "0=OFF,1=ON", with no fallback to other modes. Each received code is replaced by
            // its name, so ["1","0"] becomes ["ON","OFF"].
            string[] retArray = new string[strArray.Length];
            //"null"で埋める
            for (int loop = 0; loop < retArray.Length; loop++)
            {
                // Every slot starts as null, so a slot still null after matching marks a code with
                // no pair.
                retArray[loop] = null;
            }
            //置換タグ
            string[] replaceTag = ((string)valueListTable[mode]).Split(',');
            //変換
            try
            {
                for (int index1 = 0; index1 < strArray.Length; index1++)
                {
                    for (int index2 = 0; index2 < replaceTag.Length; index2++)
                    {
                        // Each pair is split on '='. A later pair with the same code overrides an
                        // earlier one, and a pair without '=' makes tag[1] throw, which the catch
                        // turns into a null result.
                        string[] tag = replaceTag[index2].Split('=');
                        if (strArray[index1] == tag[0])
                        {
                            retArray[index1] = tag[1];
                        }
                    }
                }
            }
            catch
            {
                // Any malformed pair gives null for the whole array, not a partly converted one.
                return null;
            }
            for (int loop = 0; loop < retArray.Length; loop++)
            {
                if (retArray[loop] == null)
                {
                    // The conversion is all-or-nothing: a single unmatched code gives null.
                    return null;
                }
            }
            return retArray;
        }


        /// <summary>
        /// モード文字列を変換して、装置へ送る文字列配列を作成する。
        /// </summary>
        /// <param name="strArray">文字列</param>
        /// <returns>モード文字列配列</returns>
        public string[] StrToReceiveData(string[] strArray, string mode = MODE_DEFAULT)
        {
            // The inverse of ReceiveDataToStr: with "0=OFF,1=ON", ["ON"] becomes ["1"]; the same
            // pair format and all-or-nothing rule apply.
            string[] retArray = new string[strArray.Length];
            //"null"で埋める
            for (int loop = 0; loop < retArray.Length; loop++)
            {
                retArray[loop] = null;
            }
            //置換タグ
            string[] replaceTag = ((string)valueListTable[mode]).Split(',');
            //変換
            try
            {
                for (int index1 = 0; index1 < strArray.Length; index1++)
                {
                    for (int index2 = 0; index2 < replaceTag.Length; index2++)
                    {
                        string[] tag = replaceTag[index2].Split('=');
                        // Here names are matched against the part after '=' and replaced by the
                        // part before it.
                        if (strArray[index1] == tag[1])
                        {
                            retArray[index1] = tag[0];
                        }
                    }
                }
            }
            catch
            {
                // A malformed pair gives null for the whole array.
                return null;
            }
            for (int loop = 0; loop < retArray.Length; loop++)
            {
                if (retArray[loop] == null)
                {
                    // A single name with no pair gives null rather than a partly converted array.
                    return null;
                }
            }
            return retArray;
        }

        #endregion
    }
}
