/*
 * Empty subclass that exposes Battle.Bullet under a global-namespace name.
 */
using UnityEngine;

public class BattleBullet : Battle.Bullet
{
}
