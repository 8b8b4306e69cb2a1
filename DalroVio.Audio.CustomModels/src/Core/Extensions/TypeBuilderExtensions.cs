using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using DalroVio.Entities;

namespace DalroVio.Audio.CustomModels.Core.Extensions
{
    /// <summary>
    /// Emit helpers that build the getters of derived custom model types. Constant values are kept
    /// in a process-wide store and the emitted getters read them back by index.
    /// </summary>
    public static class TypeBuilderExtensions
    {
        private const MethodAttributes GETTER_ATTRIBUTES = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
        private static readonly List<object> m_values = new List<object>();
        private static readonly MethodInfo m_getValueMethod = typeof(TypeBuilderExtensions).GetMethod(nameof(GetEmittedValue));

        /// <summary>
        /// Called by emitted code: returns the value stored at the given index.
        /// </summary>
        public static object GetEmittedValue(int index)
        {
            lock (m_values)
            {
                return m_values[index];
            }
        }

        /// <summary>
        /// Emits "return value" for a method whose return type is the method's own.
        /// </summary>
        public static void EmitReturnValue(this MethodBuilder methodBuilder, object value)
        {
            ILGenerator generator = methodBuilder.GetILGenerator();
            emitValue(generator, value, methodBuilder.ReturnType);
            generator.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Defines a new public virtual read-only property whose getter body is written by
        /// emitBody; used to implement interface properties implicitly.
        /// </summary>
        public static PropertyBuilder CreateProperty<T>(this TypeBuilder typeBuilder, string propertyName, Action<MethodBuilder> emitBody)
        {
            PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(propertyName, PropertyAttributes.None, typeof(T), null);
            MethodBuilder getter = typeBuilder.DefineMethod("get_" + propertyName, GETTER_ATTRIBUTES | MethodAttributes.NewSlot, typeof(T), Type.EmptyTypes);
            emitBody(getter);
            propertyBuilder.SetGetMethod(getter);
            return propertyBuilder;
        }

        /// <summary>
        /// Overrides the getter of a virtual property of baseType so that it returns value.
        /// </summary>
        public static void OverrideGetProperty(this TypeBuilder typeBuilder, Type baseType, string propertyName, object value)
        {
            MethodInfo baseGetter = getBaseGetter(baseType, propertyName);
            MethodBuilder getter = typeBuilder.DefineMethod(baseGetter.Name, getterAttributes(baseGetter), baseGetter.ReturnType, Type.EmptyTypes);
            getter.EmitReturnValue(value);
            typeBuilder.DefineMethodOverride(getter, baseGetter);
        }

        /// <summary>
        /// Overrides the DeviceFamily getter with a custom family built from the XML family.
        /// </summary>
        public static void OverrideGetDeviceFamily(this TypeBuilder typeBuilder, Type baseType, CustomModelFamily family, string manufacturer)
        {
            IDeviceFamily deviceFamily = new CustomModelDeviceFamily(family.GUID, family.Description, family.DspType, manufacturer);
            typeBuilder.OverrideGetProperty(baseType, nameof(IEntityModel.DeviceFamily), deviceFamily);
        }

        /// <summary>
        /// Overrides a string property getter so that it returns the base value followed by suffix.
        /// </summary>
        public static void OverrideGetPropertyConcatBase(this TypeBuilder typeBuilder, Type baseType, string propertyName, string suffix)
        {
            MethodInfo baseGetter = getBaseGetter(baseType, propertyName);
            MethodBuilder getter = typeBuilder.DefineMethod(baseGetter.Name, getterAttributes(baseGetter), typeof(string), Type.EmptyTypes);
            ILGenerator generator = getter.GetILGenerator();
            generator.Emit(OpCodes.Ldarg_0);
            generator.Emit(OpCodes.Call, baseGetter);
            generator.Emit(OpCodes.Ldstr, suffix);
            generator.Emit(OpCodes.Call, typeof(string).GetMethod(nameof(string.Concat), new[] { typeof(string), typeof(string) }));
            generator.Emit(OpCodes.Ret);
            typeBuilder.DefineMethodOverride(getter, baseGetter);
        }

        /// <summary>
        /// Implements the getter of an interface property explicitly, returning value converted to
        /// the property type.
        /// </summary>
        public static void CreateExplicitGetProperty(this TypeBuilder typeBuilder, string propertyName, object value, Type interfaceType)
        {
            System.Reflection.PropertyInfo property = interfaceType.GetProperty(propertyName)
                ?? throw new ArgumentException($"The interface {interfaceType} has no property '{propertyName}'");
            MethodInfo interfaceGetter = property.GetGetMethod();
            MethodBuilder getter = typeBuilder.DefineMethod(interfaceType.FullName + "." + interfaceGetter.Name,
                MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.SpecialName,
                property.PropertyType, Type.EmptyTypes);
            getter.EmitReturnValue(value);
            PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(interfaceType.FullName + "." + propertyName, PropertyAttributes.None, property.PropertyType, null);
            propertyBuilder.SetGetMethod(getter);
            typeBuilder.DefineMethodOverride(getter, interfaceGetter);
        }

        /// <summary>
        /// Overrides a parameterless virtual method of baseType so that it returns value.
        /// </summary>
        public static void OverrideReturnValueMethod(this TypeBuilder typeBuilder, Type baseType, string methodName, object value)
        {
            MethodInfo baseMethod = baseType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?? throw new ArgumentException($"The type {baseType} has no method '{methodName}'");
            MethodBuilder method = typeBuilder.DefineMethod(baseMethod.Name, getterAttributes(baseMethod) & ~MethodAttributes.SpecialName, baseMethod.ReturnType, Type.EmptyTypes);
            method.EmitReturnValue(value);
            typeBuilder.DefineMethodOverride(method, baseMethod);
        }

        private static MethodAttributes getterAttributes(MethodInfo baseMethod)
        {
            // Keeps the base accessibility (public or protected) so the override is allowed.
            MethodAttributes access = baseMethod.Attributes & MethodAttributes.MemberAccessMask;
            return (GETTER_ATTRIBUTES & ~MethodAttributes.Public) | access;
        }

        private static MethodInfo getBaseGetter(Type baseType, string propertyName)
        {
            System.Reflection.PropertyInfo property = baseType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new ArgumentException($"The type {baseType} has no property '{propertyName}'");
            MethodInfo getter = property.GetGetMethod(true);
            if (getter == null || !getter.IsVirtual || getter.IsFinal)
            {
                throw new ArgumentException($"The property '{propertyName}' of {baseType} cannot be overridden");
            }
            return getter;
        }

        private static void emitValue(ILGenerator generator, object value, Type returnType)
        {
            object converted = convert(value, returnType);
            int index;
            lock (m_values)
            {
                index = m_values.Count;
                m_values.Add(converted);
            }

            generator.Emit(OpCodes.Ldc_I4, index);
            generator.Emit(OpCodes.Call, m_getValueMethod);
            generator.Emit(returnType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, returnType);
        }

        private static object convert(object value, Type returnType)
        {
            if (value == null)
            {
                return returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
            }

            if (returnType.IsInstanceOfType(value))
            {
                return value;
            }

            Type targetType = Nullable.GetUnderlyingType(returnType) ?? returnType;
            if (targetType.IsEnum)
            {
                return Enum.Parse(targetType, value.ToString(), true);
            }

            return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
    }
}
