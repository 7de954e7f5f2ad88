/*
 * Obstacle kinds for levels, plus separate enums listing the concrete variants for City, Desert,
 * WarZone, Space and Mars. Each of these enums starts with eNone at zero.
 */
using com.torvazo.domain.level;
namespace com.torvazo.domain.level.elements.obstacles {
    
    public enum ObstacleType {
        eNone,
        eJungleTree,
        ePrisoner,
        ePrison,
        eHealthPack,
        eSeparator,
        eDesertObstacle,
        eCityObstacle,
        eWarZoneObstacle,
        eSpaceObstacle,
        eMarsObstacle,
        eRadar
    }

    /// <summary>
    /// City variants: ten cars, fifteen buildings, one limousine and three grass kinds.
    /// </summary>
    public enum ObstacleCity {
        eNone,
        eCar1,
        eCar2,
        eCar3,
        eCar4,
        eCar5,
        eCar6,
        eCar7,
        eCar8,
        eCar9,
        eCar10,
        eBuilding1,
        eBuilding2,
        eBuilding3,
        eBuilding4,
        eBuilding5,
        eBuilding6,
        eBuilding7,
        eBuilding8,
        eBuilding9,
        eBuilding10,
        eBuilding11,
        eBuilding12,
        eBuilding13,
        eBuilding14,
        eBuilding15,
        eLimousine,
        eGrass1,
        eGrass2,
        eGrass3,
    }

    /// <summary>
    /// Desert variants include six numbered special stones beside the plain stone.
    /// </summary>
    public enum ObstacleDesert {
        eNone,
        eDesertTree,
        eBluePrint,
        eDesertStone,
        eDesertSpecialStone1,
        eDesertSpecialStone2,
        eDesertSpecialStone3,
        eDesertSpecialStone4,
        eDesertSpecialStone5,
        eDesertSpecialStone6
    }

    /// <summary>
    /// The name eTankDefence has value 2 here but 3 in ObstacleSpace, so the two are not
    /// interchangeable through a cast.
    /// </summary>
    public enum ObstacleWarZone {
        eNone,
        eMissileSilo,
        eTankDefence
    }

    public enum ObstacleSpace {
        eNone,
        eSpaceStation1,
        eSpaceStation2,
        eTankDefence
    }

    /// <summary>
    /// Mars reuses the two space-station names at the same values as in ObstacleSpace.
    /// </summary>
    public enum ObstacleMars {
        eNone,
        eSpaceStation1,
        eSpaceStation2
    }

}
