namespace Battle
{
    // 方向の Const
    public struct DIRECTION
    {
        public const int NONE = -1; // 無し
        public const int RIGHT = 0; // 右
        public const int LEFT = 1; // 左
        public const int FORWARD = 2; // 前
        public const int BACK = 3; // 後
        /// <summary>
        /// MAX is the count of directions 0 to 3, usable as an array size or loop bound.
        /// </summary>
        public const int MAX = 4; // 最大
    }
}
