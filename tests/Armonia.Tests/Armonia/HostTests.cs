using System.Reflection;
using Armonia.Model;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.MVVM;
using Xunit;

namespace Armonia.Tests.MainApp;

[Collection("Application version")]
public class HostTests
{
    // Stands in for the log service and for curves: every call returns the default value.
    public class Nothing : DispatchProxy
    {
        protected override object Invoke(MethodInfo m, object[] a) => m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
    }

    // The host's application info sets the process-wide version from the entry assembly (here the test host's): put it back.
    static Host NewHost()
    {
        var (version, global) = (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion);
        try { return new(DispatchProxy.Create<ILogService, Nothing>(), DalroVio.IO.FileTypeManager.Default); }
        finally { (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion) = (version, global); }
    }

    // The host, exported as the session-id provider, answers one id for the program run: the same on every call.
    [Fact]
    public void SessionId_IsOneIdForTheRun()
    {
        DalroVio.Interfaces.IProvideSessionId session = NewHost();
        Assert.NotEqual(Guid.Empty, session.SessionId);
        Assert.Equal(session.SessionId, session.SessionId);
    }

    [Fact]
    public void CustomCurves_OnlyKnownCurvesAreSelected_AndRemovingDeselects()
    {
        var host = NewHost();
        ICustomCurve a = DispatchProxy.Create<ICustomCurve, Nothing>(), b = DispatchProxy.Create<ICustomCurve, Nothing>(), unknown = DispatchProxy.Create<ICustomCurve, Nothing>();
        host.AddCustomCurve(a);
        host.AddCustomCurve(b);
        host.AddCustomCurve(a);

        host.SelectCustomCurveRange(new[] { a, unknown, b });
        Assert.Equal(new[] { a, b }, host.SelectedCustomCurves);
        Assert.Same(b, host.SelectedCustomCurve);

        host.RemoveCustomCurve(b);
        Assert.Equal(new[] { a }, host.CustomCurves);
        Assert.Same(a, host.SelectedCustomCurve);
        host.DeselectAllCustomCurves();
        Assert.Null(host.SelectedCustomCurve);
    }
}
