namespace Com_WebStage
{
    /// <summary>
    /// The platform's fixed codes.
    /// </summary>
    public static class APlatString
    {
        /// <summary>
        /// The code the engine is started with once an update is ignored (its MD5, characters 9
        /// to 26, goes to the licence server).
        /// </summary>
        public const string DEF_CODE = "Any.WebStage.Default";
    }
}
