using System;
using System.Collections.Generic;

namespace Automation.ObjectModel
{
    /// <summary>
    /// An accessibility object: its attributes, its properties and its technology
    /// </summary>
    public class AAObject
    {
        /// <summary>
        /// Creates an object with no attributes and properties
        /// </summary>
        public AAObject()
        {
        }

        /// <summary>
        /// Creates an object with the given attributes and properties
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="properties"></param>
        public AAObject(List<AAOABObjectProperty> attributes, List<AAOABObjectProperty> properties)
        {
            Attributes = attributes;
            Properties = properties;
        }

        /// <summary>
        /// The attributes of the object (Label, Role, ObjectId, position, size, path...)
        /// </summary>
        public List<AAOABObjectProperty> Attributes { get; set; } = new List<AAOABObjectProperty>();

        /// <summary>
        /// The properties of the object given by its technology
        /// </summary>
        public List<AAOABObjectProperty> Properties { get; set; } = new List<AAOABObjectProperty>();

        /// <summary>
        /// The technology the object was read with
        /// </summary>
        public AAOABTechnology Technology { get; set; }

        /// <summary>
        /// The title of the object's window
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// The label of the object
        /// </summary>
        public string Name
        {
            get { return GetAttributeValue(AAOABObjectPropertyName.Label); }
        }

        /// <summary>
        /// The role of the object
        /// </summary>
        public AAOABObjectType Role
        {
            get { return (AAOABObjectType)Enum.Parse(typeof(AAOABObjectType), GetAttributeValue(AAOABObjectPropertyName.Role)); }
        }

        /// <summary>
        /// The left of the object in its window
        /// </summary>
        public int Left
        {
            get { return Convert.ToInt32(GetAttributeValue(AAOABObjectPropertyName.ObjectLeft)); }
        }

        /// <summary>
        /// The top of the object in its window
        /// </summary>
        public int Top
        {
            get { return Convert.ToInt32(GetAttributeValue(AAOABObjectPropertyName.ObjectTop)); }
        }

        /// <summary>
        /// The width of the object
        /// </summary>
        public int Width
        {
            get { return Convert.ToInt32(GetAttributeValue(AAOABObjectPropertyName.ObjectWidth)); }
        }

        /// <summary>
        /// The height of the object
        /// </summary>
        public int Height
        {
            get { return Convert.ToInt32(GetAttributeValue(AAOABObjectPropertyName.ObjectHeight)); }
        }

        /// <summary>
        /// Brings the attribute list up to date with the object: its window title, and an ObjectId when it has none
        /// </summary>
        /// <returns>The attribute list</returns>
        public List<AAOABObjectProperty> GetAttributeList()
        {
            if (WindowTitle != null)
            {
                SetAttributeValue(AAOABObjectPropertyName.WindowTitle, WindowTitle);
            }
            if (string.IsNullOrEmpty(GetAttributeValue(AAOABObjectPropertyName.ObjectId)))
            {
                SetAttributeValue(AAOABObjectPropertyName.ObjectId, Guid.NewGuid().ToString());
            }
            return Attributes;
        }

        private string GetAttributeValue(AAOABObjectPropertyName name)
        {
            AAOABObjectProperty attribute = Attributes.Find(attr => attr.Name.Equals(name.ToString()));
            return attribute == null ? null : attribute.Value;
        }

        private void SetAttributeValue(AAOABObjectPropertyName name, string value)
        {
            AAOABObjectProperty attribute = Attributes.Find(attr => attr.Name.Equals(name.ToString()));
            if (attribute == null)
            {
                Attributes.Add(new AAOABObjectProperty(name.ToString(), value));
            }
            else
            {
                attribute.Value = value;
            }
        }
    }
}
