/*
 * Specializes the generic processing block view model for an InputMatrix block and adds no members
 * of its own.
 */
#region Using Directives

using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.Blocks;

using System.ComponentModel.Composition;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	public class PreMatrixViewModel : GenericProcessingBlockViewModel<InputMatrix>
	{
	}
}
