#nullable enable
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.Windows;
using Armonia.UI.Client;
using Armonia.UI.DesignTime;
using Caliburn.Micro;
using Garsalin.Audio.Common;
using Garsalin.Audio.Common.Equalizers;
using Garsalin.Audio.Entities;
using Garsalin.Common.Client.Udp;
using Garsalin.Common.Config;
using Garsalin.Common.Entities.Interfaces;
using Garsalin.Common.Entities.Interfaces.Configuration;
using Garsalin.Common.MVVM;
using Garsalin.Common.MVVM.Accelerators;
using Garsalin.Common.MVVM.Dialogs;
using Garsalin.Common.MVVM.Localization;
using GarsalinCommon.MVVM.Accelerators;

namespace Armonia.UI
{
    /// <summary>
    /// Factory for the project's settings object; callers receive an IProjectProperties without
    /// naming its concrete type, and each invocation's instance handling depends on the bound
    /// implementation.
    /// </summary>
    public delegate IProjectProperties CreateProjectProperties();
}
