using System;
using System.ComponentModel;
using ConsoleHoster.Common.Model;

namespace ConsoleHoster.Common.ViewModel
{
    /// <summary>
    /// Holds a model fixed at construction and raises its own PropertyChanged without deriving from
    /// PropertyChangeNotifierBase.
    /// </summary>
    public abstract class ViewModelEntityBase<T> : INotifyPropertyChanged
        where T : IModelEntity
    {
        // This is were the underlying model is being held (not dependency property).
        private readonly T model;

        public ViewModelEntityBase(T argModel)
        {
            // For a value-type T this comparison is always false, so only reference-type models
            // can be rejected.
            if (argModel == null)
            {
                throw new ArgumentNullException("argModel");
            }

            model = argModel;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="argPropertyName">Name of the property which state has changed.</param>
        protected virtual void NotifyPropertyChange(String argPropertyName)
        {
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
        /// <typeparam name="V">Type of the property value to set.</typeparam>
        /// <param name="argPropertyName">Name of the property which is being set.</param>
        /// <param name="argField">Backing field of the property that stores property value.</param>
        /// <param name="argNewValue">New value of the property being set.</param>
        /// <returns>Returns true if new value for the specified property was set; false otherwise.</returns>
        protected bool SetPropertyValue<V>(string argPropertyName, ref V argField, V argNewValue)
        {
            bool valueChanged = false;

            // Object.Equals accepts null on either side, so two nulls count as unchanged and no
            // notification is raised.
            if (!Object.Equals(argNewValue, argField))
            {
                // Assigned before notifying, so handlers that read the property see the new value.
                argField = argNewValue;
                valueChanged = true;

                NotifyPropertyChange(argPropertyName);
            }

            return valueChanged;
        }

        /// <summary>
        /// Invoked when the underlying model is requested. Calling this method allows the validation
        /// of the view model before returning it to the caller.
        /// </summary>
        protected virtual void OnModelRequested(T argModel)
        {
            
        }

        /// <summary>
        /// Holds reference to the underlying model.
        /// </summary>
        public T Model
        {
            get
            {
                // Runs on every read of Model before the reference is returned; an exception
                // thrown here keeps the caller from getting the model.
                OnModelRequested(model);
                return model;
            }
        }
    }
}
