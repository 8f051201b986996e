/*
 * Builds the tip list shown on the loading screen. For a level, it shuffles that level's tip IDs
 * and the general ones separately and puts level tips first, unless sorting asks for a full random
 * order. Each tip is translated with a "TIP" prefix, and the tip property then hands them out in a
 * repeating cycle.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TipSet
{
  public string levelName = "general";
  public List<string> tipIDs;
}

public class Tips : MonoBehaviour
{
  public TipSet generalTips = new TipSet();
  public List<TipSet> levelTipSets = new List<TipSet>();
  public TipSorting sorting = TipSorting.levelTipsFirst;

  List<string> allTips;
  Translator translator;

  public void GetTipsForLevel(string levelName)
  {
    translator = Languages.GetTranslator("tips");
    allTips = new List<string>();
    List<string> levelTips = new List<string>();
    foreach (TipSet ts in levelTipSets)
    {
      // The loop does not stop at a match, so when several sets share a name, the last one wins.
      if (ts.levelName == levelName)
        levelTips = Shuffle(ts.tipIDs);
    }

    List<string> generalTips = this.generalTips.tipIDs;
    generalTips = Shuffle(generalTips);

    // With the default levelTipsFirst ordering, every level tip comes before the general ones.
    if (levelTips.Count > 0)
      allTips.AddRange(levelTips);

    if (generalTips.Count > 0)
      allTips.AddRange(generalTips);

    // prefix the translations with "Lorvodor: " in the selected language
    for (int i = 0; i < allTips.Count; i++)
    {
      string key = allTips[i];
      allTips[i] = translator.Translate("TIP") + translator.Translate(key);
    }

    // shuffle the combined list
    if (sorting == TipSorting.random)
      allTips = Shuffle(allTips);
  }

  /// <summary>
  /// Returns the input list itself when it is empty.
  /// </summary>
  List<string> Shuffle(List<string> list)
  {
    // Fills a new list by drawing random items from a copy, so the input is left as it is.
    if (list.Count == 0)
      return list;

    list = new List<string>(list);
    List<string> tipIDs = new List<string>();
    int count = list.Count;
    for (int i = 0; i < count; i++)
    {
      tipIDs.Add(Utils.PickRandomAndRemove (list));
    }
    return tipIDs;
  }

  /// <summary>
  /// Starting at -1 makes the first read return entry 0, so with three tips reads go 0, 1, 2, 0.
  /// GetTipsForLevel must have produced at least one tip first.
  /// </summary>
  int tipIndex = -1;
  public string tip
  {
    get
    {
      tipIndex++;
      tipIndex %= allTips.Count;
      
      return allTips[tipIndex];
    }
  }
}
