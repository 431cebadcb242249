using InControl;

public static class InControlExtensions
{
    /// <summary>
    /// True while the control is pushed past threshold, e.g. a stick direction past 0.5.
    /// </summary>
    public static bool IsDown(this OneAxisInputControl control, float threshold)
    {
        return control.Value > threshold;
    }
}
