/*
 * Declares a weapon manager that adds nothing to the WeaponManager base.
 */
using UnityEngine;

public class GiantBuddhaWeaponManager : WeaponManager
{
}
