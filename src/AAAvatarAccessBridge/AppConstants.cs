namespace AAAvatarAccessBridge
{
    /// <summary>
    /// Constants of the avatar access bridge
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// Joins the window title and the class of the root object in an object avatar's name
        /// </summary>
        public const string ClassAddOn = " - ";

        /// <summary>
        /// Names of object attributes
        /// </summary>
        public static class Attribute
        {
            /// <summary>
            /// The class of the object
            /// </summary>
            public const string Class = "Class";
        }
    }
}
