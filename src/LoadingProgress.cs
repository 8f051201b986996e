/*
 * Draws the loading text and a progress bar from the AdditiveSceneLoader found by the "Loader" tag
 * until that loader reports ready.
 */
using UnityEngine;

public class LoadingProgress : MonoBehaviour
{
  public Texture2D                          barFG;
  public Texture2D                          barBg;
  AdditiveSceneLoader additiveSceenLoader;

  void Start()
  {
    additiveSceenLoader = Hierarchy.GetComponentWithTag<AdditiveSceneLoader>("Loader");
  }

  void OnGUI()
  {
    if (!additiveSceenLoader.ready)
    {
      Master2D.Image("LOADINGTEXT");
      Master2D.Image("LOADINGBAR");
      Utils.SimpleStatBar(Master2D.Rectangle("LOADINGBAR_FG"), barFG, additiveSceenLoader.progress, Utils.DrainDirection.left);
    }
  }
}
