using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Audio.Entities;
using DalroVio.Entities.Interfaces;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Design;
using DalroVio.Controls.Interfaces;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.TemplateSelectors
{
    /// <summary>
    /// Custom selector for Design rubber band.
    /// </summary>
    public class DesignRubberBandTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the template that gets select when nothing is selected.
        /// </summary>
        /// <value>The empty template.</value>
        public DataTemplate EmptyTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template that gets select when multiple speakers are selected.
        /// </summary>
        /// <value>The speaker template.</value>
        public DataTemplate SpeakerTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template that gets selected when multiple notes are selected.
        /// </summary>
        /// <value>The note template.</value>
        public DataTemplate NoteTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template that gets selected when no other template apply.
        /// </summary>
        /// <value>The name template.</value>
        public DataTemplate NameTemplate { get; set; }

        /// <summary>
        /// Gets or sets the basic GPI template.
        /// </summary>
        /// <value>
        /// The basic GPI  template.
        /// </value>
        public DataTemplate BasicGpiTemplate { get; set; }

        /// <summary>
        /// Gets or sets the priority source GPI template.
        /// </summary>
        /// <value>
        /// The priority source GPI template.
        /// </value>
        public DataTemplate PrioritySourceGpiTemplate { get; set; }

        /// <summary>
        /// Gets or sets the source GPI template.
        /// </summary>
        /// <value>
        /// The source GPI template.
        /// </value>
        public DataTemplate SourceTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template that gets selected when the selected items are mismatched.
        /// </summary>
        /// <value>The mismatch template.</value>
        public DataTemplate MismatchTemplate { get; set; }

        /// <summary>
        /// Gets the level template.
        /// </summary>
        /// <value>
        /// The level template.
        /// </value>
        public DataTemplate LevelTemplate { get; set; }

        /// <summary>
        /// Gets the source gpm template.
        /// </summary>
        /// <value>
        /// The source gpm template.
        /// </value>
        public DataTemplate SourceSelectorTemplate { get; set; }

        /// <summary>
        /// Gets the scene gpm template.
        /// </summary>
        /// <value>
        /// The scene gpm template.
        /// </value>
        public DataTemplate SceneSelectorTemplate { get; set; }

        /// <summary>
        /// Gets the touch panel template.
        /// </summary>
        /// <value>
        /// The touch panel template.
        /// </value>
        public DataTemplate TouchPanelTemplate { get; set; }

        /// <summary>
        /// Gets the view host template.
        /// </summary>
        /// <value>
        /// The view host template.
        /// </value>
        public DataTemplate ViewHostStandaloneTemplate { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
			 
            // While the Add state's assign mode is active, the selection panel is replaced by the
            // empty template, whatever is selected.
            ContentPresenter presenter = container as ContentPresenter;

            if (presenter != null) {
				UserControl userControl = presenter?.Parent as UserControl;
				
				if(userControl != null) {
					var ctx = userControl.DataContext as Add;
					
					if(ctx != null) {
						var provider = ctx.WorkspaceState as IProvideAssignItem;
							
						if(provider != null) {
							if(provider.SelectionMode != AssignMode.Disabled) {
								return EmptyTemplate;
							}
						}
				}
				}
			}
			
            var list = item as IList<object>;
            if (list == null || list.Count == 0) return EmptyTemplate; //Empty.

            // The selection is split by IsSpeakerSide, after items that are never shown in this
            // panel are dropped: first holds the items that are not on the speaker side, second
            // those that are.
            var first = list.Where(x => IsRbValidTarget(x) && !Armonia.Workspace.ViewModels.Workspace.IsSpeakerSide(x as IEntity)).ToList();
            var second = list.Where(x => IsRbValidTarget(x) && Armonia.Workspace.ViewModels.Workspace.IsSpeakerSide(x as IEntity)).ToList();

            // A non-empty list can still end here when every item is an image, a path, a rack, a
            // group or a zone.
            if (first.Count == 0 && second.Count == 0) return EmptyTemplate; // Empty.

            // Notes cannot be edited together with anything else, so a note in a mixed selection
            // gives a mismatch.
            if (first.Any(x => x is INoteEntity) || second.Any(x => x is INoteEntity)) //Notes.
            {
                if (first.Merge(second).AllOfType<INoteEntity>()) return NoteTemplate;

                return MismatchTemplate;
            }

            // A mixed selection is only valid when GPIs on one side are paired with a single kind
            // of GPI-controlled entity on the other; the order of the checks decides which
            // template wins.
            if (first.Count > 0 && second.Count > 0)
            {
                if (first.AllOfType<IGpi>()) //GPI.
                {
                    if (second.AllOfType<ILevelEntity>()) return LevelTemplate;
                    if (second.AllOfType<ISourceSelectorEntity>()) return SourceSelectorTemplate;
                    if (second.AllOfType<ISceneSelectorEntity>()) return SceneSelectorTemplate;
                    if (second.AllOfType<ISysStandbyGpiEntity>()) return BasicGpiTemplate;
                    if (second.AllOfType<IPrioritySourceGpiEntity>()) return PrioritySourceGpiTemplate;
                }

                return MismatchTemplate;
            }

            if (first.Any(x => x is IViewHostStandaloneEntity) || second.Any(x => x is IViewHostStandaloneEntity))
            {
                if (first.Merge(second).AllOfType<IViewHostStandaloneEntity>()) return ViewHostStandaloneTemplate;

                return MismatchTemplate;
            }

            // Only non-speaker-side items remain here; these offer a name edit only.
            if(first.Count > 0) { //Name.
                return NameTemplate;
            }

            // A selection made only of passive speakers gets the speaker template; once any active
            // speaker is present, only the name can be edited.
            if (second.All(x => x is ISpeaker)) return SpeakerTemplate; //Speakers.
            if (second.All(x => (x is IActiveSpeaker || x is ISpeaker))) return NameTemplate;

            if (second.All(x => x is IPrioritySourceGpiEntity)) return PrioritySourceGpiTemplate;
            // Priority sources are also sources, so they are excluded here and handled by the
            // check above.
            if (second.All(x => (x is ISourceEntity && !(x is IPrioritySourceGpiEntity)))) return SourceTemplate; //Source.
            if (second.All(x => x is ILevelEntity)) return LevelTemplate;
            if (second.All(x => x is ISceneSelectorEntity)) return SceneSelectorTemplate;
            if (second.All(x => x is ISourceSelectorEntity)) return SourceSelectorTemplate;
            if (second.All(x => x is ITouchPanelEntity)) return TouchPanelTemplate;
            if (second.All(x => x is IViewHostStandaloneEntity)) return ViewHostStandaloneTemplate;
            if (second.All(x => x is ISysStandbyGpiEntity)) return BasicGpiTemplate;
            
            return MismatchTemplate;
        }

        /// <summary>
        /// Determines whether [is rb valid target] [the specified obj].
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns><c>true</c> if [is rb valid target] [the specified obj]; otherwise, <c>false</c>.</returns>
        static bool IsRbValidTarget(object obj)
        {
            // Images, connection paths, racks, groups and zones never count toward the rubber-band
            // selection.
            var entity = obj as IEntity;
            if (entity == null) return false;

            if (entity is IImageEntity) return false;
            if (entity is IConnectionPathEntity) return false;
            if (entity is IRack) return false;
            if (entity is IGroup) return false;
            if (entity is IZone) return false;
            return true;
        }
    }
}
