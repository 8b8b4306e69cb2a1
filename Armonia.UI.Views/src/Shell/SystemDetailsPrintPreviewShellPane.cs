/*
 * Builds a printable summary of the audio system in the pane's flow document and routes the Print
 * command to the shell. DisplayCurrentSystemDetails takes the entities from the plugin host and
 * orders them. It writes a manufacturer heading whenever the manufacturer changes, then a
 * name/model line for each entity, followed by that entity's tables. Entities implementing
 * ISupportPrintPreview supply their own tables. All others go through the recursive
 * GenerateTables, which turns a component container into a two-column parameter/value table and
 * places its child containers either as following tables or side by side in one row.
 */
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Controls.Converters;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Armonia.UI.Views.Shell
{
    /// <summary>
    /// Interaction logic for SystemDetailsPrintPreviewShellPane.xaml
    /// </summary>
    public partial class SystemDetailsPrintPreviewShellPane : UserControl
    {
        /// <summary>
        /// Returns the tables for one container and, recursively, its descendants, in display
        /// order. The orientation argument only decides how this container's children are placed:
        /// Horizontal appends their tables directly to the result, while any other value puts each
        /// child's tables in its own cell of a single row, so they sit side by side. A null
        /// container yields an empty list.
        /// </summary>
        private static List<Table> GenerateTables(DalroVio.Entities.IComponentContainer componentContainer, Orientation orientation)
        {
            var lstReturn = new List<Table>();

            if (componentContainer != null)
            {
                // Set once at least one parameter row is written; it decides whether the
                // Parameter/Value header is kept and whether this container's own table is
                // emitted.
                var componentTableInserted = false;

                //BUILD TABLE FOR COMPONENT
                var componentTable = new Table();
                var componentRowGroup = new TableRowGroup();
                var componentRow = new TableRow();
                // Title row spanning both columns, shown on a dark gray background.
                var nameCell = new TableCell(new Paragraph(new Underline(new Bold(new Run(componentContainer.ContainerName)))))
                {
                    ColumnSpan = 2,
                    TextAlignment = TextAlignment.Center,
                    FontSize = 14
                };

                componentTable.Columns.Add(new TableColumn());
                componentTable.Columns.Add(new TableColumn());

                componentRow.Background = Brushes.DarkGray;
                componentRow.Cells.Add(nameCell);
                componentRowGroup.Rows.Add(componentRow);

                if (componentContainer.Components != null)
                {
                    //Check lock
                    foreach (var editableComponent in componentContainer.FindComponents<IEditableComponent<LockingType>>())
                    {
                        if (editableComponent.EditableState == LockingType.Locked)
                        {
                            componentRow = new TableRow();
                            componentRow.Cells.Add(new TableCell(new Paragraph(new Run("LOCKED"))));
                            componentRowGroup.Rows.Add(componentRow);
                            componentTable.RowGroups.Add(componentRowGroup);
                            lstReturn.Add(componentTable);
                            return lstReturn;
                        }
                    }

                    // Header row; it is removed again below when no parameter row follows it.
                    componentRow = new TableRow();
                    componentRow.Cells.Add(new TableCell(new Paragraph(new Bold(new Run("Parameter")))));
                    componentRow.Cells.Add(new TableCell(new Paragraph(new Bold(new Run("Value")))));
                    componentRow.Background = Brushes.LightGray;
                    componentRowGroup.Rows.Add(componentRow);

                    var components = componentContainer.Components.ToList();
                    // Components locked through ILockableEditableComponent are skipped, and only
                    // IEditableComponent instances produce rows.
                    foreach (var component in components)
                    {
                        //Do not include locked parameters.
                        if (component is ILockableEditableComponent lockableEditableComponent &&
                            lockableEditableComponent.EditableLocking == LockingType.Locked)
                        {
                            continue;
                        }

                        if (component is IEditableComponent editableComponent)
                        {
                            componentTableInserted = true;
                            componentRow = new TableRow();

                            //Name Column.
                            var stateDescriptionRun = new Run();

                            // The label is localized from the state descriptor: one converter
                            // gives the localization source, and the other, with the "name"
                            // parameter, gives the resource key. Without StateDetails the run
                            // stays empty and the cell shows only ": ".
                            if (component.StateDetails != null)
                            {
                                stateDescriptionRun.Text = LocalizationManager.GetResource<string>(StateDescriptorToSourceCCConverter.Default.Convert(component.StateDetails.Descriptor, typeof(LocalizationSource), null, CultureInfo.CurrentCulture) as LocalizationSource,
                                                                                                  StateDescriptorToKeyCCConverter.Default.Convert(component.StateDetails.Descriptor, typeof(string), "name", CultureInfo.CurrentCulture) as string);
                            }

                            var nameParagraph = new Paragraph();
                            nameParagraph.Inlines.Add(stateDescriptionRun);
                            nameParagraph.Inlines.Add(new Run(": "));

                            componentRow.Cells.Add(new TableCell(nameParagraph));

                            //Value Column.
                            var state = editableComponent.EditableState.ToString();

                            // Measurable values get the unit's default symbol appended; for
                            // example, a state of 3 with a symbol such as dB prints "3 dB".
                            if (component.StateDetails is IMeasurableStateDetails measurableStateDetails)
                            {
                                state += " " + measurableStateDetails.UnitMeasure.DefaultSymbol;
                            }

                            componentRow.Cells.Add(new TableCell(new Paragraph(new Run(state))));

                            componentRowGroup.Rows.Add(componentRow);
                        }

                    }

                    if (!componentTableInserted)
                    {
                        // With no parameter rows, the last row is the Parameter/Value header added
                        // above, so it is dropped and only the title row remains.
                        componentRowGroup.Rows.RemoveAt(componentRowGroup.Rows.Count - 1);
                    }
                }

                var children = new List<DalroVio.Entities.IComponentContainer>();

                if (componentContainer.Children != null)
                {
                    children = componentContainer.Children.ToList();
                }

                // A container with neither parameter rows nor children contributes no table of its
                // own. One with children but no parameters still gets its title table.
                if (children.Count() > 0 || componentTableInserted)
                {
                    componentTable.RowGroups.Add(componentRowGroup);
                    lstReturn.Add(componentTable);
                }

                var childrenRow = new TableRow();

                if (children.Count > 0)
                {
                    foreach (var child in children)
                    {
                        //Outer from child generate table
                        var lstInner = new List<Table>();

                        // Children of a container with no Parent are generated with Vertical, so
                        // their own children land side by side in cells. Deeper levels pass
                        // Horizontal, so their children's tables are appended in sequence.
                        lstInner.AddRange((componentContainer.Parent == null) ? GenerateTables(child, Orientation.Vertical) : GenerateTables(child, Orientation.Horizontal));

                        if (orientation == Orientation.Horizontal)
                        {
                            lstReturn.AddRange(lstInner);
                        }
                        else
                        {
                            var childCell = new TableCell();
                            childCell.Blocks.AddRange(lstInner);
                            childrenRow.Cells.Add(childCell);
                        }
                    }

                    // Only the non-Horizontal branch fills childrenRow, so this wrapper table,
                    // with one row of child cells, comes after the container's own table.
                    if (childrenRow.Cells.Count > 0)
                    {
                        var table = new Table();
                        var rowGroup = new TableRowGroup();

                        rowGroup.Rows.Add(childrenRow);
                        table.RowGroups.Add(rowGroup);
                        lstReturn.Add(table);
                    }
                }
            }

            return lstReturn;
        }

        public SystemDetailsPrintPreviewShellPane()
        {
            // Must run before DisplayCurrentSystemDetails so the flowDocument element from the
            // markup exists when blocks are added to it.
            InitializeComponent();

            DisplayCurrentSystemDetails();

            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, OnPrintExecuted));
        }

        /// <summary>
        /// Delegates printing to the shell resolved from the IoC container, passing false.
        /// </summary>
        private static void OnPrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().Print(false);
        }

        /// <summary>
        /// Fills flowDocument with one section per audio entity. The two OrderBy passes are stable,
        /// so the final order is by Category and, within a category, by Manufacturer. A heading is
        /// written on each manufacturer change, so one manufacturer can be headed more than once:
        /// entities (A, cat 2), (B, cat 1), (A, cat 1) sort to A1, B1, A2 and print headings A, B,
        /// A.
        /// </summary>
        private void DisplayCurrentSystemDetails()
        {
            //Parse the audio system.
            var sortedEntities = IoC.Get<IAudioPluginHost>()
                                    .AudioSystem
                                    .Entities
                                    .OrderBy(x => x.Model.Manufacturer)
                                    .ToList()
                                    .OrderBy(x => x.Model.Category)
                                    .ToList();

            var lastManufacturer = string.Empty;

            foreach (var entity in sortedEntities)
            {
                if (lastManufacturer != entity.Model.Manufacturer)
                {
                    lastManufacturer = entity.Model.Manufacturer;

                    var manufacturerParagraph = new Paragraph(new Bold(new Run(lastManufacturer)))
                    {
                        FontSize = 16,
                        TextAlignment = TextAlignment.Center,
                    };

                    flowDocument.Blocks.Add(manufacturerParagraph);
                }

                Paragraph entityParagraph;

                // Entity line, with the model description as its tooltip.
                entityParagraph = new Paragraph()
                {
                    FontSize = 12,
                    ToolTip = entity.Model.Description,
                };

                // Remoteable entities show their editable remote name; others show Name followed
                // by two spaces.
                entityParagraph.Inlines.AddRange(new List<Inline>()
                {
                    new Bold(new Run("Name: ")),
                    new Run(entity is RemoteableEntity remoteableEntity ? remoteableEntity.RemoteableName.EditableState : $"{entity.Name}  "),
                    new Bold(new Run(" Model: ")),
                    new Run(entity.Model.Name)
                });

                flowDocument.Blocks.Add(entityParagraph);

                // Entities implementing ISupportPrintPreview provide their own tables; a null or
                // empty list adds nothing.
                if (entity is ISupportPrintPreview)
                {
                    var lstTables = (entity as ISupportPrintPreview).GenerateTables();

                    if (lstTables != null && lstTables.Count > 0)
                    {
                        foreach (var table in lstTables)
                        {
                            flowDocument.Blocks.Add(table);
                        }
                    }
                }
                else
                {
                    // Other entities are treated as component containers and start with
                    // Horizontal, so the tables of their direct children are appended in sequence.
                    var lstTables = GenerateTables(entity, Orientation.Horizontal);

                    if (lstTables != null && lstTables.Count > 0)
                    {
                        foreach (var table in lstTables)
                        {
                            flowDocument.Blocks.Add(table);
                        }
                    }
                }
            }
        }
    }
}
