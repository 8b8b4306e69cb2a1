/*
 * Base for client wrappers that forward each call to a proxy object's method with the same name
 * and parameter types, found by reflection. Subclasses set Proxy and pass the MethodBase of the
 * method being forwarded.
 */
using System;
using System.Text;
using System.Reflection;

using it.aldalia.Util;

namespace it.aldalia.Framework.Client.Layers.ServiceProxy
{
    public class BaseServiceProvider
    {
        private Object _proxy = null;

        protected virtual Object Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }


        protected MethodInfo GetProxyMethod(MethodBase mb)
        {
            ConverterHelper.GetProperty<ParameterInfo, Type> getPropertyProvider = new ConverterHelper.GetProperty<ParameterInfo, Type>("ParameterType");
            Type[] pars = Array.ConvertAll<ParameterInfo, Type>(mb.GetParameters(), new Converter<ParameterInfo, Type>(getPropertyProvider.Convert));
            // The match needs the same name and exactly the same parameter types as mb. A null
            // Proxy throws NullReferenceException here.
            MethodInfo m = Proxy.GetType().GetMethod(mb.Name, pars);

            if (m == null)
            {
                ConverterHelper.GetProperty<Type, string> getNameProvider = new ConverterHelper.GetProperty<Type, string>("FullName");
                string[] typeNames = Array.ConvertAll<Type, string>(pars, new Converter<Type, string>(getNameProvider.Convert));

                // The message lists the full type names joined by semicolons, for example
                // "System.Int32;System.String".
                throw new InvalidOperationException(string.Format("Unable to find the method {0} with parameter types {1} in the underlying proxy of type {2}",
                    mb.Name,
                    string.Join(";",typeNames),
                    Proxy.GetType().FullName)
                );
            }

            return m;
        }

        protected Object InvokeProxyMethod(MethodBase mb, params object[] parameters)
        {
            MethodInfo mi = GetProxyMethod(mb);
            
            // Exceptions thrown inside the proxy method reach the caller wrapped in
            // TargetInvocationException.
            return mi.Invoke(Proxy, parameters);
        }

        protected T InvokeProxyMethod<T>(MethodBase mb, params object[] parameters)
        {            
            // A null result cast to a value type T throws NullReferenceException, and a result of
            // another type throws InvalidCastException.
            return (T)InvokeProxyMethod(mb, parameters);
        }
    }
}
