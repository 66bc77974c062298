namespace Automation.ObjectAccessibility
{
    /// <summary>
    /// An item of a list, combo box or menu object
    /// </summary>
    public class AAObjectItem
    {
        /// <summary>
        /// Creates the item
        /// </summary>
        /// <param name="item">Text of the item</param>
        public AAObjectItem(string item)
        {
            Item = item;
        }

        /// <summary>
        /// The text of the item
        /// </summary>
        public string Item { get; set; }
    }
}
