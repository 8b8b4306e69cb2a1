using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Dto
{
    /// <summary>
    /// Whole operator view state returned by GET api/operatorview: a web app lock flag and the list
    /// of elements.
    /// </summary>
    [Serializable]
    public class OwStateDto
    {
        public bool IsWebAppLocked { get; set; }
        public IList<OwElementDto> OwElementsDto { get; set; }
    }
}
