/*
 * Holds the fixed element names, attribute names and short type codes for an XML
 * parameter-definition file, together with that file's path and a helper for reading one child
 * element's text. All members are static, so the class keeps no per-instance state and its members
 * can be called in any order.
 */
using System;using System.IO;using System.Text;using System.Xml;namespace DATACONNECTION {
    public static class XMLTag {
        public static readonly Encoding CHAR_CODE = Encoding.Unicode;
        /// <summary>
        /// A single comma, held in the char-array form that String.Split accepts.
        /// </summary>
        public static readonly char[]   DELIMITER = new char[] { ',' };
        public const string VERSION = "1.0";
        public const string CODE_NAME = "UTF-8";
        public const string TAG_PARAMETER_DEFINITION = "ParameterDefinition";
        public const string TAG_MODEL_NAME = "ModelName";
        public const string TAG_FIRM_VERSION = "FirmwareVersion";
        public const string TAG_SERIAL_NUMBER = "SerialNumber";
        public const string TAG_PARAMETER_VERSION = "ParameterVersion";
        public const string TAG_VERSION = "Ver";
        public const string TAG_FIBER_LIST = "FiberList";
        public const string TAG_FIBER = "Fiber";
        public const string TAG_SLEEVE_LIST = "SleeveList";
        public const string TAG_SLEEVE = "Sleeve";
        public const string TAG_PARAMETER_GROUP = "ParameterGroup";
        public const string TAG_MODE_LIST = "ModeList";
        public const string TAG_PARAMETER = "Parameter";
        public const string TAG_NAME = "Name";
        public const string TAG_NAME_JP = "NameJp";
        public const string TAG_TYPE = "Type";
        public const string TAG_VISIBLE = "ModesForVisible";
        public const string TAG_EDITABLE = "ModesForEditable";
        public const string TAG_VALUE_LIST = "ValueList";
        public const string TAG_VALUE_LIST_JP = "ValueListJp";
        public const string TAG_INITIAL_VALUE = "InitialValue";
        public const string TAG_UNIT = "Unit";
        public const string TAG_MINUMUM = "Minimum";
        public const string TAG_INCREMENT = "Increment";
        public const string TAG_MAXIMUM = "Maximum";
        public const string TAG_DECIMAL_POINT = "DecimalPoint";
        public const string ATTR_MODE = "Mode";
        public const string ATTR_INDEX = "Index";
        public const string ATTR_IDENTIFIER = "Identifier";
        public const string ATTR_MODELNAME = "Model";
        public const string ATTR_COMMAND_NAME = "Command";
        public const string ATTR_NUMBER_OF_FIBER = "NumberOfFiber";
        public const string ATTR_NUMBER_OF_SLEEVE = "NumberOfSleeve";
        /// <summary>
        /// Short type codes kept as plain strings, so they are matched by exact, case-sensitive
        /// text.
        /// </summary>
        public const string STR_TYPE_STRING = "STR";
        public const string STR_TYPE_ENUM = "ENUM";
        public const string STR_TYPE_ABSOLUTE = "ABS";
        public const string STR_TYPE_RELATIVE = "REL";
        public const string STR_TYPE_DATE = "DATE";
        public const string STR_TYPE_CAPATION = "CAP";
        public const string STR_TYPE_VOID = "VOID";
        /// <summary>
        /// Rebuilt on every read by appending a backslash and the file name to
        /// FileIO.ELNOZO_DIRECTORY, with no caching.
        /// </summary>
        public static string FILE_NAME { get { return FileIO.ELNOZO_DIRECTORY + "\\definition.xml"; } }
        /// <summary>
        /// GetElementsByTagName searches all descendants, not just direct children, in document
        /// order. So for a Parameter element containing &lt;Name&gt;Speed&lt;/Name&gt;, passing
        /// "Name" returns "Speed".
        /// </summary>
        public static string GetValueFromName(XmlElement element, string name) {
            XmlNodeList elementsByTagName = element.GetElementsByTagName(name);
            if (elementsByTagName.Count > 0) {
                // Only the first match is read, and only the value of its first child node, which
                // holds the text when that child is a text node.
                return elementsByTagName[0].FirstChild.Value;
            }
            // Null means no descendant with that tag exists.
            return null;
        }
    }
}
