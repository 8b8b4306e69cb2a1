using it.aldalia.Framework.Commons;
using it.aldalia.Framework.Commons.Layers.DTO;
using it.aldalia.Framework.Commons.Search;
using Xunit;

namespace Armonia.Tests.FrameworkCommons;

public class CommonsTests
{
    // A service-side entity and the DTO that wraps it.
    public class Customer : IEntityDTO<int>
    {
        public int Id { get; set; }
        public bool Modified { get; set; }
        public object IdAsObject { get => Id; set => Id = (int)value; }
    }

    public class CustomerDto : AbstractDTO<Customer, int> { }

    private static CustomerDto Wrap(Customer c)
    {
        var dto = new CustomerDto();
        ((IEntityWrapper<Customer>)dto).WrappedEntity = c;
        return dto;
    }

    [Fact]
    public void Dto_ReadsAndWritesIdAndModifiedOnWrappedEntity()
    {
        var customer = new Customer { Id = 42 };
        var dto = Wrap(customer);

        Assert.Equal(42, ((IEntityDTO<int>)dto).Id);
        Assert.Equal(42.GetHashCode(), dto.GetHashCode());
        ((IEntityDTO<int>)dto).Id = 7;
        ((IEntityDTO)dto).Modified = true;
        Assert.Equal(7, customer.Id);
        Assert.True(customer.Modified);
        Assert.Throws<ArgumentException>(() => ((IEntityWrapper)dto).WrappedEntity = "not a customer");
        Assert.Throws<ArgumentException>(() => ((IEntityWrapper<Customer>)dto).WrappedEntity = null);
    }

    [Fact]
    public void ListWrapper_KeepsDtosAndWrappedListAligned()
    {
        var entities = new List<Customer> { new() { Id = 1 }, new() { Id = 2 } };
        var list = new ListDTOWrapper<CustomerDto, Customer>(entities);

        Assert.Equal(new[] { 1, 2 }, list.Elements.Select(d => ((IEntityDTO<int>)d).Id));
        list.InternalElements.RemoveAt(0);
        list.InternalElements.Add(Wrap(new Customer { Id = 3 }));
        Assert.Equal(new[] { 2, 3 }, entities.Select(c => c.Id));

        list.RemovedElements.Add(list.Elements[0]);
        list.WrappedEntity = new List<Customer>();
        Assert.Empty(list.Elements);
        Assert.Empty(list.RemovedElements);
    }

    [Fact]
    public void ListDTOcWrapper_WritesElementsAndRemovedIntoTheListDto()
    {
        var dtos = new ListDTO<Customer>();
        var list = new ListDTOcWrapper<CustomerDto, Customer>(dtos);

        list.Elements = new List<CustomerDto> { Wrap(new Customer { Id = 5 }) };
        list.RemovedElements = new List<CustomerDto> { Wrap(new Customer { Id = 6 }) };

        Assert.Equal(5, Assert.Single(dtos.Elements).Id);
        Assert.Equal(6, Assert.Single(dtos.InternalRemovedElements).Id);
    }

    [Theory]
    [InlineData(0, 95, 10, 0, 10)]
    [InlineData(20, 100, 10, 2, 10)]
    [InlineData(20, 101, 10, 2, 11)]
    [InlineData(20, 101, -1, 0, 1)] // no paging: one page
    public void SearchResults_PageFromFirstRecordAndCount(long first, long total, int perPage, int page, int pages)
    {
        var results = new SearchResults<string> { FirstRecord = first, TotalRecords = total, ItemPerPage = perPage };
        Assert.Equal(page, results.PageNum);
        Assert.Equal(pages, results.TotalPages);
    }

    [Fact]
    public void Filter_AcceptsOnlyItsArgumentType()
    {
        var filter = new GenericFilter<int>("Age", FilterOperator.GreaterOrEqual, 18);
        Assert.Equal(18, filter.Value);
        Assert.ThrowsAny<Exception>(() => filter.Value = "eighteen");
        Assert.Equal("Name", new NamedSortProperty(null, "Name", SortDirection.Descending).Alias);
        Assert.Equal("N", new NamedSortProperty("N", "Name", SortDirection.Ascending).Alias);
    }

    [Fact]
    public void AnonymousPrincipal_HoldsNoRole()
    {
        Assert.False(new it.aldalia.Framework.Commons.Authentication.Principal().IsInRole("Administrators"));
    }

    [Fact]
    public void SearchParameters_CloneIsDeepCopy()
    {
        // Clone goes through BinaryFormatter, which the host has to allow
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        var sp = new SearchParameters { ItemPerPage = 25, PageNum = 2 };
        sp.Filters.Add(new GenericFilter<string>("City", FilterOperator.Equal, "Rome"));
        sp.SortProperties.Add(new NamedSortProperty("c", "City", SortDirection.Ascending));
        sp.QueryParameters.Add(new QueryParameter("year", 2024));

        var copy = (SearchParameters)sp.Clone();
        ((GenericFilter<string>)copy.Filters[0]).Value = "Milan";

        Assert.Equal(25, copy.ItemPerPage);
        Assert.Equal("Rome", sp.Filters[0].Value);
        Assert.Equal(2024, copy.QueryParameters[0].Value);
        Assert.Equal("c", copy.SortProperties[0].Alias);
    }
}
