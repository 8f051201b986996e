/*
 * Holds the designer-set lists of levels and tournaments behind static accessors, plus tournament
 * standings shared across races. The instance is stored in Start, so all and tournaments only work
 * after that. Because all sorts the level list by ascending rank in place, tournament indices and
 * menu selections refer to positions in that sorted order. TournamentStandings adds up scores per
 * vehicle and re-sorts best-first after each update.
 */
using UnityEngine;
using System.Collections.Generic;

public class Levels : MonoBehaviour
{
  public List<LevelData> levelData;
  public List<TournamentData> tournamentData;

  static Levels             instance;

  /// <summary>
  /// Orders levels by ascending rank, so a lower rank comes first; equal ranks compare as 0.
  /// </summary>
  internal class SortRank : IComparer<LevelData>
  {
    public int Compare(LevelData lhs, LevelData rhs)
    {
      if (lhs.rank != rhs.rank)
      {
        if (lhs.rank > rhs.rank)
          return 1;

        return -1;
      }
      return 0;
    }
  }
      
  // level data
  [System.Serializable]
  public class LevelData
  {
    /// <summary>
    /// Levels left at the default rank of 100 sort after any level given a smaller rank.
    /// </summary>
    public int                              rank = 100;
    public Texture2D                        mainMenuThumb;
    public Texture2D                        loadingScreenBackground;
    public Texture2D                        levelNameImageBig;
    public Texture2D                        levelNameImageSmall;
    public string                           screenID;
    public string                           levelName;
    Translator                              _translator;

    public string screenName
    {
      get { return translator.Translate(screenID); }
    }

    /// <summary>
    /// The translator for the "levels" set is fetched on first use and reused afterwards.
    /// </summary>
    Translator translator 
    {
      get
      {
        if (_translator == null)
          _translator = Languages.GetTranslator("levels");
        
        return _translator;
      }
    }
  }

  [System.Serializable]
  public class TournamentData
  {
    public Texture2D                        cupImage;
    public string                           cupNameID;
    public List<int>                        indices = new List<int>(2); // indices into levelDatas to represent round ordering
  }

  public class TournamentStandings
  {
    // Standings as last seen
    public List<Standing> standings = new List<Standing>();

    public class Standing
    {
      public VehicleIdentity id;
      public int totalScore;
      public int lastScore;
      public Texture2D icon;
      public Texture2D name;
      public bool player;

      public Standing(VehicleIdentity id, int score, Texture2D ic, Texture2D nm, bool isPlayer)
      {
        this.id = id;
        totalScore = score;
        lastScore = score;
        icon = ic;
        name = nm;
        player = isPlayer;
      }
    }

    /// <summary>
    /// Sorts descending by total score and breaks ties by the higher last score. Two totals of 10
    /// with last scores 4 and 6 put the entry with 6 first.
    /// </summary>
    static int CompareStandingsByScore(Standing a, Standing b)
    {
      int result = b.totalScore.CompareTo(a.totalScore);
      if (result != 0)
        return result;

      return b.lastScore.CompareTo(a.lastScore);
    }

    /// <summary>
    /// For a known vehicle, amount is added to its total and recorded as its last score. Otherwise
    /// a new entry starts with both set to amount, and only new entries take the icon, name and
    /// player flag. The list is re-sorted on every call.
    /// </summary>
    public void Score(VehicleIdentity id, int amount, Texture2D icon, Texture2D name, bool isPlayer)
    {
      bool added = false;
      foreach (Standing s in standings)
      {
        if (s.id == id)
        {
          added = true;
          s.totalScore += amount;
          s.lastScore = amount;
          break; 
        }
      }

      if (!added)
      {
        standings.Add(new Standing(id, amount, icon, name, isPlayer));
      }
      standings.Sort(CompareStandingsByScore);
    }

    public void Clear()
    {
      standings.Clear();
    }

    /// <summary>
    /// Returns null rather than throwing for an index outside 0..Count-1.
    /// </summary>
    public Standing GetByRank(int i)
    {
      if (i < 0 || standings.Count <= i)
        return null;

      return standings[i];
    }

    /// <summary>
    /// Linear search that returns -1 when the vehicle has no entry yet.
    /// </summary>
    public int GetRank(VehicleIdentity vi)
    {
      for (int i = 0; i < standings.Count; ++i)
      {
        if (standings[i].id == vi)
          return i;
      }
      return -1;
    }
  }

  /// <summary>
  /// Static so standings persist across scene loads; LevelSelect.Start clears it.
  /// </summary>
  public static TournamentStandings standings = new TournamentStandings();


  void Start()
  {
    instance = this;
  }
  
  // Get all levels
  static public List<LevelData> all
  {
    get
    {
      // Sorts the stored list itself on every read and returns that same list.
      instance.levelData.Sort(new SortRank());
      return instance.levelData;
    }
  }

  static public  List<TournamentData> tournaments
  {
    get { return instance.tournamentData; }
  }
}
