/*
 * UpdateFromEx subclass with no members or behaviour of its own.
 */
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.AI;

public class GrabController : UpdateFromEx
{
}
