/*
 * Opens a debug window that lists every TextKey exposed as a public static property on subclasses
 * of BaseTextKeys in the loaded assemblies. ShowAllLocalizations reads them once by reflection and
 * groups each entry three ways: by declaring type, by key, and by the string GetString returns.
 * Those groups feed three tabs whose contents are built only when first shown, behind an initially
 * selected welcome tab. The finished tab control is kept in a static field and moved into each new
 * window on later calls, so those calls skip the scan and show the first call's results.
 */
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Windows.Helpers
{
	public static class TextKeysDebugHelper
	{
		/// <summary>
		/// Holds the tab control built by the first ShowAllLocalizations call. It is reused by
		/// later calls, so localized texts reflect the culture at the time of that first scan.
		/// </summary>
		static UIElement m_localizationContent;

		/// <summary>
		/// Builds one headed section per declaring type, using the type's full name as the key,
		/// with one row per text key, plus a search box above that filters the rows.
		/// </summary>
		static UIElement buildAllTexts(Dictionary<string, List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>> allTextLocalizations)
		{
			var mainGrid = new Grid();
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add(new RowDefinition());

			var searchBox = new DalroVio.Controls.SearchBox { Height = 20, Margin = new Thickness(10) };
			Grid.SetRow(searchBox, 0);

			var scrollContent = new StackPanel { Orientation = Orientation.Vertical };
			// Makes the SharedSizeGroup columns of every row grid below line up to the same
			// widths.
			Grid.SetIsSharedSizeScope(scrollContent, true);

			foreach (var (language, sameTextLocalizations) in allTextLocalizations)
			{
				scrollContent.Children.Add(new TextBlock
				{
					Text = language,
					Padding = new Thickness(5),
					Background = new SolidColorBrush(Color.FromArgb(100, 0, 0, 0))
				});
				foreach (var (type, propertyInfo, textKey) in sameTextLocalizations)
				{
					var localizedText = textKey.GetString();
					var grid = new Grid { Margin = new Thickness(10d, 5d, 5d, 5d), ShowGridLines = true };
					// The columns are property name, localized text (star width, taking the
					// remaining space), key, and localization source.
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "AllTextFirst" });
					grid.ColumnDefinitions.Add(new ColumnDefinition { });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "AllTextSecond" });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "AllTextThird" });

					var binding = new MultiBinding();
					binding.Converter = DalroVio.Controls.Converters.ExpressionMultiConverter.Default;
					// In this condition, @0 is the search box text and @1 is the lowercase
					// localized text. The key and property name are baked in as lowercase
					// literals. A row stays visible when the search is empty or any of the three
					// contains the lowercased search, so "ok" matches a key "Btn_OK".
					binding.ConverterParameter = $@"string.IsNullOrEmpty(@0) || @1.Contains(@0.ToLower()) || ""{textKey.Key.ToLower()}"".Contains(@0.ToLower()) || ""{propertyInfo.Name.ToLower()}"".Contains(@0.ToLower()) ? Visibility.Visible : Visibility.Collapsed";
					binding.Bindings.Add(new System.Windows.Data.Binding { Source = searchBox, Path = new PropertyPath("Text"), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
					binding.Bindings.Add(new System.Windows.Data.Binding { Source = localizedText.ToLower() });
					BindingOperations.SetBinding(grid, UIElement.VisibilityProperty, binding);										

					var keyTextBox = new TextBox { Text = propertyInfo.Name, IsReadOnly = true, IsReadOnlyCaretVisible = true, Margin = new Thickness(5d), VerticalAlignment = VerticalAlignment.Center };
					Grid.SetColumn(keyTextBox, 0);
					grid.Children.Add(keyTextBox);

					var localizationTextBox = new TextBox { Text = localizedText, IsReadOnly = true, IsReadOnlyCaretVisible = true, Margin = new Thickness(5d), VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };
					Grid.SetColumn(localizationTextBox, 1);
					grid.Children.Add(localizationTextBox);

					var textKeyTextBox = new TextBox { Text = textKey.Key, IsReadOnly = true, IsReadOnlyCaretVisible = true, Margin = new Thickness(5d), VerticalAlignment = VerticalAlignment.Center };
					Grid.SetColumn(textKeyTextBox, 2);
					grid.Children.Add(textKeyTextBox);

					var localizationSourceTextBox = new TextBox { Text = textKey.LocalizationSource.ToString(), IsReadOnly = true, IsReadOnlyCaretVisible = true, Margin = new Thickness(5d), VerticalAlignment = VerticalAlignment.Center };
					Grid.SetColumn(localizationSourceTextBox, 3);
					grid.Children.Add(localizationSourceTextBox);

					scrollContent.Children.Add(grid);
				}
			}

			var scroll = new ScrollViewer { Content = scrollContent, HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled };
			Grid.SetRow(scroll, 1);

			mainGrid.Children.Add(searchBox);
			mainGrid.Children.Add(scroll);
			return mainGrid;
		}

		static UIElement buildDuplicatedKeys(Dictionary<string, List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>> sameKeyLocalizations)
		{
			// Only keys found on more than one property count as duplicates, and the header
			// reports how many such keys there are.
			var sameKeyTestKeys = sameKeyLocalizations.Where(x => x.Value.Count > 1).ToList();
			var content = new StackPanel();
			content.Children.Add(new TextBlock { Text = $"There are a total of {sameKeyTestKeys.Count} duplicated test keys", TextWrapping = TextWrapping.Wrap, Padding = new Thickness(5) });
			foreach (var item in sameKeyTestKeys)
			{
				content.Children.Add(new TextBlock { Text = item.Key, TextWrapping = TextWrapping.Wrap, Padding = new Thickness(5), Background = new SolidColorBrush(Color.FromArgb(100, 0, 0, 0)) });
				foreach (var (type, propertyInfo, textKey) in item.Value)
				{
					// Each duplicate shows its localized text, its source, and the Type.Property
					// that declares it.
					content.Children.Add(new TextBox { Text = $"'{textKey.GetString()}' in {textKey.LocalizationSource} ({type.Name}.{propertyInfo.Name})", IsReadOnly = true, IsReadOnlyCaretVisible = true, Margin = new Thickness(15d, 5d, 5d, 5d), TextWrapping = TextWrapping.Wrap });
				}
			}
			return new ScrollViewer { Content = content, HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled };
		}

		static UIElement buildDuplicatedTexts(Dictionary<string, List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>> sameTextLocalizations)
		{
			// Same layout as the duplicated keys tab, but grouped by localized string and listing
			// each entry's key instead of its text.
			var sameTexts = sameTextLocalizations.Where(x => x.Value.Count > 1).ToList();
			var content = new StackPanel();
			content.Children.Add(new TextBlock { Text = $"There are a total of {sameTexts.Count} duplicated localized texts", TextWrapping = TextWrapping.Wrap, Padding = new Thickness(5) });
			foreach (var item in sameTexts)
			{
				content.Children.Add(new TextBlock { Text = item.Key, TextWrapping = TextWrapping.Wrap, Padding = new Thickness(5), Background = new SolidColorBrush(Color.FromArgb(100, 0, 0, 0)) });
				foreach (var (type, propertyInfo, textKey) in item.Value)
				{
					content.Children.Add(new TextBox { Text = $"{textKey.Key} in {textKey.LocalizationSource} ({type.Name}.{propertyInfo.Name})", IsReadOnly = true, IsReadOnlyCaretVisible = true, Margin = new Thickness(15d, 5d, 5d, 5d) });
				}
			}
			return new ScrollViewer { Content = content, HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled };
		}

		public static void ShowAllLocalizations()
		{
			// A new window is created on every call, even when the cached content is reused.
			var window = new Window { Title = "All localizations", Background = new SolidColorBrush(Color.FromRgb(55, 55, 55)) };

			if (m_localizationContent != null)
			{
				// A UIElement can have only one logical parent, so the cached tree is taken out of
				// the window that held it before it is assigned to the new one.
				if (LogicalTreeHelper.GetParent(m_localizationContent) is Window previousWindow)
				{
					previousWindow.Content = null;
				}
				window.Content = m_localizationContent;
				window.Show();
				return;
			}			

			var baseTextKeysType = typeof(BaseTextKeys);
			var textKeyType = typeof(TextKey);
			// IsSubclassOf matches indirect subclasses too, but not BaseTextKeys itself.
			var loadedTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes()).Where(type => type.IsSubclassOf(baseTextKeysType)).ToList();
			var sameKeyLocalizations = new Dictionary<string, List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>>();
			var sameTextLocalizations = new Dictionary<string, List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>>();
			var allTextLocalizations = new Dictionary<string, List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>>();
			foreach (var type in loadedTypes)
			{
				var sameLanguageTextKeys = new List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>();
				// Every matching type gets a section, even one with no TextKey properties.
				allTextLocalizations[type.FullName] = sameLanguageTextKeys;
				// The getter's return type must be exactly TextKey, so properties typed as a
				// subclass are skipped. Properties without a getter are also skipped, because the
				// null-conditional yields null.
				foreach (var property in type.GetProperties(BindingFlags.Static | BindingFlags.Public).Where(x => x.GetMethod?.ReturnType == textKeyType))
				{
					var textKey = property.GetValue(null) as TextKey;
					if (textKey != null)
					{
						sameLanguageTextKeys.Add((type, property, textKey));
						// The dictionary compares keys with the default ordinal, case-sensitive
						// comparer, so "Ok" and "OK" land in separate groups.
						if (!sameKeyLocalizations.TryGetValue(textKey.Key, out var sameKeyTextKeys))
						{
							sameKeyTextKeys = new List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>();
							sameKeyLocalizations.Add(textKey.Key, sameKeyTextKeys);
						}
						sameKeyTextKeys.Add((type, property, textKey));

						// Groups by the string returned at scan time, so two keys that currently
						// resolve to the same text form one duplicate group.
						var localizedText = textKey.GetString();
						if (!sameTextLocalizations.TryGetValue(localizedText, out var sameTextTextKeys))
						{
							sameTextTextKeys = new List<(Type Type, PropertyInfo PropertyInfo, TextKey TextKey)>();
							sameTextLocalizations.Add(localizedText, sameTextTextKeys);
						}
						sameTextTextKeys.Add((type, property, textKey));
					}
				}
			}

			var tabVisual = new TabControl();
			// The TabControl selects its first item, so this light page shows first and none of
			// the heavy tabs are built until the user picks them.
			tabVisual.Items.Add(new TabItem() { Header = "Welcome", Content = new TextBlock { Text = "Hi, this welcome page is only here to avoid slow ui load if the 'All texts' tab is not needed", VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center } });
			tabVisual.Items.Add(buildDeferredTab("All texts", () => buildAllTexts(allTextLocalizations)));
			tabVisual.Items.Add(buildDeferredTab("Duplicated texts", () => buildDuplicatedTexts(sameTextLocalizations)));
			tabVisual.Items.Add(buildDeferredTab("Duplicated keys", () => buildDuplicatedKeys(sameKeyLocalizations)));

			m_localizationContent = tabVisual;
			window.Content = m_localizationContent;
			window.Show();

			// Wraps a builder so its content is created the first time the tab's content is
			// actually displayed. Each closure keeps its dictionary alive for as long as the
			// cached content is alive.
			TabItem buildDeferredTab(string headerText, Func<UIElement> contentBuildAction)
			{
				var tab = new TabItem { Header = headerText };
				tab.Loaded += (object sender, RoutedEventArgs e) =>
				{
					// Loaded can fire again when the tab re-enters the visual tree, so this check
					// keeps the Border from being replaced.
					if (tab.Content != null)
					{
						return;
					}

					var subContent = new Border();
					// The Border loads only when its tab is selected and its content is displayed.
					// The Child check ensures the builder runs once, even though switching tabs
					// raises Loaded again.
					subContent.Loaded += (object sender, RoutedEventArgs e) =>
					{
						if (subContent.Child == null)
						{
							subContent.Child = contentBuildAction.Invoke();
						}
					};
					tab.Content = subContent;
				};
				return tab;
			}
		}

	}
}
