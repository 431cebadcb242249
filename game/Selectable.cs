using System;
using System.Collections.Generic;

/// <summary>
/// Value holder that reports changes: SetValueIfNotEqual raises mChanged only when the value
/// differs; setting Value directly raises nothing.
/// </summary>
public class Selectable<T>
{
    public T Value { get; set; }

    public event Action<T> mChanged;

    public void SetValueIfNotEqual(T value)
    {
        if (EqualityComparer<T>.Default.Equals(Value, value))
        {
            return;
        }
        Value = value;
        mChanged?.Invoke(value);
    }
}
