namespace TA.Common
{
    /// <summary>
    /// The settings of the Java Access Bridge
    /// </summary>
    public static class JavaAPI
    {
        /// <summary>
        /// True when the Java applications are 64 bit
        /// </summary>
        public static bool IsJava64BitFlag { get; set; }
    }
}
