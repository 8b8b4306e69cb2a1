/*
 * Pairs a preset application name with whether it can be chosen, and counts two instances as equal
 * when their names match, regardless of IsEnabled.
 */
using DalroVio.Audio.Entities;
using System;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub
{
    public class PresetApplicationWrapper :
    IEquatable<PresetApplicationWrapper>
    {
        public string Name { get; }

        public bool IsEnabled { get; }

        public PresetApplicationWrapper(string name, bool isAvailable)
        {
            Name = name;
            IsEnabled = isAvailable;
        }

        public bool Equals(PresetApplicationWrapper other)
        {
            if(other is null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            return Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived type never equals this one
            // through this overload.
            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PresetApplicationWrapper)obj);
        }

        /// <summary>
        /// Hashes only Name, consistent with Equals; a null Name hashes to 0.
        /// </summary>
        public override int GetHashCode()
            => Name?.GetHashCode() ?? 0;
    }
}
