/*
 * Wraps an ISignalSource, which may be null, for display and ordering. With no source it shows a
 * localized "none" label and uses Guid.Empty as its group id. Sorting puts null sources first,
 * then orders the rest by GlobalIndex plus Offset.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Globalization;
using System;

namespace DalroVio.Audio.Common.Wrappers
{
    public class SourceWrapper : BaseSourceWrapper, IComparable<SourceWrapper>
    {
        public override string Description
        {
            get
            {
                // For a null source, the localized None text is framed with dashes, as in "- None
                // -".
                return Source == null ? "- " + LocalizationManager.GetResource<string>(AudioCommonTextKeys.None) + " -" : Source.Description;
            }
        }

        public ISignalSource Source { get; private set; }

        public SourceWrapper(ISignalSource source)
        {
            Source = source;

            // A null source is allowed here; Guid.Empty stands in for its group id.
            ViewModelGroupId = source != null ? source.ViewModelGroupId : Guid.Empty;
        }

        /// <summary>
        /// Both null means the two are equal. A null Source sorts before any real one, and a null
        /// other sorts first of all.
        /// </summary>
        public int CompareTo(SourceWrapper other)
        {
            if (other == null)
                return 1;

            if (Source == null)
                return other.Source == null ? 0 : -1;

            if (other.Source == null)
                return 1;

            // The key is GlobalIndex plus Offset. For example, 3+1=4 against 2+5=7 returns a
            // negative value, so this wrapper sorts first.
            return (Source.GlobalIndex + Source.Offset).CompareTo(other.Source.GlobalIndex + other.Source.Offset);
        }
    }
}
