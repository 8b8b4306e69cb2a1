/*
 * Makes a Selector select exactly one item by calling WPF's internal selection machinery through
 * reflection. The static constructor resolves three members: the getter of Selector's non-public
 * SelectionChange property, the SelectJustThisItem method on that property's type, and Selector's
 * NewItemInfo method. It throws NullReferenceException if any of them is missing.
 * SelectJustThisItem reads the selection-change object, wraps the item with NewItemInfo, and
 * passes the wrapper to that object's SelectJustThisItem.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls.Helpers
{
    public static class SelectorHelper
    {
        /// <summary>
        /// These are resolved once and reused by every call; a missing member makes the whole class
        /// unusable through TypeInitializationException.
        /// </summary>
        static readonly MethodInfo m_getSelectionChange;
        static readonly MethodInfo m_newItemInfo;
        static readonly MethodInfo m_selectJustThisItem;

        static SelectorHelper()
        {
            Type selectorType = typeof(Selector);
            PropertyInfo selectionChangeProperty = selectorType.GetProperty("SelectionChange", BindingFlags.Instance | BindingFlags.NonPublic);
            if (selectionChangeProperty == null)
                throw new NullReferenceException($"Can't find SelectionChange property in type {selectorType}");

            m_getSelectionChange = selectionChangeProperty.GetMethod;
            if (m_getSelectionChange == null)
                throw new NullReferenceException($"Can't find GetSelectionChange method in type {selectorType}");

            m_selectJustThisItem = selectionChangeProperty.PropertyType.GetMethod("SelectJustThisItem", BindingFlags.Instance | BindingFlags.NonPublic);
            if (m_selectJustThisItem == null)
                throw new NullReferenceException($"Can't find SelectJustThisItem method in type {selectionChangeProperty.PropertyType}");

            m_newItemInfo = selectorType.GetMethod("NewItemInfo", BindingFlags.Instance | BindingFlags.NonPublic);
            if (m_newItemInfo == null)
                throw new NullReferenceException($"Can't find NewItemInfo method in type {selectorType}");
        }

        //internal SelectionChanger SelectionChange
        static object getSelectionChange(Selector me)
        {
            return m_getSelectionChange.Invoke(me, null);
        }

        //internal ItemInfo NewItemInfo(object item, DependencyObject container, int index)
        static object newItemInfo(Selector me, object item, DependencyObject container = null, int index = -1)
        {
            return m_newItemInfo.Invoke(me, new object[] { item, container, index});
        }

        //internal void SelectJustThisItem(ItemInfo info, bool assumeInItemsCollection)
        public static void SelectJustThisItem(this Selector me, object item, DependencyObject container = null, int index = -1, bool assumeInItemsCollection = true)
        {
            var selectionChange = getSelectionChange(me);
            // A null selection-change object ends the call without selecting anything.
            if (selectionChange == null)
                return;

            // The item is wrapped first because SelectJustThisItem takes the wrapper returned by
            // NewItemInfo, not the raw item.
            var itemInfo = newItemInfo(me, item, container, index);

            m_selectJustThisItem.Invoke(selectionChange, new object[] {itemInfo, assumeInItemsCollection});
        }
    }

}
