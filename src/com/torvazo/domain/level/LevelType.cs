/*
 * Location kinds; eNone gets no progress entry, and ProgressLevelInfo maps each other value to a
 * plist key.
 */
namespace com.torvazo.domain.level {

    public enum LevelType {
        eNone,
        eJungle,     
        eDesert,   
        eSnow,               
        eCity,
        eWarZone,
        eSpace,
        eMars
    }
}
