/*
 * Pairs a parameter definition with the current value string for one menu parameter item; value
 * stays null until it is set, and Clone builds a separate copy.
 */
namespace DATACONNECTION
{
    /// <summary>
    /// 接続先メインメニューで管理するパラメータの項目一つに関するデータを格納するクラス
    /// </summary>
    public class ParameterItem
    {
        /// <summary>
        /// 設定画面での項目の性質から、派生クラス自体を使い分けるのはなしとし、
        /// クラスはこれ一つに絞り、項目ごとの定義の情報をかかえるメンバー変数を作成することに決定。
        /// こうすることで、usbserver側を問い合わせたりする必要もなくなり、面倒も減る。
        /// </summary>
        protected ParameterDefinition definition_;
        
        /// <summary>
        /// 項目の名称や設定値のバイト数、設定できる値の最大値・最小値・固定値などを格納したパラメータ定義
        /// </summary>
        public ParameterDefinition definition { get { return definition_; } }
        
        /// <summary>
        /// 接続先スプライサより取得した、各パラメータ項目における「現在の値」
        /// </summary>
        public string value { get; set; }
        
        /// <summary>
        /// ParameterItemのコンストラクタ
        /// </summary>
        /// <param name="definition">parameter_map.cs内で定義したフォーマットのクラスが入るべきクラス</param>
        public ParameterItem(ParameterDefinition definition)
        {
            // The definition is stored as given; a null definition is kept and fails only when
            // Clone calls definition_.Clone().
            definition_ = definition;
            value = null;
        }
        
        /// <summary>
        /// Clone Methodを使わないで明示的にクローンメソッドを実装。（リフレクションを利用した遅い実装を避けるため）
        /// </summary>
        /// <returns>ParameterItemのクローンインスタンス</returns>
        public ParameterItem Clone()
        {
            // The copy gets its own definition from definition_.Clone() instead of sharing this
            // one; value can be assigned directly because strings are immutable.
            var item = new ParameterItem(definition_.Clone());
            item.value = this.value;
            return item;
        }
    }
}
