using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;

namespace Simple_Animator
{
    /// <summary>
    /// A save file used usually to save an entire Animation
    /// </summary>
    [Serializable]
    public class SaveFile
    {
        /// <summary>
        /// The FrameInfo's of each frame int he animation
        /// </summary>
        public FrameInfo[] Frames;

        /// <summary>
        /// Saves this SaveFile object into an XML file
        /// </summary>
        /// <param name="Filename">The XML file we wish to save to</param>
        public void Save(string Filename)
        {
            // XmlSerializer writes only public fields and properties, so the whole animation must
            // be reachable through Frames and the nested structs.
            XmlSerializer serializer = new XmlSerializer(typeof(SaveFile));
            // FileMode.Create truncates an existing file, so a save always replaces the previous
            // contents.
            FileStream file = new FileStream(Filename, FileMode.Create);
            serializer.Serialize(file, this);
            // Closing flushes the buffered XML to disk before the stream is released.
            file.Close();
            file.Dispose();
        }

        /// <summary>
        /// Loads a SaveFile object from an XML file
        /// </summary>
        /// <param name="Filename">The XML file to load from</param>
        /// <returns>A SaveFile object loaded from an XML file</returns>
        public static SaveFile Load(string Filename)
        {
            SaveFile saveFile;
            XmlSerializer serializer = new XmlSerializer(typeof(SaveFile));
            // The file is read from the start, and the whole document must describe a SaveFile.
            FileStream file = new FileStream(Filename, FileMode.Open);
            try
            {
                // XmlSerializer reports malformed or mismatched XML by throwing
                // InvalidOperationException.
                saveFile = (SaveFile)serializer.Deserialize(file);
            }
            finally
            {
                file.Close();
                file.Dispose();
            }
            return saveFile;
        }

        /// <summary>
        /// Holds data about a specific Frame
        /// </summary>
        [Serializable]
        public struct FrameInfo
        {
            /// <summary>
            /// The width and height of the Frame
            /// </summary>
            public Size Size;
            /// <summary>
            /// Information on each Part of the Frame
            /// </summary>
            public PartInfo[] PartInfo;
        }
        
        /// <summary>
        /// Holds data about a specific Part inside a Frame
        /// </summary>
        [Serializable]
        public struct PartInfo
        {
            /// <summary>
            /// The location of the Image in the computer
            /// </summary>
            public string ImageFilename;

            /// <summary>
            /// The width and height of the Part
            /// </summary>
            public SizeF Size;

            /// <summary>
            /// The location of the Part
            /// </summary>
            public PointF Location;

            /// <summary>
            /// The origin of the Part. It is Relative to the values of Location and Size
            /// </summary>
            public PointF Origin;

            /// <summary>
            /// The Rotation of the Origin
            /// </summary>
            public float Rotation;

            /// <summary>
            /// The index of the parent Part
            /// </summary>
            public int ParentIndex;
        }
    }
}
