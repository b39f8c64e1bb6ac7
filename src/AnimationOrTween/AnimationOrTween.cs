/*
 * Named values for tween playback: a direction that is signed (-1 reverse, 0 toggle, 1 forward),
 * when to disable a target after a direction finishes, how to treat disabled targets before
 * playing, and which UI event starts playback.
 */
namespace AnimationOrTween
{
   public enum Direction
   {
      Reverse = -1,
      Toggle = 0,
      Forward = 1,
   }

   public enum DisableCondition
   {
      DisableAfterReverse = -1,
      DoNotDisable = 0,
      DisableAfterForward = 1,
   }

   public enum EnableCondition
   {
      DoNothing = 0,
      EnableThenPlay = 1,
      IgnoreDisabledState = 2,
   }

   public enum Trigger
   {
      OnClick,
      OnHover,
      OnPress,
      OnHoverTrue,
      OnHoverFalse,
      OnPressTrue,
      OnPressFalse,
      OnActivate,
      OnActivateTrue,
      OnActivateFalse,
      OnDoubleClick,
      OnSelect,
      OnSelectTrue,
      OnSelectFalse,
   }
}
