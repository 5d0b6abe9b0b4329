using System;

namespace IsotropicLightingModels
{
    /// <summary>
    /// A class which represents a value and provides an event
    /// which is raised after the value is changed.
    /// </summary>
    internal class Eventful<T>
    {
        /// <summary>
        /// Gets the current value.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Event which is raised when the value is changed. The value is
        /// changed at this point.
        /// </summary> 
        private event Action<T, T> changed = delegate { };
        public event Action<T, T> Changed
        {
            // Subscribing immediately calls the new handler with default(T) as the old value and
            // the current value as the new one, so a subscriber starts in sync without waiting for
            // the first Set.
            add { changed += value; value(default(T), this.Value); }
            remove { changed -= value; }
        }

        /// <summary>
        /// Sets the value and raises the Changed event.
        /// </summary>
        public void Set(T newValue)
        {
            T oldValue = Value;
            this.Value = newValue;
            // Handlers run after Value is updated, so reading Value inside a handler gives
            // newValue.
            changed(oldValue, newValue);
        }

        /// <summary>
        /// Raises the Changed event. This method can be used if
        /// modifying the current value directly.
        /// </summary>
        public void OnChanged(T oldValue)
        {
            changed(oldValue, Value);
        }

        public static implicit operator T(Eventful<T> eventful)
        {
            return eventful.Value;
        }

        /// <summary>
        /// The new instance has no subscribers and raises nothing.
        /// </summary>
        public static implicit operator Eventful<T>(T value)
        {
            Eventful<T> eventful = new Eventful<T>();
            eventful.Value = value;
            return eventful;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
