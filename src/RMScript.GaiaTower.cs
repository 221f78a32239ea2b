using System;

public partial class RMScript : RandomMap
{
   /// <summary>
   /// Holds the player's level, from the map variable playerLevel, between the starting and the
   /// maximum level, and stores its tier in the map variable named by _gtPlayerTier.
   /// </summary>
   private void UtilsGT_PreInit()
   {
      int playerLevel = int.Parse(VariableGet("playerLevel", _gtStartingPlayerLevel.ToString()));
      playerLevel = Math.Clamp(playerLevel, _gtStartingPlayerLevel, _gtMaxPlayerLevel);
      VariableSet(_gtPlayerTier, ((playerLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier).ToString());
   }

   /// <summary>
   /// Creates a trigger that gives the gaia player's nugget guardians the hit points and damage
   /// of the player's tier.
   /// </summary>
   private void UtilsGT_Init()
   {
      string nuggetType = "LogicalTypeNugget";
      int tier = int.Parse(VariableGet(_gtPlayerTier, "0"));
      CreateTrigger("GT_NuggetTier" + _gtCurrentTrackingIndex++, true, true);
      TriggerEffect_ModifyProtounit(0, nuggetType, ModifyProtoUnitFields.Hitpoints, _gtNuggetHp[tier]);
      TriggerEffect_ModifyProtounit(0, nuggetType, ModifyProtoUnitFields.MeleeDamage, _gtNuggetMeleeDps[tier]);
      TriggerEffect_ModifyProtounit(0, nuggetType, ModifyProtoUnitFields.RangedDamage, _gtNuggetRangedDps[tier]);
   }
}
