/*
 * Root of the cloud project tree: it has an empty ID, cannot be moved, and always contains the
 * shared-with-me folder.
 */
using System;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class RootFolder : Folder
    {
        #region [Public Members]

        public SharedWithMeFolder SharedWithMe { get; }
        #endregion

        public override bool CanBeMoved => false;

        public RootFolder() : base(null)
        {
            // The empty ID is what Folder.UpdateCloudName uses to recognize the root.
            ID = Guid.Empty;
            SharedWithMe = new SharedWithMeFolder(this);
            AddItem(SharedWithMe);
        }

        public override void ClearAll()
        {
            // The base call removes SharedWithMe as well, so its contents are cleared and it is
            // added back.
            base.ClearAll();
            SharedWithMe.ClearAll();
            AddItem(SharedWithMe);
        }
    }
}
