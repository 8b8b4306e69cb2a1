/*
 * Turns the text typed into a numeric column's filter-row cell into one grid filter predicate.
 * Text such as ">=1,5" gives an operator and a double value. Text with no leading operator gives a
 * string-typed Contains filter. When the filter came from the filter row, the display and edit
 * elements are rebuilt from the column's first predicate. IsValueChanged marks a pending edit: the
 * filter is applied on every keystroke when the column has ImmediateUpdateColumnFilter, and
 * otherwise on Enter or when editing completes. Applying the filter clears IsValueChanged.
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
using Syncfusion.UI.Xaml.Grid.RowFilter;
using keyboard = System.Windows.Input.Keyboard;

namespace DalroVio.Audio.Controls.Renderer
{
	public class AdvancedNumericFilterRowRenderer : GridFilterRowCellRenderer<TextBlock, TextBox>
	{

		/// <summary>
		/// Longer operators are listed before their one-character prefixes, so "&gt;=5" matches
		/// "&gt;=" and "&lt;&gt;3" matches "&lt;&gt;", not "&gt;" or "&lt;".
		/// </summary>
		private static readonly Regex m_filterConditionRegex = new("^(=|<>|>=|<=|>|<)", RegexOptions.Compiled);
		/// <summary>
		/// Both '.' and ',' are accepted as the decimal separator here, and TryGetValue reads both
		/// as one.
		/// </summary>
		private static readonly Regex m_filterTextRegex = new(@"^(=|<>|>=|<=|>|<)?-?\d+((\.|\,)\d+)?", RegexOptions.Compiled);
		/// <summary>
		/// Not anchored, so it takes the first number anywhere in the text: "abc12" yields "12",
		/// while the anchored filter-text pattern yields an empty string, which gives a Contains
		/// filter.
		/// </summary>
		private static readonly Regex m_valueRegex = new(@"-?\d+((\.|\,)\d+)?", RegexOptions.Compiled);

		/// <summary>
		/// Removing the handler before adding it keeps a single subscription if the same TextBox is
		/// wired more than once.
		/// </summary>
		protected override void OnWireEditUIElement(TextBox uiElement)
		{
			uiElement.TextChanged -= OnTextChanged;
			uiElement.TextChanged += OnTextChanged;
		}

		protected override void OnUnwireEditUIElement(TextBox uiElement)
		{
			uiElement.TextChanged -= OnTextChanged;
		}

		/// <summary>
		/// Every change marks the value as pending; the filter is applied here only in immediate
		/// mode, and otherwise it waits for Enter or OnEditingComplete.
		/// </summary>
		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (!HasCurrentCellState)
			{
				return;
			}

			IsValueChanged = true;

			if (!FilterRowCell.DataColumn.GridColumn.ImmediateUpdateColumnFilter)
			{
				return;
			}

			ProcessSingleFilter(GetControlValue());
			SetFocus(true);
		}

		/// <summary>
		/// Returns an empty string unless the column's filter was set from the filter row. Only the
		/// first predicate is used, as operator plus value: GreaterThanOrEqual with 2.5 gives
		/// "&gt;=2.5", and Contains gives the bare value.
		/// </summary>
		private static string extractFilterText(DataColumnBase dataColumn)
		{
			FilterPredicate predicate = dataColumn.GridColumn.FilteredFrom != FilteredFrom.FilterRow ||
										dataColumn.GridColumn.FilterPredicates.Count <= 0
				? null
				: dataColumn.GridColumn.FilterPredicates.FirstOrDefault();
			string filterText = string.Empty;

			if (predicate != null)
			{
				switch (predicate.FilterType)
				{
					case FilterType.Equals:
						filterText += "=";
						break;
					case FilterType.NotEquals:
						filterText += "<>";
						break;
					case FilterType.GreaterThan:
						filterText += ">";
						break;
					case FilterType.GreaterThanOrEqual:
						filterText += ">=";
						break;
					case FilterType.LessThan:
						filterText += "<";
						break;
					case FilterType.LessThanOrEqual:
						filterText += "<=";
						break;
					default:
						break;
				}

				filterText += predicate.FilterValue?.ToString();
			}

			return filterText;
		}

		/// <summary>
		/// Returns an empty list for null input or input with no number. Example: "&lt;=1,5" gives
		/// the condition text "&lt;=1,5" and the value 1.5, so LessThanOrEqual with a strongly
		/// typed 1.5. "12" gives Contains with the string "12". Anything after the number is
		/// ignored.
		/// </summary>
		private List<FilterPredicate> GetFilterPredicates(object filterValue)
		{
			List<FilterPredicate> filterPredicates = new List<FilterPredicate>();

			if (filterValue == null)
			{
				return filterPredicates;
			}

			string filterText = m_filterTextRegex.Match(filterValue.ToString()).Value;

			if (!TryGetValue(m_valueRegex.Match(filterValue.ToString()).Value, out object validSearchValue))
			{
				return filterPredicates;
			}

			// Falls back to Contains when the matched text has no leading operator, including when
			// the match is empty.
			FilterType filterCondition = GetFilterRowCondition(filterText);
			FilterBehavior filterBehavior = FilterBehavior.StronglyTyped;

			// Take string typed if no condition is added
			if (filterCondition == FilterType.Contains)
			{
				filterBehavior = FilterBehavior.StringTyped;
				validSearchValue = validSearchValue.ToString();
			}

			filterPredicates.Add(new FilterPredicate()
			{
				FilterBehavior = filterBehavior,
				FilterMode = ColumnFilter.Value,
				FilterType = filterCondition,
				FilterValue = validSearchValue,
				IsCaseSensitive = false,
				PredicateType = PredicateType.OrElse,
			});

			return filterPredicates;
		}

		private FilterType GetFilterRowCondition(string filterText)
		{
			var condition = m_filterConditionRegex.Match(filterText).Value;

			switch (condition)
			{
				case "=": return FilterType.Equals;
				case "<>": return FilterType.NotEquals;
				case ">": return FilterType.GreaterThan;
				case ">=": return FilterType.GreaterThanOrEqual;
				case "<": return FilterType.LessThan;
				case "<=": return FilterType.LessThanOrEqual;
				default: return FilterType.Contains;
			}
		}

		/// <summary>
		/// Skipped in immediate mode, because each keystroke has already applied the filter, and
		/// skipped when nothing changed since the last apply.
		/// </summary>
		protected override void OnEditingComplete(DataColumnBase dataColumn, FrameworkElement currentRendererElement)
		{
			base.OnEditingComplete(dataColumn, currentRendererElement);

			if (!HasCurrentCellState || !IsValueChanged || FilterRowCell.DataColumn.GridColumn.ImmediateUpdateColumnFilter)
			{
				return;
			}

			ProcessSingleFilter(GetControlValue());
		}

		/// <summary>
		/// Parses with NumberStyles.Any and the invariant culture after reading ',' as the decimal
		/// separator, so "1,5" gives 1.5.
		/// </summary>
		protected static bool TryGetValue(string stringValue, out object value)
		{
			// A null string makes TryParse fail, so the value is null and the method returns
			// false.
			if (double.TryParse(stringValue?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
			{
				{
					value = result;
					return true;
				}
			}

			value = null;
			return false;
		}

		/// <summary>
		/// Reads the text from whichever element is current: the TextBox while editing, otherwise
		/// the TextBlock.
		/// </summary>
		public override object GetControlValue()
		{
			if (!HasCurrentCellState)
			{
				return base.GetControlValue();
			}

			return
				CurrentCellRendererElement.GetValue(
					IsInEditing ? TextBox.TextProperty : TextBlock.TextProperty);
		}

		public override void OnInitializeDisplayElement(
			DataColumnBase dataColumn,
			TextBlock uiElement,
			object dataContext)
		{
			base.OnInitializeDisplayElement(dataColumn, uiElement, dataContext);

			uiElement.Text = extractFilterText(dataColumn);
		}

		public override void OnInitializeEditElement(
			DataColumnBase dataColumn,
			TextBox uiElement,
			object dataContext)
		{
			// The edit box shows the same operator-plus-value text as the display element, and
			// that text is also handed to the base class.
			string filterText = extractFilterText(dataColumn);

			uiElement.Text = filterText;

			// We pass the filterText because we want it to be displayed in the TextEditBox
			// Done here https://help.syncfusion.com/wpf/datagrid/column-filtering
			// But instead of passing the displayText we pass the whole predicate text
			base.OnInitializeEditElement(dataColumn, uiElement, filterText);
		}

		/// <summary>
		/// Focusing and selecting everything lets new typing replace the old filter text; this is
		/// skipped while the filter option popup is open.
		/// </summary>
		protected override void OnEditElementLoaded(object sender, RoutedEventArgs e)
		{
			TextBox editorElement = (TextBox)sender;

			if (FilterRowCell == null || FilterRowCell.IsDropDownOpen)
			{
				return;
			}

			editorElement.Focus();
			editorElement.SelectAll();
		}

		public override void ProcessSingleFilter(object filterValue)
		{
			if (FilterRowCell.DataColumn.GridColumn == null)
			{
				return;
			}

			// An empty predicate list is still passed to ApplyFilters.
			List<FilterPredicate> predicates = GetFilterPredicates(filterValue);
			string filterText = GetFilterText(predicates);

			ApplyFilters(predicates, filterText);
			// Clearing the flag stops OnEditingComplete from applying the same text a second time.
			IsValueChanged = false;
		}

		public override void SetControlValue(object value)
		{
			if (!HasCurrentCellState)
			{
				return;
			}

			// The cast below throws for a non-string value.
			if (!IsInEditing)
			{
				throw new Exception("Value cannot be Set for Unloaded Editor");
			}

			((TextBox)CurrentCellRendererElement).Text =
				value != null
					? (string)value
					: string.Empty;
		}

		/// <summary>
		/// Returning true lets the grid handle the key; returning false keeps it in the editor.
		/// Alt+Up or Alt+Down opens the filter popup. Up, Down, PageUp and PageDown go to the grid
		/// only while the popup is closed. Any other key closes an open popup first.
		/// </summary>
		protected override bool ShouldGridTryToHandleKeyDown(KeyEventArgs e)
		{
			if (keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
			{
				if (e.SystemKey == Key.Down || e.SystemKey == Key.Up)
				{
					FilterRowCell.OpenFilterOptionPopup();
					return false;
				}
			}

			if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.PageDown || e.Key == Key.PageUp)
			{
				// handle to hide filter popup if it is open 
				return !FilterRowCell.IsDropDownOpen;
			}
			if (e.Key == Key.Enter && FilterRowCell.IsDropDownOpen)
			{// enter is left to the filter popup if it is open 
				return false;
			}
			var isPopupOpen = FilterRowCell.IsDropDownOpen;
			if (isPopupOpen)
			{
				FilterRowCell.CloseFilterOptionPopup();
			}

			if (!IsInEditing)
			{
				return true;
			}

			TextBox editorElement = (TextBox)CurrentCellRendererElement;

			switch (e.Key)
			{
				// Enter without Ctrl applies the filter at once and keeps the key in the editor;
				// Ctrl+Enter goes to the grid.
				case Key.Enter:
					if (keyboard.Modifiers.HasFlag(ModifierKeys.Control) || !IsInEditing)
					{
						return true;
					}

					ProcessSingleFilter(GetControlValue());
					SetFocus(true);
					e.Handled = true;

					return false;
				case Key.Escape:
					// Escape drops the pending change, so editing complete does not apply it.
					IsValueChanged = false;
					return !isPopupOpen;
				// End is passed to the grid only when the caret is already at the end of the text
				// and neither Ctrl nor Shift is held.
				case Key.End:
					return editorElement.CaretIndex == editorElement.Text.Length
						   && !keyboard.Modifiers.HasFlag(ModifierKeys.Control)
						   && !keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
				case Key.Home:
					return editorElement.SelectionStart == editorElement.SelectionLength
						   && !keyboard.Modifiers.HasFlag(ModifierKeys.Control)
						   && !keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
				// Left and Right always stay in the text box, for moving the caret.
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
