/*
 * Pairs a parameter definition, fixed at construction and exposed read-only, with a string value
 * that stays null until set.
 */
using System.Xml.Serialization;

namespace DATACONNECTION
{
    /// <summary>
    /// パラメータの項目を実体化する．
    /// </summary>
    public class ParameterItem
    {
        /// <summary>パラメータの定義</summary>
        protected ParameterDefinition definition_;
        /// <summary>パラメータの定義</summary>
        public ParameterDefinition definition { get { return definition_; } }

        /// <summary>パラメータの値．データの型 = definition_.type で定義された型．</summary>
        public string value { get; set; }

        /// <summary>
        /// パラメータ型は与えるが，値は指定しない．
        /// </summary>
        /// <param name="definition">パラメータの型</param>
        public ParameterItem(ParameterDefinition definition)
        {
            this.definition_ = definition;
            this.value = null;
        }

        /// <summary>パラメータのクローン．</summary>
        public ParameterItem Clone()
        {
            // The copy takes its definition from definition_.Clone() and reuses the immutable
            // value string, so replacing either item's value leaves the other unchanged.
            return new ParameterItem(this.definition_.Clone()) { value = this.value };
        }
    }
}
