/*
 * Sets ZoneManager's zone type while the player stays in a zone-tagged trigger with an EventZone.
 * The zone's type is used in Normal or Human state, and Other otherwise. It updates only while the
 * current zone is Other. Exiting any trigger resets the zone to Other.
 */
using UnityEngine;

public class DZoneChecker : UpdateFromEx
{
    private void OnTriggerStay( Collider other )
    {
        if( other.tag != ConstantScriptable.Tag_Zone )
            return;
        if (ZoneManager.CurrentZoneType != ZoneType.Other )
            return;

        var ez = other.GetComponent<EventZone>();
        if( !ez )   return;

        var zt = ez.zoneType;
        if (DeeeerManager.StateEquals(DSTATE.Normal)
        || DeeeerManager.StateEquals(DSTATE.Human))
        {
            ZoneManager.CurrentZoneType = zt;
        } else {
            ZoneManager.CurrentZoneType = ZoneType.Other;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        ZoneManager.CurrentZoneType = ZoneType.Other;
    }
}
