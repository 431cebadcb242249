// The developer's namespace; the enums used only by files that import it live here. The scripts
// name none of their values.
namespace LorleRel
{
    /// <summary>Parked city vehicle; indexes VehicleManager.CityVehicleList.</summary>
    public enum CityVehicleType { }

    /// <summary>What a floor switch key calls.</summary>
    public enum SwitchKeyType { }
}
