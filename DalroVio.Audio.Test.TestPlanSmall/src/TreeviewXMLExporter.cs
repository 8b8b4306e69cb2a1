/*
 * Writes a WinForms TreeView to an indented UTF-8 XML file under a root element named by Header.
 * Each top-level node becomes a Slot element, nodes with children become Step elements holding
 * their text followed by their children, and leaf nodes become empty Step elements with the text
 * in a value attribute. exportToXML opens the writer held in xr and SaveTreeviewNode writes
 * through it, so the helper works only during an exportToXML call.
 */
using System.Text;
using System.Xml;
using System.Windows.Forms;
using DalroVio.Audio.Test.TestPlanSmall;

namespace DalroVio.Audio.Test.TestPlanSmall
{
    public class TreeviewXMLExporter
    {
        XmlTextWriter xr;

        public void exportToXML(TreeView tv, string Header, string filename)
        {
            xr = new XmlTextWriter(filename, Encoding.UTF8);
            xr.Formatting = Formatting.Indented;
            xr.Indentation = 4;
            xr.WriteStartDocument();
            xr.WriteStartElement(Header);

            foreach (TreeNode tn in tv.Nodes)
            {
                string name = tn.Level == 0 ? "Slot" : "Step";
                xr.WriteStartElement(name);
                xr.WriteString(tn.Text);
                xr.WriteString("\n");
                SaveTreeviewNode(tn.Nodes);
                xr.WriteEndElement();
            }
            xr.Close();
        }

        /// <summary>
        /// Child nodes are at level 1 or deeper, so the name test here yields Step. For example,
        /// root "Slot1" holding "Power" holding leaf "OP_DELAY" gives Slot containing Step "Power"
        /// containing Step value="OP_DELAY".
        /// </summary>
        void SaveTreeviewNode(TreeNodeCollection tnc)
        {
            foreach (TreeNode tn in tnc)
            {
                if (tn.Nodes.Count > 0)
                {
                    string name = tn.Level == 0 ? "Slot" : "Step";
                    xr.WriteStartElement(name);
                    xr.WriteString(tn.Text);
                    SaveTreeviewNode(tn.Nodes);
                    xr.WriteEndElement();
                    xr.WriteString("\n");
                }
                else
                {
                    xr.WriteStartElement("Step");
                    xr.WriteAttributeString("value", tn.Text);
                    xr.WriteEndElement();
                    xr.WriteString("\n");
                }
            }
        }
    }
}
