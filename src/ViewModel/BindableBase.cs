using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System;
using Newtonsoft.Json;

namespace Norsavo.LabManageSystem.UI.ViewModel
{
    /// <summary>
    /// ViewModel基类
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns></returns>
        public object Clone(Type t)
        {
            // Deep copy by a JSON round-trip: only members Json.NET serializes are copied, and the
            // private handler field is not, so the clone starts with no subscribers.
            string serialize = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject(serialize, t);
        }
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// The event that is fired when any child property changes its value
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: retry until no other thread replaced the delegate between the
            // read and the exchange.
            add
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
                }
                while (handler != previous);
            }
            // Same retry loop as add; removing a handler that was never added leaves the list
            // unchanged.
            remove
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, remaining, previous);
                }
                while (handler != previous);
            }
        }

        /// <summary>
        /// Checks if a property already matches a desired value.  Sets the property and
        /// notifies listeners only when necessary.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="storage">Reference to a property with both getter and setter.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="propertyName">Name of the property used to notify listeners.  This value is optional and can be provided automatically when invoked from compilers that support CallerMemberName.</param>
        /// <returns>True if the value was changed, false if the existing value matched the
        /// desired value.</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals copes with null on either side, so assigning null over null raises
            // nothing.
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            // Notify after the assignment so handlers read the new value.
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers
        /// that support <see cref="CallerMemberNameAttribute"/>.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copy to a local so a concurrent unsubscribe cannot null the field between the check
            // and the call.
            var eventHandler = this.propertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
