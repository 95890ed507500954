namespace CaliforniaRoll
{
    /// <summary>
    /// 横方向の種類
    /// </summary>
    public enum Move
    {
        /// <summary>
        /// まっすぐ
        /// </summary>
        straight,
        /// <summary>
        /// ジグザグ
        /// </summary>
        zigzag
    }

    /// <summary>
    /// 縦方向の種類
    /// </summary>
    public enum Side
    {
        /// <summary>
        /// 左
        /// </summary>
        left,
        /// <summary>
        /// 右
        /// </summary>
        right
    }

    /// <summary>
    /// 登場するゆっくりの種類
    /// </summary>
    public enum YukkuriType
    {
        /// <summary>
        /// ゆっくりレイム
        /// </summary>
        reimu,
        /// <summary>
        /// すいれいむ
        /// </summary>
        suireimu,
        /// <summary>
        /// ゆっくりまりさ
        /// </summary>
        marisa,
        /// <summary>
        /// どすまりさ
        /// </summary>
        dosmarisa,
        matsuba
    }
}
