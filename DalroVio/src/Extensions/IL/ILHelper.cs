using System.Reflection;
using System.Reflection.Emit;

namespace DalroVio.Extensions.IL
{
    /// <summary>
    /// Helpers for types emitted at run time.
    /// </summary>
    public static class ILHelper
    {
        /// <summary>
        /// Gives the type being built one constructor for each public or protected constructor of
        /// the base type, with the same parameters, that only passes its arguments on to the base
        /// constructor.
        /// </summary>
        public static void CreateConstructor(TypeBuilder typeBuilder, Type baseType)
        {
            foreach (ConstructorInfo baseConstructor in baseType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!baseConstructor.IsPublic && !baseConstructor.IsFamily && !baseConstructor.IsFamilyOrAssembly)
                    continue;

                Type[] parameterTypes = baseConstructor.GetParameters().Select(parameter => parameter.ParameterType).ToArray();
                ConstructorBuilder constructor = typeBuilder.DefineConstructor(
                    baseConstructor.IsPublic ? MethodAttributes.Public : MethodAttributes.Family,
                    CallingConventions.Standard,
                    parameterTypes);

                ILGenerator generator = constructor.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                for (int i = 1; i <= parameterTypes.Length; i++)
                    generator.Emit(OpCodes.Ldarg, (short)i);
                generator.Emit(OpCodes.Call, baseConstructor);
                generator.Emit(OpCodes.Ret);
            }
        }
    }
}
