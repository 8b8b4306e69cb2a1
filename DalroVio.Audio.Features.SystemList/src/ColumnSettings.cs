using System;

namespace DalroVio.Audio.Features.SystemList
{
    /// <summary>
    /// Saved layout of one system list column: Header is the column's FieldName, Settings.First its
    /// visibility and Settings.Second its visible position.
    /// </summary>
    [Serializable]
    public class ColumnSettings
    {
        public string Header { get; set; }

        public Pair<bool, int> Settings { get; set; }
    }
}
