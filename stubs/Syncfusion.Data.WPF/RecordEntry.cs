// Stand-in for Syncfusion.Data.RecordEntry: one record of a grid's view, holding the item it shows.
namespace Syncfusion.Data
{
    public class RecordEntry
    {
        public RecordEntry(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }
}
