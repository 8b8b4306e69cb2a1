/*
 * Creates a view model for a given type or object by deriving a view model type name and searching
 * the exported types of AssemblySource.Instance for it. If nothing matches, it walks up the base
 * types and tries again. The match is built through its public constructor with the most
 * parameters, with each argument resolved from Caliburn.Micro's IoC container.
 */
using Caliburn.Micro;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DalroVio.MVVM.Windows;

public static class ViewModelBuilder
{
        /// <summary>
        /// Only public constructors are considered; with none, null comes back and the type is then
        /// created without arguments.
        /// </summary>
        private static ConstructorInfo SelectEligibleConstructor(Type type) => 
		type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();



		private static object BuildInstance(Type type) => 
			CreateInstance(type, DetermineConstructorArgs(type));

		private static object CreateInstance(Type type, object[] args) => 
			args.Length == 0 ? Activator.CreateInstance(type) : Activator.CreateInstance(type, args);

		/// <summary>
		/// Each parameter is resolved by type with a null key; when an instance is passed, a
		/// parameter whose type equals that instance's exact runtime type receives it instead.
		/// </summary>
		private static object[] DetermineConstructorArgs(Type type, object instance = null) {
			if (IoC.GetInstance == null)
				throw new InvalidOperationException("IoC not configured");

            var arguments = new List<object>();
			var ctor = SelectEligibleConstructor(type);

			if (ctor != null)
            {
				arguments.AddRange(instance != null
                    ? ctor.GetParameters().Select(info => instance.GetType() == info.ParameterType ? instance : IoC.GetInstance(info.ParameterType, null))
                    : ctor.GetParameters().Select(info => IoC.GetInstance(info.ParameterType, null)));
			}
			return arguments.ToArray();
		}
    
    public static Func<Type, string, object> CreateFromType = (modelType, context) => {
        Type currentModelTypeToTest = modelType;
        Type viewModelType;
        do
        {
            // For App.Models.Customer the candidate is App.Models.CustomerViewModel, and context
            // Edit turns it into App.Models.Edit.CustomerViewModel.
            var viewModelFullName = (currentModelTypeToTest.FullName ?? string.Empty) + "ViewModel";
            var viewModelTypeName = viewModelFullName.Substring(0, viewModelFullName.IndexOf("`") < 0 ? viewModelFullName.Length : viewModelFullName.IndexOf("`"));
            if (context != null)
            {
                var indexOf = viewModelTypeName.LastIndexOf('.');
                if (indexOf < 0)
                    indexOf = 0;
                viewModelTypeName = viewModelTypeName[..indexOf] + "." + context + viewModelTypeName[indexOf..];
            }

            // All exported types are scanned again on each step of the base-type walk.
            viewModelType =
                AssemblySource.Instance.SelectMany(assmebly => assmebly.GetExportedTypes(),
                        (assmebly, type) => new {assmebly, type})
                    .Where(a => a.type.FullName == viewModelTypeName).Select(a => a.type).FirstOrDefault();
            currentModelTypeToTest = currentModelTypeToTest.BaseType;
        }
        while (viewModelType == null && currentModelTypeToTest != null);

        // Null when no type in the chain has a matching view model.
        return viewModelType != null ? BuildInstance(viewModelType) : null;
    };

    /// <summary>
    /// Uses the object's runtime type; a null object yields null without reaching CreateFromType.
    /// </summary>
    public static Func<object, string, object> CreateFromInstance = (obj, key) => {
        if (obj == null) return null;
        var type = obj.GetType();
        return CreateFromType(type, key);
    };
}
