/*
 * Keeps one active tool attached to every DesignerBox linked to a manager through the attached
 * Manager property. Tool instances are created once per type and cached in a static register, so
 * managers that add the same type share one object. Setting the property on a box unregisters it
 * from the old manager and registers it with the new one. Changing the active tool detaches the
 * old tool from each box before attaching its replacement. The shared Default manager starts with
 * ArrowTool active.
 */
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Designer.Tools;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace DalroVio.Controls.Designer
{
    public class ToolsManager : PropertyChangedBase
    {
        private static readonly ToolsManager m_Default;
        private static readonly object m_FactorySyncRoot;
        private static readonly Dictionary<Type, DesignerBoxTool> m_ToolsRegister;
        private readonly SimpleObservableCollection<DesignerBox> m_DesignerBoxes;
        private readonly SimpleObservableCollection<DesignerBoxTool> m_Tools;
        private DesignerBoxTool m_ActiveTool;
        public static ToolsManager Default
        {
            get { return m_Default; }
        }
        /// <summary>
        /// The lock object and the register must exist before Default is built, because AddTool
        /// calls GetTool, which locks and writes the register.
        /// </summary>
        static ToolsManager()
        {
            m_FactorySyncRoot = new object();
            m_ToolsRegister = new Dictionary<Type, DesignerBoxTool>();
            m_Default = new ToolsManager();
            m_Default.AddTool(typeof(ArrowTool));
        }
        /// <summary>
        /// Under a lock, returns the cached instance for the type or creates one, allowing
        /// non-public constructors, so concurrent callers get the same object. A null or non-tool
        /// type fails IsAssignableFrom and throws InvalidOperationException.
        /// </summary>
        static DesignerBoxTool GetTool(Type toolType)
        {
            DesignerBoxTool returnValue;
            if(typeof(DesignerBoxTool).IsAssignableFrom(toolType))
            {
                lock(m_FactorySyncRoot)
                {
                    if(!m_ToolsRegister.TryGetValue(toolType, out returnValue))
                    {
                        returnValue = (DesignerBoxTool) Activator.CreateInstance(toolType, true);
                        m_ToolsRegister[toolType] = returnValue;
                    }
                }
            }
            else
                throw new InvalidOperationException("The specified type does not identify a valid tool");
            return returnValue;
        }
        public SimpleReadOnlyObservableCollection<DesignerBox> DesignerBoxes { get; private set; }
        public SimpleReadOnlyObservableCollection<DesignerBoxTool> Tools { get; private set; }
        public ToolsManager()
        {
            m_DesignerBoxes = new SimpleObservableCollection<DesignerBox>();
            this.DesignerBoxes = m_DesignerBoxes.AsReadOnlyObservable();
            m_Tools = new SimpleObservableCollection<DesignerBoxTool>();
            this.Tools = m_Tools.AsReadOnlyObservable();
            m_ActiveTool = null;
        }
        /// <summary>
        /// Repeated registrations are ignored, so adding a box twice attaches the active tool to it
        /// only once.
        /// </summary>
        void OnDesignerBoxAdded(DesignerBox designerBox)
        {
            if(!m_DesignerBoxes.Contains(designerBox))
            {
                m_DesignerBoxes.Add(designerBox);
                AttachActiveToolTo(designerBox);
            }
        }
        void OnDesignerBoxRemoved(DesignerBox designerBox)
        {
            m_DesignerBoxes.Remove(designerBox);
            DetachActiveToolFrom(designerBox);
        }
        void AttachActiveToolTo(DesignerBox designerBox)
        {
            AttachToolTo(m_ActiveTool, designerBox);
        }
        void DetachActiveToolFrom(DesignerBox designerBox)
        {
            DetachToolFrom(m_ActiveTool, designerBox);
        }
        void AttachToolTo(DesignerBoxTool tool, DesignerBox designerBox)
        {
            if(tool != null)
                tool._AttachTo(designerBox);
        }
        void DetachToolFrom(DesignerBoxTool tool, DesignerBox designerBox)
        {
            if(tool != null)
                tool._DetachFrom(designerBox);
        }
        /// <summary>
        /// Returns the shared instance whether or not it was already listed. The first tool added
        /// to an empty list becomes active; later additions leave the active tool unchanged.
        /// </summary>
        public DesignerBoxTool AddTool(Type toolType)
        {
            DesignerBoxTool tool = GetTool(toolType);
            if(!m_Tools.Contains(tool))
            {
                m_Tools.Add(tool);
                if(m_Tools.Count == 1)
                    // When no default Tool is associated yet, the first Tool becomes the active one
                    SetActiveTool(tool);
            }
            return tool;
        }
        /// <summary>
        /// Deactivates the tool first so no box stays attached to it. No other tool is chosen, so
        /// ActiveTool becomes null. Since GetTool creates on demand, removing a type that was never
        /// added still builds and caches an instance, then returns false.
        /// </summary>
        public bool RemoveTool(Type toolType)
        {
            DesignerBoxTool tool = GetTool(toolType);
            if(m_ActiveTool == tool)
                SetActiveTool(null);
            return m_Tools.Remove(tool);
        }
        public DesignerBoxTool GetActiveTool()
        {
            return m_ActiveTool;
        }
        /// <summary>
        /// Does nothing and returns false when the value is unchanged. Otherwise the old tool
        /// leaves each registered box before the field changes, because DetachActiveToolFrom reads
        /// the field. Then the change is announced and the new tool is attached to each box.
        /// </summary>
        bool SetActiveTool(DesignerBoxTool value)
        {
            if(m_ActiveTool != value)
            {
                if(m_ActiveTool != null)
                {
                    foreach(DesignerBox designerBox in m_DesignerBoxes)
                        DetachActiveToolFrom(designerBox);
                }
                m_ActiveTool = value;
                OnPropertyChanged("ActiveTool");
                if(value != null)
                {
                    foreach(DesignerBox designerBox in m_DesignerBoxes)
                        AttachActiveToolTo(designerBox);
                }
                return true;
            }
            else
                return false;
        }
        public DesignerBoxTool ActiveTool
        {
            get { return GetActiveTool(); }
            set { SetActiveTool(value); }
        }
        public static readonly DependencyProperty ManagerProperty = DependencyProperty.RegisterAttached("Manager", typeof(ToolsManager), typeof(ToolsManager), new UIPropertyMetadata(null, new PropertyChangedCallback(OnManagerPropertyChanged)));
        [AttachedPropertyBrowsableForType(typeof(DesignerBox))]
        public static ToolsManager GetManager(DesignerBox designerBox)
        {
            return (ToolsManager)designerBox.GetValue(ManagerProperty);
        }
        public static void SetManager(DesignerBox desigerBox, ToolsManager value)
        {
            desigerBox.SetValue(ManagerProperty, value);
        }
        /// <summary>
        /// Example: moving a box from manager A to manager B detaches it from A's active tool, then
        /// registers it with B and attaches B's active tool. The cast means the property may only
        /// be set on a DesignerBox.
        /// </summary>
        static void OnManagerPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ToolsManager oldManager = e.OldValue as ToolsManager;
            ToolsManager newManager = e.NewValue as ToolsManager;
            DesignerBox designerBox = (DesignerBox)obj;
            if(oldManager != null)
                oldManager.OnDesignerBoxRemoved(designerBox);
            if(newManager != null)
                newManager.OnDesignerBoxAdded(designerBox);
        }
    }
}
