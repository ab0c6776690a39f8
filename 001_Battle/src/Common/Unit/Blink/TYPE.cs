namespace Common.Unit.Blink
{
    /// <summary>
    /// 点滅させる場所の種類
    /// </summary>
    public struct TYPE
    {
        /// <summary>
        /// NONE is 0, so an int left at its default selects no blink location.
        /// </summary>
        public const int NONE       = 0; // 無し
        public const int MY_PAGE    = 1; // マイページ
        public const int BATTLE     = 2; // バトル
    }
}
