namespace Common.Menu.Scroll
{
    /// <summary>
    /// オブジェクトスクロールの種類
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Common.Dialog also declares a Type, so qualify by namespace where both are in scope.
        /// </summary>
        Vertical    = 0, //垂直スクロール
        Horizontal  = 1, //水平スクロール
    }
}
