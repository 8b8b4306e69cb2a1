/*
 * Untyped entity service contract: create, fetch by id, ids, example or search, delete and save,
 * plus IsAllowed for an operation. IServiceProvider<TId> adds overloads taking typed ids.
 * WorkbookLoader uses Create and SaveOrUpdate, and WblEntityGetter scans implementations' public
 * methods for extra getters named Get, an entity name, By and pk property names.
 */
using System;
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Search;
using it.aldalia.Framework.Client.Search;

namespace it.aldalia.Framework.Client.Layers.ServiceProxy {
    /// <summary>
    /// Interface generic service provider
    /// </summary>
    public interface IServiceProviderObj : IDataFinder {
        object Create();
        object GetById(object id);
        List<object> GetByIds(List<object> ids);
        List<object> GetAll();
        List<object> GetByExample(object exampleInstance, string[] propertiesToInclude);
        object GetUniqueByExample(object exampleInstance, string[] propertiesToInclude);
        List<object> Search(List<IFilter> filters, List<ISortProperty> sortProperties, int pageNum, int itemPerPage, int culture);
        ISearchResults Search(SearchParameters sp);
        void Delete(object entity);
        void DeleteById(object id);
        void DeleteByIds(List<object> ids);
        object Save(object entity);
        object SaveOrUpdate(object entity);
        /// <summary>
        /// DCOAllowedOperation is a flags enum, so a combined value such as Get | Create can be
        /// passed.
        /// </summary>
        bool IsAllowed(DCOAllowedOperation operation);
    }

    /// <summary>
    /// Parameterized service provider interface
    /// </summary>
    public interface IServiceProvider<TId> : IServiceProviderObj, IDataFinder {
        object GetById(TId id);
        List<object> GetByIds(List<TId> ids);
        void DeleteById(TId id);
        void DeleteByIds(List<TId> ids);
    }
}
