/*
 * Marker for objects that fire can spread to; fire holds the fire attached to the object, and null
 * means it is not burning.
 */
using UnityEngine;

public class Fireable : UpdateFromEx
{
    public GameObject fire;
    
}
