using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Filters;

public partial class CrossoverFilter
{
	// The crossover's components: each takes its state details from the filter or its parents
	// (StateDetailsEnum), sends edits through its invoke command, and sends nothing while the filter
	// initializes. DisposeComponents detaches the handlers attached here.
	protected override void InitializeComponents()
	{
		base.InitializeComponents();

		Alignment = new Alignment(this, GetStateDetails<CrossoverFilterAlignment>(StateDetailsEnum.Alignment), AlignmentInvokeCommand, IsNotInitializing, nameof(Alignment));
		AddComponent(Alignment);
		Frequency = new Frequency(this, GetStateDetails<double>(StateDetailsEnum.Frequency), FrequencyInvokeCommand, IsNotInitializing, nameof(Frequency));
		AddComponent(Frequency);
		Slope = new Slope(this, GetStateDetails<double>(StateDetailsEnum.Slope), SlopeInvokeCommand, IsNotInitializing, nameof(Slope));
		AddComponent(Slope);

		// Alignment picks the slope and frequency ranges, so its handler is attached once both exist.
		Alignment.PropertyChanged += Alignment_PropertyChanged;
		Alignment.PropertyChanged += InvalidateOnParameterChanged;
		Alignment.PropertyChanged += OnPropertyChanged;
		Frequency.PropertyChanged += InvalidateOnParameterChanged;
		Frequency.PropertyChanged += OnPropertyChanged;
		Slope.PropertyChanged += InvalidateOnParameterChanged;
		Slope.PropertyChanged += OnPropertyChanged;
	}
}
