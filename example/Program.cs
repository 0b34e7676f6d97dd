// The start: plays a level of the data file (the first argument, 1 by default) as a player would,
// through the game's own loading, and prints what happens.
using System;
using UnityEngine;

// The engine and its prefabs come first; the player's data and the chosen level are set on top of
// them.
World.Setup();
GDEUserDataData user = Main.Sington().GetUserData();
// int.Parse throws on a first argument that is not a whole number.
user.nowlevel = args.Length > 0 ? int.Parse(args[0]) : 1;
// Kept so a win can print the money before and after the reward.
int moneyBefore = user.money;
Loading.LoadGameLevel();
Player player = new Player();
CarParkGameRule rule = null;
// The previous frame's load, delivery and shown-bin count, so each rise is printed once, on the
// frame it happens.
float load = 0, delivered = 0, nextClock = 0;
int shown = 0;
// Ten minutes of play at most, 12000 steps of 0.05 s, before giving up with code 2.
for (float played = 0; played < 600; played += World.Step)
{
    World.Run(World.Step, player);
    // The header prints once, when a rule with a truck first appears.
    if (rule == null && (rule = World.Rule) != null && rule.userCar != null)
    {
        Console.WriteLine("Level {0} in the {1} scene, car {2}, time {3:F0} s", rule.level, Application.loadedLevelName, user.nowcar, rule.time);
    }
    if (rule == null || rule.userCar == null)
    {
        // Dropping a rule without a truck makes the lookup and the header repeat for the next
        // rule.
        rule = null;
        continue;
    }
    MissionInfo mission = rule.levelMissionInfo;
    // One clock line per 10 s of play time.
    if (played >= nextClock)
    {
        Console.WriteLine("Clock {0}, {1}", rule.uiCtrl.gameTimeText.text, rule.uiCtrl.carSpeedText.text);
        nextClock += 10;
    }
    if (mission.trashmasterCurrentTrashWeightValue > load)
    {
        Console.WriteLine("Bin collected: load {0} of {1}", mission.trashmasterCurrentTrashWeightValue, mission.trashmasterFullCapacityValue);
    }
    if (mission.missionCurrentValue > delivered)
    {
        Console.WriteLine("Unloaded at the plant: {0} delivered", mission.missionCurrentValue);
    }
    if (rule.levelTrashcanCreator.showedTrashcanInfo.Count > shown)
    {
        Console.WriteLine("Wave {0} shown: {1} bins", rule.levelTrashcanCreator.currentShowWaveIndex, rule.levelTrashcanCreator.showedTrashcanInfo.Count - shown);
    }
    load = mission.trashmasterCurrentTrashWeightValue;
    delivered = mission.missionCurrentValue;
    shown = rule.levelTrashcanCreator.showedTrashcanInfo.Count;
    if (rule.uiCtrl.win.activeSelf)
    {
        Console.WriteLine("Win: {0} stars, money {1} -> {2}", Main.Sington().GetNowLevelData(rule.level).nowStars, moneyBefore, user.money);
        // The exit code tells the outcome: 0 for a win, 1 for a fail panel, 2 when time runs out.
        return 0;
    }
    if (rule.uiCtrl.fail.activeSelf)
    {
        Console.WriteLine("{0} The fail panel is open.", rule.uiCtrl.infoText.text);
        return 1;
    }
}
return 2;
