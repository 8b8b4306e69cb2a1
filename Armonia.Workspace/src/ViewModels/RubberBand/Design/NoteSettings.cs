using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;

namespace Armonia.Workspace.ViewModels.RubberBand.Design
{
    /// <summary>
    /// Design panel that edits the text and shape of the selected notes together: each setting shows the value the
    /// notes share (null when they differ) and a new value is written to every selected note.
    /// </summary>
    public class NoteSettings : BaseRubberBand
    {
        #region Constants

        // The dash lengths of the panel's line buttons (in stroke widths; a solid line has none). The sources give no
        // values for them.
        private const double DASH_SMALL = 1;
        private const double DASH_MEDIUM = 2;
        private const double DASH_LARGE = 4;

        private const string LINE = "line";
        private const string LINE_SMALL = "lineSmall";
        private const string LINE_MEDIUM = "lineMed";
        private const string LINE_LARGE = "lineLarge";

        #endregion Constants

        #region Fields

        private List<INoteEntity> m_notes = new List<INoteEntity>();

        #endregion Fields

        #region Constructor

        public NoteSettings(BaseWorkspaceState parent) : base(parent)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// True while the selection holds notes.
        /// </summary>
        public bool HasNotes => m_notes.Count > 0;

        public HorizontalAlignment? SelectedHorizontalAlignment
        {
            get => shared(x => x.TextHorizontalAlignment);
            set => apply(x => x.TextHorizontalAlignment, value, nameof(SelectedHorizontalAlignment));
        }

        public VerticalAlignment? SelectedVerticalAlignment
        {
            get => shared(x => x.TextVerticalAlignment);
            set => apply(x => x.TextVerticalAlignment, value, nameof(SelectedVerticalAlignment));
        }

        /// <summary>
        /// The text's angle in degrees.
        /// </summary>
        public double? TextRotateAngle
        {
            get => shared(x => x.TextRotateAngle);
            set => apply(x => x.TextRotateAngle, value, nameof(TextRotateAngle));
        }

        public FontWeight? SelectedFontWeight
        {
            get => shared(x => x.FontWeight);
            set => apply(x => x.FontWeight, value, nameof(SelectedFontWeight));
        }

        public ShapeType? ShapeType
        {
            get => shared(x => x.ShapeType);
            set => apply(x => x.ShapeType, value, nameof(ShapeType));
        }

        public FontFamily SelectedFontFamily
        {
            get
            {
                if (m_notes.Count == 0)
                    return null;
                var first = m_notes[0].FontFamily.EditableState;
                return m_notes.All(x => Equals(x.FontFamily.EditableState, first)) ? first : null;
            }
            set
            {
                if (value == null)
                    return;
                foreach (var note in m_notes)
                    note.FontFamily.EditableState = value;
                NotifyOfPropertyChange(nameof(SelectedFontFamily));
            }
        }

        /// <summary>
        /// The line of the notes' border: "line" (solid), "lineSmall", "lineMed" or "lineLarge" (dashed); null when
        /// the notes differ.
        /// </summary>
        public string LineDashType
        {
            get
            {
                if (m_notes.Count == 0)
                    return null;
                var first = m_notes[0].StrokeDashArray.EditableState;
                if (m_notes.Any(x => x.StrokeDashArray.EditableState != first))
                    return null;
                return toLineDashType(first);
            }
            set
            {
                double? dash;
                switch (value)
                {
                    case LINE: dash = null; break;
                    case LINE_SMALL: dash = DASH_SMALL; break;
                    case LINE_MEDIUM: dash = DASH_MEDIUM; break;
                    case LINE_LARGE: dash = DASH_LARGE; break;
                    default: return;
                }
                foreach (var note in m_notes)
                    note.StrokeDashArray.EditableState = dash;
                NotifyOfPropertyChange(nameof(LineDashType));
            }
        }

        #endregion Properties

        #region Methods

        private static string toLineDashType(double? dash)
        {
            if (dash == null)
                return LINE;
            if (dash.Value == DASH_SMALL)
                return LINE_SMALL;
            if (dash.Value == DASH_MEDIUM)
                return LINE_MEDIUM;
            if (dash.Value == DASH_LARGE)
                return LINE_LARGE;
            return null;
        }

        private T? shared<T>(Func<INoteEntity, IEditableComponent<T>> component) where T : struct
        {
            if (m_notes.Count == 0)
                return null;
            var first = component(m_notes[0]).EditableState;
            return m_notes.All(x => EqualityComparer<T>.Default.Equals(component(x).EditableState, first)) ? first : null;
        }

        private void apply<T>(Func<INoteEntity, IEditableComponent<T>> component, T? value, string propertyName) where T : struct
        {
            if (value == null)
                return;
            foreach (var note in m_notes)
                component(note).EditableState = value.Value;
            NotifyOfPropertyChange(propertyName);
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is DesignAdd || state is DesignZones || state is DesignControls;
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            m_notes = Parent.SelectedItems.OfType<INoteEntity>().ToList();
            NotifyOfPropertyChange(nameof(HasNotes));
            NotifyOfPropertyChange(nameof(SelectedHorizontalAlignment));
            NotifyOfPropertyChange(nameof(SelectedVerticalAlignment));
            NotifyOfPropertyChange(nameof(TextRotateAngle));
            NotifyOfPropertyChange(nameof(SelectedFontWeight));
            NotifyOfPropertyChange(nameof(SelectedFontFamily));
            NotifyOfPropertyChange(nameof(ShapeType));
            NotifyOfPropertyChange(nameof(LineDashType));
        }

        #endregion Methods
    }
}
