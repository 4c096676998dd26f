/*
 * Walks WPF element trees. FindParent climbs through GetParentObject, which prefers the logical
 * parent and falls back to the content host or the visual parent. FindChild and
 * GetVisualDescendants search downward through the visual tree only, depth first in child order.
 * Every search starts from the object's relatives, never from the object itself.
 */
namespace Jalrelio.Windows
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public static class DependencyObjectExtensions
    {
        public static T FindParent<T>(this DependencyObject reference)
            where T : DependencyObject
        {
            // Recurses one parent at a time and returns null once the top of the tree is passed
            // without a match.
            var parent = reference.GetParentObject();

            if (parent == null)
            {
                return null;
            }

            return parent is T ? parent as T : parent.FindParent<T>();
        }

        /// <summary>
        /// Searches depth first: each child is tested and then its whole subtree is searched before
        /// the next sibling, so the first T in tree order is returned, not the shallowest one, and
        /// null is returned when there is none.
        /// </summary>
        public static T FindChild<T>(this DependencyObject reference)
            where T : DependencyObject
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(reference);

            for (var childIndex = 0; childIndex < childrenCount; childIndex++)
            {
                var child = VisualTreeHelper.GetChild(reference, childIndex);

                if (child is T)
                {
                    return child as T;
                }

                var result = child.FindChild<T>();

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        ///     Gets the parent object of a given item in the visual tree.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject reference)
        {
            if (reference == null)
            {
                return null;
            }

            var foundElement = reference as FrameworkElement;
            // A framework element's logical parent wins; when it has none, as inside a template,
            // the lookup falls through to the visual parent at the end.
            if (foundElement != null && foundElement.Parent != null)
            {
                return foundElement.Parent;
            }

            var contentElement = reference as ContentElement;
            if (contentElement != null)
            {
                // Content elements such as text runs are not visuals, and
                // VisualTreeHelper.GetParent would throw for them, so the content host is asked
                // first and then the logical parent of a FrameworkContentElement.
                var parent = ContentOperations.GetParent(contentElement);

                if (parent != null)
                {
                    return parent;
                }

                var frameworkContentElement = reference as FrameworkContentElement;
                return frameworkContentElement != null ? frameworkContentElement.Parent : null;
            }

            // Reached only by objects that are not content elements, including framework elements
            // with no logical parent.
            return VisualTreeHelper.GetParent(reference);
        }

        /// <summary>
        /// Yields matches lazily; a matching child's own subtree is not searched, so a T nested
        /// inside another T is never returned.
        /// </summary>
        public static IEnumerable<T> GetVisualDescendants<T>(this DependencyObject reference)
            where T : DependencyObject
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(reference);

            for (var childIndex = 0; childIndex < childrenCount; childIndex++)
            {
                var child = VisualTreeHelper.GetChild(reference, childIndex);

                if (child is T)
                {
                    yield return child as T;
                }
                else
                {
                    foreach (var descendant in child.GetVisualDescendants<T>())
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
