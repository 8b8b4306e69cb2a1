/*
 * Turns function descriptions into live function objects. Descriptions are read from the Data
 * dictionary inherited from ConfigFileLoader, keyed by the string form of their Guid, and
 * InitializeSerializer tells the base class how to deserialize them. GetFunction resolves the
 * configured class name by reflection, creates the instance, applies configured property values,
 * and builds each listed action the same way with the function set as its parent. It then binds
 * the optional init and exec method names to delegates returned through out parameters, so one
 * call yields both the instance and its entry points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using it.aldalia.Util;
using System.Reflection;
using log4net;
using it.aldalia.Framework.Client.Functions;
using it.aldalia.Framework.Client.Actions;
using it.aldalia.Framework.Commons.Configuration;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace it.aldalia.Framework.Client
{
    public class FunctionManager : ConfigFileLoader<FunctionDescription>
    {
        #region private fields
        /// <summary>
        /// One static logger is shared by every instance and named after the declaring type.
        /// </summary>
        protected static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private string configFileName = "functionconf.xml";
        private System.ComponentModel.IContainer components = null;
        #endregion

        public FunctionManager()
        {
            // Both constructors set the same extension and prefix before InitializeComponent runs.
            ConfigFileExtension = "gfd";
            ConfigFilePrefix = "functionconf";
            InitializeComponent();
        }

        public FunctionManager(System.ComponentModel.IContainer container)
        {
            ConfigFileExtension = "gfd";
            ConfigFilePrefix = "functionconf";
            // Adding itself to a designer container lets that container dispose this component
            // along with the others.
            container.Add(this);
            InitializeComponent();
        }

        #region Configuration section
        [System.ComponentModel.DefaultValue("functionconf.xml")]
        public string ConfigFileName
        {
            get { return configFileName; }
            set { configFileName = value; }
        }        
        #endregion

        #region public methods

        public FunctionDescription GetFunctionDescription(Guid id)
        {            
            // The key is Guid.ToString() in the default hyphenated format. An unknown id leaves
            // value at its default, so callers get null.
            this.Data.TryGetValue(id.ToString(), out FunctionDescription value);

            return value;
        }

        public List<FunctionDescription> GetFunctionDescriptions()
        {
            // This returns a new list, so adding or removing entries does not touch Data, but the
            // description objects themselves are shared.
            return new List<FunctionDescription>(Data.Values);
        }

        public IFunction GetFunction(Guid id, out ExecMethodWithParamsDelegate initMethod, out MethodInvoker execMethod, out FunctionDescription descr)
        {
            IFunction f = null;
            initMethod = null;
            execMethod = null;

            // When the id is unknown, descr comes back null and the method returns null with both
            // delegates null.
            descr = GetFunctionDescription(id);

            if (descr != null)
            {
                f = GetFunction(descr, out initMethod, out execMethod);
            }

            //ritorna null se non trova la funzione
            return f;
        }

        private IAction GetAction(ActionDescription actionDescr, Guid funcGuid)
        {
            // The action's own FunctionGuid picks the description that supplies fallback text and
            // image, and this can be a different function from the one being built.
            return GetAction(actionDescr, GetFunctionDescription(funcGuid));
        }

        private IAction GetAction(ActionDescription actionDescr, FunctionDescription funcDescr)
        {
            IAction result = null;

            try
            {
                logger.DebugFormat("Retrieving class {0}", actionDescr.ClassName);
                // Type.GetType needs an assembly-qualified name unless the type lives in the
                // calling assembly or mscorlib. If it returns null, CreateInstance throws, and the
                // catch below turns that into a null result.
                Type azioneType = Type.GetType(actionDescr.ClassName);
                logger.Debug("Retrieved class, creating instance");
                result = (IAction)Activator.CreateInstance(azioneType);
                logger.Debug("Instance created");
                result.ActionDescription = actionDescr;


                // The fallback values are written into the ActionDescription object itself, so
                // later reads of that description see the inherited text and image.
                if (actionDescr.Text == null || actionDescr.Text.Equals(string.Empty))
                {
                    actionDescr.Text = funcDescr.Text;
                }

                if (actionDescr.Image == null)
                {
                    if (funcDescr != null)
                        actionDescr.Image = funcDescr.Image;
                }

                // Configured properties are applied last, after ActionDescription has been
                // assigned.
                this.SetProperties(result, actionDescr.Properties);
            }
            catch (Exception ex)
            {
                // Any failure yields null. GetFunction skips null actions instead of failing the
                // whole function.
                logger.Error(string.Format("Unable to create instance of {0}", actionDescr.ClassName),ex);
                result = null; 
            }


            return result;
        }

        private void SetProperties(object instance, List<PropertyValue> properties)
        {
            foreach (PropertyValue tupla in properties)
            {
                SetProperty(instance, tupla.Name, tupla.Value);                
            }
        }

        private void SetProperty(object instance, String propertyName, Object value)
        {
            // Public and non-public instance properties are searched, including inherited ones.
            // The name must match exactly, and a property that isn't found is silently skipped.
            PropertyInfo propertyInfo = instance.GetType().GetProperty(propertyName,
                BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.NonPublic |
                BindingFlags.FlattenHierarchy | BindingFlags.Instance);

            if (propertyInfo != null)
            {
                try
                {
                    // SetValue does no conversion, so the configured value must already be
                    // assignable to the property type. Otherwise the error is logged and the
                    // remaining properties are still applied.
                    propertyInfo.SetValue(instance, value, null);
                }
                catch (Exception ex)
                {
                    logger.Error("Impossibile settare la proprietà " + propertyName, ex);
                }
            }
        }

        /// <summary>
        /// Any failure while creating the instance or its actions is replaced by a generic
        /// Exception that does not carry the cause. A failure while binding init or exec only
        /// prints a stack trace, and the affected delegate stays null.
        /// </summary>
        public IFunction GetFunction(FunctionDescription descr, out ExecMethodWithParamsDelegate initMethod, out MethodInvoker execMethod)
        {
            IFunction eseguibile = null;
            initMethod = null;
            execMethod = null;
            try
            {
                logger.DebugFormat("Retrieving class {0}", descr.ClassName);
                Type eseguibileType = Type.GetType(descr.ClassName);
                logger.Debug("Retrieved class, creating instance");
                eseguibile = (IFunction)Activator.CreateInstance(eseguibileType);
                logger.Debug("Instance created");
                SetProperties(eseguibile, descr.Properties);

                // Actions are added in configuration order, and any action that could not be
                // created is left out.
                foreach (ActionDescription action in descr.Actions)
                {
                    IAction azione = GetAction(action, action.FunctionGuid);

                    if (azione != null)
                    {
                        eseguibile.Actions.Add(azione);
                        //set the parent
                        azione.Parent = eseguibile;
                    }
                }
            }
            catch
            {
                throw new Exception("Impossibile eseguire la funzione.");
            }

            if (eseguibile == null)
            {
                throw new Exception("Impossibile eseguire la funzione.");
            }


            try
            {

                #region init
                if (descr.InitMethod != null && descr.InitMethod != string.Empty)
                {
                    logger.Debug("InitMethod != null");
                    // The init method is looked up by name only when the delegate is invoked, so a
                    // wrong name shows up at call time, not here.
                    InitMethodInvocationWrapper invoker = new InitMethodInvocationWrapper(eseguibile, descr.InitMethod);
                    initMethod = new ExecMethodWithParamsDelegate(invoker.HandleInitMethod);

                }
                #endregion

                #region exec
                if (descr.ExecMethod != null && descr.ExecMethod != string.Empty)
                {
                    logger.Debug("ExecMethod != null");
                    // Delegate.CreateDelegate needs an instance method on the function with
                    // MethodInvoker's shape, meaning no parameters and void return. If no such
                    // method exists it throws ArgumentException, which the handler below catches.
                    execMethod = (System.Windows.Forms.MethodInvoker)Delegate.CreateDelegate(typeof(System.Windows.Forms.MethodInvoker), eseguibile, descr.ExecMethod);
                    logger.Debug("ExecMethod delegate created");
                }
                #endregion
            }
            catch (MissingMethodException mex)
            {
                Console.WriteLine(mex.StackTrace);
            }
            catch (ArgumentException aex)
            {
                Console.WriteLine(aex.StackTrace);
            }

            // The description is attached even when delegate binding failed.
            eseguibile.FunctionDescription = descr;

            return eseguibile;
        }

        /// <summary>
        /// Keeps a target and a method name so that a delegate with a params signature can call a
        /// method whose parameter list is only known from configuration.
        /// </summary>
        public class InitMethodInvocationWrapper
        {
            private String methodName = null;
            private Object target = null;

            public InitMethodInvocationWrapper(object target, string methodName)
            {
                this.target = target;
                this.methodName = methodName;
            }

            public void HandleInitMethod(params object[] parameters)
            {
                // GetMethod finds public methods by name only. If several public overloads share
                // the name it throws AmbiguousMatchException, and the parameters array must match
                // the method's parameter count.
                target.GetType().GetMethod(methodName).Invoke(target, parameters);
            }
        }

        public delegate void ExecMethodWithParamsDelegate(params object[] parameters);





        #endregion

        #region base method overrides

        protected override XmlSerializer InitializeSerializer()
        {
            // Extra types let the serializer handle these list types where they occur in members
            // whose declared type does not name them. The document root is an array of
            // FunctionDescription.
            Type[] extraTypes = new Type[5] {
                typeof(List<ActionCode>),
                typeof(List<Commons.Search.FixedFilter>),
                typeof(List<Commons.Search.SortProperty>),
                typeof(List<ColumnActionAssociation>),
                typeof(List<AggregateFunctionDescription>)
            };
            return new XmlSerializer(typeof(FunctionDescription[]), extraTypes);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
