/*
 * Fills a ribbon group with three buttons, each of which adds a different decorator control type
 * to one workspace. The constructor localizes the group's name. It then builds each button the
 * same way: an AddDecoratorRibbonItem made from the workspace, a control type and a fixed Guid, an
 * icon from this assembly's Resources folder, and a localized name and tooltip. Each button is
 * appended to Items.
 */
using Armonia.UI.Ribbon;
using Armonia.UI.ViewModels.Ribbon;
using Armonia.Workspace.Localization;
using Armonia.Workspace.Views;
using Caliburn.Micro;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.MVVM;
using System;
using System.Reflection;
using System.Windows;

namespace Armonia.Workspace.ViewModels
{
	/// <summary>
	/// A <see cref="RibbonGroup"/> for adding <see cref="DecoratorControl"/>s.
	/// </summary>
	public class DecoratorsRibbonGroup : RibbonGroup
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DecoratorsRibbonGroup"/> class.
		/// </summary>
		/// <param name="workspace">The associated <see cref="Workspace"/>.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="workspace"/> is <see langword="null"/>.</exception>
		public DecoratorsRibbonGroup(Workspace workspace) : base(new Guid("44F90E98-74A2-4C7D-BA80-F51A7B100285"))
		{
			// Checked first, since every button built below is bound to this workspace.
			if (workspace == null)
			{
				throw new ArgumentNullException("workspace");
			}

			// Binds DisplayName to a text key through the localization source rather than
			// assigning a fixed string.
			this.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowMainDecorators);

			var addNoteButton = new AddDecoratorRibbonItem(workspace, typeof(NoteControl), new Guid("BC387E6E-481A-4C49-BF18-379FD7CEB284"))
			{
				ImageUri = new Uri(string.Format("pack://application:,,,/{0};component/Resources/{1}", GetType().Assembly.GetName().Name, "AddNote.png"))
			};
			addNoteButton.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.ResourcesNoteButtonText);
			addNoteButton.SetLocalized(x => x.Description, Helper.LocalizationSource, TextKeys.ResourcesNoteButtonToolTip);
			// Buttons are added in the order note, bubble note, image.
			Items.Add(addNoteButton);

			// Same steps as the note button; only the control type, Guid, icon file and text keys
			// differ.
			var bubbleNoteButton = new AddDecoratorRibbonItem(workspace, typeof(BubbleNoteControl), new Guid("6320EC5A-B571-4AE1-91EB-7DDF9A8B880F"))
			{
				ImageUri = new Uri(string.Format("pack://application:,,,/{0};component/Resources/{1}", GetType().Assembly.GetName().Name, "AddBubbleNote.png"))
			};
			bubbleNoteButton.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.ResourcesBubbleButtonText);
			bubbleNoteButton.SetLocalized(x => x.Description, Helper.LocalizationSource, TextKeys.ResourcesBubbleButtonToolTip);
			Items.Add(bubbleNoteButton);

			// Same pattern again, with ImageControl as the type to add.
			var addImageButton = new AddDecoratorRibbonItem(workspace, typeof(ImageControl), new Guid("642E244C-DC99-4490-AC58-8C0C261EC770"))
			{
				ImageUri = new Uri(string.Format("pack://application:,,,/{0};component/Resources/{1}", GetType().Assembly.GetName().Name, "AddImage.png"))
			};
			addImageButton.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.ResourcesImageButtonText);
			addImageButton.SetLocalized(x => x.Description, Helper.LocalizationSource, TextKeys.ResourcesImageButtonToolTip);
			Items.Add(addImageButton);
		}
	}
}
