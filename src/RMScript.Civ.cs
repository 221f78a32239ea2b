public partial class RMScript : RandomMap
{
   /// <summary>
   /// The code of each civ, by civ number from 1: a civ's proto units are named with its code, a
   /// category and a name, such as Gr_Bldg_Fortress.
   /// </summary>
   private readonly string[] m_CivCodes = { "Gr", "Qa", "Vy", "Xe", "Wo", "Ky" };

   /// <summary>
   /// The wall pieces that every civ builds, by the name that follows its code and category.
   /// </summary>
   private readonly string[] m_WallPieces = { "WallConnector", "WallShort", "WallMedium", "WallLong", "WallGate" };

   private string UtilsCH_GetCivCode(int civ)
   {
      return m_CivCodes[civ - 1];
   }

   private string UtilsCH_GetFortress(int civ)
   {
      return UtilsCH_GetCivCode(civ) + "_Bldg_Fortress";
   }

   private string UtilsCH_GetHouse(int civ)
   {
      return UtilsCH_GetCivCode(civ) + "_Bldg_House";
   }

   private string UtilsCH_GetScout(int civ)
   {
      return UtilsCH_GetCivCode(civ) + "_Cavalry_Scout";
   }

   /// <summary>
   /// Replaces each wall piece of civ 1, the civ of the scenario's objects, with the civ's own
   /// piece, so that the walls match the civ drawn.
   /// </summary>
   private void UtilsCH_ForceWallsToMatchPlayerCiv(int civ)
   {
      foreach (string piece in m_WallPieces)
      {
         AddObjectReplacement(UtilsCH_GetCivCode(1) + "_Bldg_" + piece, UtilsCH_GetCivCode(civ) + "_Bldg_" + piece);
      }
   }

   /// <summary>
   /// The civ's unit of the given class and role; npc asks for its NPC_ form, the form in which
   /// the quest holds its own units.
   /// </summary>
   private string UtilsCH_GetCivUnitByClassAndRole(int civ, UnitClassType unitClass, UnitRoleType role, bool npc)
   {
      string unit = UtilsCH_GetCivCode(civ) + "_" + unitClass + "_" + role;
      return npc ? "NPC_" + unit : unit;
   }
}

public enum UnitClassType
{
   Infantry,
   Siege,
}

public enum UnitRoleType
{
   AntiCavalry,
   AntiInfantry,
   Ram,
   Trebuchet,
}
