using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Entities.Blocks;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace DalroVio.Audio.Models.Flexa.Views.Helpers
{
    /// <summary>
    /// Class which generates the <see cref="Table"/> instances based on the <see cref="Flexa"/> information
    /// </summary>
    public class FlexaPrintInfoTableGenerator : ISupportPrintPreview
    {
        #region Readonly fields

        /// <summary>
        /// Read only when GenerateTables runs, so the tables show the device state at that moment,
        /// not at construction.
        /// </summary>
        private readonly Flexa m_flexa; //The Flexa passed in the constructor and from which used for the getter of the Table data

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor which fills the readonly fields used for the getter of the Table data
        /// </summary>
        /// <param name="flexa"></param>
        public FlexaPrintInfoTableGenerator(Flexa flexa)
        {
            // Must not be null: GenerateTables dereferences it without a check.
            m_flexa = flexa;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Method which adds the Equalizer rows to the passed list of TableRow
        /// </summary>
        /// <param name="tableRowGroup">The list of TableRow where to add the rows</param>
        /// <param name="equalizer">The Equalizer</param>
        private void addEqualizerPrintRows(ref TableRowGroup tableRowGroup, IEqualizer equalizer)
        {
            // Rows are appended to the caller's group in layer order, then filter order within
            // each layer; only items of type Filter are considered.
            foreach (ILayer layer in equalizer.Layers)
            {
                foreach (Filter filter in layer.Filters.OfType<Filter>())
                {
                    // Disabled filters are skipped entirely, title row included.
                    if (filter.Enable.EditableState)
                    {
                        tableRowGroup.Rows.Add(createTitleRow(convertId(filter.LocalizationId), Brushes.LightGray));
                        tableRowGroup.Rows.Add(createTableRow(filter.Enable));
                        // Filters that are neither parametric nor crossover print only their title
                        // and Enable rows.
                        if (filter is ParametricFilter parametricFilter)
                        {
                            tableRowGroup.Rows.Add(createTableRow(parametricFilter.Type));
                            tableRowGroup.Rows.Add(createTableRow(parametricFilter.Frequency));
                            tableRowGroup.Rows.Add(createTableRow(parametricFilter.Gain));
                            tableRowGroup.Rows.Add(createTableRow(parametricFilter.Q));
                            tableRowGroup.Rows.Add(createTableRow(parametricFilter.Slope));
                        }
                        else if(filter is CrossoverFilter crossoverFilter)
                        {
                            tableRowGroup.Rows.Add(createTableRow(crossoverFilter.Alignment));
                            tableRowGroup.Rows.Add(createTableRow(crossoverFilter.Frequency));
                            tableRowGroup.Rows.Add(createTableRow(crossoverFilter.Slope));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method which adds the <see cref="LimiterProcessingBlock"/> rows to the passed list of TableRow
        /// </summary>
        /// <param name="tableRowGroup">The list of TableRow where to add the rows</param>
        /// <param name="limiter">The <see cref="LimiterProcessingBlock"/></param>
        /// <param name="haveEnable">If the <see cref="LimiterProcessingBlock"/> have the Enable property</param>
        /// <param name="haveAtkTime">If the <see cref="LimiterProcessingBlock"/> have the Attack Time property</param>
        /// <param name="haveRelTime">If the <see cref="LimiterProcessingBlock"/> have the Release Time property</param>
        /// <param name="haveThreshold">If the <see cref="LimiterProcessingBlock"/> have the Threshold property</param>
        /// <param name="haveFreqShape">If the <see cref="LimiterProcessingBlock"/> have the Freq Shaping's property</param>
        private void addLimiterPrintRows(ref TableRowGroup tableRowGroup, LimiterProcessingBlock limiter, bool haveEnable, bool haveAtkTime, bool haveRelTime, bool haveThreshold, bool haveFreqShape)
        {
            tableRowGroup.Rows.Add(createTitleRow(limiter.Description, Brushes.Gray));
            // With the locking state at Allow, only its name is printed under the limiter title
            // and no parameter rows follow, whatever flags are passed.
            if (limiter.LockingState.EditableLocking == DalroVio.Entities.Components.LockingType.Allow)
            {
                tableRowGroup.Rows.Add(createTitleRow(limiter.LockingState.EditableLocking.ToString(), Brushes.White, false, false));
                return;
            }
            if (haveEnable)
                tableRowGroup.Rows.Add(createTableRow(limiter.Enable));
            if (haveAtkTime)
                tableRowGroup.Rows.Add(createTableRow(limiter.AttackTime));
            if (haveRelTime)
                tableRowGroup.Rows.Add(createTableRow(limiter.ReleaseTime));
            if (haveThreshold)
                tableRowGroup.Rows.Add(createTableRow(limiter.Threshold));
            if (haveFreqShape)
                addEqualizerPrintRows(ref tableRowGroup, limiter.FreqShapingEq);
        }

        /// <summary>
        /// Method which decodes the <see cref="LocalizationId"/> to a readable <see cref="string"/>
        /// </summary>
        /// <param name="id">The <see cref="LocalizationId"/> to decode</param>
        /// <returns>The <see cref="LocalizationId"/> decoded</returns>
        private string convertId(string id)
        {
            try
            {
                // Any segment that is missing or not an integer throws, and the catch below
                // returns the id unchanged, so a bad id prints raw and never aborts.
                string[] strings = id.Split('.');
                if (strings?.Length > 1)
                {
                    switch (strings[0])
                    {
                        case "matrixnode":
                            // For "matrixnode.1.2" this gives "Input Source 2 -> Speaker C": the
                            // first index becomes one-based and the second becomes a letter from
                            // 'A' (char code 65) upwards.
                            return $"Input Source {int.Parse(strings[1]) + 1} -> Speaker {((char)(65 + int.Parse(strings[2]))).ToString()}";
                        case "filters":
                            return $"Filter {int.Parse(strings[1]) + 1}";
                        case "ways":
                            return $"Way {int.Parse(strings[1]) + 1}";
                        case "speaker":
                            return $"Speaker {((char)(65 + int.Parse(strings[1]))).ToString()}";
                        case "danterouting":
                            return $"Dante out {int.Parse(strings[1]) + 1}";
                        case "lines":
                            return $"Speaker {((char)(65 + int.Parse(strings[1]))).ToString()}";
                        default:
                            return id;
                    }
                }
                return id;
            }
            catch
            {
                // A null id also ends up here, because Split throws and the catch returns it.
                return id;
            }
        }

        /// <summary>
        /// Method which decodes the <see cref="DualRaisedCosineShelfType"/> to a readable <see cref="string"/>
        /// </summary>
        /// <param name="type">The <see cref="DualRaisedCosineShelfType"/> to decode</param>
        /// <returns>The <see cref="DualRaisedCosineShelfType"/> decoded</returns>
        private string convertType(DualRaisedCosineShelfType type)
        {
            // Types not listed fall back to their enum name.
            switch (type)
            {
                case DualRaisedCosineShelfType.Peaking:
                    return "PeakingFilter";
                case DualRaisedCosineShelfType.Lowpass:
                    return "Low-PassFilter";
                case DualRaisedCosineShelfType.Highpass:
                    return "High-PassFilter";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Method which create a <see cref="Table"/>
        /// </summary>
        /// <param name="title">The title of the table</param>
        /// <returns>The created <see cref="Table"/></returns>
        private Table createTable(string title)
        {
            Table table = new Table(); //The table, it contains a TableRowGroup

            // The header rows live in their own row group, so callers add their data rows in
            // separate groups after it.
            TableRowGroup mainGroup = new TableRowGroup(); //The row group, it contains the header rows

            TableRow headerRow = new TableRow(); //The header row of the table
            headerRow.Background = Brushes.DarkGray; // Set the background color of the header row

            TableCell titleCell = new TableCell(new Paragraph(new Underline(new Bold(new Run(title)))));
            titleCell.TextAlignment = TextAlignment.Center; // Set the alignment setting of the title
            titleCell.FontSize = 14; // Set the FontSize of the title

            // The title spans both columns; title rows from createTitleRow have one cell and so
            // fill only the first column.
            titleCell.ColumnSpan = 2; // Set the ColumnSpan of the title
            headerRow.Cells.Add(titleCell);
            mainGroup.Rows.Add(headerRow);

            // Add columns to the table and the column header row
            TableRow firstRow = new TableRow();
            // Every table has exactly two columns, Parameter and Value, matching the two cells of
            // each data row.
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            firstRow.Background = Brushes.LightGray;
            firstRow.Cells.Add(new TableCell(new Paragraph(new Bold(new Run("Parameter")))));
            firstRow.Cells.Add(new TableCell(new Paragraph(new Bold(new Run("Value")))));
            mainGroup.Rows.Add(firstRow);

            // Add row groups to the table
            table.RowGroups.Add(mainGroup);

            return table;
        }

        /// <summary>
        /// Method which create a <see cref="TableRow"/> based on the <see cref="IRemoteComponent"/>
        /// </summary>
        /// <param name="component">The <see cref="IRemoteComponent"/></param>
        /// <param name="customName">The custom name of the row, if is passed it's used instead of the name of the <see cref="IRemoteComponent"/></param>
        /// <returns>The created <see cref="TableRow"/></returns>
        private TableRow createTableRow(IRemoteComponent component, string customName = "")
        {
            TableRow row = new TableRow(); // Create the row

            Run nameRun = new Run(); //Create the Run of the name
            Paragraph nameParagraph = new Paragraph(); //Pragraph for the Name

            // An empty customName means the component's own Name is used as the label.
            if (customName == "")
            {
                nameRun.Text = component.Name; //Assing the component name to the "Name" cell
            }
            else
            {
                nameRun.Text = customName; //Assing the custom name to the "Name" cell
            }

            nameParagraph.Inlines.Add(nameRun);
            nameParagraph.Inlines.Add(new Run(": "));
            row.Cells.Add(new TableCell(nameParagraph)); //Add the Name cell to the row

            //The state paragraph
            string value = "";
            // The editable state is preferred; the remote state is shown only for components that
            // are not editable.
            if (component is IEditableComponent)
                value = (component as IEditableComponent).EditableState.ToString();
            else
                value = component.RemoteState.ToString();
            // For measurable components the unit symbol follows the value after a space, e.g. a
            // value 3 with unit dB prints "3 dB".
            if (component.StateDetails is DalroVio.Entities.Components.Generic.IMeasurableStateDetails)
                value += " " + (component.StateDetails as DalroVio.Entities.Components.Generic.IMeasurableStateDetails).UnitMeasure.DefaultSymbol;
            row.Cells.Add(new TableCell(new Paragraph(new Run(value)))); //Add the State cell to the row

            return row;
        }

        /// <summary>
        /// Method which create a <see cref="TableRow"/> based on the <see cref="string"/> passed
        /// </summary>
        /// <param name="title">The title of the row</param>
        /// <param name="value">The value of the <see cref="TableRow"/></param>
        /// <param name="unitMeasure">The unit of measure of the <see cref="TableRow"/></param>
        /// <returns>The created <see cref="TableRow"/></returns>
        private TableRow createTableRow(string title, string value, string unitMeasure = "")
        {
            TableRow row = new TableRow(); // Create the row

            Run nameRun = new Run { Text = title }; //Create the Run of the name
            Paragraph nameParagraph = new Paragraph(); //Paragraph for the Name

            nameParagraph.Inlines.Add(nameRun);
            nameParagraph.Inlines.Add(new Run(": "));
            row.Cells.Add(new TableCell(nameParagraph)); //Add the Name cell to the row

            //The state paragraph
            string stateValue = value;
            // The unit and its separating space are appended only when a unit is given.
            if (unitMeasure != "")
                stateValue += " " + unitMeasure;
            row.Cells.Add(new TableCell(new Paragraph(new Run(stateValue)))); //Add the State cell to the row

            return row;
        }

        /// <summary>
        /// Stacks all the given tables as blocks inside the single cell of a one-row, one-column
        /// table.
        /// </summary>
        private Table createTableWithTables(List<Table> tableList)
        {
            Table table = new Table(); // Create the table containing the tables

            TableRowGroup mainGroup = new TableRowGroup(); //The row group which contains the table

            TableRow rowContainingTables = new TableRow(); // Create the row
            TableCell tableCell = new TableCell() { };

            // Add the components series table
            tableCell.Blocks.AddRange(tableList);
            rowContainingTables.Cells.Add(tableCell);

            mainGroup.Rows.Add(rowContainingTables); //Add the group of rows to the group
            table.RowGroups.Add(mainGroup);
            return table;
        }

        /// <summary>
        /// Method which create a <see cref="TableRow"/> based on the <see cref="string"/> passed
        /// </summary>
        /// <param name="title">The title of the row</param>
        /// <param name="bgColor">The background color</param>
        /// <param name="bold">Sets if the text is bold</param>
        /// <param name="underline">Sets if the text is underlined</param>
        /// <returns>The created <see cref="TableRow"/></returns>
        private TableRow createTitleRow(string title, SolidColorBrush bgColor, bool bold = true, bool underline = true)
        {
            TableRow row = new TableRow(); //The option row
            row.Background = bgColor; //BackgroundColor
            TableCell textCell;
            // Four combinations of bold and underline pick the nesting; both true gives Underline
            // around Bold, as in the table header.
            if (bold & underline)
                textCell = new TableCell(new Paragraph(new Underline(new Bold(new Run(title)))));
            else if (bold && !underline)
                textCell = new TableCell(new Paragraph(new Bold(new Run(title))));
            else if (!bold & underline)
                textCell = new TableCell(new Paragraph(new Underline(new Run(title))));
            else
                textCell = new TableCell(new Paragraph(new Run(title)));
            row.Cells.Add(textCell);

            return row;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Method which generate the <see cref="Table"/> data source
        /// </summary>
        /// <returns>The <see cref="Table"/> data source that contains the information of the <see cref="Flexa"/></returns>
        public List<Table> GenerateTables()
        {
            // Tables are built fresh on each call, in this order: General, Networking, Input
            // Source, Matrix, Speakers Preset, ADV EQ, PRE OUT EQ when not empty, one table per
            // way, then Dante Outs.
            List<Table> tableList = new List<Table>(); //The list that contain the Table items

            // The first table is titled with the device name and holds the General section.
            Table table = createTable(m_flexa.Name); //The table


            TableRowGroup group = new TableRowGroup(); //The group that contain the rows

            //General
            group.Rows.Add(createTitleRow("General", Brushes.Gray));
            // A missing firmware version prints "-".
            group.Rows.Add(m_flexa.FirmwareVersion != null ? createTableRow("Firmware Version", m_flexa.FirmwareVersion.ToString()) : createTableRow("Firmware Version", "-"));
            group.Rows.Add(m_flexa.StandbyStatus.RemoteState ? createTableRow("Standby", "True") : createTableRow("Standby", "False"));
            group.Rows.Add(createTableRow("Link State", m_flexa.LinkState.ToString()));

            table.RowGroups.Add(group);

            tableList.Add(table);

            //Networking 
            table = createTable("Networking");

            group = new TableRowGroup(); //The group that contain the rows

            //Ethernet
            group.Rows.Add(createTitleRow("Ethernet Settings", Brushes.Gray));
            // DHCP counts as enabled only when the addressing mode is Dynamic.
            bool isDhcpEnabled = m_flexa.Networking.Eth0.EthernetAddressingMode.RemoteState == DalroVio.Network.Abstraction.NetworkRouting.Dynamic;
            group.Rows.Add(createTableRow("DHCP enabled", isDhcpEnabled ? "True" : "False"));
            if (m_flexa.Networking.Eth0.EthernetStaticDns.RemoteState.ToString() != "0.0.0.0")
                group.Rows.Add(createTableRow(m_flexa.Networking.Eth0.EthernetStaticDns, "DNS"));
            if (m_flexa.Networking.Eth0.EthernetStaticGateway.RemoteState.ToString() != "0.0.0.0")
                group.Rows.Add(createTableRow(m_flexa.Networking.Eth0.EthernetStaticGateway, "Gateway"));
            group.Rows.Add(createTableRow(m_flexa.Networking.Eth0.EthernetStaticIPAddress, "IP"));
            group.Rows.Add(createTableRow(m_flexa.Networking.Eth0.EthernetStaticNetmask, "Netmask"));

            //WiFi
            group.Rows.Add(createTitleRow("Wifi Settings", Brushes.Gray));
            if (m_flexa.Networking.WiFiHotspot.WifiSsid.RemoteState != "" && m_flexa.Networking.WiFiHotspot.WifiIPAddress.RemoteState.ToString() != "0.0.0.0")
            {
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiChannel, "Channel"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiCountry, "Country"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiDhcpFrom, "DHCP From"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiDhcpTo, "DHCP To"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiFrequency, "Mode"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiGateway, "Gateway"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiIPAddress, "IP"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiNetmask, "Netmask"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiSecurityType, "Security Type"));
                group.Rows.Add(createTableRow(m_flexa.Networking.WiFiHotspot.WifiSsid, "SSID"));
            }
            else
                group.Rows.Add(createTitleRow("Disconnected", Brushes.White, false, false));

            table.RowGroups.Add(group);

            tableList.Add(table);

            //Input Source 
            table = createTable("Input Source");

            group = new TableRowGroup(); //The group that contain the rows

            //Delay and Gain
            foreach (DalroVio.Audio.Common.Interfaces.ISignalSourceGroup sourceGroup in m_flexa.InputSource.SourceGroups)
            {
                group.Rows.Add(createTitleRow(sourceGroup.Description, Brushes.LightGray));
                group.Rows.Add(createTableRow(sourceGroup.Delay.Delay));
                group.Rows.Add(createTableRow(sourceGroup.Gain.Gain));
            }
            foreach (SourceSelectorSignalProcessingLine line in m_flexa.InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>())
            {
                // LocalizationId must parse as an integer; this parse has no catch, so a
                // non-numeric id throws out of GenerateTables. An id of "0" prints "Input source
                // 1".
                group.Rows.Add(createTitleRow("Input source " + (int.Parse(line.LocalizationId) + 1), Brushes.Gray));
                bool isBackupEnabled = line.SourceSelector.BackupStrategyEnable.EditableState;
                group.Rows.Add(createTableRow("Backup Strategy", isBackupEnabled ? "Enabled" : "Disabled"));
                // Each source is quoted and followed by a space, with "None" when no source is
                // set, e.g. two sources give "\"A\" \"None\" ".
                string names = line.SourceSelector.Sources.Aggregate("", (current, priority) => current + "\"" + (priority.Source.EditableState != null ? priority.Source.EditableState.Description : "None") + "\" ");
                group.Rows.Add(createTableRow("Priority List", names));
            }

            table.RowGroups.Add(group);

            tableList.Add(table);

            //Input Matrix 
            table = createTable("Matrix");

            group = new TableRowGroup(); //The group that contain the rows

            //Gain matrix
            foreach (DalroVio.Entities.IComponentContainer matrix in m_flexa.InputMatrix.Children)
            {
                // Only the first Gain component of each matrix node is considered.
                DalroVio.Audio.Common.Components.Gain gain = matrix.Components.OfType<DalroVio.Audio.Common.Components.Gain>().FirstOrDefault();
                // Nodes with no Gain component, and nodes whose gain equals -60.1 exactly, get no
                // rows.
                if (gain != null && gain.EditableState != -60.1)
                {
                    group.Rows.Add(createTitleRow(convertId(matrix.ContainerName), Brushes.LightGray));
                    group.Rows.Add(createTableRow(gain));
                }
            }

            table.RowGroups.Add(group);

            tableList.Add(table);

            //Speakers Preset 
            table = createTable("Speakers Preset");

            group = new TableRowGroup(); //The group that contain the rows

            //Speaker Preset
            foreach (Speaker speaker in m_flexa.Speakers)
            {
                // Speakers with no ways get no rows in this table.
                if (speaker.Ways.Count > 0)
                {
                    group.Rows.Add(createTitleRow(convertId(speaker.LocalizationId), Brushes.Gray));
                    group.Rows.Add(createTableRow(speaker.BrandName, "Brand Name"));
                    group.Rows.Add(createTableRow(speaker.FamilyName, "Family Name"));
                    group.Rows.Add(createTableRow(speaker.ModelName, "Model Name"));
                    group.Rows.Add(createTableRow(speaker.ApplicationName, "Application Name"));
                    // The note row appears only when the note is not an empty string.
                    if (speaker.SpeakerNote.EditableState != "")
                        group.Rows.Add(createTableRow( "Note", speaker.SpeakerNote.EditableState));
                    foreach (Way way in speaker.Ways)
                    {
                        group.Rows.Add(createTitleRow(convertId(way.LocalizationId), Brushes.LightGray));
                        group.Rows.Add(createTableRow(way.Name, "Name"));
                    }
                }
            }

            table.RowGroups.Add(group);

            tableList.Add(table);

            //ADV EQ 
            table = createTable("ADV EQ");

            group = new TableRowGroup(); //The group that contain the rows

            //ADV EQ
            foreach (InputProcessingLine line in m_flexa.InputProcessing.Children.OfType<InputProcessingLine>())
            {
                group.Rows.Add(createTitleRow(convertId(line.ContainerName), Brushes.Gray));
                group.Rows.Add(createTableRow(line.Gain.Gain));
                group.Rows.Add(createTableRow(line.Delay.Delay));
                group.Rows.Add(createTableRow(line.Mute.Mute));

                InputEQ eq = line.Equalizer;
                if (eq != null)
                {
                    foreach (Layer layer in eq.Layers.OfType<Layer>())
                    {
                        // Read-only layers are not printed.
                        if (!(layer is ReadOnlyLayer))
                        {
                            group.Rows.Add(createTitleRow(layer.Description, Brushes.LightGray));
                            // Taken after the layer title row is added, so an unchanged count
                            // means no filter of this layer produced a row.
                            int beforeFilterCount = group.Rows.Count;
                            foreach (Filter filter in layer.Filters.OfType<Filter>())
                            {
                                if (filter.Enable.EditableState)
                                {
                                    group.Rows.Add(createTitleRow(convertId(filter.LocalizationId), Brushes.LightGray));
                                    group.Rows.Add(createTableRow(filter.Enable));
                                    if (filter is DualRaisedCosineShelfFilter shelfFilter)
                                    {
                                        group.Rows.Add(createTableRow("Type", convertType(shelfFilter.Type.EditableState)));
                                        group.Rows.Add(createTableRow(shelfFilter.FrequencyA));
                                        group.Rows.Add(createTableRow(shelfFilter.SlopeA));

                                        // Low-pass and high-pass filters print no Gain A; only
                                        // RaisedCosine prints the second band.
                                        if (shelfFilter.Type.EditableState != DualRaisedCosineShelfType.Highpass && shelfFilter.Type.EditableState != DualRaisedCosineShelfType.Lowpass)
                                            group.Rows.Add(createTableRow(shelfFilter.GainA));
                                        if (shelfFilter.Type.EditableState == DualRaisedCosineShelfType.RaisedCosine)
                                        {
                                            group.Rows.Add(createTableRow(shelfFilter.FrequencyB));
                                            group.Rows.Add(createTableRow(shelfFilter.SlopeB));
                                        }
                                    }
                                }
                            }
                            // At this point the last row is the layer title added above, so a
                            // layer with no enabled filters loses its title and leaves nothing in
                            // the table.
                            if (beforeFilterCount == group.Rows.Count)
                                group.Rows.Remove(group.Rows.Last());
                        }
                    }
                }
            }

            table.RowGroups.Add(group);

            tableList.Add(table);

            //PRE OUT EQ
            table = createTable("PRE OUT EQ");

            group = new TableRowGroup(); //The group that contain the rows

            //PRE OUT
            foreach (Speaker speaker in m_flexa.Speakers)
            {
                group.Rows.Add(createTitleRow(convertId(speaker.LocalizationId), Brushes.Gray));
                // Taken after the speaker title row, so an unchanged count after the equalizer
                // rows means the title is the last row and is removed below.
                int oldCount = group.Rows.Count;
                // Only the first PreoutEQ child of the speaker is printed.
                PreoutEQ peq = speaker.PreoutProcessing.Children.OfType<PreoutEQ>().FirstOrDefault();
                if (peq != null)
                {
                    // Same locking rule as the limiters: at Allow only the locking name is
                    // printed, not the filters.
                    if (peq.LockingState.EditableLocking == DalroVio.Entities.Components.LockingType.Allow)
                    {
                        group.Rows.Add(createTitleRow(peq.LockingState.EditableLocking.ToString(), Brushes.White, false, false));
                    }
                    else
                    {
                        addEqualizerPrintRows(ref group, peq);
                        // Only the unlocked branch trims the title; a speaker with a locked
                        // equalizer keeps its title and locking row, and one without a PreoutEQ
                        // keeps a bare title.
                        if (oldCount == group.Rows.Count)
                            group.Rows.Remove(group.Rows.Last());
                    }
                }
            }
            // The table is added only if a row survived the trimming; with no speakers, or every
            // title removed, the PRE OUT EQ table is left out.
            if (group.Rows.Count != 0)
            {
                table.RowGroups.Add(group);

                tableList.Add(table);
            }

            //Way Delay, Gain, EQ, Limiter, Damping
            foreach (Way way in m_flexa.Ways)
            {
                //Way Delay, Gain
                table = createTable(convertId(way.LocalizationId));

                group = new TableRowGroup(); //The group that contain the rows

                group.Rows.Add(createTitleRow("Eq", Brushes.Gray));

                // Only the first OutputEQ child of the way is printed.
                OutputEQ Oeq = way.Children.OfType<OutputEQ>().FirstOrDefault();

                if (Oeq != null)
                {
                    // At Allow, delay, gain and mute are left out along with the equalizer; when
                    // no OutputEQ exists they are printed anyway in the else branch.
                    if (Oeq.LockingState.EditableLocking == DalroVio.Entities.Components.LockingType.Allow)
                        group.Rows.Add(createTitleRow(Oeq.LockingState.EditableLocking.ToString(), Brushes.White, false, false));
                    else
                    {
                        group.Rows.Add(createTableRow(way.Delay.Delay));
                        group.Rows.Add(createTableRow(way.Gain.Gain));
                        group.Rows.Add(createTableRow(way.Mute.Mute));
                        addEqualizerPrintRows(ref group, Oeq);
                    }

                }
                else
                {
                    group.Rows.Add(createTableRow(way.Delay.Delay));
                    group.Rows.Add(createTableRow(way.Gain.Gain));
                    group.Rows.Add(createTableRow(way.Mute.Mute));
                }

                addLimiterPrintRows(ref group, way.RMSLimiter, true, true, true, true, true);
                addLimiterPrintRows(ref group, way.PeakLimiter, true, true, true, true, true);
                // The clip limiter prints only Enable and Threshold; the power and current
                // limiters below print everything except the frequency shaping equalizer.
                addLimiterPrintRows(ref group, way.ClipLimiter, true, false, false, true, false);
                addLimiterPrintRows(ref group, way.PowerLimiter, true, true, true, true, false);
                addLimiterPrintRows(ref group, way.CurrentLimiter, true, true, true, true, false);

                // The raw LocalizationId is used here, not convertId, so the title prints the id
                // as stored.
                group.Rows.Add(createTitleRow(way.DampingControl.LocalizationId, Brushes.Gray));
                if (way.DampingControl.LockingState.EditableLocking == DalroVio.Entities.Components.LockingType.Allow)
                    group.Rows.Add(createTitleRow(way.DampingControl.LockingState.EditableLocking.ToString(), Brushes.White, false, false));
                else
                {
                    group.Rows.Add(createTableRow(way.DampingControl.Enable));
                    group.Rows.Add(createTableRow(way.DampingControl.DampingFactor));
                }

                table.RowGroups.Add(group);

                tableList.Add(table);
            }
            
            //Dante Out 
            table = createTable("Dante Outs");

            group = new TableRowGroup(); //The group that contain the rows

            //Dante Out
            foreach (DanteRoute route in m_flexa.InputSource.DanteOuts)
            {
                group.Rows.Add(createTitleRow(convertId(route.LocalizationId), Brushes.Gray));
                // Calls the string overload: the channel name is the label and the stored channel
                // number plus one is the value, so channel 0 prints as 1.
                group.Rows.Add(createTableRow(route.Channel.Name, (route.Channel.EditableState + 1).ToString()));
                group.Rows.Add(createTableRow(route.DspTap));
                group.Rows.Add(createTableRow(route.Gain));
            }

            table.RowGroups.Add(group);

            tableList.Add(table);

            return tableList;
        }

        #endregion
    }
}
