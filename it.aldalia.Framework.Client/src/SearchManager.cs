/*
 * A designer component that exposes the search descriptions loaded by the SearchProvider
 * singleton, keyed by string. GetSearchDescription looks a description up by the string form of a
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using log4net;

using it.aldalia.Framework.Client.Search;
using it.aldalia.Util;

namespace it.aldalia.Framework.Client
{
    /// <summary>
    /// Component referring to an installed Search config file
    /// </summary>
    public class SearchManager : Component
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SearchManager()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Adds itself to the container, so disposing the container also disposes this component.
        /// </summary>
        public SearchManager(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposes the inner components container only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hidden from the designer property grid, and read from SearchProvider.Instance on every
        /// access.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, SearchDescription> SearchDescriptions
        {
            get 
            {
                return SearchProvider.Instance.Data;
            }
        }

        public SearchDescription GetSearchDescription(Guid id)
        {
            SearchDescription desc = null;
            // Keys must match Guid.ToString() in its default hyphenated form. An unknown id leaves
            // desc null, and null is returned.
            SearchDescriptions.TryGetValue(id.ToString(), out desc);
            return desc;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
