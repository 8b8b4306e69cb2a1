/*
 * Serializable id-and-name pair for a source, as referenced by OwZoneDto.SelectedSource.
 */
using System;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Dto
{
    [Serializable]
    public class OwSourceDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
