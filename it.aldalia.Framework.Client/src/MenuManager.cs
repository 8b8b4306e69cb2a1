/*
 * Builds a WinForms menu strip from an XML menu definition and reports clicks as function keys.
 * LoadMenu deserializes the file named by ConfigFileName from the application's data directory
 * into MenuContainer, then turns its tree of menu items into tool strip items and separators
 * appended to Menu. Missing text or images are filled from the FunctionDescription found through
 * FunctionManager, and entries pointing at an unknown function are marked as missed. Clicking an
 * entry linked to a known function raises MenuClicked with that function's Guid, text and image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using it.aldalia.Framework.Client.Menu;
using MenuItem = it.aldalia.Framework.Client.Menu.MenuItem;
using it.aldalia.Util;
using it.aldalia.Framework.Client.Functions;

namespace it.aldalia.Framework.Client
{

    public class MenuManager : Component
    {
        public delegate void MenuClickedDelegate(object sender, MenuClickedEventArgs args);

        public class MenuClickedEventArgs : EventArgs
        {
	        private Guid functionKey;            
            private string text;
            private Bitmap icon;

            public MenuClickedEventArgs (Guid functionKey) : this(functionKey, "") { }

            public MenuClickedEventArgs(Guid functionKey, string text) : this(functionKey, text, null) { }

            public MenuClickedEventArgs(Guid functionKey, string text, Bitmap icon)
            {
                this.functionKey = functionKey;
                this.text = text;
                this.icon = icon;
            }


            public Guid FunctionKey
            {
                get { return functionKey; }
            }

            public string Text
            {
                get { return text; }
            }

            public Bitmap Icon
            {
                get { return icon; }
            }
        }

        public event MenuClickedDelegate MenuClicked;
        private MenuStrip menu = null;
        private string configFileName = "menuconf.xml";
        private FunctionManager functionManager = null;
        private MenuContainer menuContainer = null;		
        private System.ComponentModel.IContainer components = null;

        public MenuManager()
        {            
            InitializeComponent();

        }

        public MenuManager(System.ComponentModel.IContainer container)
        {            
            container.Add(this);
            InitializeComponent();

        }

        [DefaultValue(null)]
        public MenuStrip Menu
        {
            get { return menu; }
            set { menu = value; }
        }

        [DefaultValue("menuconf.xml")]
        public string ConfigFileName
        {
            get { return configFileName; }
            set { configFileName = value; }
        }

        [DefaultValue(null)]
        public FunctionManager FunctionManager
        {
            get { return functionManager; }
            set { functionManager = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public MenuContainer MenuContainer
        {
            get { return menuContainer; }
            set { menuContainer = value; }
        }

        
        void menuItem_Click(object sender, System.EventArgs e)
        {
            // The handler is attached only to entries that have a description, so Tag always holds
            // that description's Guid here.
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            if (mi != null)
            {                

                if (mi.Tag != null)
                {
                    this.OnMenuClicked(new MenuClickedEventArgs((Guid)mi.Tag,mi.Text,(Bitmap)mi.Image));
                }
                
            }
        }

        public void LoadMenu()
        {
            // When called from another thread, the call is posted to the UI thread with
            // BeginInvoke and returns before the menu is filled.
            if (menu != null && menu.InvokeRequired)
            {
                menu.BeginInvoke((MethodInvoker)delegate()
                {
                    LoadMenu();
                });
            }
            else
            {
                LoadMenuContainer();

                // New entries are appended after any items already on the strip.
                if (menu != null)
                    menu.Items.AddRange(BuildToolStripItemCollection(menuContainer.MenuItems));
            }
        }

        public void LoadMenuContainer()
        {
            // A missing file raises ArgumentException before anything is read.
            string fileName = Path.Combine(AppDeploymentInfo.Instance.DataDirectory, configFileName);

            if (!File.Exists(fileName))
            {
                throw new ArgumentException("File di configurazione del menu non trovato");
            }

            using (System.IO.FileStream src = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
            {
                try
                {
                    LoadMenu(src);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }            
        }

        public static void GetTextImageAndDescr(MenuItem mi, FunctionManager fm, out string text, out Bitmap image, out FunctionDescription descr)
        {
            text = mi.Text;
            // The menu item's own text and image take priority, and the overload below only fills
            // the blanks.
            image = mi.BitmapImage;

            GetTextImageAndDescr(mi.FunctionGuid, fm, ref text, ref image, out descr);
        }

        public static void GetTextImageAndDescr(Guid? functionGuid, FunctionManager fm, ref string text, ref Bitmap image, out FunctionDescription descr)
        {
            descr = null;

            // The description stays null when there is no Guid, no manager, or the id is unknown.
            // Only empty text or a null image is replaced, so empty text with a description titled
            // "Customers" becomes "Customers".
            if (functionGuid.HasValue && fm != null)
            {
                
                descr = fm.GetFunctionDescription((Guid)functionGuid);
                if (descr != null)
                {
                    text = string.IsNullOrEmpty(text) ? descr.Text : text;
                    image = image ?? descr.Image;
                }
            }

        }

        public static void GetFaultTextAndImage(MenuItem mi, FunctionDescription descr, ref string text, ref Bitmap image)
        {
            GetFaultTextAndImage(mi.Id, mi.FunctionGuid, descr, ref text, ref image);
        }

        public static void GetFaultTextAndImage(string id, Guid? functionGuid, FunctionDescription descr, ref string text, ref Bitmap image)
        {
            // This applies only when a Guid was given but no description was found. Null text
            // falls back to the id, so "mnuOrders" becomes "mnuOrders - Missed Function", while
            // empty text becomes " - Missed Function".
            if (functionGuid.HasValue && descr == null)
            {
                if (text == null)
                {
                    text = string.Format("{0}", id);
                }

                text = text + " - Missed Function";
                image = Client.Properties.Resources.MissedFunction;
            }            
        }

        protected void OnMenuClicked(MenuClickedEventArgs args)
        {
            if (MenuClicked != null)
            {
                MenuClicked(this, args);
            }
        }


        private ToolStripItem[] BuildToolStripItemCollection(List<MenuItem> menuItemList)
        {
            List<ToolStripItem> result = new List<ToolStripItem>();

            // Child items are built recursively into each entry's drop-down.
            foreach (MenuItem mi in menuItemList)
            {
                ToolStripMenuItem miTool;
                ToolStripSeparator seTool;

                string text = null;
                Bitmap image = null;
                Guid functionGuid = Guid.Empty;
                FunctionDescription descr;

                GetTextImageAndDescr(mi, functionManager, out text, out image, out descr);
                GetFaultTextAndImage(mi, descr, ref text, ref image);

                // An entry with no description, no text and no image becomes a separator. Its
                // child items are ignored.
                if ((descr != null) || (text != null) || (image != null))
                {                    
                    miTool = new ToolStripMenuItem(text, image);
                    // Entries without a description get Guid.Empty as their Tag, and no click
                    // handler is attached to them below.
                    miTool.Tag = descr == null ? Guid.Empty : descr.Id;
                    miTool.DropDownItems.AddRange(BuildToolStripItemCollection(mi.MenuItems));

                    result.Add(miTool);
                    //quando non c'è nessuna funzione il click non ha senso e non va definito
                    if (descr != null)
                    {
                        miTool.Click += new System.EventHandler(this.menuItem_Click);
                    }
                }
                else
                {
                    seTool = new ToolStripSeparator();
                    result.Add(seTool);
                }
                
                
            }

            return result.ToArray();
        }


        private void LoadMenu(Stream src)
        {
            XmlSerializer s = new XmlSerializer(typeof(MenuContainer));
            System.Xml.XmlReader rdr = null;

            using (rdr = System.Xml.XmlReader.Create(src))
            {
                // The deserialized root replaces any previous MenuContainer.
                MenuContainer = (MenuContainer)s.Deserialize(rdr);
            }
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

    }
}
