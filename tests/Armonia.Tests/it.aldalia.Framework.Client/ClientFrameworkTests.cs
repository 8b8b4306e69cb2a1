using it.aldalia.Framework.Client;
using it.aldalia.Framework.Client.Layers.DCO;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using it.aldalia.Framework.Commons;
using it.aldalia.Framework.Commons.Layers.DTO;
using it.aldalia.Framework.Commons.Search;
using Xunit;

namespace Armonia.Tests.ItAldaliaFrameworkClient
{
    public class ClientFrameworkTests
    {
        public class OrderDto { public bool Modified { get; set; } public string Code { get; set; } }
        public class OrderDco : AbstractDco<OrderDto> { }
        public class ProxyA { }
        public class ProxyB { }
        public class OrderProxy : AbstractServiceProvider<OrderDto, IDco<OrderDto>, OrderDco, object, OrderProxy>
        {
            public override OrderDco ConvertDTOtoDCO(OrderDto dto)
            {
                var dco = new OrderDco();
                ((IEntityWrapper<OrderDto>)dco).WrappedEntity = dto;
                return dco;
            }

            public override ISearchResults<IDco<OrderDto>> Search(SearchParameters sp)
            {
                var results = new SearchResults<IDco<OrderDto>>();
                results.Items.Add(ConvertDTOtoDCO(new OrderDto { Code = "A" }));
                return results;
            }
        }

        [Fact]
        public void Service_client_cache_keeps_one_client_per_proxy_type()
        {
            var cache = new StandaloneServiceClientCache();
            var a = cache.GetServiceClient<ProxyA>();
            Assert.Same(a, cache.GetServiceClient(typeof(ProxyA)));
            Assert.NotSame(a, cache.GetServiceClient<ProxyB>());
        }

        [Fact]
        public void Dco_list_records_removed_dtos_and_forgets_them_when_added_back()
        {
            var dtos = new ListDTO<OrderDto>();
            var a = new OrderDto { Code = "A" };
            var b = new OrderDto { Code = "B" };
            dtos.Elements.AddRange(new[] { a, b });
            var list = new ListDCO<IDco<OrderDto>, OrderDco, OrderDto>(null) { WrappedEntity = dtos };
            Assert.Equal(2, list.Count);

            list.RemoveAt(0);
            Assert.Equal(new[] { b }, dtos.Elements);
            Assert.Equal(new[] { a }, dtos.RemovedElements);

            var back = new OrderDco();
            ((IEntityWrapper<OrderDto>)back).WrappedEntity = a;
            list.Add(back);
            Assert.Empty(dtos.RemovedElements);
            Assert.Equal(new[] { b, a }, dtos.Elements);

            list.Clear();
            Assert.Empty(dtos.Elements);
            Assert.Equal(2, dtos.RemovedElements.Count);
        }

        [Fact]
        public void Dco_list_FindAll_returns_the_matches_in_a_new_list()
        {
            var dtos = new ListDTO<OrderDto>();
            dtos.Elements.AddRange(new[] { new OrderDto { Code = "A" }, new OrderDto { Code = "B" } });
            var list = new ListDCO<IDco<OrderDto>, OrderDco, OrderDto>(null) { WrappedEntity = dtos };

            var found = list.FindAll(d => d.WrappedEntity.Code == "B");

            Assert.Equal("B", Assert.Single(found.WrappedEntity.Elements).Code);
            Assert.Equal(2, dtos.Elements.Count);
        }

        [Fact]
        public void Proxy_static_instance_is_found_from_the_concrete_proxy_type()
        {
            var found = ((IServiceProviderObj)OrderProxy.Instance).Search(new List<IFilter>(), new List<ISortProperty>(), 0, 10, 0);
            Assert.Single(found);
            Assert.Same(OrderProxy.Instance, ServiceProviderFactory.Instance.GetServiceFromServiceType(typeof(OrderProxy)));
        }

        [Fact]
        public void Proxy_allows_get_and_create_but_not_modify()
        {
            var proxy = (IServiceProviderObj)new OrderProxy();
            Assert.True(proxy.IsAllowed(DCOAllowedOperation.Get));
            Assert.True(proxy.IsAllowed(DCOAllowedOperation.Create));
            Assert.False(proxy.IsAllowed(DCOAllowedOperation.Modify));
        }
    }
}
