using System;
using System.ComponentModel;

namespace ConsoleHoster.Common.ViewModel
{
    public abstract class PropertyChangeNotifierBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="argPropertyName">Name of the property which state has changed.</param>
        protected void NotifyPropertyChange(String argPropertyName)
        {
            // Local copy so that an unsubscribe on another thread cannot null the handler after
            // the check.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(argPropertyName));
            }
        }

        /// <summary>
        /// Sets the property value to the given new value. In case when the property value changes,
        /// it send notification to the consumer.
        /// </summary>
        /// <typeparam name="T">Type of the property value to set.</typeparam>
        /// <param name="argPropertyName">Name of the property which is being set.</param>
        /// <param name="argField">Backing field of the property that stores property value.</param>
        /// <param name="argNewValue">New value of the property being set.</param>
        /// <returns>Returns true if new value for the specified property was set; false otherwise.</returns>
        protected bool SetPropertyValue<T>(string argPropertyName, ref T argField, T argNewValue)
        {
            bool isEqual = false;

            // For reference types nulls are handled first, so Equals is never called on a null
            // value.
            if (!typeof(T).IsValueType)
            {
                if (argNewValue == null && argField == null)
                {
                    isEqual = true;
                }
                else if (argNewValue == null)
                {
                    // New value is null while the old one is not, which counts as a change.
                    isEqual = false;
                }
                else
                {
                    // The new value's Equals decides, so distinct instances that compare equal
                    // raise no notification.
                    isEqual = argNewValue.Equals(argField);
                }
            }
            else
            {
                isEqual = argNewValue.Equals(argField);
            }
            
            if (!isEqual)
            {
                // The field is assigned before notifying, so handlers that read the property see
                // the new value.
                argField = argNewValue;
                NotifyPropertyChange(argPropertyName);
            }

            return !isEqual;
        }
    }
}
