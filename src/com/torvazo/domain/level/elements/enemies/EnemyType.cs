/*
 * Enumerates enemy kinds, with eNone at zero. Values are positional, so inserting a member shifts
 * every later number wherever these values are stored as integers.
 */
using com.torvazo.domain.level;
namespace com.torvazo.domain.level.elements.enemies {
    public enum EnemyType {
        eNone,
        eSoldier,               
        eQuadbike,              
        eMountedCannon,    
        eRobot,                 
        eHelicopter,
        eTank1,
        eTank2,
        eTank3,
        eTank4,
        eTank5,
        eTank6,
        eTank7,
        eTank8,
        eTank9,
        eTank10,
        eStandSold,
        eStandHeli,
        eAlien,
        eJet,
        eLimoSoldier,
        eLimoStandSold,
        eLimoBike,
        eLimoTank2,
        eLimoTank3,
        eLimoRobot
    }

}
