/*
 * Lets callers pass any supported operand to one generic Emit, which picks the matching
 * ILGenerator.Emit overload from the compile-time type T, converts the operand with ConvertTo and
 * forwards it with the given opcode. Booleans are emitted as the integers 1 or 0, and any other T
 * throws NotSupportedException.
 */
using System;
using System.Reflection.Emit;
using System.Reflection;
using DalroVio.Extensions;

namespace DalroVio.Extensions
{
    public static class ILGeneratorExtensions
    {
        /// <summary>
        /// Dispatch uses typeof(T), not the runtime type of arg, so a call where T is inferred as
        /// object throws even when the value inside is an int. Branches are tested top to bottom
        /// and the first match wins.
        /// </summary>
        public static void Emit<T>(this ILGenerator generator, OpCode opCode, T arg)
        {
            // For example, Emit(OpCodes.Ldc_I4, true) has T as bool, parses the text "True" back
            // to true and calls the int overload with 1.
            Type argType = typeof(T);

            // Reference types also match through subclasses, so a MethodBuilder takes the
            // MethodInfo branch and a TypeBuilder the Type branch; value types match only their
            // exact type, so an int? argument falls through to the exception.
            if (typeof(byte).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<byte>());

            else if (typeof(ConstructorInfo).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<ConstructorInfo>());

            else if (typeof(double).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<double>());

            else if (typeof(FieldInfo).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<FieldInfo>());

            else if (typeof(float).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<float>());

            else if (typeof(int).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<int>());

            else if (typeof(bool).IsAssignableFrom(argType))
                generator.Emit(opCode, Boolean.Parse(arg.ToString()) == true ? 1 : 0); // This is a workaround. OpCodes doesn't directly support adding a boolean value to the stack

            else if (typeof(Label).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<Label>());

            else if (typeof(Label[]).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<Label[]>());

            else if (typeof(LocalBuilder).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<LocalBuilder>());

            else if (typeof(long).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<long>());

            else if (typeof(MethodInfo).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<MethodInfo>());

            else if (typeof(sbyte).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<sbyte>());

            else if (typeof(short).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<short>());

            else if (typeof(SignatureHelper).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<SignatureHelper>());

            else if (typeof(string).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<string>());
            else if (typeof(Type).IsAssignableFrom(argType))
                generator.Emit(opCode, arg.ConvertTo<Type>());
            else
                throw new NotSupportedException("The type '" + typeof(T) + "' is not supported");
        }
    }
}
