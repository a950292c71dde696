/*
 * Holds one group of parameter definitions (such as the splice or heat group) for one model, along
 * with the commands used to read and write that group on the device. It is built empty from a
 * command triple, filled from a ParameterGroup element by ParseXML, and written back by
 * CreateXMLElement. UpdateInitialValue asks the device for the initial values of every mode and
 * stores them in the definitions. SetValues loads current values from a reply string. The boolean
 * results use true to mean failure.
 */
using System;
using System.Linq;
using System.Xml;

namespace DATACONNECTION
{
    public class ParameterCollection
    {
        private string modelName_;          // e.g. "70S", "70R", etc.
        private string identifier_;         // e.g. "SPL", "HEAT", etc.
        private string getCommand_;
        private string setCommand_;
        private string version_;
        private ParameterItem[] parameters_;

        private bool isDefinitionUpdated_;

        public string identifier { get { return identifier_; } }
        public string getCommand { get { return getCommand_; } }
        public string setCommand { get { return setCommand_; } }
        public string version { get { return version_; } }

        public ParameterItem[] parameters { get { return parameters_; } }

        public ParameterItem this[int index]
        {
            get
            {
                return parameters[index];
            }
        }

        public int Count
        {
            get
            {
                return parameters != null ? parameters.Length : 0;
            }
        }

        public bool isDefinitionUpdated { get { return isDefinitionUpdated_; } }

        /// <summary>
        /// The commands array must hold at least three entries, in this order: identifier, get
        /// command, set command.
        /// </summary>
        public ParameterCollection(string modelName, string[] commands)
        {
            modelName_ = modelName;
            identifier_ = commands[0];
            getCommand_ = commands[1];
            setCommand_ = commands[2];
            isDefinitionUpdated_ = false;
        }

        /// <summary>
        /// The array is sized to the number of Parameter descendants, and each one is placed at its
        /// Index attribute. Indexes must therefore be unique and run from 0 to the count minus 1;
        /// otherwise a slot stays null or the placement throws.
        /// </summary>
        public void ParseXML(XmlElement paramClassElement)
        {
            XmlNodeList paramList = paramClassElement.GetElementsByTagName("Parameter");
            parameters_ = new ParameterItem[paramList.Count];

            foreach (XmlElement paramElement in paramList)
            {
                string paramID = paramElement.Attributes["Identifier"].Value;
                int paramIndex = int.Parse(paramElement.Attributes["Index"].Value);

                parameters[paramIndex] = new ParameterItem(new ParameterDefinition(paramID, paramElement, modelName_));
            }
        }

        /// <summary>
        /// Writes the parameters in array order and sets each Index to its position, so a
        /// write-then-read round trip keeps the order. Every slot must be non-null.
        /// </summary>
        public XmlElement CreateXMLElement(XmlDocument document)
        {
            XmlElement paramClassElement = document.CreateElement("ParameterGroup");

            for (int i = 0; i < Count; i++)
            {
                ParameterDefinition paramDefinition = parameters[i].definition;
                XmlAttribute attribute;

                XmlComment comment = document.CreateComment(" ================ " + paramDefinition.identifier + " ================ ");
                paramClassElement.AppendChild(comment);

                XmlElement paramElement = paramDefinition.CreateElement(document);

                attribute = document.CreateAttribute("Index");
                attribute.Value = i.ToString();
                paramElement.Attributes.Append(attribute);

                attribute = document.CreateAttribute("Identifier");
                attribute.Value = paramDefinition.identifier;
                paramElement.Attributes.Append(attribute);

                paramClassElement.AppendChild(paramElement);
            }

            return paramClassElement;
        }

        public void SetVersion(string version)
        {
            version_ = version;
        }

        /// <summary>
        /// Only SPL (through its FIBERTYPE parameter) and HEAT (through SLEEVETYPE) have a mode
        /// list to walk; any other group, or a group with no parsed parameters, returns true. For
        /// each MODE_DEFAULT mode it sends the get command plus "INITIAL:" and the mode, then
        /// stores the returned values for that mode.
        /// </summary>
        public bool UpdateInitialValue()
        {
            if (parameters == null)
            {
                return true;
            }

            // Any 'R' in the model name counts, so "70R" and "19Rplus" are multiple models and
            // "70S" is not.
            bool isMultipleModel = (modelName_.IndexOf('R') >= 0) ? true : false;

            string targetIdentifier = "";
            ParameterItem parmTarget = null;

            foreach (ParameterItem parm in parameters)
            {
                if (identifier == "SPL" && parm.definition.identifier == "FIBERTYPE")
                {
                    parmTarget = parm;
                    targetIdentifier = parm.definition.identifier;
                    break;
                }
                if (identifier == "HEAT" && parm.definition.identifier == "SLEEVETYPE")
                {
                    parmTarget = parm;
                    targetIdentifier = parm.definition.identifier;
                    break;
                }
            }
            if (parmTarget == null)
            {
                return true;
            }


            string[] modes = parmTarget.definition.GetValueListEnglish("MODE_DEFAULT");

            foreach (string mode in modes)
            {
                if (mode == "BLANK")
                    continue;

                // On multiple models the FIBERTYPE list skips modes that start with "MM" under the
                // JAPAN locale, and modes that start with "GI" under any other locale.
                if (isMultipleModel && targetIdentifier == "FIBERTYPE")
                {
                    if (FsmParam.locale == "JAPAN")
                    {
                        if (mode.IndexOf("MM") == 0) continue;	// exclude "MM"
                    }
                    else
                    {
                        if (mode.IndexOf("GI") == 0) continue;    // exclude "GI"
                    }
                }
                
                string commandToSplicer = getCommand + "INITIAL:";
                if (identifier == "SPL")
                {
                    if (isMultipleModel)
                    {
                        // Puts '@' between each non-digit run and the digits after it, so "A1B2"
                        // becomes "A@1B@2".
                        commandToSplicer += System.Text.RegularExpressions.Regex.Replace(mode, @"(\D*)(\d+)", "$1@$2");
                    }
                    else
                    {
                        commandToSplicer += mode;
                    }
                }
                // Uppercases a "mm" that follows one to three digits, so "40mm" becomes "40MM".
                if (identifier == "HEAT") commandToSplicer += System.Text.RegularExpressions.Regex.Replace(mode, @"([0-9]{1,3})mm", "$1MM");

                string result = FsmUSBComm.SendTextAndReceiveText(commandToSplicer, 5000);

                // An empty reply stops the loop. Modes processed earlier keep their new values,
                // but isDefinitionUpdated_ stays false.
                if (result == null || result == "") return true;

                foreach (string param in result.Split('|'))
                {
                    if (param.IndexOf('=') >= 0)
                    {
                        string[] splitedParam = param.Split('=');
                        string parmID = splitedParam[0];
                        string parmValue = splitedParam[1];

                        // The echoed selector parameter is skipped, so the mode list is never
                        // overwritten with a single value.
                        if (parmID == "FIBERTYPE" || parmID == "SLEEVETYPE") continue;

                        // Rejoins a value that itself contained '=': "ID=a=b" gives the value
                        // "a=b".
                        if (splitedParam.Length > 2) for (int i = 2; i < splitedParam.Length;i++ ) parmValue += "=" + splitedParam[i]; // dual eq

                        for (int i = 0; i < Count; i++)
                        {
                            // The ID is uppercased before comparing, and every definition with
                            // that identifier is updated.
                            if (this.parameters[i].definition.identifier == parmID.ToUpper())
                            {
                                this.parameters[i].definition.UpdateIntialValue(mode, parmValue);
                            }
                        }
                    }
                }
            }

            isDefinitionUpdated_ = true;
            return false;
        }

        /// <summary>
        /// Returns null for an index out of range. Otherwise it converts that parameter's stored
        /// value to its MODE_DEFAULT text through the definition. It throws if no parameters have
        /// been parsed.
        /// </summary>
        public string GetModeName(int indexOfMode)
        {
            // 引数チェック
            if (0 <= indexOfMode && indexOfMode <= (this.parameters.Length - 1)) {
                ;
            }
            else {
                return ( null );
            }

            return( this.parameters[indexOfMode].definition.ReplaceValueToText
            (
                this.parameters[indexOfMode].value,
                "MODE_DEFAULT"
            ) );
        }

        /// <summary>
        /// Clears every value first, so null or empty input leaves all values null and returns
        /// true. IDs are trimmed and uppercased; unknown IDs are ignored and duplicate IDs keep the
        /// last value.
        /// </summary>
        public virtual bool SetValues(string strValue)
        {
            // Reset parameter values
            for (int i = 0; i < this.Count; i++)
            {
                this.parameters[i].value = null;
            }

            if (strValue == null || strValue == "") return true;

            foreach (string param in strValue.Split('|'))
            {
                if (param.IndexOf('=') >= 0)
                {
                    string[] splitedParam = param.Split('=');
                    string parmID = splitedParam[0].Trim();
                    string parmValue = splitedParam[1];

                    if (splitedParam.Length > 2) for (int i = 2; i < splitedParam.Length; i++) parmValue += "=" + splitedParam[i]; // dual eq

                    for (int i = 0; i < Count; i++)
                    {
                        if (this.parameters[i].definition.identifier == parmID.ToUpper())
                        {
                            this.parameters[i].value = parmValue;
                        }
                    }
                }
            }

            return false;
        }
    }
}
