using System.Collections.Generic;

namespace TA.Core.CommonFiles.Avatar
{
    /// <summary>
    /// One object of an avatar's object tree, as it is kept in the avatar file
    /// </summary>
    public class ObjectNode
    {
        /// <summary>
        /// The attributes of the object (Label, Role, ObjectId, position, size, path...)
        /// </summary>
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The properties of the object given by its accessibility technology
        /// </summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The child objects of the object
        /// </summary>
        public List<ObjectNode> ChildObjects { get; set; } = new List<ObjectNode>();
    }
}
