/*
 * Top of the cloud project tree, with an empty ID and the fixed shared-with-me folder as a child.
 * ClearAll drops every child, empties the shared folder too and adds it back, so that folder is
 * always present after clearing.
 */
using System;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class RootFolder : Folder
    {
        public SharedWithMeFolder SharedWithMe
        {
            get;
        }
        public override bool CanBeMoved
        {
            get
            {
                return false;
            }
        }

        public RootFolder()
            : base(null)
        {
            ID = Guid.Empty;
            SharedWithMe = new SharedWithMeFolder(this);
            AddItem(SharedWithMe);
        }

        public override void ClearAll()
        {
            base.ClearAll();
            SharedWithMe.ClearAll();
            AddItem(SharedWithMe);
        }
    }
}
