/*
 * Returns the OperatorView instance resolved from the Caliburn.Micro IoC container on each read.
 */
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    public class OperatorViewLocator
    {
        public OperatorView OperatorView { get { return Caliburn.Micro.IoC.Get<OperatorView>(); } }
    }
}
