/*
 * Shows the end-of-level victory panel and records the player's progress. Start reads the season
 * and level from the scene name and opens a storage session. It updates that level's best score or
 * newly passed bonuses, fills up to three bonus rows and slides the panel in. Outside free play it
 * reports stats before closing the session. The buttons then fade to the map, restart, or resume
 * free play by sliding the panel away and destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
   Displays level passing results: achievements, earned money, how much money we spent for rails and trains
   Also, saves player progression.
 */
public class VictoryDialog : MonoBehaviour
{
#pragma warning disable 0649
    public RectTransform rootTransform;
    public List<Text> title;
    public List<Text> finishButtonText;

    public Image icon1;
    public List<Text> text1;
    public Image icon2;
    public List<Text> text2;
    public Image icon3;
    public List<Text> text3;

    public Button continueButton;
#pragma warning restore 0649

    private void Start()
    {
        title.ForEach(l => l.text = Locale.Victory);
        finishButtonText.ForEach(l => l.text = Locale.Finish);

        // The scene name must have at least three underscore-separated parts with numbers in the
        // second and third; for example "X_2_5" gives seasonIndex 1 and levelIndex 4, both
        // zero-based.
        string[] parts = Application.loadedLevelName.Split('_');
        var seasonIndex = int.Parse(parts[1]) - 1;
        var levelIndex = int.Parse(parts[2]) - 1;

        // The session opened here stays open while level data and stats are changed, and is closed
        // by EndSession at the end of Start.
        Storage.StartSession();
        Storage.LevelData level = Storage.GetLevel(seasonIndex, levelIndex);
        The.Game.Paused = true;

        Image[] icons = { icon1, icon2, icon3 };
        var texts = new[] { text1, text2, text3 };

        int i = 0;
        // With no bonuses the floored money is the score. It replaces the stored score and sets
        // newScore only when strictly higher, so 1200.9 against a stored 1200 changes nothing.
        if (The.Game.LevelBonuses.Count == 0) {
            int score = Mathf.FloorToInt(The.Game.Money.Value);
            if (score > level.score) {
                level.score = score;
                level.newScore = true;
            }
        }
        else {
            // Each bonus fills the next row, passed ones in green and failed ones in red. A passed
            // bonus not yet in bonusesPassed is queued in newBonusesPassed.
            foreach (LevelBonus bonus in The.Game.LevelBonuses) {
                if (bonus.Passed) {
                    if (!level.bonusesPassed.Contains(bonus.Name)) {
                        level.newBonusesPassed.Add(bonus.Name);
                    }
                    icons[i].sprite = bonus.Icon;
                    texts[i].ForEach(l => {
                        l.text = bonus.BriefingMessage;
                        l.color = new Color(0.5058824f, 0.8745098f, 0.08235294f);
                    });
                }
                else {
                    icons[i].sprite = bonus.Icon;
                    texts[i].ForEach(l => {
                        l.text = bonus.BriefingMessage;
                        l.color = new Color(0.8f, 0.23137255f, 0.17254902f);
                    });
                }
                i++;
            }
        }

        // When no row was filled, the panel is shortened to a height of 360 so no empty space is
        // left for achievements.
        if (i == 0) { // no achievements
            Vector2 size = rootTransform.sizeDelta;
            size.y = 360f;
            rootTransform.sizeDelta = size;
        }
        level.OpenLevel();
        
        // Hides the rows from i onward; with two bonuses only the third row is hidden.
        for (; i < 3; i++) {
            icons[i].gameObject.SetActive(false);
            texts[i].ForEach(l => l.gameObject.SetActive(false));
        }

        // Continue button is available outside free play only
        continueButton.gameObject.SetActive(!The.Game.FreePlay);

        // Animate elements
        var shader = transform.FindChild("Shader").GetComponent<Image>();
        Color color0 = shader.color;
        Color color1 = new Color(0, 0, 0, 0);
        Vector3 pos0 = rootTransform.position;
        // The panel starts two screen heights below its place and rises over 0.5 seconds while the
        // shader fades in from transparent to its own color.
        Vector3 pos1 = rootTransform.position + Vector3.down * Screen.height * 2;
        rootTransform.position = pos1;
        Tweener.Start(0.5f, (p, info) => {
            shader.color = Color.Lerp(color1, color0, p);
            rootTransform.position = Vector3.Lerp(pos1, pos0, p);
        });

        UIRoot.instance.toolbar.Hide();
        The.Game.CameraLimiter.BecomeSpectator();

        if (!The.Game.FreePlay) {
            ProcessAchievements(seasonIndex);
        }
        Storage.EndSession();
    }

    public void FinishButtonClick()
    {
       UIRoot.instance.FadeOut(The.Game.ToMap);
    }

    public void RestartButtonClick()
    {
        UIRoot.instance.FadeOut(The.Game.Restart);
    }

    public void ContinueButtonClick()
    {
        The.Game.ContinueFreeplay();
        The.Game.CameraLimiter.BecomeControllable();
        UIRoot.instance.toolbar.Show();

        Color color0 = new Color(0, 0, 0, 0);
        var shader = transform.FindChild("Shader").GetComponent<Image>();
        Color color1 = shader.color;

        Vector3 pos0 = this.rootTransform.position;
        Vector3 pos1 = this.rootTransform.position + Vector3.down * Screen.height * 2;
       
        // Reverses the entry animation with a quadratic ease-in; on the last frame it restores the
        // configured pause state and destroys the dialog.
        Tweener.Start(0.5f, (p, info) => {
            shader.color = Color.Lerp(color1, color0, p);
            rootTransform.position = Vector3.Lerp(pos0, pos1, p);
            if (info.last) {
                The.Game.Paused = The.Game.Config.startOnPause;
                Destroy(gameObject);
            }
        }, Tweener.QuadEaseIn);
        
    }

    private void ProcessAchievements(int currentSeason)
    {
        // Freeplay stats:
        int stamps = 0;
        int currentSeasonNumber = 1;
        // Stamps count both stored and newly queued bonuses across every season. A season is
        // reported by its one-based number only when it has levels and all of them are passed.
        foreach (List<Storage.LevelData> season in Storage.Levels) {
            int passedLevels = 0;
            foreach (Storage.LevelData level in season) {
                stamps += level.bonusesPassed.Count;
                stamps += level.newBonusesPassed.Count;
                if (level.passed) {
                    passedLevels++;
                }
            }

            if (passedLevels == season.Count && passedLevels > 0) { // unlock season stats only when passed at least one level
                SteamStats.SeasonPassed(currentSeasonNumber);
            }
            currentSeasonNumber++;
        }

        // MaxRailsOnWonLevel
        SteamStats.MaxRailsOnWonLevel(The.Game.Rails.Count);

        // Collected stamps:
        SteamStats.StampsCollected(stamps);

        // First train
        if (The.Game.LastReceivedTrainIndex == 0) {
            SteamStats.FirstTrainWentLast();
        }

        // Destroy
        if (The.Game.Eraser.MaxDestroyedObjectPrice >= 100000) {
            SteamStats.Destroy100kAndWin();
        }

        // SpeedParts: How much time in seconds user were using x2 or x4 mode, part means percentage 0..1
        SteamStats.Speed2xPart(The.Game.Time2x / The.Game.LevelTime);
        SteamStats.Speed4xPart(The.Game.Time4x / The.Game.LevelTime);

        // NoPause
        if (!The.Game.WasPaused && currentSeason > 0) {
            SteamStats.NoPause();
        }

        // SimultaneousTrains: How much trains been driving at the same moment
        SteamStats.SimultaneousTrains(The.Game.MaxSimultaneousTrains);

        // Persists the stats once all of them have been reported for this win.
        SteamStats.Save();
    }
}
