using System;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Service
{
    /// <summary>
    /// What the web controllers read from and write to the operator view.
    /// </summary>
    public interface IOperatorViewWebService
    {
        OwStateDto GetOwStatus();

        OwElementDto GetOwStatus(Guid guid);

        IAdvancedGroup GetAdvancedGroup(Guid guid);

        bool SetStatus(Guid guid, object value);
    }
}
