/*
 * Empty MonoBehaviour subclass with no fields or methods.
 */
using UnityEngine;
using PvP.MapEdit;

class PvPMapEditDialogSelectPlatoon : MonoBehaviour
{
}
