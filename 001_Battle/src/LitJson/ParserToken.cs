namespace LitJson {
    /// <summary>
    /// Tokens of the JSON grammar, named in JsonException's messages (the package keeps its own internal).
    /// </summary>
    internal enum ParserToken {
        None = System.Char.MaxValue + 1,
        Number, True, False, Null, CharSeq, Char,
        Text, Object, ObjectPrime, Pair, PairRest, Array, ArrayPrime, Value, ValueRest, String,
        End, Epsilon
    }
}
