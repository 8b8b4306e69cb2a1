/*
 * Builds a printable flow document describing an audio system and sends it to a print dialog.
 * Print sorts the entities, then writes manufacturer headings and a name/model line for each
 * entity. It then adds tables that the entity either supplies itself through ISupportPrintPreview
 * or that GenerateTables derives from its components. GenerateTables recurses through child
 * containers, stacking child tables or placing them side by side in one row.
 */
using Armonia.Common.Services;
using DalroVio.Audio.Projects.Interfaces;
using Armonia.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using PSDKA = DalroVio.Audio;
using PSDKAW = DalroVio.Audio.Windows;
using PSDKAWI = DalroVio.Audio.Windows.Interfaces;
using PSDKC = DalroVio.Controls;
using PSDKE = DalroVio.Entities;
using PSDKEC = DalroVio.Entities.Components;
using PSDKMVVM = DalroVio.MVVM;

namespace Armonia.Framework
{
	[Export(typeof(PSDKMVVM.IPrintService<PSDKAW.AudioSystem>))]
	public class AudioSystemPrintService : PSDKMVVM.IPrintService<PSDKAW.AudioSystem>
	{
		#region Static Methods

		/// <summary>
		/// Returns this container's table followed by its descendants' tables, and a null container
		/// gives an empty list. The orientation argument sets how this call places its children's
		/// tables. The orientation handed to each child depends only on whether this container has
		/// a Parent.
		/// </summary>
		static IEnumerable<Table> GenerateTables(PSDKE.IComponentContainer componentContainer,
			Orientation orientation)
		{
			var hierarchyGrids = new List<Table>();
			if (componentContainer == null)
			{
				return hierarchyGrids;
			}

			var hasVisibleParameters = false;

			// Add Title
			var oTable = new Table();
			var trgEach = new TableRowGroup();
			var trEachTitle = new TableRow();
			var tcCenter = new TableCell(new Paragraph(new Underline(new Bold(new Run(componentContainer.ContainerName)))));

			oTable.Columns.Add(new TableColumn());
			oTable.Columns.Add(new TableColumn());
			tcCenter.ColumnSpan = 2;
			tcCenter.TextAlignment = TextAlignment.Center;
			tcCenter.FontSize = 14;
			trEachTitle.Background = Brushes.DarkGray;
			trEachTitle.Cells.Add(tcCenter);
			trgEach.Rows.Add(trEachTitle);

			// Add parameters
			if (componentContainer.Components != null)
			{
				// One Locked locking component turns the whole container into a single LOCKED row,
				// and its parameters and children are never visited.
				var lockable = componentContainer.FindComponents<PSDKEC.Generic.IEditableComponent<PSDKEC.LockingType>>();
				if (lockable.Any(x => x.EditableState == PSDKEC.LockingType.Locked))
				{
					trEachTitle = new TableRow();
					trEachTitle.Cells.Add(new TableCell(new Paragraph(new Run("LOCKED"))));
					trgEach.Rows.Add(trEachTitle);
					oTable.RowGroups.Add(trgEach);
					hierarchyGrids.Add(oTable);
					return hierarchyGrids;                                                // Exit recursive function if locked
				}

				trEachTitle = new TableRow { Background = Brushes.LightGray };
				trEachTitle.Cells.Add(new TableCell(new Paragraph(new Bold(new Run("Parameter")))));
				trEachTitle.Cells.Add(new TableCell(new Paragraph(new Bold(new Run("Value")))));
				trgEach.Rows.Add(trEachTitle);
				var components = componentContainer.Components.ToList();
				foreach (var component in components)
				{
					if (component is PSDKEC.ILockableEditableComponent lockeable && lockeable.EditableLocking == PSDKEC.LockingType.Locked)
					{
						continue;
					}

					var editable = component as PSDKEC.IEditableComponent;
					if (editable == null)
					{
						continue;
					}

					// The flag is raised before the name lookup, so a component whose lookup
					// throws and is skipped still counts as visible.
					hasVisibleParameters = true;
					trEachTitle = new TableRow();

					var par = new Paragraph();
					var run = new Run();
					try
					{
						// The name comes from the state descriptor through two converters, one
						// giving the localization source and the other the resource key for
						// "name". Any exception skips the row.
						run.Text = DalroVio.Windows.Globalization.LocalizationManager.GetResource<string>(
							(DalroVio.Globalization.LocalizationSource)PSDKC.Converters.StateDescriptorToSourceCCConverter.Default.Convert(component.StateDetails.Descriptor, typeof(DalroVio.Globalization.LocalizationSource), null, System.Globalization.CultureInfo.CurrentCulture),
							(string)PSDKC.Converters.StateDescriptorToKeyCCConverter.Default.Convert(component.StateDetails.Descriptor, typeof(string), "name", System.Globalization.CultureInfo.CurrentCulture));
					}
					catch
					{
						continue;
					}
					par.Inlines.Add(run);
					par.Inlines.Add(new Run(": "));
					trEachTitle.Cells.Add(new TableCell(par));

					var value = editable.EditableState.ToString();
					// Measurable values get their unit symbol appended, e.g. state 12 with symbol
					// dB prints as "12 dB".
					if (component.StateDetails is PSDKEC.Generic.IMeasurableStateDetails measurableStatedetails)
					{
						value += " " + measurableStatedetails.UnitMeasure.DefaultSymbol;
					}

					trEachTitle.Cells.Add(new TableCell(new Paragraph(new Run(value))));
					trgEach.Rows.Add(trEachTitle);
				}

				// Invisible parameters removal
				if (!hasVisibleParameters)
				{
					// With no visible parameters the last row is the Parameter/Value header, so
					// removing it leaves only the title row.
					trgEach.Rows.RemoveAt(trgEach.Rows.Count - 1);
				}
			}

			var localTables = new List<PSDKE.IComponentContainer>();
			if (componentContainer.Children != null)
			{
				localTables = componentContainer.Children.ToList();
			}

			// The table is kept only when it has children or visible parameters.
			if (localTables.Count() > 0 || hasVisibleParameters)
			{
				oTable.RowGroups.Add(trgEach);
				hierarchyGrids.Add(oTable);
			}

			var tr = new TableRow();
			if (localTables.Count > 0)
			{
				foreach (var child in localTables)
				{
					var gridCollection = new List<Table>();
					// Vertical presentation (default presentation) for all components having parent, otherwise horizontal
					gridCollection.AddRange((componentContainer.Parent == null ? GenerateTables(child, Orientation.Horizontal) : GenerateTables(child, Orientation.Vertical)));

					// Vertical appends child tables after this one. Horizontal gives each child
					// one cell of the shared row, so siblings print side by side.
					if (orientation == Orientation.Vertical)
					{
						hierarchyGrids.AddRange(gridCollection);
					}
					else
					{
						var tc = new TableCell();
						tc.Blocks.AddRange(gridCollection);
						tr.Cells.Add(tc);
					}
				}

				// Only the Horizontal branch fills the row.
				if (tr.Cells.Count > 0)
				{
					var oTab = new Table();
					var trgEac = new TableRowGroup();
					trgEac.Rows.Add(tr);
					oTab.RowGroups.Add(trgEac);
					hierarchyGrids.Add(oTab);
				}
			}

			return hierarchyGrids;
		}
		#endregion

		public void Print(PSDKAW.AudioSystem obj)
		{
			var reader = new FlowDocumentReader
			{
				Background = Brushes.White,
				ViewingMode = FlowDocumentReaderViewingMode.Scroll,
				IsPageViewEnabled = false,
				IsTwoPageViewEnabled = false,
				ZoomIncrement = 1,
			};

			var document = new FlowDocument
			{
				FontSize = 11,
				FontFamily = new FontFamily("Arial"),
				Background = Brushes.White
			};

			reader.Document = document;

			// OrderBy is stable, so after the second sort entities are ordered by Category and,
			// within a category, by Manufacturer.
			var manufacturers = obj.Entities.OrderBy(x => x.Model.Manufacturer).ToList();
			manufacturers = manufacturers.OrderBy(x => x.Model.Category).ToList();
			var manufacturer = string.Empty;
			foreach (var eachEntity in manufacturers)
			{
				// A heading is written whenever the manufacturer differs from the previous
				// entity's, so a manufacturer appearing in two categories gets two headings.
				if (manufacturer != eachEntity.Model.Manufacturer)
				{
					manufacturer = eachEntity.Model.Manufacturer;
					var manufacturerParagraph = new Paragraph(new Bold(new Run(manufacturer)))
					{
						FontSize = 16,
						TextAlignment = TextAlignment.Center
					};

					document.Blocks.Add(manufacturerParagraph);
				}

				var modelParagraph = new Paragraph
				{
					FontSize = 12,
					ToolTip = eachEntity.Model.Description
				};

				// Remoteable entities print their editable remote name, and all others print their
				// Name.
				modelParagraph.Inlines.AddRange(new List<Inline> {
					new Bold(new Run("Name: ")),
					new Run((eachEntity is PSDKE.RemoteableEntity entity ? entity.RemoteableName.EditableState : eachEntity.Name) + "  "),
					new Bold(new Run("Model: ")),
					new Run(eachEntity.Model.Name),
				});

				document.Blocks.Add(modelParagraph);

				// Entities that build their own print tables bypass GenerateTables entirely.
				if (eachEntity is PSDKAWI.ISupportPrintPreview previewEntity)
				{
					var tables = previewEntity.GenerateTables();
					if (tables != null && tables.Count > 0)
					{
						foreach (var table in tables)
						{
							document.Blocks.Add(table);
						}
					}
				}
				else
				{
					var tables = GenerateTables(eachEntity, Orientation.Vertical);
					if (tables != null)
					{
						foreach (var table in tables)
						{
							document.Blocks.Add(table);
						}
					}
				}
			}

			// An infinite column width stops the flow document from being split into several
			// columns per page.
			document.ColumnWidth = double.PositiveInfinity;
			{
				var dlg = new PrintDialog();
				if (dlg.ShowDialog() == true)
				{
					// The print job is named after the current path's file name, or is empty when
					// that yields null.
					dlg.PrintDocument(((System.Windows.Documents.IDocumentPaginatorSource)reader.Document).DocumentPaginator, System.IO.Path.GetFileName(Caliburn.Micro.IoC.Get<IAudioSystemManagementService>().CurrentPath) ?? string.Empty);
				}
			}
		}
	}
}
