/*
 * Empty MonoBehaviour subclass, adding no fields, methods or messages.
 */
using UnityEngine;

public class AdvancedBehaviour : MonoBehaviour
{
}
