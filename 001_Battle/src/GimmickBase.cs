/*
 * Declares a class deriving from Gimmick that adds no members.
 */
using UnityEngine;
using LayoutEffect;

class GimmickBase : Gimmick
{
}
