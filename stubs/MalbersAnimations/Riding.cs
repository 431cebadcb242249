// Stand-in for the Malbers Animations asset (MalbersAnimations.HAP): the riding part. A rider holds the mount
// it stands by (Montura); the mount button mounts it when it can and gets off when riding.
using UnityEngine;

namespace MalbersAnimations.HAP
{
    public class Mountable : MonoBehaviour
    {
        public BoolEvent OnCanBeMounted = new BoolEvent();
        public Animal Animal => GetComponentInParent<Animal>();

        public bool Mounted { get; internal set; }
        public bool NearbyRider { get; set; }
    }

    public class MountTriggers : MonoBehaviour
    {
    }

    public class Rider : MonoBehaviour
    {
        public Mountable Montura { get; set; }
        public MountTriggers MountTrigger { get; set; }
        public bool IsRiding { get; protected set; }

        public bool CanMount
        {
            get { return !IsRiding && Montura && !Montura.Mounted; }
        }

        public bool CanDismount
        {
            get { return IsRiding; }
        }
    }

    public class Rider3rdPerson : Rider
    {
        // Returns true when the press mounted or dismounted.
        public bool GetButtonDown_Mount()
        {
            if (CanMount)
            {
                IsRiding = true;
                Montura.Mounted = true;
                Montura.OnCanBeMounted.Invoke(false);
                return true;
            }
            if (CanDismount)
            {
                IsRiding = false;
                Montura.Mounted = false;
                Montura.OnCanBeMounted.Invoke(true);
                return true;
            }
            return false;
        }
    }
}
