using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Principal;

namespace it.aldalia.Util {
    /// <summary>
    /// Builds types at run time and caches them by class name so callers can fetch them again with
    /// GetEmittedType.
    /// </summary>
    public class ClassGenerator {
        /// <summary>
        /// The cache is a plain Dictionary with no locking, so concurrent emits need outside
        /// synchronisation.
        /// </summary>
        private static Dictionary<string, Type> _emittedClassTypeCache = new Dictionary<string, Type>();
        public static Type GetEmittedType(string className) {
            if(!_emittedClassTypeCache.ContainsKey(className)) return null;
            return _emittedClassTypeCache[className];
        }

        /// <summary>
        /// Emits a subclass of BaseProxyObject whose properties forward to the wrapped object
        /// through GetPropertyValue and SetPropertyValue, passing the descriptor name unchanged,
        /// dots included.
        /// </summary>
        public static Type EmitProxy(IEnumerable<ClassGeneratorPropertyDescriptor> propertyDescriptors, string className) {
			AppDomain _appDomain = AppDomain.CurrentDomain;
            AssemblyName _assemblyName = new AssemblyName();
            _assemblyName.Name = "DynamicAssemblyProxy";
            // Create the new assembly and module
            AssemblyBuilder _assemblyBuilder = AssemblyBuilder.DefineDynamicAssembly(_assemblyName, AssemblyBuilderAccess.Run);
            ModuleBuilder _moduleBuilder = _assemblyBuilder.DefineDynamicModule("ModuleProxy");
            TypeBuilder _typeBuilder = _moduleBuilder.DefineType(className, System.Reflection.TypeAttributes.Serializable | System.Reflection.TypeAttributes.Public, typeof(BaseProxyObject));
            FieldInfo _fieldInfo = typeof(BaseProxyObject).GetField("wrappedObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            foreach(ClassGeneratorPropertyDescriptor cgpd in propertyDescriptors) {
                // Dots cannot appear in a property name, so a path like "A.B" becomes the property
                // A_B while the getter still passes "A.B".
                string _propName = cgpd.Name.Replace(".", "_");

                // The property set and property get methods require a special
                // set of attributes.
                MethodAttributes _getSetAttr =
                     MethodAttributes.Family | MethodAttributes.FamANDAssem |
                     MethodAttributes.SpecialName | MethodAttributes.HideBySig;

                // Define PropertyBuilder
                PropertyBuilder _propertyBuilder = _typeBuilder.DefineProperty(_propName, PropertyAttributes.HasDefault, cgpd.Type, null);

				// Property methods are emitted
                // Define getter method
                MethodBuilder _methodBuilder =
                    _typeBuilder.DefineMethod("get_" + _propName, _getSetAttr, cgpd.Type, Type.EmptyTypes);
                ILGenerator _ilGenerator = _methodBuilder.GetILGenerator();
                MethodInfo getter = typeof(BaseProxyObject).GetMethod("GetPropertyValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                _ilGenerator.Emit(OpCodes.Ldarg_0);
                _ilGenerator.Emit(OpCodes.Ldstr, cgpd.Name);
                // GetPropertyValue returns object; value-typed descriptors are unboxed after the
                // call.
                _ilGenerator.Emit(OpCodes.Call, getter);
                if(cgpd.Type.IsValueType) _ilGenerator.Emit(OpCodes.Unbox_Any, cgpd.Type);
                _ilGenerator.Emit(OpCodes.Ret);

                MethodInfo setter = typeof(BaseProxyObject).GetMethod("SetPropertyValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                MethodBuilder _methSetBuilder =
                    _typeBuilder.DefineMethod("set_" + _propName, _getSetAttr, null, new Type[] { cgpd.Type });
                _ilGenerator = _methSetBuilder.GetILGenerator();
                _ilGenerator.Emit(OpCodes.Ldarg_0);
                _ilGenerator.Emit(OpCodes.Ldstr, cgpd.Name);
                // The value is passed as object, so value-typed descriptors are boxed first.
                _ilGenerator.Emit(OpCodes.Ldarg_1);
                if(cgpd.Type.IsValueType) _ilGenerator.Emit(OpCodes.Box, cgpd.Type);
                _ilGenerator.Emit(OpCodes.Call, setter);
                _ilGenerator.Emit(OpCodes.Ret);

                // Last, we must map the two methods created above to our PropertyBuilder to
                // their corresponding behaviors, "get" and "set" respectively. 
                _propertyBuilder.SetSetMethod(_methSetBuilder);
                _propertyBuilder.SetGetMethod(_methodBuilder);
            }

            // Generate our type
            Type t = _typeBuilder.CreateType();
			// Add throws when the name is already cached, so each class name can be emitted only
			// once per process.
			_emittedClassTypeCache.Add(t.Name, t);

            return t;
        }

        /// <summary>
        /// Emits a subclass of BaseEquatableObject that has a private backing field and a get/set
        /// property for each descriptor.
        /// </summary>
        public static Type EmitClass(IEnumerable<ClassGeneratorPropertyDescriptor> propertyDescriptors, string className) {
            AppDomain _appDomain = AppDomain.CurrentDomain;
            AssemblyName _assemblyName = new AssemblyName();
            _assemblyName.Name = "DynamicAssemblySearchResults";
            // Create the new assembly and module
            AssemblyBuilder _assemblyBuilder = AssemblyBuilder.DefineDynamicAssembly(_assemblyName, AssemblyBuilderAccess.Run);
            ModuleBuilder _moduleBuilder = _assemblyBuilder.DefineDynamicModule("ModuleSearchResults");
            TypeBuilder _typeBuilder = _moduleBuilder.DefineType(className, TypeAttributes.Serializable | TypeAttributes.Public, typeof(BaseEquatableObject));

            foreach(ClassGeneratorPropertyDescriptor cgpd in propertyDescriptors) {
                // First, we define the private fields that will hold the results for display.
                string _propName = cgpd.Name;
                // The backing field is the property name prefixed with an underscore, so two
                // descriptors with the same name collide here.
                FieldBuilder _fieldBuilder = _typeBuilder.DefineField("_" + _propName, cgpd.Type, FieldAttributes.Private);

                // Next, we define our public properties.
                PropertyBuilder _propertyBuilder = _typeBuilder.DefineProperty(_propName, PropertyAttributes.HasDefault, cgpd.Type, null);

                // The property set and property get methods require a special
                // set of attributes.
                MethodAttributes _getSetAttr =
                     MethodAttributes.Family | MethodAttributes.FamANDAssem |
                     MethodAttributes.SpecialName | MethodAttributes.HideBySig;

                // Property methods are emitted
                // Define getter method
                MethodBuilder _methodBuilder =
                    _typeBuilder.DefineMethod("get_" + _propName, _getSetAttr, cgpd.Type, Type.EmptyTypes);
                ILGenerator _ilGenerator = _methodBuilder.GetILGenerator();
                _ilGenerator.Emit(OpCodes.Ldarg_0);
                _ilGenerator.Emit(OpCodes.Ldfld, _fieldBuilder);
                _ilGenerator.Emit(OpCodes.Ret);

                // Define setter method
                MethodBuilder _methSetBuilder =
                    _typeBuilder.DefineMethod("set_" + _propName, _getSetAttr, null, new Type[] { cgpd.Type });
                _ilGenerator = _methSetBuilder.GetILGenerator();
                _ilGenerator.Emit(OpCodes.Ldarg_0);
                _ilGenerator.Emit(OpCodes.Ldarg_1);
                _ilGenerator.Emit(OpCodes.Stfld, _fieldBuilder);
                _ilGenerator.Emit(OpCodes.Ret);

                // Last, we must map the two methods created above to our PropertyBuilder to
                // their corresponding behaviors, "get" and "set" respectively. 
                _propertyBuilder.SetGetMethod(_methodBuilder);
                _propertyBuilder.SetSetMethod(_methSetBuilder);
            }

            // Generate our type
            Type t = _typeBuilder.CreateType();
			// Same rule as in EmitProxy: a second emit with an already cached name throws.
			_emittedClassTypeCache.Add(t.Name, t);

            return t;
        }
    }
}
