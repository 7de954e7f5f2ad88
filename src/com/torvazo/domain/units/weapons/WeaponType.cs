/*
 * Weapon kinds; unlike the other enums here, the first member, eMissile, is zero.
 */
namespace com.torvazo.domain.units.weapons {

    public enum WeaponType {
        eMissile,
        eShotgun,
        eDoubleMissile,
        eFlamethrower,
        eTripleMissile,
        eLaserCannon
    }

}
