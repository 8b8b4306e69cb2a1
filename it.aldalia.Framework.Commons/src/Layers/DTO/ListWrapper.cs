using System;
using System.Collections;
using System.Collections.Generic;

namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// Lista di wrapper (DTO) allineata a una lista di entità avvolte (IDAO): ogni modifica fatta
    /// sui wrapper viene riportata, alla stessa posizione, sulla lista avvolta.
    /// </summary>
    public class ListWrapper<DTO, IDAO> : IList<DTO>
        where DTO : class, IEntityWrapper<IDAO>, new()
    {
        private readonly List<DTO> _items = new List<DTO>();
        private IList<IDAO> _wrappedEntity;
        private Converter<IDAO, DTO> _converter;

        /// <summary>
        /// Crea il wrapper di un'entità; se non impostato viene creato un DTO nuovo che la avvolge.
        /// </summary>
        public Converter<IDAO, DTO> Converter
        {
            get { return _converter; }
            set { _converter = value; }
        }

        /// <summary>
        /// La lista avvolta; assegnarla ricostruisce i wrapper. Se manca, viene creata al primo inserimento.
        /// </summary>
        public IList<IDAO> WrappedEntity
        {
            get { return _wrappedEntity; }
            set
            {
                _wrappedEntity = value;
                _items.Clear();
                if (value != null)
                {
                    foreach (IDAO entity in value)
                        _items.Add(Wrap(entity));
                }
            }
        }

        private DTO Wrap(IDAO entity)
        {
            if (_converter != null)
                return _converter(entity);

            DTO dto = new DTO();
            dto.WrappedEntity = entity;
            return dto;
        }

        private IList<IDAO> Target
        {
            get
            {
                if (_wrappedEntity == null)
                    _wrappedEntity = new List<IDAO>();
                return _wrappedEntity;
            }
        }

        public DTO this[int index]
        {
            get { return _items[index]; }
            set
            {
                Target[index] = value.WrappedEntity;
                _items[index] = value;
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(DTO item)
        {
            Target.Add(item.WrappedEntity);
            _items.Add(item);
        }

        public void Insert(int index, DTO item)
        {
            Target.Insert(index, item.WrappedEntity);
            _items.Insert(index, item);
        }

        public bool Remove(DTO item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            Target.RemoveAt(index);
            _items.RemoveAt(index);
        }

        public void Clear()
        {
            if (_wrappedEntity != null)
                _wrappedEntity.Clear();
            _items.Clear();
        }

        public bool Contains(DTO item)
        {
            return _items.Contains(item);
        }

        public int IndexOf(DTO item)
        {
            return _items.IndexOf(item);
        }

        public void CopyTo(DTO[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<DTO> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
