/*
 * Integer constants naming three list kinds, numbered zero to two.
 */
using UnityEngine;

using ComposeMgr;

namespace UnitDetail
{
    public class DispListIndex
    {
        public const int MY_LIST = 0;
        public const int SUPPORT_LIST = 1;
        public const int FRIEND_LIST = 2;
    }
}
