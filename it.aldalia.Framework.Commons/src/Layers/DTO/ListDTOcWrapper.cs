/*
 * Provides two IListDTO implementations. ListDTOcWrapper wraps an existing ListDTO<DTOs> and shows
 * both its elements and its removed elements as DTO wrappers, through two ListWrapper views that
 * share one converter. ListDTOSimple holds plain DTO lists with no source list and no conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Authentication;

namespace it.aldalia.Framework.Commons.Layers.DTO
{
    public class ListDTOcWrapper<DTO, DTOs> : IListDTO<DTO>, IEntityWrapper<ListDTO<DTOs>>
        where DTO : class, IEntityWrapper<DTOs>, new()

    {
        /// <summary>
        /// Kept alongside the two views so that WrappedEntity returns the original ListDTO itself.
        /// </summary>
        private ListDTO<DTOs> _wrappedEntity;
        private ListWrapper<DTO, DTOs> _elements;
        private ListWrapper<DTO, DTOs> _removed;

        #region Costruttore

        /// <summary>
        /// Every constructor ends in the two-argument one, which builds both views, applies a
        /// non-null converter to each, then wraps the list. Constructors without a list supply a
        /// new empty ListDTO&lt;DTOs&gt;.
        /// </summary>
        public ListDTOcWrapper() : this(null, new ListDTO<DTOs>()) {}

        public ListDTOcWrapper(Converter<DTOs, DTO> converter) : this(converter, new ListDTO<DTOs>()){}

        public ListDTOcWrapper(ListDTO<DTOs> wrappedEntity) : this(null, wrappedEntity){}

        public ListDTOcWrapper(Converter<DTOs, DTO> converter, ListDTO<DTOs> wrappedEntity)
        {
            this._elements = new ListWrapper<DTO, DTOs>();
            this._removed = new ListWrapper<DTO, DTOs>();
            if (converter != null)
            {
                _elements.Converter = converter;
                _removed.Converter = converter;
            }

            this.WrappedEntity = wrappedEntity;
        }

        #endregion

        #region Proprietà
        /// <summary>
        /// The setter assigns both views so elements and removed elements always convert the same
        /// way; the getter reports the elements view's converter.
        /// </summary>
        public Converter<DTOs, DTO> DTOstoDTOConverter
        {
            get { return this._elements.Converter; }
            set {
                this._elements.Converter = value;
                this._removed.Converter = value;
            }
        }

        /// <summary>
        /// Both getters in this region return copies. Writes go through the setters, which clear
        /// the view and re-add each item, or through the live InternalElements and
        /// InternalRemovedElements.
        /// </summary>
        public List<DTO> RemovedElements
        {
            get { return new List<DTO>(_removed); }
            set
            {
                _removed.Clear();
                foreach (DTO current in value)
                    _removed.Add(current);
            }
        }

        public List<DTO> Elements
        {
            get { return new List<DTO>(_elements); }
            set
            {
                _elements.Clear();
                foreach (DTO current in value)
                    _elements.Add(current);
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

        public ListDTO<DTOs> WrappedEntity
        {
            get
            {
                return this._wrappedEntity;
            }
            // Requires a non-null list, because value.InternalElements is read at once. A null
            // value, including a wrong-typed object passed through the untyped setter, throws
            // NullReferenceException.
            set
            {
                this._wrappedEntity = value;
                this._elements.WrappedEntity = value.InternalElements;
                this._removed.WrappedEntity = value.InternalRemovedElements;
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
                WrappedEntity = value as ListDTO<DTOs>;
            }
        }

        #endregion
    }
	
    /// <summary>
    /// Unlike the wrappers, Elements and RemovedElements hand out and replace the stored lists
    /// themselves, with no copying or conversion.
    /// </summary>
    public class ListDTOSimple<DTO> : IListDTO<DTO>
	{
        private List<DTO> _elements = new List<DTO>();
        private List<DTO> _removed = new List<DTO>();


        #region Proprietà

        public List<DTO> RemovedElements
        {
            get { return this._removed; }
            set { this._removed = value; }
        }

        public List<DTO> Elements
        {
            get { return this._elements; }
            set { this._elements = value; }
        }

        public IList<DTO> InternalRemovedElements
        {
            get { return RemovedElements; }
            // Only a List<DTO> is kept; any other IList<DTO> implementation becomes null through
            // the as cast.
            set { RemovedElements = value as List<DTO>; }
        }

        public IList<DTO> InternalElements
        {
            get { return Elements; }
            set { Elements = value as List<DTO>; }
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
    }

}
