/*
 * Builds the layout section of a ribbon. It has one large button that removes the current
 * selection from the Workspace view, followed by a grid holding three groups of small buttons for
 * the DesignerBox. The groups cover stacking order, edge alignment, and centering and
 * distribution. Every button is a NoTargetCommandRibbonItem that wraps a command exposed by the
 * view class. Each button gets its target from a delegate that searches below the workspace's
 * view, so no view lookup happens while the group is being constructed.
 */
using System;
using System.Linq;
using Armonia.UI;
using Armonia.UI.ViewModels.Ribbon;
using DalroVio.MVVM;
using DalroVio.Windows;
using System.Windows;
using System.Reflection;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using Armonia.Workspace.Localization;
using DalroVio.Entities;
using DalroVio.Controls.Designer;
using Armonia.Workspace.Views;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.Workspace.ViewModels
{
	/// <summary>
	/// Ribbon group whose whole content is built in the constructor, with nothing changed
	/// afterwards.
	/// </summary>
	public class LayoutRibbonGroup : RibbonGroup
	{
		/// <summary>
		/// The base constructor receives a fixed Guid literal, so the group carries the same Guid
		/// every time it is created, as does each item below.
		/// </summary>
		public LayoutRibbonGroup(Workspace workspace) : base(new Guid("18077A71-D882-4A77-99A5-B76B39DDE11F"))
		{
            // The caption is bound to a localization key rather than set as a literal string.
            this.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowMainLayout);

			// The target delegate searches downward from the workspace view each time it is
			// invoked and takes the first Workspace found. First() throws
			// InvalidOperationException if none exists at that moment.
			var moduleViewItem = new NoTargetCommandRibbonItem(Armonia.Workspace.Views.Workspace.RemoveSelection, null, () => workspace.GetView().FindDown<Armonia.Workspace.Views.Workspace>().First(), new Guid("CED3F06A-FA7C-4E00-B446-A71437C21A20"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "Cancel.png")),
                ImageSizeHint = SizeHint.Large
			};
            // This is the same localization binding as the group caption, but applied to the
            // button instead.
            moduleViewItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.Remove);
			// Added before the grid container, so it is the group's first entry.
			Items.Add(moduleViewItem);

			// A single delegate is shared by all twelve layout buttons, so they all act on the
			// first DesignerBox found under the workspace view. If no DesignerBox exists when it
			// runs, First() throws.
			Func<object> getTarget = () => workspace.GetView().FindDown<DesignerBox>().First();

			// Each helper only builds and returns a group; nothing is attached to this ribbon
			// group until the Items.Add calls below.
			var zIndexControlContainer = this.CreateZIndexControlContainer(getTarget);
			var alignControlContainer = this.CreateAlignControlContainer(getTarget);
			var distributeControlContainer = this.CreateDistributeControlContainer(getTarget);

			// Grid layout places the three sub-groups side by side inside a single container item.
			var controlToolsContainer = new RibbonItemContainer
			{
				Layout = Armonia.UI.Ribbon.LayoutVariant.Grid
			};
			
			// The sub-groups are added in this order: stacking, then alignment, then centering and
			// distribution.
			controlToolsContainer.Items.Add(zIndexControlContainer);
			controlToolsContainer.Items.Add(alignControlContainer);
			controlToolsContainer.Items.Add(distributeControlContainer);

			// After this line the group holds two entries: the remove button and this container.
			this.Items.Add(controlToolsContainer);
		}

		private RibbonItemContainer CreateZIndexControlContainer(Func<object> getTarget)
		{
			var zIndexMenuGroup = new RibbonItemGroup();
			
			// Uses the small image size, unlike the large remove button, so these buttons fit the
			// grid.
			var bringToFrontItem = new NoTargetCommandRibbonItem(DesignerBox.BringToFront, null, getTarget, new Guid("C625B4C2-9B45-4EC6-A8BD-22AE17C3AC34"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "BringToFront.png")),
                ImageSizeHint = SizeHint.Small
			};
            bringToFrontItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.BringToFront);
			zIndexMenuGroup.Items.Add(bringToFrontItem);
			
			// Wraps the DesignerBox send-to-back command with the same shared target and the same
			// image and localization pattern.
			var sendToBackItem = new NoTargetCommandRibbonItem(DesignerBox.SendToBack, null, getTarget, new Guid("F211A2DC-CA6E-4EF6-B644-EAC3D932418E"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "SendToBack.png")),
                ImageSizeHint = SizeHint.Small
			};
            sendToBackItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.SendToBack);
			zIndexMenuGroup.Items.Add(sendToBackItem);
			
			// The bring-forward command, added third so it sits after the two absolute moves.
			var bringForwardItem = new NoTargetCommandRibbonItem(DesignerBox.BringForward, null, getTarget, new Guid("844AF716-46D0-44B8-A8FA-8167B4B9D1F7"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "BringForward.png")),
                ImageSizeHint = SizeHint.Small
			};
            bringForwardItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.BringForward);
			zIndexMenuGroup.Items.Add(bringForwardItem);
			
			// The send-backward command completes the four stacking-order commands.
			var sendBackwardItem = new NoTargetCommandRibbonItem(DesignerBox.SendBackward, null, getTarget, new Guid("52ED10B9-10CB-4D70-819F-1F4CBD971894"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "SendBackward.png")),
                ImageSizeHint = SizeHint.Small
			};
            sendBackwardItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.SendBackward);
			zIndexMenuGroup.Items.Add(sendBackwardItem);

			return zIndexMenuGroup;
		}
		
		/// <summary>
		/// Collects the four edge-alignment commands in left, right, top, bottom order.
		/// </summary>
		private RibbonItemContainer CreateAlignControlContainer(Func<object> getTarget)
		{
			var alignMenuGroup = new RibbonItemGroup();
			
			var leftAlignItem = new NoTargetCommandRibbonItem(DesignerBox.AlignLeft, null, getTarget, new Guid("BE4ED5D1-0AA3-4337-89B4-0286B71F567D"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "AlignLeft.png")),
                ImageSizeHint = SizeHint.Small
			};
            leftAlignItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.AlignLeft);
			alignMenuGroup.Items.Add(leftAlignItem);
			
			// The right-edge counterpart of the left alignment item above.
			var rightAlignItem = new NoTargetCommandRibbonItem(DesignerBox.AlignRight, null, getTarget, new Guid("C858B5B6-A2AE-41C9-A15F-A548093E37BD"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "AlignRight.png")),
                ImageSizeHint = SizeHint.Small
			};
            rightAlignItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.AlignRight);
			alignMenuGroup.Items.Add(rightAlignItem);
			
			// Top-edge alignment, which starts the vertical pair.
			var topAlignItem = new NoTargetCommandRibbonItem(DesignerBox.AlignTop, null, getTarget, new Guid("22F29FBD-005E-4473-B7FB-19872B339F41"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "AlignTop.png")),
                ImageSizeHint = SizeHint.Small
			};
            topAlignItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.AlignTop);
			alignMenuGroup.Items.Add(topAlignItem);
			
			// Bottom-edge alignment, the last of the four alignment buttons.
			var bottomAlignItem = new NoTargetCommandRibbonItem(DesignerBox.AlignBottom, null, getTarget, new Guid("AA0F11BB-27B2-4A76-8525-AFC936B2F70A"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "AlignBottom.png")),
                ImageSizeHint = SizeHint.Small
			};
            bottomAlignItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.AlignBottom);
			alignMenuGroup.Items.Add(bottomAlignItem);

			return alignMenuGroup;
		}
		
		/// <summary>
		/// Despite the method name, the first two items are centering commands and only the last
		/// two distribute.
		/// </summary>
		private RibbonItemContainer CreateDistributeControlContainer(Func<object> getTarget)
		{
			var distributeMenuGroup = new RibbonItemGroup();
			
			// The command is AlignCentersHorizontally, but its label key is CenterHorizontally, so
			// the command name and the text key differ.
			var centerAlignHItem = new NoTargetCommandRibbonItem(DesignerBox.AlignCentersHorizontally, null, getTarget, new Guid("AB8F871D-F1A4-49CD-9AEA-452A6B2C0A52"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "AlignCentersHorizontally.png")),
                ImageSizeHint = SizeHint.Small
			};
            centerAlignHItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.CenterHorizontally);
			distributeMenuGroup.Items.Add(centerAlignHItem);
			
			// Vertical centering, with the CenterVertically key paired to the
			// AlignCentersVertically command.
			var centerAlignVItem = new NoTargetCommandRibbonItem(DesignerBox.AlignCentersVertically, null, getTarget, new Guid("71AFDB8F-28E0-49F9-B91C-764CEA3CD4BC"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "AlignCentersVertically.png")),
                ImageSizeHint = SizeHint.Small
			};
			centerAlignVItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.CenterVertically);
			distributeMenuGroup.Items.Add(centerAlignVItem);
			
			// The vertical distribution button is added before the horizontal one, which is the
			// reverse of the centering pair's order.
			var distributeVItem = new NoTargetCommandRibbonItem(DesignerBox.DistributeVertically, null, getTarget, new Guid("AA04FE76-2F70-4C10-AD94-1B3DDE6E227A"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "DistributeVertically.png")),
                ImageSizeHint = SizeHint.Small
			};
			distributeVItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.DistributeVertically);
			distributeMenuGroup.Items.Add(distributeVItem);

			// Horizontal distribution is the last button in the group.
			var distributeHItem = new NoTargetCommandRibbonItem(DesignerBox.DistributeHorizontally, null, getTarget, new Guid("E20FE58A-9466-42DC-AC81-82C0C00595A4"))
			{
                ImageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", this.GetType().Assembly.GetName().Name, "DistributeHorizontally.png")),
                ImageSizeHint = SizeHint.Small
			};
			distributeHItem.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.DistributeHorizontally);
			distributeMenuGroup.Items.Add(distributeHItem);

			// The method returns the group unattached; the constructor adds it to the grid
			// container.
			return distributeMenuGroup;
		}
	}
}
