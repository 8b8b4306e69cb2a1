/*
 * Keeps a section's installation views, flags any change to them as a modification, and picks free
 * nonzero ids for new ones.
 */
using System.Collections.Specialized;
using System.Linq;

using Caliburn.Micro;

using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    public class BaseViewsSection<T> : BaseInstalViewsSectionConductor<T>, IValidateViewInfos where T : IInstSysView
    {
        public BaseViewsSection( InstallationViews parent )
                : base( parent )
        {
            Items.CollectionChanged += Items_CollectionChanged;
        }

        private void Items_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            Caliburn.Micro.IoC.Get<IModificationManager>().SetIsModified( true, false );
        }

        /// <summary>
        /// Counts up from id until the value is neither 0 nor used by an item, reading the ids once
        /// beforehand; with items {1,2}, a request for 0 goes 0→1→2→3 and returns 3.
        /// </summary>
        public uint ValidateId( uint id )
        {
            for ( var existingIds = Items.Select( static x => x.Id ).ToList(); existingIds.Contains( id ) || id == 0u; id++ )
            {
                //check id overflow
                if ( id == uint.MaxValue )
                {
                    id = 1;
                }
            }

            return id;
        }
    }
}
