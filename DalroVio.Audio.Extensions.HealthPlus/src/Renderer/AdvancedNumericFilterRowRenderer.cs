/*
 * Renders a grid filter-row cell as a text block that turns into a text box for editing, and turns
 * typed text such as ">=5" or "<>2,5" into one numeric filter predicate for the column. Text is
 * applied through ProcessSingleFilter, either on each change when the column updates immediately
 * or once when editing completes, with IsValueChanged marking text not yet applied.
 * extractFilterText works the other way, rebuilding the text from the column's first filter-row
 * predicate so the cell shows the active filter. Key handling decides which keys stay in the text
 * box, which go to the grid, and which open or close the filter option popup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.Grid.RowFilter;

namespace DalroVio.Audio.Extensions.HealthPlus.Renderer
{
    public class AdvancedNumericFilterRowRenderer : GridFilterRowCellRenderer<TextBlock, TextBox>
    {
        protected override void OnWireEditUIElement(TextBox uiElement)
        {
            // Removing first keeps the handler attached once even if the same text box is wired
            // again, so one keystroke never applies the filter twice.
            uiElement.TextChanged -= OnTextChanged;
            uiElement.TextChanged += OnTextChanged;
        }

        protected override void OnUnwireEditUIElement(TextBox uiElement)
        {
            uiElement.TextChanged -= OnTextChanged;
        }

        /// <summary>
        /// Marks the edit as pending so OnEditingComplete applies it later when the column filters
        /// only on aldalia.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!HasCurrentCellState)
                return;

            IsValueChanged = true;

            if (!FilterRowCell.DataColumn.GridColumn.ImmediateUpdateColumnFilter)
                return;

            // In immediate mode each keystroke applies the filter and focus returns to the cell;
            // applying also clears IsValueChanged.
            ProcessSingleFilter(GetControlValue());
            SetFocus(true);
        }

        static string extractFilterText(DataColumnBase dataColumn)
        {
            // Only a filter set from the filter row is shown; filters set elsewhere leave the cell
            // empty, and when there are several predicates only the first is shown.
            var filterPredicate = dataColumn.GridColumn.FilteredFrom == FilteredFrom.FilterRow && dataColumn.GridColumn.FilterPredicates.Count > 0 ?
                dataColumn.GridColumn.FilterPredicates.FirstOrDefault() :
                null;
            var text = string.Empty;
            if (filterPredicate != null)
            {
                // Contains and any other type add no operator, so the text is just the value; for
                // example, GreaterThanOrEqual with 5 gives ">=5", which GetFilterPredicates parses
                // back to the same filter.
                switch (filterPredicate.FilterType)
                {
                    case FilterType.Equals:
                        text += "=";
                        break;

                    case FilterType.NotEquals:
                        text += "<>";
                        break;

                    case FilterType.GreaterThan:
                        text += ">";
                        break;

                    case FilterType.GreaterThanOrEqual:
                        text += ">=";
                        break;

                    case FilterType.LessThan:
                        text += "<";
                        break;

                    case FilterType.LessThanOrEqual:
                        text += "<=";
                        break;
                }

                text += filterPredicate.FilterValue;
            }

            return text;
        }

        List<FilterPredicate> GetFilterPredicates(object filterValue)
        {
            var predicates = new List<FilterPredicate>();
            if (filterValue == null)
                return predicates;

            // The operator is taken only from text that starts with an optional operator followed
            // by a number; for "x>5" nothing matches here, so the condition falls back to
            // Contains.
            var filterCondition = m_filterTextRegex.Match(filterValue.ToString()).Value;

            object filter;

            // The number is the first one found anywhere in the text, and text with no number
            // yields an empty list; for example, "<>2,5" gives "2,5", which parses as 2.5.
            if (!TryGetValue(m_valueRegex.Match(filterValue.ToString()).Value, out filter))
                return predicates;

            var filterType = GetFilterRowCondition(filterCondition);

            var filterBehavior = FilterBehavior.StronglyTyped;
            // A number typed without an operator becomes a case-insensitive string Contains match
            // on its text rather than a numeric comparison.
            if (filterType == FilterType.Contains)
            {
                filterBehavior = FilterBehavior.StringTyped;
                filter = filter.ToString();
            }

            return new List<FilterPredicate>()
                        {
                            new FilterPredicate()
                            {
                                FilterBehavior = filterBehavior,
                                FilterMode = ColumnFilter.And,
                                FilterType = filterType,
                                FilterValue = filter,
                                IsCaseSensitive = false,
                                PredicateType = PredicateType.OrElse
                            }
                        };
        }

        FilterType GetFilterRowCondition(string filterText)
        {
            switch(m_filterConditionRegex.Match(filterText).Value)
            {
                case "=":
                    return FilterType.Equals;

                case "<>":
                    return FilterType.NotEquals;

                case ">":
                    return FilterType.GreaterThan;

                case ">=":
                    return FilterType.GreaterThanOrEqual;

                case "<":
                    return FilterType.LessThan;

                case "<=":
                    return FilterType.LessThanOrEqual;

                default:
                    return FilterType.Contains;
            }
        }

        protected override void OnEditingComplete(DataColumnBase dataColumn, FrameworkElement currentRendererElement)
        {
            base.OnEditingComplete(dataColumn, currentRendererElement);

            if (!HasCurrentCellState)
                return;

            // There is nothing to apply if the text has not changed since the last apply, or if
            // immediate mode has already applied every change.
            if (!IsValueChanged || FilterRowCell.DataColumn.GridColumn.ImmediateUpdateColumnFilter)
                return;

            ProcessSingleFilter(GetControlValue());
        }

        /// <summary>
        /// The two-character operators come before &gt; and &lt; in the alternation, so "&gt;=" is
        /// not read as "&gt;".
        /// </summary>
        static readonly Regex m_filterConditionRegex = new Regex(
            @"^(=|<>|>=|<=|>|<)",
            RegexOptions.Compiled);

        static readonly Regex m_filterTextRegex = new Regex(
            @"^(=|<>|>=|<=|>|<)?-?\d+((\.|\,)\d+)?",
            RegexOptions.Compiled);

        /// <summary>
        /// This pattern is unanchored: it matches the first signed number anywhere in the text,
        /// with either a dot or a comma as the decimal separator.
        /// </summary>
        static readonly Regex m_valueRegex = new Regex(
            @"-?\d+((\.|\,)\d+)?",
            RegexOptions.Compiled);

        protected static bool TryGetValue(string stringValue, out object value)
        {
            double numberValue;

            // Commas become dots and parsing uses the invariant culture, so "2,5" and "2.5" both
            // give 2.5 whatever the user's culture; null text fails to parse and returns false.
            if (double.TryParse(stringValue?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out numberValue))
            {
                value = numberValue;
                return true;
            }

            value = null;
            return false;
        }

        public override object GetControlValue()
        {
            if (!HasCurrentCellState)
                return base.GetControlValue();

            // While editing, the live text box holds the text; otherwise the display text block
            // does.
            return CurrentCellRendererElement.GetValue(IsInEditing ? TextBox.TextProperty : TextBlock.TextProperty);
        }

        public override void OnInitializeDisplayElement(DataColumnBase dataColumn, TextBlock uiElement, object dataContext)
        {
            base.OnInitializeDisplayElement(dataColumn, uiElement, dataContext);
            uiElement.Text = extractFilterText(dataColumn);
        }

        public override void OnInitializeEditElement(DataColumnBase dataColumn, TextBox uiElement, object dataContext)
        {
            var filterText = extractFilterText(dataColumn);
            uiElement.Text = filterText;
            base.OnInitializeEditElement(dataColumn, uiElement, filterText);
        }

        protected override void OnEditElementLoaded(object sender, RoutedEventArgs e)
        {
            var uiElement = (TextBox)sender;

            // While the filter option popup is open, focus is left with it; otherwise all text is
            // selected so typing replaces the current filter.
            if (FilterRowCell.IsDropDownOpen)
                return;

            uiElement.Focus();
            uiElement.SelectAll();
        }

        public override void ProcessSingleFilter(object filterValue)
        {
            if (FilterRowCell.DataColumn.GridColumn == null)
                return;

            var predicates = GetFilterPredicates(filterValue);
            var filterText = GetFilterText(predicates);
            ApplyFilters(predicates, filterText);
            // Clearing the flag stops OnEditingComplete from applying the same text again.
            IsValueChanged = false;
        }

        public override void SetControlValue(object value)
        {
            if (!HasCurrentCellState)
                return;

            if (!IsInEditing)
                throw new Exception("Value cannot be Set for Unloaded Editor");

            ((TextBox)CurrentCellRendererElement).Text = value != null ? (string)value : string.Empty;
        }

        protected override bool ShouldGridTryToHandleKeyDown(KeyEventArgs e)
        {
            // Alt+Down or Alt+Up opens the filter option popup instead of moving in the grid.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                if (e.SystemKey == Key.Down || e.SystemKey == Key.Up)
                {
                    FilterRowCell.OpenFilterOptionPopup();
                    return false;
                }
            }

            // Arrow and page keys navigate the grid only while the popup is closed, and Enter
            // stays with an open popup.
            if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Next || e.Key == Key.Prior)
                return !FilterRowCell.IsDropDownOpen;

            if (e.Key == Key.Return && FilterRowCell.IsDropDownOpen)
                return false;

            // Any other key closes an open popup, and popupOpen remembers that it was open for the
            // Escape case.
            var popupOpen = FilterRowCell.IsDropDownOpen;

            if (popupOpen)
                FilterRowCell.CloseFilterOptionPopup();

            if (!IsInEditing)
                return true;

            var uiElement = (TextBox)CurrentCellRendererElement;

            switch (e.Key)
            {
                case Key.Return:
                    // Ctrl+Enter is left to the grid; plain Enter applies the filter at once and
                    // keeps focus in the cell.
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ||
                        !IsInEditing)
                        return true;

                    ProcessSingleFilter(GetControlValue());
                    SetFocus(true);

                    e.Handled = true;

                    return false;
                case Key.Escape:
                    // Escape drops the pending change so leaving edit does not apply it, and it is
                    // passed to the grid only when it did not just close the popup.
                    IsValueChanged = false;
                    return !popupOpen;
                case Key.End:
                    // End reaches the grid only when the caret is already at the end and neither
                    // Ctrl nor Shift is held; otherwise the text box moves the caret.
                    return uiElement.CaretIndex == uiElement.Text.Length && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
                case Key.Home:
                    return uiElement.SelectionStart == uiElement.SelectionLength && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
                // Left and Right always stay in the text box for caret movement.
                case Key.Left:
                    return false;
                case Key.Right:
                    return false;

                default:
                    return base.ShouldGridTryToHandleKeyDown(e);
            }
        }
    }
}
