/*
 * Shows the medal grid, tinting each sprite by whether its AchievmentController entry is done;
 * this runs on Awake and on every call to Refresh. ShowMoreInfo switches the menu to the
 * single-medal view and fills in its name, terms and large sprite.
 */
using UnityEngine;

public class MedalController : MonoBehaviour
{
    public MenuController menuController;

    public tk2dSprite tankKilla;
    public tk2dSprite warmingUp;
    public tk2dSprite youreFired;
    public tk2dSprite medalOfHonour;
    public tk2dSprite choopperSuey;
    public tk2dSprite topGun;
    public tk2dSprite doctorDoom;
    public tk2dSprite iKilledRobot;
    public tk2dSprite lousyBoyfriend;
    public tk2dSprite killFrenzy;
    public tk2dSprite mvp;
    public tk2dSprite lordOfWar;
    public tk2dSprite norris;
    public tk2dSprite getSomeFreshAir;

    public tk2dSprite ultimateTank;
    public tk2dSprite advancedFighter;
    public tk2dSprite speedDemon;
    public tk2dSprite driveByKilla;
    public tk2dSprite hellOnEarth;
    public tk2dSprite fragmeister;

    public TextMesh nameMedal;
    public TextMesh infoMedal;

    public tk2dSprite medalSprite;

    void Awake()
    {
        Refresh();
    }

    /// <summary>
    /// Each medal sprite is paired with the achievement of the same name, so adding a medal needs a
    /// field, an inspector link and a line here.
    /// </summary>
    public void Refresh()
    {
        CheckMedal(_achievmentController.tankKilla, tankKilla);
        CheckMedal(_achievmentController.warmingUp, warmingUp);
        CheckMedal(_achievmentController.youreFired, youreFired);
        CheckMedal(_achievmentController.medalOfHonour, medalOfHonour);
        CheckMedal(_achievmentController.choopperSuey, choopperSuey);
        CheckMedal(_achievmentController.topGun, topGun);
        CheckMedal(_achievmentController.doctorDoom, doctorDoom);
        CheckMedal(_achievmentController.iKilledRobot, iKilledRobot);
        CheckMedal(_achievmentController.lousyBoyfriend, lousyBoyfriend);
        CheckMedal(_achievmentController.killFrenzy, killFrenzy);
        CheckMedal(_achievmentController.mvp, mvp);
        CheckMedal(_achievmentController.lordOfWar, lordOfWar);
        CheckMedal(_achievmentController.norris, norris);
        CheckMedal(_achievmentController.getSomeFreshAir, getSomeFreshAir);
        CheckMedal(_achievmentController.ultimateTank, ultimateTank);
        CheckMedal(_achievmentController.advancedFighter, advancedFighter);
        CheckMedal(_achievmentController.speedDemon, speedDemon);
        CheckMedal(_achievmentController.driveByKilla, driveByKilla);
        CheckMedal(_achievmentController.hellOnEarth, hellOnEarth);
        CheckMedal(_achievmentController.fragmeister, fragmeister);        
    }

    public void CheckMedal(AchievmentInfo info, tk2dSprite sprite)
    {
        if (info.done)
        {
            // Earned medals show in their own colors; unearned ones are drawn black at half
            // opacity.
            sprite.color = new Color(1, 1, 1, 1);
        }
        else
        {
            sprite.color = new Color(0, 0, 0, 0.5f);
        }
    }

    /// <summary>
    /// Read through the shared instance on each access, so Refresh sees current progress.
    /// </summary>
    private AchievmentController _achievmentController
    {
        get
        {
            return AchievmentController.instance;
        }
    }

    /// <summary>
    /// Sets the menu state to eMedalInfo and hides the medals grid before filling in the details.
    /// The same name is the key into achievmentByMedalName and, with "_big" appended, picks the
    /// large sprite, so medal "x" uses sprite "x_big". Both must exist for that name.
    /// </summary>
    public void ShowMoreInfo(string name)
    {
        menuController.currentState = MenuController.MenuState.eMedalInfo;
        menuController.medalInfo.SetActive(true);
        menuController.medalsMenu.SetActive(false);
        AchievmentInfo info = _achievmentController.achievmentByMedalName[name];
        nameMedal.text = info.nameAchievment;
        infoMedal.text = info.terms;
        medalSprite.SetSprite(name + "_big");
    }
}
