/*
 * An empty ModelObject subclass that adds no members of its own.
 */
using Battle;
using UnityEngine;

public class BattleModelBase : ModelObject
{

}
