/*
 * Contract for objects that raise property-change notifications and hold a settable
 * TextFlowXslDocument reference.
 */
using System.ComponentModel;

namespace it.aldalia.Util.Xml.Xsl
{
    public interface ITextFlowXslDocumentElement: INotifyPropertyChanged
    {
        TextFlowXslDocument ParentDocument { get; set; }
    }
}
