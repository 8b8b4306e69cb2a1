/*
 * Presents a list of IDAO items as a list of DTO wrappers through a ListWrapper that can take a
 * Converter, and keeps a separate plain list of removed DTOs. Every constructor chains to the
 * parameterless one, so both lists exist before a converter or source list is assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Authentication;

namespace it.aldalia.Framework.Commons.Layers.DTO
{
    public class ListDTOWrapper<DTO, IDAO> : IListDTO<DTO>, IEntityWrapper<IList<IDAO>>
        where DTO : class, IEntityWrapper<IDAO>, new()

    {
        private ListWrapper<DTO, IDAO> _elements;
        private List<DTO> _removed;

        #region Costruttori

        public ListDTOWrapper()
        {
            _elements = new ListWrapper<DTO, IDAO>();
            _removed = new List<DTO>();
        }

        public ListDTOWrapper(Converter<IDAO, DTO> converter) : this()
        {
            this._elements.Converter = converter;
        }

        public ListDTOWrapper(IList<IDAO> wrappedEntity) : this()
        {
            this.WrappedEntity = wrappedEntity;
        }

        public ListDTOWrapper(Converter<IDAO, DTO> converter, IList<IDAO> wrappedEntity) : this(converter)
        {
            this.WrappedEntity = wrappedEntity;
        }
        #endregion

        #region Proprietà

        public Converter<IDAO, DTO> IDAOtoDTOConverter
        {
            get { return this._elements.Converter; }
            set
            {
                this._elements.Converter = value;
            }
        }

        /// <summary>
        /// Unlike Elements, this returns and replaces the live list itself, so callers change the
        /// wrapper's removal list directly.
        /// </summary>
        public List<DTO> RemovedElements
        {
            get { return _removed; }
            set { _removed = value; }
        }

        public List<DTO> Elements
        {
            // Returns a copy, so adding to or removing from the result leaves the wrapper
            // unchanged; InternalElements gives the live view.
            get 
            { 
                return new List<DTO>(_elements); 
            }
            // Refills the existing ListWrapper instead of replacing it. A null value throws in the
            // loop after the list has already been cleared.
            set 
            {
                _elements.Clear();
                foreach (DTO current in value)
                    this._elements.Add(current);
            }
        }

        public IList<DTO> InternalElements
        {
            get { return _elements; }
        }

        public IList<DTO> InternalRemovedElements
        {
            get { return _removed; }
        }

        System.Collections.IList IListDTO.RemovedElements
        {
            get { return RemovedElements; }
        }

        System.Collections.IList IListDTO.Elements
        {
            get { return Elements; }
        }

        System.Collections.IEnumerable IListDTO.InternalRemovedElements
        {
            get { return InternalRemovedElements; }
        }

        System.Collections.IEnumerable IListDTO.InternalElements
        {
            get { return InternalElements; }
        }

        #endregion
        
        #region IEntityWrapper Members

        public IList<IDAO> WrappedEntity
        {
            get
            {
                return this._elements.WrappedEntity;
            }
            // Pointing the wrapper at a new source list also empties RemovedElements, so removals
            // recorded against the previous list are discarded.
            set
            {
                this._elements.WrappedEntity = value;
                this._removed.Clear();
            }
        }

        object IEntityWrapper.WrappedEntity
        {
            get
            {
                return WrappedEntity;
            }
            // A value that is not an IList<IDAO> arrives as null through the as cast instead of
            // raising a type error.
            set
            {
                WrappedEntity = value as IList<IDAO>;
            }
        }

        #endregion
    }
}
