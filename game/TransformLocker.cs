/*
 * Declares an empty component with no fields or methods of its own.
 */
using UnityEngine;
using DG.Tweening;
using LorleRel;

public class TransformLocker : MonoBehaviour
{
}
