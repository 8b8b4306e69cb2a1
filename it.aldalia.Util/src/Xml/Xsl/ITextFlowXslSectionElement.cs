/*
 * Contract for objects that raise property-change notifications and hold a settable
 * TextFlowXslSection reference.
 */
using System.ComponentModel;

namespace it.aldalia.Util.Xml.Xsl
{
    public interface ITextFlowXslSectionElement: INotifyPropertyChanged
    {
        TextFlowXslSection ParentSection { get; set; }
    }
}
