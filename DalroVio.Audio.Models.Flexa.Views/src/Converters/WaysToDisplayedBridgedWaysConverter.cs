/*
 * Filters a sequence of ways down to the items to display, hiding each way whose index directly
 * follows a kept bridged way. Convert checks the bound value against several sequence types in
 * turn. It passes generateList a set of per-type accessors: one that returns the way or null, one
 * for its index and one for its bridge flag. The instance's ResultType, fixed at construction,
 * then turns the filtered list into the list itself, its count or a boolean test. Six shared
 * instances, one per result type, are exposed as static properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class WaysToDisplayedBridgedWaysConverter : IValueConverter
    {
        #region [- Enums -]

        /// <summary>
        /// Selects what Convert returns from the filtered list: the list itself, its count, or a
        /// test on that count.
        /// </summary>
        private enum ResultType
        {
            List,
            Count,
            Any,
            NotAny,
            OnlyOne,
            NotOnlyOne
        }

        #endregion

        #region [- Static Fields -]

        /// <summary>
        /// Holds one shared instance per ResultType. The public static properties return these.
        /// </summary>
        private static class Instancer
        {
            internal static readonly WaysToDisplayedBridgedWaysConverter _Any = new WaysToDisplayedBridgedWaysConverter(
                ResultType.Any);

            internal static readonly WaysToDisplayedBridgedWaysConverter _Count =
                new WaysToDisplayedBridgedWaysConverter(ResultType.Count);

            internal static readonly WaysToDisplayedBridgedWaysConverter _Instance =
                new WaysToDisplayedBridgedWaysConverter(ResultType.List);

            internal static readonly WaysToDisplayedBridgedWaysConverter _NotAny =
                new WaysToDisplayedBridgedWaysConverter(ResultType.NotAny);

            internal static readonly WaysToDisplayedBridgedWaysConverter _NotOnlyOne =
                new WaysToDisplayedBridgedWaysConverter(ResultType.NotOnlyOne);

            internal static readonly WaysToDisplayedBridgedWaysConverter _OnlyOne =
                new WaysToDisplayedBridgedWaysConverter(ResultType.OnlyOne);
        }

        #endregion

        #region [- Properties -]

        public static WaysToDisplayedBridgedWaysConverter Default
        {
            get { return Instancer._Instance; }
        }

        public static WaysToDisplayedBridgedWaysConverter Count
        {
            get { return Instancer._Count; }
        }

        public static WaysToDisplayedBridgedWaysConverter Any
        {
            get { return Instancer._Any; }
        }

        public static WaysToDisplayedBridgedWaysConverter NotAny
        {
            get { return Instancer._NotAny; }
        }

        public static WaysToDisplayedBridgedWaysConverter OnlyOne
        {
            get { return Instancer._OnlyOne; }
        }

        public static WaysToDisplayedBridgedWaysConverter NotOnlyOne
        {
            get { return Instancer._NotOnlyOne; }
        }

        #endregion

        #region [- Fields -]

        private readonly ResultType m_resultType;

        #endregion

        #region [- Constructor/Destructor -]

        private WaysToDisplayedBridgedWaysConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        #endregion

        #region [- Private Member Functions -]

        /// <summary>
        /// Walks the items in order and returns the original items whose ways survive. For example,
        /// ways at indexes 0 (bridged), 1, 2 (bridged) and 3 give 0 and 2. Way 1 follows bridged
        /// way 0 and way 3 follows bridged way 2, so both are hidden.
        /// </summary>
        private IList generateList<T, V>(IEnumerable<T> genericWaysEnumerable, Func<T, V> getWay, Func<V, int> getWayIndex,
            Func<V, bool> getWayBridgeStatus)
        {
            // The result holds the original items of type T, not the unwrapped ways, so the
            // binding gets back elements of the type it passed in.
            var ret = new ObservableCollection<T>();

            List<T> genericWays;
            try
            {
                // The sequence is copied once. If copying throws, it is retried once. A second
                // failure yields an empty list, so Count is 0, Any is false and NotAny is true.
                genericWays = genericWaysEnumerable.ToList();
            }
            catch //can happen that the collection has been changed
            {
                try
                {
                    genericWays = genericWaysEnumerable.ToList();
                }
                catch //sometimes retry could be not enough
                {
                    return new List<T>();
                }
            }

            // Holds the last kept way that was bridged. Only that way can hide its successor.
            V prevWay = default(V);
            foreach (var genericWay in genericWays)
            {
                var way = getWay(genericWay);
                // A null way is dropped completely and leaves prevWay unchanged.
                if (way != null)
                {
                    if (prevWay != null)
                    {
                        //if way is next to the preview visible way
                        var wayIndex = getWayIndex(way);
                        var prevWayIndex = getWayIndex(prevWay);

                        if (wayIndex == (prevWayIndex + 1))
                        {
                            //don't see it at all
                            continue;
                        }
                    }

                    // A kept way that is not bridged leaves prevWay on the earlier bridged way.
                    // For example, with 0 bridged and 2 not bridged, way 2 is kept because 2 is
                    // not 0 + 1.
                    if (getWayBridgeStatus(way))
                    {
                        prevWay = way;
                    }

                    ret.Add(genericWay);
                }
            }

            return ret;
        }


        /// <summary>
        /// Used for untyped sequences that may mix WayViewModel and Item&lt;WayViewModel&gt;
        /// elements. Any other element yields null and is dropped.
        /// </summary>
        private WayViewModel getWay(object obj)
        {
            var wayVm = obj as WayViewModel;
            if (wayVm != null)
            {
                return getWay(wayVm);
            }

            var wayItemVm = obj as BaseViewModel.Item<WayViewModel>;
            if (wayItemVm != null)
            {
                return getWay(wayItemVm);
            }

            return null;
        }

        private WayViewModel getWay(BaseViewModel.Item<WayViewModel> model)
        {
            return getWay(model.ViewModel);
        }

        private WayViewModel getWay(WayViewModel model)
        {
            //need also check the visibility, since this algorithm also controlls the first and last way browsing
            return model != null && model.State != null && model.State.IsVisible
                ? model
                : null;
        }

        private WayConfiguration getWay(WayConfiguration model)
        {
            // A configuration is kept only when its state, cast to WayState, is NotUsed. Any other
            // state yields null and drops the item.
            return model != null && ((WayState)model.State == WayState.NotUsed)
                ? model
                : null;
        }


        private CustomLoadWay getWay(CustomLoadWay model)
        {
            return model != null && ((WayState)model.State == WayState.NotUsed)
                ? model
                : null;
        }

        private bool getWayBridge(WayViewModel model)
        {
            return model.IsBridgeEnabled.Value;
        }

        private bool getWayBridge(WayConfiguration model)
        {
            return model.IsBridged;
        }

        private bool getWayBridge(CustomLoadWay model)
        {
            return model.IsBridged;
        }

        private int getWayIndex(WayViewModel model)
        {
            // For view models, adjacency is judged by GlobalIndex. The configuration types use
            // Index.
            return model.GlobalIndex;
        }

        private int getWayIndex(WayConfiguration model)
        {
            return model.Index;
        }

        private int getWayIndex(CustomLoadWay model)
        {
            return model.Index;
        }

        #endregion

        #region [- IValueConverter Implementation -]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IList ret;
            // The order of these checks matters. IEnumerable<T> is covariant, so a list of
            // WayViewModel matches the first branch before the IEnumerable<object> catch-all. A
            // null value, a non-sequence or a sequence of a value type matches nothing and returns
            // Binding.DoNothing.
            var wayViewModels = value as IEnumerable<WayViewModel>;
            if (wayViewModels != null)
            {
                ret = generateList(wayViewModels, getWay, getWayIndex, getWayBridge);
            }
            else
            {
                var wayItems = value as IEnumerable<BaseViewModel.Item<WayViewModel>>;
                if (wayItems != null)
                {
                    ret = generateList(wayItems, getWay, getWayIndex, getWayBridge);
                }
                else
                {
                    var wayConfigurations = value as IEnumerable<WayConfiguration>;
                    if (wayConfigurations != null)
                    {
                        ret = generateList(wayConfigurations, getWay, getWayIndex, getWayBridge);
                    }
                    else
                    {
                        var customLoadWays = value as IEnumerable<CustomLoadWay>;
                        if (customLoadWays != null)
                        {
                            ret = generateList(customLoadWays, getWay, getWayIndex, getWayBridge);
                        }
                        else
                        {
                            var items = value as IEnumerable<object>;
                            if (items != null)
                            {
                                ret = generateList(items, getWay, getWayIndex, getWayBridge);
                            }
                            else
                            {
                                return Binding.DoNothing;
                            }
                        }
                    }
                }
            }

            // For example, a filtered list of 2 items gives Any true, NotAny false, OnlyOne false,
            // NotOnlyOne true and Count 2. The default branch returns the list, just as List does.
            switch (m_resultType)
            {
                case ResultType.Any:
                    return ret.Count > 0;
                case ResultType.NotAny:
                    return ret.Count == 0;
                case ResultType.OnlyOne:
                    return ret.Count == 1;
                case ResultType.NotOnlyOne:
                    return ret.Count != 1;
                case ResultType.Count:
                    return ret.Count;
                case ResultType.List:
                    return ret;
                default:
                    return ret;
            }
        }

        /// <summary>
        /// One-way only; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
