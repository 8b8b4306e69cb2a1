/*
 * Pairs a component container with a context tag for status commands, and a WPF value converter
 * builds these pairs from bound values. The converter picks the tag from the converter parameter,
 * otherwise from an IProvideContextTag's ContextTag, and otherwise from the value's type name.
 * When it can find the owning entity's device family, it appends the family ID in brackets. For
 * example, tag "Gain" with family ID 7 becomes "Gain [7]".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows
{
	public class StatusCommandContext
	{
		readonly string m_Tag;
		readonly IComponentContainer m_Target;

		public string Tag => m_Tag;

		public IComponentContainer Target => m_Target;

		public StatusCommandContext(string tag, IComponentContainer target)
		{
			// Both arguments are validated, so every context has a non-empty tag and a target.
			if (string.IsNullOrEmpty(tag))
				throw new ArgumentException("The tag must not be null or empty", nameof(tag));

			if (target == null)
				throw new ArgumentNullException(nameof(target));

			m_Tag = tag;
			m_Target = target;
		}
	}

	public class StatusCommandContextConverter : IValueConverter
	{
		#region Static

		private static class Instancer
		{
			internal static readonly StatusCommandContextConverter _Instance = new StatusCommandContextConverter();
		}

		public static StatusCommandContextConverter Default => Instancer._Instance;

		#endregion Static

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Returning Binding.DoNothing leaves the binding target's current value unchanged for
			// values that are not containers.
			if(!(value is IComponentContainer))
				return Binding.DoNothing;
			
			string tag = parameter as string;

			if (string.IsNullOrEmpty(tag))
			{
				if (value is IProvideContextTag)
					tag = ((IProvideContextTag)value).ContextTag;
			}

			if (string.IsNullOrEmpty(tag))
				tag = value.GetType().ToString();

			IBlock block = value as IBlock;

			IEntity entity;

			// For a block, the Entity of an enclosing AmplifierWrapperProcessingBlock takes
			// precedence over the nearest IEntity parent.
			if (block == null)
				entity = ((IComponentContainer)value).ParentOrDefault<IEntity>();
			else
			{
				var awpb = block.ParentOrDefault<AmplifierWrapperProcessingBlock>(awpb => awpb != null);

				if (awpb != null)
					entity = awpb.Entity;
				else
					entity = block.ParentOrDefault<IEntity>();
			}

			// Without an owning entity, the tag gets no device family suffix.
			if (entity == null)
				return new StatusCommandContext(tag, (IComponentContainer)value);

			IDeviceFamily deviceFamily;

			// The foundation instance of the family type is preferred unless the family is custom;
			// if that lookup throws, the model's own family is used.
			try
			{
				if (entity.Model.DeviceFamily is ICustomDeviceFamily)
				{
					deviceFamily = entity.Model.DeviceFamily;
				}
				else
				{
					deviceFamily = entity.Model.DeviceFamily.GetType().GetFoundationInstance() as IDeviceFamily;
				}
			}
			catch
			{
				deviceFamily = entity.Model.DeviceFamily;
			}

			if (deviceFamily != null)
				tag = tag + " [" + deviceFamily.ID.ToString() + "]";

			return new StatusCommandContext(tag, (IComponentContainer)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only; any attempt to convert back throws.
			throw new NotSupportedException("Cannot convert back a " + typeof(StatusCommandContext).Name + " to a " + typeof(IStatusAware).Name + " instance");
		}
	}
}
