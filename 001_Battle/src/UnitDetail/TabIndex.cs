/*
 * Integer constants for three tab positions, zero to two, with TAB_MAX three.
 */
using UnityEngine;

namespace UnitDetail
{
    public class TabIndex
    {
        public const int STATUS_TAB = 0;
        public const int WEAPON_TAB = 1;
        public const int SKILL_TAB = 2;
        public const int TAB_MAX = 3;
    }
}
