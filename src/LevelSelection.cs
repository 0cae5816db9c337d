/*
 * Drives one numbered button on the level-select panel. setLevel copies a Levels.Level's unlock
 * and badge state into the label, lock icon, badge sprites and background. A click then either
 * starts that level or, if it is locked, asks PaymentSystem to buy the item "unlock_all_levels",
 * passing this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour {
    /// <summary>
    /// Only setLevel changes this flag, so before it runs the button acts as unlocked.
    /// </summary>
    private bool isLocked = false;
    public UILabel label;
    public UISprite speedBadge, parkingBadge, cleanBadge;
    public GameObject proBadge;
    public UISprite background;
    public GameObject lockSprite, badges;
    public string takenSprite, nottakenSprite;
    public Levels.Level lvl;
    public int levelNumber = 1;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnClick()
    {
        if (!isLocked)
        {
            // Levels.setLevel takes this 1-based number and indexes the list built by Levels.init,
            // so that list must already be filled.
            Levels.setLevel(levelNumber);
            Application.LoadLevel("pregame");
        }
        else
        {
            PaymentSystem.buyItem("unlock_all_levels", gameObject);
        }
    }
    /// <summary>
    /// Refreshes every button under LevelsPanel from the current list. Buttons are paired with
    /// entries by child order, not by levelNumber. Unlock state is re-read from PlayerPrefs through
    /// Level.Unlocked; this method does not change it.
    /// </summary>
    public void unlockAllLevels(){
        Debug.Log("unlockAllLevels event");
        List<Levels.Level> levels = Levels.getLevels();
        Debug.Log(levels.Count);
        LevelSelection[] buttons = GameObject.Find("LevelsPanel").GetComponentsInChildren<LevelSelection>();
        int i = 0;
        foreach (LevelSelection button in buttons)
        {
            button.setLevel(levels[i]);
            i++;
        }

    }

    public void setLevel(Levels.Level level) {
        lvl = level;
        // Pads single digits, so level 7 shows "07" and level 12 shows "12".
        if (levelNumber < 10)
        {
            label.text = "0" + levelNumber.ToString();
        }
        else
        {
            label.text = levelNumber.ToString();
        }
        if (level.Unlocked)
        {
            NGUITools.SetActive(lockSprite, false);
            NGUITools.SetActive(badges, true);
            if (level.CleanBadge)
            {
                cleanBadge.spriteName = "badge_clean_active";
            }
            else
            {
                cleanBadge.spriteName = "badge_clean_inactive";
            }
            if (level.ParkingBadge)
            {
                parkingBadge.spriteName = "badge_parking_active";
            }
            else
            {
                parkingBadge.spriteName = "badge_parking_inactive";
            }
            if (level.SpeedBadge)
            {
                speedBadge.spriteName = "badge_speed_active";
            }
            else
            {
                speedBadge.spriteName = "badge_speed_inactive";
            }
            // The pro badge and the gold background appear only when all three badges are earned.
            if (level.CleanBadge && level.ParkingBadge && level.SpeedBadge)
            {
                NGUITools.SetActive(proBadge, true);
                background.spriteName = "level_bttn_bg_gold";
            }
            else {
                NGUITools.SetActive(proBadge, false);
                background.spriteName = "level_bttn_bg";
            }

            isLocked = false;
        }
        else
        {
            NGUITools.SetActive(lockSprite, true);
            NGUITools.SetActive(badges, false);
            isLocked = true;
        }
    }
}
