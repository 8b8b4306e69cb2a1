using System;
using System.Collections.Generic;
using System.Reflection;
using it.aldalia.Framework.Client.Search;
using it.aldalia.Framework.Commons;
using System.Collections;
using it.aldalia.Framework.Commons.Search;
using it.aldalia.Framework.Client.Configuration;
using it.aldalia.Framework.Client.Layers.DCO;
using it.aldalia.Util;
using it.aldalia.Util.Reflection;

namespace it.aldalia.Framework.Client.Layers.ServiceProxy
{   
    /// <summary>
    /// Classe base per la gestione del service provider per una determinata entità, o meglio di tutte le classi
    /// coinvolte nelle operazioni in questione. E' il fulcro della struttura dei layer a livello client, con particolare
    /// riferimento sia all’interazione con le classi a livello di DAO e di DTO sia alla gestione delle chiamate implementative.
    /// </summary>
    /// <typeparam name="DTO">tipo del dto corrispondente all'entità trattata</typeparam>
    /// <typeparam name="IDCO">tipo dell'interfaccia del dco corrispondente all'entità trattata</typeparam>
    /// <typeparam name="DCO">tipo del dco corrispondente all'entità trattata</typeparam>
    /// <typeparam name="SERVICECLIENT">tipo del service client corrispondente all'entità trattata</typeparam>
    /// <typeparam name="ServiceProxyType">tipo del service provider del client corrispondente all'entità trattata</typeparam>
    public abstract class AbstractServiceProvider<DTO, IDCO, DCO, SERVICECLIENT, ServiceProxyType> : AbstractServiceProvider<DTO, IDCO, DCO ,SERVICECLIENT, ServiceProxyType, Guid>
        where DTO : class, new()
              where IDCO : class
              where DCO : class, IEntityWrapper<DTO>, IDCO, new()
                    where SERVICECLIENT : class, new()
                          where ServiceProxyType : class, new()
    {
        protected AbstractServiceProvider()
            : base()
        {
        }
    }

    /// <summary>
    /// Classe base per la gestione del service provider per una determinata entità, o meglio di tutte le classi
    /// coinvolte nelle operazioni in questione. E' il fulcro della struttura dei layer a livello client, con particolare
    /// riferimento sia all’interazione con le classi a livello di DAO e di DTO sia alla gestione delle chiamate implementative.
    /// </summary>
    /// <typeparam name="DTO">tipo del dto corrispondente all'entità trattata</typeparam>
    /// <typeparam name="IDCO">tipo dell'interfaccia del dco corrispondente all'entità trattata</typeparam>
    /// <typeparam name="DCO">tipo del dco corrispondente all'entità trattata</typeparam>
    /// <typeparam name="SERVICECLIENT">tipo del service client corrispondente all'entità trattata</typeparam>
    /// <typeparam name="ServiceProxyType">tipo del service provider del client corrispondente all'entità trattata</typeparam>
    /// <typeparam name="TId">tipo della property identificativa dell'oggetto dco (se presente)</typeparam>
    public abstract class AbstractServiceProvider<DTO, IDCO, DCO, SERVICECLIENT, ServiceProxyType, TId> : IServiceProvider<TId>, IServiceProviderObj, IDataFinder<IDCO>, IDataFinder
        where DTO : class, new()
              where IDCO : class
              where DCO : class, IEntityWrapper<DTO>, IDCO, new()
                    where SERVICECLIENT : class, new()
                          where ServiceProxyType : class, new()
    {
        public abstract DCO ConvertDTOtoDCO(DTO dto);

        /// <summary>
        /// The service client is not stored here; every call fetches it again from the shared
        /// cache.
        /// </summary>
        protected AbstractServiceProvider()
        {
        }

        #region Proprietà di accesso al service client

        protected virtual SERVICECLIENT ServiceClient
        {
            get 
            {
                return ServiceClientCacheProvider.ServiceClientCache.GetServiceClient<SERVICECLIENT>();
            }
        }

        #endregion

        #region Proprietà

        /// <summary>
        /// One lazy instance per closed generic type; the check is not locked, so concurrent first
        /// reads can each create one.
        /// </summary>
        private static ServiceProxyType _instance;

        public static ServiceProxyType Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ServiceProxyType();

                return _instance;
            }
        }

        public Type EntityType
        {
            get { return typeof(IDCO); }
        }

        #endregion

        #region Metodi comuni

        /// <summary>
        /// Service methods are bound by name at run time, so a missing or renamed method shows up
        /// only as a null reference when the call runs.
        /// </summary>
        public virtual void Delete(IDCO entity)
        {
            ServiceClient.GetType().GetMethod("Delete").Invoke(
                ServiceClient,
                new object[] {(entity as DCO).WrappedEntity});
        }

        /// <summary>
        /// Lookup by exact parameter type TId, so the service client must declare DeleteById(TId).
        /// </summary>
        public virtual void DeleteById(TId id)
        {
            ServiceClient.GetType().GetMethod("DeleteById", new Type[] {typeof(TId)}).Invoke(
                ServiceClient,
                new object[] {id});
        }

        public virtual void DeleteByIds(List<TId> ids)
        {
            ServiceClient.GetType().GetMethod("DeleteByIds", new Type[] { typeof(List<TId>) }).Invoke(
                ServiceClient,
                new object[] { ids });
        }

        public virtual List<IDCO> GetAll()
        {            
            // A null or differently typed return from GetAll ends in the exception below instead
            // of an empty list.
            List<DTO> dtoList = ServiceClient.GetType().GetMethod("GetAll").Invoke(ServiceClient, new object[0]) as List<DTO>;
            if (dtoList == null)
                throw new Exception("Il tipo di ritorno del metodo GetAll dell'oggetto " + ServiceClient + "\n" +
                    "non corrisponde con il tipo che ci si aspetterebbe");

            return ConvertDTOListToDCOList(dtoList);
        }

        public virtual List<IDCO> GetByExample(IDCO exampleInstance, string[] propertiesToInclude)
        {
            // The example must be a DCO; any other IDCO becomes null here and the WrappedEntity
            // read throws.
            List<DTO> dtoList = ServiceClient.GetType().GetMethod("GetByExample").Invoke(ServiceClient, 
                new object[] { (exampleInstance as DCO).WrappedEntity, propertiesToInclude }) as List<DTO>;

            if (dtoList == null)
                throw new Exception("Il tipo di ritorno del metodo GetByExample dell'oggetto " + ServiceClient + "\n" +
                    "non corrisponde con il tipo che ci si aspetterebbe");

            return ConvertDTOListToDCOList(dtoList);
        }

        /// <summary>
        /// Returns null for a null input, otherwise one DCO per DTO in the same order.
        /// </summary>
        public List<IDCO> ConvertDTOListToDCOList(IList<DTO> dtoList)
        {
            if (dtoList == null) return null;

            List<IDCO> dcoList = new List<IDCO>();
            DCO dco;

            foreach (DTO dto in dtoList)
            {
                dco = this.ConvertDTOtoDCO(dto);

                dcoList.Add(dco);
            }
            return dcoList;
        }

        public virtual IDCO GetById(TId id)
        {
            // A null or non-DTO result is passed on to ConvertDTOtoDCO as null, so the subclass
            // decides what that yields.
            return ConvertDTOtoDCO(ServiceClient.
                GetType().GetMethod("GetById", new Type[] { typeof(TId) }).Invoke(ServiceClient, new object[] { id }) as DTO) as IDCO;
        }

        public virtual IDCO GetUniqueByExample(IDCO exampleInstance, string[] propertiesToInclude)
        {
            return ConvertDTOtoDCO(ServiceClient.
                GetType().GetMethod("GetUniqueByExample").Invoke(ServiceClient,
                new object[] { (exampleInstance as DCO).WrappedEntity, propertiesToInclude }) as DTO) as IDCO;
        }

        public virtual List<IDCO> GetByIds(List<TId> ids)
        {
            List<DTO> dtoList = ServiceClient.GetType().GetMethod(
                "GetByIds", new Type[] { typeof(List<TId>) }).Invoke(ServiceClient, new object[] { ids }) as List<DTO>;
            // The message names GetAll although the call was GetByIds.
            if (dtoList == null)
                throw new Exception("Il tipo di ritorno del metodo GetAll dell'oggetto " + ServiceClient + "\n" +
                    "non corrisponde con il tipo che ci si aspetterebbe");

            return ConvertDTOListToDCOList(dtoList);
        }

        public virtual IDCO Save(IDCO entity)
        {
            // The DTO built here is replaced by the service result at once.
            DTO dto = new DTO();

            dto = (DTO)ServiceClient.GetType().GetMethod("Save").Invoke(
                ServiceClient,
                new object[] { (entity as DCO).WrappedEntity });

            return ConvertDTOtoDCO(dto);
        }

        public virtual IDCO SaveOrUpdate(IDCO entity)
        {
            DTO dto = new DTO();
            dto = (DTO)ServiceClient.GetType().GetMethod("SaveOrUpdate").Invoke(
                ServiceClient,
                new object[] { (entity as DCO).WrappedEntity });

            return ConvertDTOtoDCO(dto);
        }

        public virtual IDCO Create()
        {
            // A new entity is just an empty DTO wrapped as a DCO; nothing goes to the service.
            DTO dto = new DTO();
            return ConvertDTOtoDCO(dto);
        }

        /// <summary>
        /// Metodo relativo alla ricerca con filtri e ordinamenti specificati, quando resituita la risultato della ricerca è decimata
        /// in funzione della paginazione prevista.
        /// </summary>
        /// <param name="filters">List<IFilter>: lista dei filtri relativi all'operazione di ricerca.</param>
        /// <param name="sortProperties">List<ISortProperty>: lista degli ordinamenti specifici relativi all'operazione di ricerca.</param>
        /// <param name="pageNum">int: pagina corrente della paginazione.</param>
        /// <param name="itemPerPage">int: numero di items per pagina della paginazione.</param>
        /// <param name="culture">int: localizzazione di riferimento.</param>
        /// <returns>List<IDCO></returns>
        public virtual List<IDCO> Search(List<IFilter> filters, List<ISortProperty> sortProperties, int pageNum, int itemPerPage, int culture)
        {
            SearchParameters sp = new SearchParameters();
            sp.Filters = filters;
            sp.SortProperties = sortProperties;
            sp.PageNum = pageNum;
            sp.ItemPerPage = itemPerPage;
            sp.Culture = culture;

            return Search(sp).Items;
        }

        /// <summary>
        /// Metodo relativo alla ricerca con i parametri specificati, quando resituita la risultato della ricerca è decimata
        /// in funzione della paginazione prevista.
        /// </summary>
        /// <param name="sp">SearchParameters: filtri, ordinamenti, paginazione e localizzazione della ricerca.</param>
        /// <returns>ISearchResults<IDCO></returns>
        public virtual ISearchResults<IDCO> Search(SearchParameters sp)
        {
            #region light unwrapping
            // cos'è il 'light unwrapping'?
            // serve a sganciare la propertyInfo dal wrapper.
            // Il wrapper deve essere sganciato dalla propertyInfo riferita ai valori del filtro perchè i metodi di
            // ricerca non sanno cosa siano i DCO, poi la dereferenziazione dell'interfaccia del valore corrente del filtro
            // che punta al DCO, crea degli errori a run-time.

            foreach (IFilter filter in sp.Filters)
            {
                // Filter values are rewritten in place, so the caller's SearchParameters are
                // changed by this call.
                PropertyInfo pi = null;

                //unwrapping dei filtri
                if (filter.Value == null)
                {
                }
                // Se Value contiene un oggetto di tipo IList
                else if (filter.Value is IList)
                {
                    // ...lo converto in IList...
                    IList listValue = (IList)filter.Value;
                    // ...verifico che non contenga zero elementi...
                    if (listValue.Count == 0)
                        continue;

                    // ...seleziono il tipo dell'elemento numero uno della
                    // lista...
                    Type firstItemType = listValue[0].GetType();
                    // ...li verifico se esiste una property di nome 
                    // 'WrappedEntity' associata a questo tipo.
                    pi = TypeHelper.DeepGetProperty(firstItemType, "WrappedEntity");

                    // The wrapper property is looked up on the first item only; every other item
                    // must have the same property or GetValue fails.
                    if (pi == null)
                        continue;

                    // A null WrappedEntity on the first item makes this GetType throw
                    // NullReferenceException.
                    Type realItemType = pi.GetValue(listValue[0], null).GetType();

                    // creo una lista di [object] che conterrà...
                    List<object> golfUnwrappedList = new List<object>();
                    // ...iterando, riempio la lista col valore 'WrappedEntity'
                    // di tutti gli elementi della lista.
                    for (int i = 0; i < listValue.Count; i++)
                        golfUnwrappedList.Add((pi.GetValue(listValue[i], null)));

                    //sostituisco ala lista di partenza al value
                    filter.Value = golfUnwrappedList;
                }
                else
                {
                    // Dates are marked Local without conversion, so a UTC clock reading keeps its
                    // numbers and changes only its kind.
                    if (filter.Value is DateTime)
                        filter.Value = DateTime.SpecifyKind((DateTime)filter.Value, DateTimeKind.Local);

                    // Values with no WrappedEntity property, such as strings or numbers, are
                    // passed through unchanged.
                    pi = TypeHelper.DeepGetProperty(filter.Value.GetType(), "WrappedEntity");
                    if (pi != null)
                    {
                        filter.Value = pi.GetValue(filter.Value, null);
                    }
                }
            }
            #endregion

            // Bound by the name and parameter types of this Search(SearchParameters) overload on
            // the service client.
            ISearchResults<DTO> results = (ISearchResults<DTO>)InvokeProxyMethod(MethodBase.GetCurrentMethod(), sp);

            SearchResults<IDCO> searchResults = new SearchResults<IDCO>();
            searchResults.FirstRecord = results.FirstRecord;
            searchResults.Headers = results.Headers;
            searchResults.ItemPerPage = results.ItemPerPage;
            searchResults.Items = ConvertDTOListToDCOList(results.Items);
            searchResults.TotalRecords = results.TotalRecords;

            return searchResults;
        }

        /// <summary>
        /// The stored search id is ignored; the same entity search runs for any id.
        /// </summary>
        ISearchResults<IDCO> IDataFinder<IDCO>.Search(Guid storedSearchId, SearchParameters sp)
        {
            return Search(sp);
        }

        #endregion

        #region IDataFinder Members

        List<Object> IDataFinder.Search(Guid storedSearchId, List<IFilter> filters, List<ISortProperty> sortProperties, int pageNum, int itemPerPage, int culture)
        {
            SearchParameters sp = new SearchParameters();
            sp.Filters = filters;
            sp.SortProperties = sortProperties;
            sp.PageNum = pageNum;
            sp.ItemPerPage = itemPerPage;
            sp.Culture = culture;

            // Calls the IDataFinder Search overload that takes SearchParameters, which also
            // ignores the id.
            return ((IDataFinder)this).Search(storedSearchId, sp).Items;
        }

        List<Object> IDataFinder.Search(DataFinderParams searchData)
        {
            return ((IDataFinder)this).Search(searchData.ClientSearchId, searchData.Filters, searchData.SortProperties, searchData.CurrentPage, searchData.ItemPerPage, searchData.Culture);
        }

        ISearchResults IDataFinder.Search(Guid storedSearchId, SearchParameters sp)
        {
            return Search(sp);
        }

        #endregion
                
        #region IServiceProvider<TId> Members

        object IServiceProvider<TId>.GetById(TId id)
        {
            return GetById(id);
        }

        List<object> IServiceProvider<TId>.GetByIds(List<TId> ids)
        {
            List<IDCO> ilist = GetByIds(ids);
            return ilist.ConvertAll<object>(delegate(IDCO from) { return from; });
        }

        void IServiceProvider<TId>.DeleteById(TId id)
        {
            DeleteById(id);
        }

        void IServiceProvider<TId>.DeleteByIds(List<TId> ids)
        {
            DeleteByIds(ids);
        }

        #endregion

        #region memeber di IServiceProviderObj (work-around non-generics)

        object IServiceProviderObj.Create()
        {
            return Create();
        }

        /// <summary>
        /// The id must box exactly to TId, or the cast throws InvalidCastException.
        /// </summary>
        object IServiceProviderObj.GetById(object id)
        {
            return GetById((TId)id);
        }

        List<object> IServiceProviderObj.GetByIds(List<object> ids)
        {
            return GetByIds(
                ids.ConvertAll<TId>(delegate(object target) { return (TId)target; })
                    ).ConvertAll<object>(delegate(IDCO target) { return target; });
        }

        List<object> IServiceProviderObj.GetAll()
        {
            return GetAll().ConvertAll<object>(ConverterHelper.UpCast<IDCO>);
        }

        List<object> IServiceProviderObj.GetByExample(object exampleInstance, string[] propertiesToExclude)
        {
            return GetByExample((IDCO)exampleInstance, propertiesToExclude).ConvertAll<object>(ConverterHelper.UpCast<IDCO>);
        }

        object IServiceProviderObj.GetUniqueByExample(object exampleInstance, string[] propertiesToExclude)
        {
            return GetUniqueByExample((IDCO)exampleInstance, propertiesToExclude);
        }

        List<object> IServiceProviderObj.Search(List<IFilter> filters, List<ISortProperty> sortProperties, int pageNum, int itemPerPage, int culture)
        {
            SearchParameters sp = new SearchParameters();
            sp.Filters = filters;
            sp.SortProperties = sortProperties;
            sp.PageNum = pageNum;
            sp.ItemPerPage = itemPerPage;
            sp.Culture = culture;

            // Goes through the static Instance property of ServiceProxyType rather than this
            // object, so the search runs on the shared proxy.
            ServiceProxyType proxyInstance = (ServiceProxyType)typeof(ServiceProxyType).InvokeMember("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty, null, null, null);
            // A null result makes the Items read throw NullReferenceException.
            ISearchResults results = proxyInstance.GetType().InvokeMember("Search", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, proxyInstance, new object[] { sp }) as ISearchResults;

            return results.Items;
        }

        ISearchResults IServiceProviderObj.Search(SearchParameters sp)
        {
            return Search(sp);
        }

        void IServiceProviderObj.Delete(object entity)
        {
            Delete((IDCO)entity);
        }

        void IServiceProviderObj.DeleteById(object id)
        {
            DeleteById((TId)id);
        }

        void IServiceProviderObj.DeleteByIds(List<object> ids)
        {
            DeleteByIds(ids.ConvertAll<TId>(delegate(object target) { return (TId)target; }));
        }

        object IServiceProviderObj.Save(object entity)
        {
            return Save((IDCO)entity);
        }

        object IServiceProviderObj.SaveOrUpdate(object entity)
        {
            return SaveOrUpdate((IDCO)entity);
        }

        bool IServiceProviderObj.IsAllowed(DCOAllowedOperation operation)
        {
            // With the mask 3, only operations whose values share a bit with 1 or 2 are allowed.
            return (allowedOpMask & (int)operation) > 0;
        }

        #endregion

        private int allowedOpMask = 3;

        #region Variabili/metodi di utilità

        /// <summary>
        /// Finds the service client method with the same name and parameter types as the calling
        /// method mb.
        /// </summary>
        protected MethodInfo GetProxyMethod(MethodBase mb)
        {

            // Estraggo i parametri dalla chiamata del metodo sorgente
            Type[] paramType = Array.ConvertAll<ParameterInfo, Type>(mb.GetParameters(), new ConverterHelper.GetProperty<ParameterInfo, Type>("ParameterType").Convert);

            // dalla lista ottenuta per MethodInfo recupero il metodo
            MethodInfo method = ServiceClient.GetType().GetMethod(mb.Name, paramType);
            if (method == null)
            {
                ConverterHelper.GetProperty<Type, string> getFullName = new ConverterHelper.GetProperty<Type, string>("FullName");
                string[] fullName = Array.ConvertAll<Type, string>(paramType, getFullName.Convert);

                // The message lists parameter type full names joined by ';' to tell overloads
                // apart.
                throw new InvalidOperationException(string.Format("Unable to find the method {0} with parameter types {1} in the underlying proxy of type {2}",
                    mb.Name, string.Join(";", fullName), ServiceClient.GetType().FullName));
            }

            return method;
        }

        protected object InvokeProxyMethod(MethodBase mb, params object[] parameters)
        {
            return GetProxyMethod(mb).Invoke(ServiceClient, parameters);
        }

        protected T InvokeProxyMethod<T>(MethodBase mb, params object[] parameters)
        {
            // The cast throws InvalidCastException when the service returns another type.
            return (T)InvokeProxyMethod(mb, parameters);
        }

        #endregion
    }
}
