namespace DalroVio.Audio.Models.PhysicalControls.Events;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Armonia.Common.Events;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;

/// <summary>
/// The events a Verso gives (VersoModel hands them out as its event definitions): one for each of the alarms its
/// entity watches, hardware fault, high temperature, power redundancy warning and easy-swap backup fault. The event
/// ids are those the models' events plug-in registers for these alarms, so they show under the same names.
/// </summary>
public static class VersoEvents
{
	#region Fields
	static readonly List<EventDefinition> m_eventDefinitions = new()
	{
		new EventDefinition("{92FD62AB-5C4A-47EF-A02C-64DDD7BDB927}", EventGroupIdentifiers.HwFault,
			new VersoAlarmCondition(entity => entity.HardwareFault, Severity.Error)),
		new EventDefinition("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}", EventGroupIdentifiers.HighTemperature,
			new VersoAlarmCondition(entity => entity.HighTemperature, Severity.Error)),
		new EventDefinition("{FF985257-7F64-442F-B8C6-6E13CAE288B2}", EventGroupIdentifiers.PowerRedundancy,
			new VersoAlarmCondition(entity => entity.PowerRedundancyWarning, Severity.Warning)),
		new EventDefinition("{F77C7037-8174-46DB-8687-BF3652989C89}", EventGroupIdentifiers.EasySwap,
			new VersoAlarmCondition(entity => entity.BackupFault, Severity.Warning))
	};
	#endregion

	/// <summary>
	/// The definitions, read-only.
	/// </summary>
	public static IEnumerable<EventDefinition> GetEventDefinitions() => m_eventDefinitions.AsReadOnly();

	/// <summary>
	/// Active while the Verso is linked and reports the alarm; while unlinked the last state is kept. Hardware fault
	/// and high temperature are errors, the other two warnings, as the entity's alarm sentries rate them.
	/// </summary>
	sealed class VersoAlarmCondition : SingleValueMultiObservableCondition
	{
		public VersoAlarmCondition(Func<VersoEntity, RemoteComponent<bool>> alarm, Severity severity)
			: base(target => target is VersoEntity,
				new TryExtract<INotifyPropertyChanged>[]
				{
					(object target, out INotifyPropertyChanged observable) =>
					{
						observable = alarm((VersoEntity)target);
						return observable != null;
					},
					(object target, out INotifyPropertyChanged observable) =>
					{
						observable = target as RemoteableEntity;
						return observable != null;
					}
				},
				new Func<object, INotifyPropertyChanged, string, bool>[]
				{
					(target, observable, propertyName) => propertyName == nameof(RemoteComponent<bool>.RemoteState),
					(target, observable, propertyName) => propertyName == nameof(RemoteableEntity.IsLinked)
				},
				new Extract<INotifyPropertyChanged, object>[]
				{
					observable => ((RemoteComponent<bool>)observable).RemoteState,
					observable => ((RemoteableEntity)observable).IsLinked
				},
				snapshot => evaluate(snapshot, severity),
				TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(5), AutoEvaluationMode.Forced)
		{ }

		static SingleValueMultiObservableEvaluation evaluate(SingleValueMultiObservableSnapshot snapshot, Severity severity)
		{
			var alarm = (bool)snapshot.Values[0];
			var isLinked = (bool)snapshot.Values[1];
			var active = isLinked ? alarm : snapshot.Token.IsActive;
			return new SingleValueMultiObservableEvaluation(snapshot, active, active ? severity : Severity.None);
		}
	}
}
