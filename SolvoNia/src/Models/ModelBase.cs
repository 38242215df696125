/*
 * Base of every model: holds the interface to the unit that the properties read and write through,
 * and the change notification that the view models relay. The parent model is passed by every
 * constructor, but nothing reads it back.
 */
using System.ComponentModel;
using System.Diagnostics;
using SolvoNia.Communication;

namespace SolvoNia.Models
{
    public abstract class ModelBase : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IGetSetValue _interface;

        protected ModelBase(IGetSetValue getSetInterface, ModelBase parent)
        {
            _interface = getSetInterface;
        }

        public IGetSetValue Interface
        {
            get { return _interface; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void InvokePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
