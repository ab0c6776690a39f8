/*
 * Declares an empty MonoBehaviour component that has no members.
 */
using UnityEngine;

namespace PvPResult
{
    public class PvPResult_Network : MonoBehaviour
    {
    }
}
