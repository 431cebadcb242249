/*
 * Trigger handler that pairs a Rider with a nearby Mountable. On entering a trigger that has a
 * MountTriggers component, with a Mountable among its parents, it stores both on the rider and
 * flags the mount as nearby. This is skipped while the rider is already riding. On exit, the
 * pairing is cleared only when the leaving trigger is the stored one and nothing is mounted.
 */
using MalbersAnimations.HAP;
using UnityEngine;

public class DMountChecker : MonoBehaviour
{
    [SerializeField]
    Rider rider;

    private void OnTriggerEnter( Collider other )
    {
        var mt = other.GetComponent<MountTriggers>();
        if( !mt ) return;
        var montura = other.GetComponentInParent<Mountable>();
        if( !montura ) return;
        if( rider.IsRiding ) return;

        rider.Montura = montura;
        rider.MountTrigger = mt;

        montura.OnCanBeMounted.Invoke( true );
        montura.NearbyRider = true;
    }

    private void OnTriggerExit( Collider other )
    {
        var mt = other.GetComponent<MountTriggers>();
        if( !mt ) return;

        var montura = other.GetComponentInParent<Mountable>();
        if( !montura ) {
            print( "Monturaなし" );
            return;
        }

        if( rider.IsRiding ) {
            print( "IsRiding" );
            return;
        }
        if( montura.Mounted ) {
            print( "Mounted" );
            return;
        }

        // Leaving some other mount's trigger keeps the current pairing.
        if( rider.MountTrigger==mt ) {
            rider.MountTrigger = null;
            rider.Montura = null;
            montura.OnCanBeMounted.Invoke( false );
            montura.NearbyRider = false;
        }
    }
}
