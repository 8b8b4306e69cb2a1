using Caliburn.Micro;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Web.Controller;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.Web.Service;
using Microsoft.AspNetCore.Mvc;
using Xunit;

namespace Armonia.Tests.OperatorView;

[Collection("Caliburn IoC")]
public class OperatorViewControllerTests
{
    // The operator view as the web service sees it: one known tool that takes values.
    class View : IOperatorViewWebService
    {
        public static readonly Guid Known = Guid.NewGuid();
        public object Last;
        public OwStateDto GetOwStatus() => new OwStateDto { OwElementsDto = new List<OwElementDto> { GetOwStatus(Known) } };
        public OwElementDto GetOwStatus(Guid guid) => guid == Known ? new OwElementDto { Guid = guid, StateValue = Last } : null;
        public IAdvancedGroup GetAdvancedGroup(Guid guid) => null;
        public bool SetStatus(Guid guid, object value) { if (guid != Known) return false; Last = value; return true; }
    }

    static (OperatorViewController, View) Controller()
    {
        var view = new View();
        var old = IoC.GetInstance;
        IoC.GetInstance = (t, k) => t == typeof(IOperatorViewWebService) ? view : null;
        try { return (new OperatorViewController(), view); }
        finally { IoC.GetInstance = old; }
    }

    [Fact]
    public void PutSetsParsedValueThatGetThenShows()
    {
        var (c, view) = Controller();
        Assert.IsType<OkResult>(c.Put(View.Known, new ResultWrapper { StateValue = "12.5" }));
        Assert.Equal(12.5, view.Last);
        Assert.Equal(12.5, c.Get().OwElementsDto.Single().StateValue);
    }

    [Fact]
    public void PutOnUnknownToolIsBadRequest()
    {
        var (c, view) = Controller();
        Assert.IsType<BadRequestResult>(c.Put(Guid.NewGuid(), new ResultWrapper { StateValue = "1" }));
        Assert.Null(view.Last);
    }
}
