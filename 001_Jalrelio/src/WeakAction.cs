using System;
using System.Reflection;

namespace Jalrelio
{
    /// <summary>
    /// Callback holder for a one-argument action. A static method is kept as a strong delegate. For
    /// an instance method, only the MethodInfo and weak references to the delegate's target and to
    /// a given owner object are kept, so the callback does not keep them alive. Execute calls the
    /// static delegate directly. Otherwise it invokes the method on the target by reflection, but
    /// only while the owner is alive and ActionTarget is non-null, and does nothing if not.
    /// ExecuteWithObject casts an untyped argument to T first, and MarkForDeletion drops the static
    /// delegate before the base cleanup.
    /// </summary>
    internal class WeakAction<T> : WeakAction, IExecuteWithObject
    {
        public override string MethodName
        {
            get
            {
                // Static delegates report their own method name; otherwise the name comes from the
                // Method stored by the constructor.
                if (_staticAction != null)
                {
                    return _staticAction.GetMethodInfo().Name;
                }

                return Method.Name;
            }
        }

        public override bool IsAlive
        {
            get
            {
                // No static delegate and no owner reference means nothing was stored, so the
                // action counts as dead.
                if (_staticAction == null
                    && Reference == null)
                {
                    return false;
                }

                if (_staticAction != null)
                {
                    // A static delegate given an owner lives only as long as that owner; one
                    // without an owner always counts as alive.
                    if (Reference != null)
                    {
                        return Reference.IsAlive;
                    }

                    return true;
                }

                return Reference.IsAlive;
            }
        }

        private Action<T> _staticAction;

        public WeakAction(Action<T> action)
        : this(
        action == null
            ? null
            : action.Target,
        action)
        {
        }

        public WeakAction(
        object target,
        Action<T> action)
        {
            // Static methods have no instance to lose, so the delegate itself is kept. The owner,
            // if given, is held weakly only to drive IsAlive.
            if (action != null && action.GetMethodInfo().IsStatic)
            {
                _staticAction = action;
                if (target != null)
                {
                    // keeps target allive, but not for the delegate
                    Reference = new WeakReference(target);
                }
                return;
            }

            Method = action.GetMethodInfo();
            // Only a weak reference to the delegate's target is kept, and the method is invoked by
            // reflection later, so the subscriber can still be collected.
            ActionReference = new WeakReference(action.Target);

            Reference = new WeakReference(target);
        }

        public void Execute()
        {
            // Runs the action with default(T): null for reference types and 0 for int.
            Execute(default(T));
        }

        public void Execute(T parameter)
        {
            if (_staticAction != null)
            {
                _staticAction(parameter);
                return;
            }

            // The target is read once into a local, and that strong reference keeps it from being
            // collected between the check and the call.
            var actionTarget = ActionTarget;

            if (IsAlive
                && Method != null
                && ActionReference != null
                && actionTarget != null)
            {
                Method.Invoke(
                actionTarget,
                new object[]
                {
                    parameter
                });
            }
        }

        public void ExecuteWithObject(object parameter)
        {
            // The cast throws InvalidCastException when parameter is not a T, and
            // NullReferenceException when it is null and T is a value type.
            var parameterCasted = (T)parameter;
            Execute(parameterCasted);
        }

        /// <summary>
        /// Declared new, so it runs only when called through a WeakAction&lt;T&gt; reference; a
        /// call through the base type reaches only the base method.
        /// </summary>
        public new void MarkForDeletion()
        {
            // Clearing the static delegate first means Execute no longer takes the direct path.
            _staticAction = null;
            base.MarkForDeletion();
        }
    }
}
