/*
 * Applies the Rodin font setting to this object through whichever of the two managers exists, then
 * removes itself. If there is no child UILabel, it skips the font step.
 */
using UnityEngine;
using UIMgr;
using brivovio;

namespace composeScene
{
  public class ComposeLabelSetter : TBmonoBehaviour
  {
    private void Start()
    {
      UILabel label_sotwar = gameObject.GetComponentInChildren<UILabel>();
      if (label_sotwar == null)
      {
        return;
      }

      if (AttractInput.AttractUserInput.Singleton != null)
      {
        AttractInput.AttractUserInput.Singleton.SettingRodinFont(gameObject);
      }
      if ( BattleUIManager.Instance != null )
      {
        BattleUIManager.Instance.SettingRodinFont(gameObject);
      }


    }

    void Update()
    {
      // Removes only this component, not the GameObject, on the first frame after Start.
      Destroy(this);
    }
  }
}
