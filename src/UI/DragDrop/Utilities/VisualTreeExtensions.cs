/*
 * Extension methods that walk the WPF visual tree: upward through VisualTreeHelper.GetParent to
 * find the nearest ancestor of a type, and downward through children to find descendants. Both
 * ancestor searches start at the parent, so the starting object itself is never returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ZenriNex.PathEditorPro.UI.DragDrop.Utilities
{
    public static class VisualTreeExtensions
    {
        public static T GetVisualAncestor<T>(this DependencyObject d) where T : class 
        {
            var parent = VisualTreeHelper.GetParent(d);

            while (parent != null)
            {
                // The as cast matches T itself and any type derived from or implementing T.
                var tParent = parent as T;
                if (tParent != null)
                    return tParent;

                parent = VisualTreeHelper.GetParent(parent);
            }

            return default(T);
        }
        
        public static DependencyObject GetVisualAncestor(this DependencyObject d, Type type) 
        {
            var parent = VisualTreeHelper.GetParent(d);

            while (parent != null)
            {
                // This is an exact runtime type comparison, so subclasses of the requested type
                // are not matched.
                if (parent.GetType() == type)
                    return parent;
                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        public static T GetVisualDescendent<T>(this DependencyObject d) where T : DependencyObject
        {
            // FirstOrDefault stops the lazy walk at the first match and returns null when there is
            // none.
            return d.GetVisualDescendents<T>().FirstOrDefault();
        }

        public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject d) where T : DependencyObject
        {
            // Lazy depth-first pre-order walk: each child is yielded before its own descendants,
            // and the walk goes only as far as the caller enumerates.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(d) - 1; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(d, i);

                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (var match in child.GetVisualDescendents<T>())
                {
                    yield return match;
                } 
            }
        }
    }
}
