/*
 * Base for view models that each wrap one model. It stores the model given at construction,
 * exposes that model's IGetSetValue interface, and lets derived classes raise PropertyChanged
 * through InvokePropertyChanged. Subclasses must supply Dispose and ForceRefresh, while
 * IsUnitVisible and ClearCache behave the same in every subclass.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using SolvoNia.Models;
using System.Windows;
using SolvoNia.Communication;

namespace SolvoNia.ViewModels
{
    public abstract class ViewModelBase<TModel> :
      INotifyPropertyChanged,
      IDisposable where TModel : ModelBase
    {
        private Visibility isUnitVisible = Visibility.Visible;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TModel _instance;

        protected ViewModelBase(TModel instance)
        {
            _instance = instance;
        }

        protected TModel Instance
        {
            get { return _instance; }
        }

        public IGetSetValue Interface
        {
            get { return Instance.Interface; }
        }
        
       public event PropertyChangedEventHandler PropertyChanged;
        protected void InvokePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and the call is skipped, so raising a change
            // before any view has bound does nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public Visibility IsUnitVisible
        {
            get { return isUnitVisible; }
            // Raises a change on every set, even when the value is unchanged; before any set the
            // value is Visible.
            set
            {
                isUnitVisible = value;
                InvokePropertyChanged("IsUnitVisible");
            }
        }
    
        
        public abstract void Dispose();

        public abstract void ForceRefresh();

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Forwards to the wrapped model's Interface, so that interface must be set on the model
        /// before this is called.
        /// </summary>
        public void ClearCache()
        {
            this.Interface.ClearCache();
        }

    }
}
