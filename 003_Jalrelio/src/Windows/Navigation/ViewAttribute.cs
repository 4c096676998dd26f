/*
 * Class-only attribute, allowed once per class and not inherited by subclasses, that stores a Type
 * and exposes it through ViewType.
 */
using System;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.Windows.Navigation {
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ViewAttribute : Attribute {
        public Type ViewType { get; private set; }

        public ViewAttribute(Type viewType) {
            Contract.Requires(() => viewType).NotNull();
            ViewType = viewType;
        }
    } // class ViewAttribute
} // namespace Jalrelio.Windows.Navigation
