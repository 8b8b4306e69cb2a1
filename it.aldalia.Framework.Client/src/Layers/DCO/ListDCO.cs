/*
 * Presents a ListDTO of data objects as a bindable list of wrappers and keeps both sides in step.
 * Assigning WrappedEntity wraps every DTO and adds it while _initializing suppresses mirroring and
 * change notifications. After that, inserts, replacements and removals are copied into the DTO's
 * InternalElements, and DTOs that leave the list are recorded in InternalRemovedElements. With an
 * owner and a valid ParentPropertyName, each wrapper's parent property is pointed at the owner on
 * add and cleared on removal, and a wrapper whose parent moves away is dropped. WrappedEntity must
 * be assigned before items are changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using it.aldalia.Framework.Commons.Layers.DTO;
using it.aldalia.Framework.Commons;

namespace it.aldalia.Framework.Client.Layers.DCO
{
    public partial class ListDCO<IDCO, DCO, DTO> : BindingList<IDCO>, IEntityWrapper<ListDTO<DTO>>        
        where DCO : class, IDco<DTO>, IDCO, new()        
        where DTO : new()
    
    {
        /// <summary>
        /// With no owner, parent synchronization never runs for this list.
        /// </summary>
        public ListDCO() : this(null) { }

        #region DtoToDcoConverter
        private Converter<DTO, DCO> _converter;

		/// <summary>
		/// The converter defaults lazily to DtoToDcoCreatorMethod and can be replaced. It is used
		/// only when WrappedEntity is assigned.
		/// </summary>
		public Converter<DTO, DCO> DtoToDcoConverter
		{
			get 
            {
                if (_converter == null)
                {
                    _converter = new Converter<DTO, DCO>(DtoToDcoCreatorMethod);
                }
                
                return _converter; 
            }
			set 
            {
                _converter = value;            
            }
		}

        /// <summary>
        /// The wrapper holds the same DTO instance, so edits through it change the DTO in the
        /// wrapped list.
        /// </summary>
        private DCO DtoToDcoCreatorMethod(DTO dto)
        {
            DCO ret = new DCO();
            ret.WrappedEntity = dto;
            return ret;
        }
        #endregion

        #region parent synchronization
        public string ParentPropertyName
        {
            get
            {
                return _parentProperty == null ? null : _parentProperty.Name;
            }
            // Empty names and owner-less lists leave the current setting unchanged. A name that is
            // not a DCO property, or whose type cannot hold the owner, sets the parent property to
            // null and turns synchronization off. For example, a property typed Customer is
            // rejected when the owner is an Order.
            set
            {
                if (!string.IsNullOrEmpty(value) && _owner != null)
                {
                    _parentProperty = typeof(DCO).GetProperty(value);

                    if (_parentProperty != null && !_parentProperty.PropertyType.IsInstanceOfType(_owner))
                    {
                        _parentProperty = null;
                    }

                }
            }
        }
        #endregion

        private ListDTO<DTO> _wrappedDTO = null;
        /// <summary>
        /// This flag is true only while the WrappedEntity setter fills the list.
        /// </summary>
        private bool _initializing = false;
        private bool _addingRemovingElement = false;
        private PropertyInfo _parentProperty = null;
        private Object _owner = null;


        public ListDCO(object owner)
        {
            this._owner = owner;
            Initialize();
        }

        private void Initialize()
        {
            AllowNew = true;            
            AddingNew += new AddingNewEventHandler(ListDCO_AddingNew);
        }

        void ListDCO_AddingNew(object sender, AddingNewEventArgs e)
        {
            // Items added through data binding, for example a grid's new row, get a fresh DCO.
            e.NewObject = new DCO();
        }

        protected override void RemoveItem(int index)
        {
            // The index is checked against the DTO list because the removal below assumes the
            // wrapper list and the DTO list stay aligned position by position.
            if (index < 0 || index >= _wrappedDTO.InternalElements.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            IDCO item = this[index];

            base.RemoveItem(index);

            DTO dtoElement = _wrappedDTO.InternalElements[index];
            _wrappedDTO.InternalElements.RemoveAt(index);            
            

            //gestisco la rimozione se necessario
            if (CountItems(dtoElement) == 0)
            {
                _wrappedDTO.InternalRemovedElements.Add(dtoElement);
                SynchronizeParentProperty(item as DCO, ListChangedType.ItemDeleted);
            }

        }

        private int CountItems(DTO item)
        {
            int count = 0;
            if (item != null)
            {
                // Equals is used, so a DTO type that overrides Equals counts value-equal entries.
                // A null item always counts 0.
                foreach (DTO dto in _wrappedDTO.InternalElements)
                {
                    if (item.Equals(dto))
                        count++;
                }
            }

            return count;
        }

        protected override void ClearItems()
        {
            // The items are copied first because base.ClearItems empties Items. Each wrapper's DTO
            // is recorded as removed and its parent is cleared.
            List<IDCO> items = new List<IDCO>(this.Items);
            base.ClearItems();
            // Each item is cast to DCO, so an IDCO implemented by another type throws
            // InvalidCastException here.
            foreach (DCO dco in items)
            {                
                SynchronizeParentProperty(dco, ListChangedType.ItemDeleted);
                _wrappedDTO.InternalRemovedElements.Add(dco.WrappedEntity);                
            }

            _wrappedDTO.InternalElements.Clear();
        }

        protected override void InsertItem(int index, IDCO item)
        {

            // The parent is set before the base insert, so the ItemAdded notification already sees
            // the owner assigned.
            SynchronizeParentProperty((DCO)item, ListChangedType.ItemAdded);

            base.InsertItem(index, item);

            // While initializing, the DTO list already holds the element being wrapped, so it is
            // not inserted again.
            if (!_initializing)
            {
                _wrappedDTO.InternalElements.Insert(index, ((DCO)item).WrappedEntity);              
                this.RemoveFromRemoved(((DCO)item).WrappedEntity);
            }
        }

        protected override void SetItem(int index, IDCO item)
        {
            IDCO oldItem = this[index];
            DCO dco = (DCO)oldItem;
            DTO dto = dco.WrappedEntity;


            SynchronizeParentProperty((DCO)item, ListChangedType.ItemAdded);

            base.SetItem(index, item);

            
            // The count is taken before the DTO list is updated, so the old DTO is still there. A
            // result of 1 means this slot held its only copy, so it is recorded as removed.
            if (CountItems(dto) == 1)
            {
                _wrappedDTO.InternalRemovedElements.Add(dto);                
                SynchronizeParentProperty(oldItem as DCO, ListChangedType.ItemDeleted);
            }           

            _wrappedDTO.InternalElements[index] = ((DCO)item).WrappedEntity;
            this.RemoveFromRemoved(((DCO)item).WrappedEntity);                        

        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {            
            // While initializing, no ListChanged events are raised at all.
            if (!_initializing)
            {
                bool manageAddRemove = false;

                if (!_addingRemovingElement)
                {
                    manageAddRemove = (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted);
                    _addingRemovingElement = manageAddRemove;
                    
                }

                //if the change is about a property, synchronizes the parent and
                //(if the property is the parent property) canceles the event
                if (e.ListChangedType == ListChangedType.ItemChanged)
                {
                    // Synchronizing can remove the item when its parent no longer points at the
                    // owner. A change to the parent property itself is swallowed so bound controls
                    // never see it.
                    SynchronizeParentProperty((DCO)base[e.NewIndex], ListChangedType.ItemChanged);
                    if (_parentProperty != null && e.PropertyDescriptor != null && e.PropertyDescriptor.Name.Equals(_parentProperty.Name))
                    {
                        return;
                    }

                }

                
                base.OnListChanged(e);


                if (manageAddRemove)
                {
                    _addingRemovingElement = false;
                }

            }
        }

        #region IEntityWrapper<ListDTO<DTO>> Members

        public ListDTO<DTO> WrappedEntity
        {
            get { return _wrappedDTO; }
            // Existing items are not cleared first, and every new wrapper gets this list's owner.
            set 
            { 
                _wrappedDTO = value;
                _initializing = true;
                DCO dco;
                foreach (DTO dto in _wrappedDTO.InternalElements)
                {
                    dco = DtoToDcoConverter(dto);
                    dco.Owner = this._owner;                    
                    base.Add(dco); 
                }

                _initializing = false;
            }
        }

        object IEntityWrapper.WrappedEntity
        {
            get
            {
                return WrappedEntity;
            }
            set
            {
                // Any value that is not a ListDTO<DTO> is assigned as null.
                WrappedEntity = value as ListDTO<DTO>;
            }
        }


        #endregion

        private void SynchronizeParentProperty(DCO element, ListChangedType lct)
        {
            
            // Nothing happens without an owner, without a valid parent property, or while
            // initializing. The comparisons below use reference equality.
            if (this._owner != null && _parentProperty != null && !_initializing)
            {
                object value = null;
                value = _parentProperty.GetValue(element, null);

              

                switch (lct)
                {
                    case ListChangedType.ItemAdded:
                        if (value != _owner)
                        {                            
                            _parentProperty.SetValue(element, _owner, null);
                        }
                        break;
                    case ListChangedType.ItemChanged:
                        if (value != _owner)
                        {
                            // Removing goes through RemoveItem, whose ItemDeleted step clears the
                            // parent only if it still equals the owner, so the new parent is left
                            // in place.
                            this.Remove(element);
                        }
                        break;
                    case ListChangedType.ItemDeleted:
                        if (value == _owner)
                        {                            
                            _parentProperty.SetValue(element, null, null);
                        }
                        break;
                    default:
                        break;
                }
            }
        }


        #region Simulazione dei metodi di List<T> per oggetti BindingList

        /// <summary>
        /// base.Add still goes through the InsertItem override, so each item is mirrored into the
        /// DTO list and gets its parent set.
        /// </summary>
        public void AddRange(IEnumerable<IDCO> collection)
        {
            foreach (IDCO item in collection)
            {
                base.Add(item);
            }
        }

        public IDCO Find(Predicate<IDCO> pred)
        {
            foreach (IDCO item in this)
            {
                if (pred(item))
                    return item;
            }

            // When nothing matches, this returns null for reference types.
            return default(IDCO);
        }

        /// <summary>
        /// The new list has no owner; it wraps a new, empty DTO list before the matches are added.
        /// </summary>
        public ListDCO<IDCO, DCO, DTO> FindAll(Predicate<IDCO> pred)
        {
            // The matches are the same wrapper objects, so both lists share wrappers and DTOs.
            ListDCO<IDCO, DCO, DTO> newList = new ListDCO<IDCO, DCO, DTO>();
            newList.WrappedEntity = new ListDTO<DTO>();

            foreach (IDCO item in this)
            {
                if (pred(item))
                {
                    newList.Add(item);
                }
            }

            return newList;
        }

        public bool Exists(Predicate<IDCO> pred)
        {
            foreach (IDCO item in this)
            {
                if (pred(item))
                    return true;
            }

            return false;
        }

        public void ForEach(Action<IDCO> action)
        {
            foreach (IDCO item in this)
            {
                action(item);
            }
        }

        public bool TrueForAll(Predicate<IDCO> pred)
        {
            foreach (IDCO item in this)
            {
                if (!pred(item))
                    return false;
            }

            return true;
        }

        public IDCO[] ToArray()
        {
            IDCO[] result = new IDCO[this.Count];

            for (int i = 0; i < this.Count; i++)
            {
                result[i] = this[i];
            }

            return result;
        }

        public int RemoveAll(Predicate<IDCO> pred)
        {
            // Matches are collected first because removing during enumeration would invalidate the
            // enumerator. Each Remove then runs RemoveItem's bookkeeping and removes the first
            // occurrence.
            List<IDCO> todelete = new List<IDCO>();
            IDCO element;

            using (IEnumerator<IDCO> enumerator = this.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    element = enumerator.Current;
                    if (pred(element))
                        todelete.Add(element);
                }
            }

            foreach (IDCO elem in todelete)
            {
                element = elem;
                this.Remove(element);
            }

            return todelete.Count;
        }


        #endregion
    }
}
