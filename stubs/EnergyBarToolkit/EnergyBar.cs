// Stand-in for the Energy Bar Toolkit asset: the bar's value, kept between its minimum and maximum, and the
// object a bar follows.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueMin = 0;
    public int valueMax = 100;
    private int _valueCurrent = 100;

    public int valueCurrent
    {
        get { return _valueCurrent; }
        set { _valueCurrent = Mathf.Clamp(value, valueMin, valueMax); }
    }

    public void SetValueCurrent(int valueCurrent)
    {
        this.valueCurrent = valueCurrent;
    }
}

namespace EnergyBarToolkit
{
    public class EnergyBarFollowObject : MonoBehaviour
    {
        public GameObject followObject;
    }
}
