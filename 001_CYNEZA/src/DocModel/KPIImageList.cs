/*
 * Loads groups of KPI indicator images described by an XML document and answers lookups by group
 * name and integer value. Each bitmap is read from a resource embedded in the running assembly.
 * The constructor fills a sorted list of groups, each holding its images keyed by value. GetImage
 * returns the loaded bitmap, and GetImagePath builds a file path from a base folder chosen once at
 * construction. Both lookups upper-case the group name and fall back to the DEFAULT group when the
 * name is unknown.
 */
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Reflection;


namespace CYNEZA.DocModel
{
    public class KPIImageList
    {
        private string m_imagePath;
        private SortedList<string, KPIImageGroup> m_groups =
            new SortedList<string, KPIImageGroup>();

        public KPIImageList(XmlDocument xmlDoc)
        {
            // The static path on Document takes priority; otherwise the base folder comes from the
            // registry value ImagePath.
            if (Document.KpiImagePath != null)
            {
                m_imagePath = Document.KpiImagePath;
            }
            else
            {
                m_imagePath = Document.GetRegistryValue("ImagePath");
            }
            // Each child of the root is a group with a groupName attribute, and each of its
            // children is an image with value, name and fileName attributes. A missing attribute
            // or a non-integer value throws here.
            foreach (XmlElement groupNode in xmlDoc.DocumentElement.ChildNodes)
            {
                string groupName = groupNode.Attributes["groupName"].Value;
                KPIImageGroup g = new KPIImageGroup(groupName);
                foreach(XmlElement imageNode in groupNode.ChildNodes){
                    int imageValue = int.Parse(imageNode.Attributes["value"].Value);
                    string imageName = imageNode.Attributes["name"].Value;
                    string fileName = imageNode.Attributes["fileName"].Value;
                    // The bitmap comes from the manifest resource named "DocModel.KPIImages." plus
                    // the file name, not from the image folder.
                    Image img = Image.FromStream(Assembly.GetExecutingAssembly().
                        GetManifestResourceStream("DocModel.KPIImages." + fileName));
                    KPIImage i = new KPIImage(imageValue, imageName, fileName, img);
                    // SortedList.Add throws ArgumentException on a repeated value within one
                    // group.
                    g.Images.Add(imageValue, i);
                }
                // A repeated group name throws the same way.
                m_groups.Add(groupName, g);
            }
        }

        public string GetImagePath(string groupName, int value)
        {
            // Keys are stored as written in the XML, so only group names written all in upper case
            // can be matched. Any other name resolves to DEFAULT.
            groupName = groupName.ToUpper();
            if (!m_groups.ContainsKey(groupName))
            {
                groupName = "DEFAULT";
            }
            // A value missing from the chosen group throws KeyNotFoundException. For example, base
            // folder "Img" and file "green.png" give "Img\green.png".
            return m_imagePath + "\\" + m_groups[groupName].Images[value].FileName;
        }

        public Image GetImage(string groupName, int value)
        {
            groupName = groupName.ToUpper();
            if (!m_groups.ContainsKey(groupName))
            {
                groupName = "DEFAULT";
            }
            return m_groups[groupName].Images[value].Image;
        }
    }

    internal class KPIImageGroup
    {
        private string m_name;
        private SortedList<int, KPIImage> m_images = new SortedList<int, KPIImage>();

        internal KPIImageGroup(string name)
        {
            m_name = name;
        }

        internal SortedList<int, KPIImage> Images
        {
            get { return m_images; }
        }
    }

    internal class KPIImage
    {
        private Image m_image;
        private string m_name;
        private string m_fileName;
        private int m_value;

        internal KPIImage(int value, string name, string fileName, Image image)
        {
            m_image = image;
            m_name = name;
            m_fileName = fileName;
            m_value = value;
        }

        internal int Value
        {
            get { return m_value; }
        }

        internal string Name
        {
            get { return m_name; }
        }

        internal string FileName
        {
            get { return m_fileName; }
        }

        internal Image Image
        {
            get { return m_image; }
        }
    }
}
