/*
 * Holds a list of avatars in memory and turns it into XML and back. Save builds an AvatarFile root
 * with one Avatar element per avatar: scalar fields become XML attributes, the image becomes
 * base64 PNG text in an Image element, and the object tree becomes nested ObjectNode elements
 * whose Attribute and Property children hold name and value pairs. The path constructor runs the
 * same steps in reverse through ReadAvatar and ReadObjectNode. An instance made with the default
 * constructor needs FilePath set before the parameterless Save is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TA.Core.CommonFiles.Avatar
{
    /// <summary>
    /// The avatar file: a list of avatars kept as XML, each with its image and its object tree
    /// </summary>
    public class AvatarFile
    {
        /// <summary>
        /// Creates a new avatar file with no avatars; its FilePath is set later
        /// </summary>
        public AvatarFile()
        {
        }

        /// <summary>
        /// Reads the avatars of the avatar file at the given path
        /// </summary>
        /// <param name="path"></param>
        public AvatarFile(string path)
        {
            // Keeping the path means a later Save() writes back to the file that was read.
            FilePath = path;
            XmlDocument document = new XmlDocument();
            // Load throws if the file is missing or is not well-formed XML, and then no avatars
            // are added.
            document.Load(path);
            // Only direct children of the root named Avatar are read; anything else under the root
            // is skipped.
            foreach (XmlElement avatarElement in document.DocumentElement.SelectNodes("Avatar"))
            {
                Avatars.Add(ReadAvatar(avatarElement));
            }
        }

        /// <summary>
        /// The path the avatar file is saved to
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The avatars of the file
        /// </summary>
        public List<Avatar> Avatars { get; } = new List<Avatar>();

        /// <summary>
        /// Saves all the avatars to FilePath
        /// </summary>
        public void Save()
        {
            // FilePath must have been set, either by the path constructor or by the caller.
            Save(FilePath);
        }

        /// <summary>
        /// Saves all the avatars to the given path
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            // A fresh document is built on every call, so the file is written whole: avatars
            // removed from the list are gone from the saved file.
            XmlDocument document = new XmlDocument();
            XmlElement fileElement = document.CreateElement("AvatarFile");
            document.AppendChild(fileElement);
            foreach (Avatar avatar in Avatars)
            {
                fileElement.AppendChild(WriteAvatar(document, avatar));
            }
            document.Save(path);
        }

        /// <summary>
        /// Ends the use of the file: lets go of its avatars
        /// </summary>
        public void Close()
        {
            // Only the list is emptied; the file on disk is untouched until the next Save, which
            // would then write a root with no avatars.
            Avatars.Clear();
        }

        private XmlElement WriteAvatar(XmlDocument document, Avatar avatar)
        {
            XmlElement avatarElement = document.CreateElement("Avatar");
            avatarElement.SetAttribute("ID", avatar.ID);
            avatarElement.SetAttribute("UpdateID", avatar.UpdateID);
            avatarElement.SetAttribute("Name", avatar.Name);
            avatarElement.SetAttribute("Type", avatar.Type.ToString());
            avatarElement.SetAttribute("Technology", avatar.Technology);
            avatarElement.SetAttribute("Platform", avatar.Platform);
            avatarElement.SetAttribute("ApplicationType", avatar.ApplicationType);
            avatarElement.SetAttribute("ApplicationPath", avatar.ApplicationPath);
            avatarElement.SetAttribute("WindowClass", avatar.WindowClass);
            // The handle is stored as 64-bit integer text, for example 0x1A2B becomes "6699";
            // ReadAvatar rebuilds it with new IntPtr(long), which overflows in a 32-bit process
            // for values above 32 bits.
            avatarElement.SetAttribute("WindowHandle", avatar.WindowHandle.ToInt64().ToString());
            avatarElement.SetAttribute("WindowHeight", avatar.WindowHeight.ToString());
            avatarElement.SetAttribute("WindowWidth", avatar.WindowWidth.ToString());
            avatarElement.SetAttribute("WindowTop", avatar.WindowTop.ToString());
            avatarElement.SetAttribute("WindowLeft", avatar.WindowLeft.ToString());
            // Written as the enum name, such as "Maximized", which ReadAvatar parses back with
            // Enum.Parse.
            avatarElement.SetAttribute("WindowState", avatar.WindowState.ToString());
            avatarElement.SetAttribute("WindowTitle", avatar.WindowTitle);
            avatarElement.SetAttribute("WindowTitleID", avatar.WindowTitleID);
            if (avatar.Image != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The image is encoded as PNG in memory and then base64 so the binary data
                    // fits in element text; every 3 bytes become 4 characters.
                    avatar.Image.Save(ms, ImageFormat.Png);
                    XmlElement imageElement = document.CreateElement("Image");
                    imageElement.InnerText = Convert.ToBase64String(ms.ToArray());
                    avatarElement.AppendChild(imageElement);
                }
            }
            if (avatar.RootNode != null)
            {
                avatarElement.AppendChild(WriteObjectNode(document, avatar.RootNode));
            }
            return avatarElement;
        }

        private XmlElement WriteObjectNode(XmlDocument document, ObjectNode objectNode)
        {
            // Each node writes its own Attribute and Property elements first, then its children
            // recursively in list order, so the tree and sibling order survive the round trip.
            XmlElement nodeElement = document.CreateElement("ObjectNode");
            WriteValues(document, nodeElement, "Attribute", objectNode.Attributes);
            WriteValues(document, nodeElement, "Property", objectNode.Properties);
            foreach (ObjectNode child in objectNode.ChildObjects)
            {
                nodeElement.AppendChild(WriteObjectNode(document, child));
            }
            return nodeElement;
        }

        /// <summary>
        /// The element name tells Attribute pairs from Property pairs, which is how ReadObjectNode
        /// sorts them back into the right dictionary.
        /// </summary>
        private void WriteValues(XmlDocument document, XmlElement nodeElement, string elementName, Dictionary<string, string> values)
        {
            foreach (KeyValuePair<string, string> kp in values)
            {
                XmlElement valueElement = document.CreateElement(elementName);
                valueElement.SetAttribute("Name", kp.Key);
                valueElement.SetAttribute("Value", kp.Value);
                nodeElement.AppendChild(valueElement);
            }
        }

        private Avatar ReadAvatar(XmlElement avatarElement)
        {
            Avatar avatar = new Avatar(this);
            avatar.ID = avatarElement.GetAttribute("ID");
            avatar.UpdateID = avatarElement.GetAttribute("UpdateID");
            avatar.Name = avatarElement.GetAttribute("Name");
            // GetAttribute returns an empty string for an absent attribute, so a missing or
            // unknown Type makes Enum.Parse throw.
            avatar.Type = (Avatar.AvatarTypes)Enum.Parse(typeof(Avatar.AvatarTypes), avatarElement.GetAttribute("Type"));
            avatar.Technology = avatarElement.GetAttribute("Technology");
            avatar.Platform = avatarElement.GetAttribute("Platform");
            avatar.ApplicationType = avatarElement.GetAttribute("ApplicationType");
            avatar.ApplicationPath = avatarElement.GetAttribute("ApplicationPath");
            avatar.WindowClass = avatarElement.GetAttribute("WindowClass");
            // A missing numeric attribute also comes back as an empty string, and Convert then
            // throws a FormatException rather than giving 0.
            avatar.WindowHandle = new IntPtr(Convert.ToInt64(avatarElement.GetAttribute("WindowHandle")));
            avatar.WindowHeight = Convert.ToInt32(avatarElement.GetAttribute("WindowHeight"));
            avatar.WindowWidth = Convert.ToInt32(avatarElement.GetAttribute("WindowWidth"));
            avatar.WindowTop = Convert.ToInt32(avatarElement.GetAttribute("WindowTop"));
            avatar.WindowLeft = Convert.ToInt32(avatarElement.GetAttribute("WindowLeft"));
            avatar.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), avatarElement.GetAttribute("WindowState"));
            avatar.WindowTitle = avatarElement.GetAttribute("WindowTitle");
            avatar.WindowTitleID = avatarElement.GetAttribute("WindowTitleID");
            XmlElement imageElement = avatarElement["Image"];
            if (imageElement != null)
            {
                // The MemoryStream is left open because an image made by FromStream needs its
                // stream for as long as the image lives.
                avatar.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(imageElement.InnerText)));
            }
            XmlElement nodeElement = avatarElement["ObjectNode"];
            if (nodeElement != null)
            {
                avatar.RootNode = ReadObjectNode(nodeElement);
            }
            return avatar;
        }

        private ObjectNode ReadObjectNode(XmlElement nodeElement)
        {
            ObjectNode objectNode = new ObjectNode();
            // The cast to XmlElement assumes every child is an element, as Save writes them;
            // elements with other names fall through the switch and are ignored.
            foreach (XmlElement childElement in nodeElement.ChildNodes)
            {
                switch (childElement.Name)
                {
                    case "Attribute":
                        // Dictionary.Add throws on a repeated Name within one node; files written
                        // by Save come from a dictionary, so their names are unique.
                        objectNode.Attributes.Add(childElement.GetAttribute("Name"), childElement.GetAttribute("Value"));
                        break;
                    case "Property":
                        objectNode.Properties.Add(childElement.GetAttribute("Name"), childElement.GetAttribute("Value"));
                        break;
                    case "ObjectNode":
                        objectNode.ChildObjects.Add(ReadObjectNode(childElement));
                        break;
                }
            }
            return objectNode;
        }
    }
}
