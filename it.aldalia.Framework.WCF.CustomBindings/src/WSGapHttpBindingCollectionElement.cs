/*
 * Lets configuration files declare this binding under a collection that pairs WSGapHttpBinding
 * with its configuration element.
 */
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using System.ServiceModel.Description;

namespace it.aldalia.Framework.WCF.CustomBindings
{
    public class WSGapHttpBindingCollectionElement : StandardBindingCollectionElement<WSGapHttpBinding, WSGapHttpBindingElement>
    {
    }
}
