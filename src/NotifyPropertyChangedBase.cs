/*
 * Base class for INotifyPropertyChanged. CheckPropertyChanged writes the new value into the
 * backing field and raises PropertyChanged only when the value differs.
 */
using System;
using System.ComponentModel;

public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged {
    public event PropertyChangedEventHandler? PropertyChanged;
    protected bool CheckPropertyChanged<T>(string propertyName, ref T oldValue, ref T newValue) {
        // Null to null counts as no change. Null to a value counts as a change.
        if (oldValue == null && newValue == null)return false;
        if (oldValue == null && newValue != null || oldValue != null && !oldValue.Equals(newValue)) {
            oldValue = newValue;
            FirePropertyChanged(propertyName);
            return true;
        }
        return false;
    }
    protected void FirePropertyChanged(string propertyName) {
        if (PropertyChanged != null) {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
