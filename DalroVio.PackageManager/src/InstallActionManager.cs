/*
 * Keeps a process-wide registry from action id strings to install action types and builds
 * configured actions from it. RegisterAction reads a type's ACTION_ID constant, rejects duplicates
 * and types without a public parameterless constructor, then stores the type. InitInstallAction
 * looks up an id, creates an instance by reflection and has it deserialize the given value. An id
 * must be registered before it can be instantiated; each failed step logs a warning and returns
 * null.
 */
using System;
using System.Reflection;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Extensions.LinqSafe;
using DalroVio.PackageManager.Package.InstallActions;

namespace DalroVio.PackageManager;

public class InstallActionManager
{
    private static InstallActionManager m_instance;

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static InstallActionManager Instance => m_instance ?? (m_instance = new InstallActionManager());

    private readonly ThreadSafeDictionary<string,Type> m_registeredActions;
    
    private InstallActionManager()
    {
        m_registeredActions = new ThreadSafeDictionary<string, Type>();
    }

    
    /// <summary>
    /// Init an InstallAction using his deserializer
    /// </summary>
    /// <param name="id">The action id</param>
    /// <param name="value">The action value</param>
    /// <returns>The install action</returns>
    public BaseInstallAction InitInstallAction(string id, object value)
    {
        if (!m_registeredActions.TryGetValue(id, out var t))
        {
            LogManager.WriteWarning("Missing action id {0}", id);
            return null;
        }

        if (!(Activator.CreateInstance(t) is BaseInstallAction instance))
        {
            LogManager.WriteWarning("Action istance is null for id {0}", id);
            return null;
        }

        // The dynamic cast defers overload resolution of Deserialize to run time, using the
        // value's actual type.
        if(!instance.Deserialize((dynamic)value))
        {
            LogManager.WriteWarning("Deserialization failed for id {0}", id);
            return null;
        }

        return instance;
    }
    
    /// <summary>
    /// Register an action 
    /// </summary>
    /// <typeparam name="T">The action type</typeparam>
    public void RegisterAction<T>() where T : BaseInstallAction
    {
        var t = typeof(T);
        // GetField with no binding flags finds only a public field with this exact name.
        var field = t.GetField("ACTION_ID");
        if (field == null)
        {
            throw new ArgumentException("Invalid T type. Constant string ACTION_ID required.");
        }

        var rawConstant = field.GetRawConstantValue()?.ToString();
        if (rawConstant == null)
        {
            throw new ArgumentException("Invalid ACTION_ID constant");
        }

        var actionId = rawConstant;
        // The token is held from the duplicate check through the Add and released on every exit
        // path, including before each throw.
        var lockToken = m_registeredActions.Lock.CreateUpgradeableReadToken();
        lockToken.Acquire();
        if (m_registeredActions.ContainsKey(actionId))
        {
            lockToken.Dispose();
            throw new ArgumentException("Invalid T type. Action already exists.");
        }

        // InitInstallAction calls Activator.CreateInstance without arguments, so registration
        // requires a public parameterless constructor.
        if (t.GetConstructor(BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null) == null)
        {
            lockToken.Dispose();
            throw new ArgumentException("Invalid T type. Default constructor missing.");
        }
        
        m_registeredActions.Add(actionId, t);
        lockToken.Dispose();
    }

    /// <summary>
    /// Gets the register actions ids
    /// </summary>
    /// <returns>Actions ids array</returns>
    public string[] GetRegisterdActionIds()
    {
        // Returns the registered ids as an array.
        return m_registeredActions.Keys.ToArraySafe();
    }
}
