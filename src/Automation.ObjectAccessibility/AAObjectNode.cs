using System.Collections.Generic;
using Automation.ObjectModel;

namespace Automation.ObjectAccessibility
{
    /// <summary>
    /// An accessibility object in its tree: the object, its parent, its children and its items
    /// </summary>
    public class AAObjectNode
    {
        /// <summary>
        /// The object
        /// </summary>
        public AAObject objNode;

        /// <summary>
        /// The parent of the object
        /// </summary>
        public AAObject objParent;

        /// <summary>
        /// The child objects
        /// </summary>
        public List<AAObjectNode> Children { get; set; } = new List<AAObjectNode>();

        /// <summary>
        /// The items of a list, combo box or menu object
        /// </summary>
        public List<AAObjectItem> Items { get; set; } = new List<AAObjectItem>();

        /// <summary>
        /// The names of the extra attributes or properties an object avatar must match; null for none
        /// </summary>
        public List<object> SearchCriteria { get; set; }
    }
}
