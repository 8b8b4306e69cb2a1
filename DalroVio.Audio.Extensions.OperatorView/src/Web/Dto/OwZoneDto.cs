/*
 * Serializable zone snapshot: id, name, gain and the selected source, which is null until set.
 */
using System;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Dto
{
    [Serializable]
    public class OwZoneDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double Gain { get; set; }
        public OwSourceDto SelectedSource { get; set; }
    }
}
