namespace Automation.ObjectModel
{
    /// <summary>
    /// A named value of an accessibility object
    /// </summary>
    public class AAOABObjectProperty
    {
        /// <summary>
        /// Creates the property
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public AAOABObjectProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The name of the property
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value of the property
        /// </summary>
        public string Value { get; set; }
    }
}
