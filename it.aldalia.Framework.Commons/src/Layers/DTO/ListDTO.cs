using System;
using System.Collections.Generic;

namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// Lista di DTO trasferibile: gli elementi correnti e quelli rimossi, da comunicare al servizio.
    /// </summary>
    [Serializable]
    public class ListDTO<DTO> : IListDTO<DTO>
    {
        private List<DTO> _elements = new List<DTO>();
        private List<DTO> _removed = new List<DTO>();

        public List<DTO> Elements
        {
            get { return _elements; }
            set { _elements = value ?? new List<DTO>(); }
        }

        public List<DTO> RemovedElements
        {
            get { return _removed; }
            set { _removed = value ?? new List<DTO>(); }
        }

        public IList<DTO> InternalElements
        {
            get { return _elements; }
        }

        public IList<DTO> InternalRemovedElements
        {
            get { return _removed; }
        }

        System.Collections.IList IListDTO.Elements
        {
            get { return Elements; }
        }

        System.Collections.IList IListDTO.RemovedElements
        {
            get { return RemovedElements; }
        }

        System.Collections.IEnumerable IListDTO.InternalElements
        {
            get { return InternalElements; }
        }

        System.Collections.IEnumerable IListDTO.InternalRemovedElements
        {
            get { return InternalRemovedElements; }
        }
    }
}
