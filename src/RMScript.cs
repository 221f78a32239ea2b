/*
 * Builds a map from a named scenario: Main loads the scenario, paints base terrain through
 * FinishMapVisuals, then places a player-1 start group, a siege unit that a trigger hands to
 * player 1, rams, and infantry groups at fixed meter coordinates, and adds triggers that change
 * unit stats. The remaining private helpers each configure one or more Area objects and then build
 * them, for water bodies, rivers with shallows, islands, oases and jittered paths. Main must run
 * the scenario load and terrain steps before any object placement, and it returns early, with
 * nothing built, when the scenario variable is empty.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
   public Dictionary<string, TerrainData> terrainList = new Dictionary<string,TerrainData>();
   public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType,AnimalCollective>();
   private Class playerGroupingClass = new Class("player Grouping");
   private string m_PopupTextResourceBonus = "{61954}";
   private int m_CurrentCTTriggerIndex = 1001;
   private int m_CurrentCHTriggerIndex = 1001;
   private int m_TechStatusActive = 2;
   private int m_TechStatusObtainable = 1;
   /// <summary>
   /// Eight entries; each index lines up with the same row in the three 8x3 age tables below, so
   /// their row counts must be kept equal.
   /// </summary>
   private int[] m_TechData_Start = { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
   private int[,] m_TechData_Age = { { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 }, { 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 } };
   private int[,] m_TechData_ChampionAge = { { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 }, { 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 } };
   /// <summary>
   /// Rows of -1 mark entries that have no value in this table; only two rows hold real numbers.
   /// </summary>
   private int[,] m_TechData_DummyAge = { { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }, { 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };
   private int _gtCurrentTrackingIndex = 1001;
   private readonly int _gtLevelsPerTier = 5;
   private readonly int _gtMaxPlayerLevel = 40;
   /// <summary>
   /// The three nugget arrays are parallel with five entries each, so one index reads matching hit
   /// point, melee and ranged values.
   /// </summary>
   private readonly float[] _gtNuggetHp = { 150.0f, 180.0f, 225.0f, 450.0f, 700.0f };
   private readonly float[] _gtNuggetMeleeDps = { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
   private readonly float[] _gtNuggetRangedDps = { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };
   private readonly string _gtPlayerTier = "GT_PlayerTier";
   private readonly int _gtStartingPlayerLevel = 20;
   /// <summary>
   /// Builds desiredWaterCount separate areas named waterName plus the loop index, for example
   /// "Lake0", "Lake1"; a count of zero or less builds nothing. Every area receives the same
   /// Constraint instances.
   /// </summary>
   private void createWaterType(List<Constraint> constraints, string waterName, int desiredWaterCount, float minFraction, float maxFraction, string waterTypeName, float height, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, float coherence, int smoothDistance, float xLocFraction, float zLocFraction)
   {
      for (int i = 0; i < desiredWaterCount; i++)
      {
         Area waterArea = new Area(waterName + i);
         waterArea.SetSize(minFraction, maxFraction);

         // Force any terrain to this via land type constraints and desired height.
         waterArea.SetWaterType(waterTypeName);
         waterArea.SetBaseHeight(height);
         waterArea.SetMinBlobs(minBlobs);
         waterArea.SetMaxBlobs(maxBlobs);
         waterArea.SetMinBlobDistance(minBlobDistance);
         waterArea.SetMaxBlobDistance(maxBlobDistance);
         // Both fractions must be non-negative to pin the location, so passing a negative value
         // for either one leaves placement to the area system.
         if (xLocFraction >= 0.0f && zLocFraction >= 0.0f)
         {
            waterArea.SetLocation(xLocFraction, zLocFraction);
         }
         waterArea.SetCoherence(coherence);
         waterArea.SetSmoothDistance(smoothDistance);
         waterArea.SetWarnFailure(false);

         // Add constraints.
         if (constraints != null)
         {
            foreach (Constraint c in constraints)
            {
               waterArea.AddConstraint(c);
            }
         }

         // Build it.
         waterArea.Build();
      }
   }

   /// <summary>
   /// Blob counts are fixed at zero, so the river's shape comes from the influence segments rather
   /// than from scattered blobs; the location rule is the same as in createWaterType.
   /// </summary>
   private void createRiver(List<Constraint> constraints, string waterName,
      float minFraction, float maxFraction, string waterTypeName,
      float height, float coherence, int smoothDistance, float xLocFraction,
      float zLocFraction, List<InfluenceSegment> riverSegments,
      List<InfluenceSegment> shallowSegments, float shallowHeight)
   {
      Area waterArea = new Area(waterName);
      waterArea.SetSize(minFraction, maxFraction);
      waterArea.SetWaterType(waterTypeName);
      waterArea.SetBaseHeight(height);
      waterArea.SetMinBlobs(0);
      waterArea.SetMaxBlobs(0);
      waterArea.SetMinBlobDistance(5.0f);
      waterArea.SetMaxBlobDistance(10.0f);
      if (xLocFraction >= 0.0f && zLocFraction >= 0.0f)
         waterArea.SetLocation(xLocFraction, zLocFraction);
      waterArea.SetCoherence(coherence);
      waterArea.SetSmoothDistance(smoothDistance);
      waterArea.SetWarnFailure(false);

      // Burn in river segments.
      if (riverSegments != null)
      {
         foreach (InfluenceSegment segment in riverSegments)
         {
            waterArea.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
         }
      }

      // Add constraints.
      if (constraints != null)
      {
         foreach (Constraint c in constraints)
         {
            waterArea.AddConstraint(c);
         }
      }

      // Build it.
      waterArea.Build();

      // Add shallow spots.
      if (shallowSegments != null)
      {
         int shallowSpotIndex = 0;
         foreach (InfluenceSegment segment in shallowSegments)
         {
            createShallow(waterName + " Shallow" + shallowSpotIndex++, 0.035f, 0.045f, 0.9f, shallowHeight, segment);
         }
      }
   }

   /// <summary>
   /// Sets a raised crossing over one segment, centred on the segment's first endpoint with a size
   /// between 0.035 and 0.045 of the map, and adds it to mClassHill.
   /// </summary>
   private void createShallow(string shallowName, float minFraction, float maxFraction, float coherence, float height, InfluenceSegment segment)
   {
      Area shallowArea = new Area(shallowName);
      shallowArea.SetSize(minFraction, maxFraction);
      shallowArea.SetCoherence(coherence);
      shallowArea.SetSmoothDistance(5);
      shallowArea.SetLocation(segment.xFraction1, segment.zFraction1);

      // Force any terrain to this via land type constraints and desired height.
      shallowArea.SetBaseHeight(height);
      shallowArea.SetElevationType(ElevationType.ELEVATION_NONE);
      shallowArea.SetElevationEdgeFalloffDist(10.0f);
      // With relative elevation, the height argument is used as an offset and not as an absolute
      // level; the 10.0 edge falloff and a height blend of 2 soften the change at the border.
      shallowArea.SetElevationRelative(true);
      shallowArea.SetHeightBlend(2);
      shallowArea.SetWarnFailure(false);

      // Make an config entry for the segment, ignore blobs.
      shallowArea.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);

      shallowArea.AddToClass(mClassHill);

      // Build it.
      shallowArea.Build();
   }

   /// <summary>
   /// Sets up desiredIslandCount areas with shared height, mix, noise, influence and constraint
   /// settings. buildSettings decides when they are built: one at a time inside the loop, or all
   /// together at the end.
   /// </summary>
   private void createIslands(List<Constraint> constraints, string islandName, int desiredIslandCount, float minFraction, float maxFraction,
      float baseHeight, string mixName, float coherence, int smoothDistance, int heightBlend, ElevationType elevationType, float noiseFreq,
      int noiseOctaves, float noisePersistence, float noiseVariation, float noiseBias, float xLocFraction, float zLocFraction,
      List<InfluencePoint> influencePoints, List<InfluenceSegment> influenceSegments, buildTerrainSettings buildSettings)
   {
      // Counts consecutive Build failures in individual mode; a success resets it to zero, so only
      // an unbroken run of failures matters.
      int failuresInARow = 0;
      for (int i = 0; i < desiredIslandCount; i++)
      {
         Area islandArea = new Area(islandName + i);
         islandArea.SetSize(minFraction, maxFraction);
         islandArea.SetBaseHeight(baseHeight);
         islandArea.SetMix(mixName);
         if (xLocFraction >= 0.0f && zLocFraction >= 0.0f)
         {
            islandArea.SetLocation(xLocFraction, zLocFraction);
         }
         islandArea.SetElevationType(elevationType);
         islandArea.SetElevationNoiseParams(noiseFreq, noiseOctaves, noisePersistence, noiseVariation, noiseBias);
         islandArea.SetCoherence(coherence);
         islandArea.SetSmoothDistance(smoothDistance);
         islandArea.AddToClass(mClassIsland);
         islandArea.SetHeightBlend(heightBlend);

         // Add influence points.
         if (influencePoints != null)
         {
            foreach (InfluencePoint point in influencePoints)
            {
               islandArea.AddInfluencePoint(point.xFraction, point.zFraction);
            }
         }

         // Add segments
         if (influenceSegments != null)
         {
            foreach (InfluenceSegment segment in influenceSegments)
            {
               islandArea.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
            }
         }

         // Add constraints.
         if (constraints != null)
         {
            foreach (Constraint c in constraints)
            {
               islandArea.AddConstraint(c);
            }
         }

         // Build it.
         if (buildSettings == buildTerrainSettings.eBuildIndividual)
         {
            if (islandArea.Build() == false)
            {
               failuresInARow++;
               if (failuresInARow < 5)
                  continue;
               break;
            }
            else
            {
               failuresInARow = 0;
            }
         }
      }
      // In eBuildAllAreas mode the loop above never calls Build, so every island created here is
      // built together by this one call. Any other setting builds no island in this method.
      if (buildSettings == buildTerrainSettings.eBuildAllAreas)
         BuildAllAreas();
   }

   /// <summary>
   /// Min and max fractions are the same value, so both water and forest have a fixed size. Both
   /// use the same location, so the water sits inside the forest ring when a location is given. The
   /// water gets a fresh empty constraint list, while forestConstraints apply only to the forest.
   /// </summary>
   private void createOasis(List<Constraint> forestConstraints, string oasisName, float forestFraction, float waterFraction, string forestType, string waterType, float xLocFraction, float zLocFraction)
   {
      createWaterType(new List<Constraint>(), oasisName + " Water", 1, waterFraction, waterFraction, waterType, -2.0f, 3, 5, 10.0f, 30.0f, 0.5f, 25, xLocFraction, zLocFraction);
      createForest(forestConstraints, oasisName + " Forest", 1, forestFraction, forestFraction, forestType, 0.25f, 0.5f, 0.0f, 1, 1, 5.0f, 20.0f, 0.8f, 4, xLocFraction, zLocFraction, true, 4.0f, true);
   }

   /// <summary>
   /// Splits each leg between consecutive waypoints into short segments, moves every segment
   /// endpoint by a random offset of up to ±randomness, and builds one small path area per segment.
   /// A list with fewer than two waypoints builds nothing.
   /// </summary>
   private void createPath(List<InfluencePoint> waypoints, int pointsPerWaypoint, string name,
      string pathTexture, float minSize, float maxSize, float coherence, int smoothDistance, float randomness)
   {
      // The step along one leg as a fraction of it; for example, pointsPerWaypoint = 4 gives 0.25.
      float interval = 1.0f / pointsPerWaypoint;
      for (int i = 0; i < waypoints.Count - 1; i++)
      {
         InfluenceSegment mainSegment = new InfluenceSegment(waypoints[i].xFraction, waypoints[i].zFraction, waypoints[i + 1].xFraction, waypoints[i + 1].zFraction);
         // j runs up to pointsPerWaypoint - 2. With 4 points per waypoint the sub-segments span 0
         // to 0.25, 0.25 to 0.5 and 0.5 to 0.75 of the leg.
         for (int j = 0; j < pointsPerWaypoint - 1; j++)
         {
            float xFraction0, xFraction1;
            float z0, z1;
            mainSegment.GetPoint(interval * j, out xFraction0, out z0);
            mainSegment.GetPoint(interval * (j + 1), out xFraction1, out z1);
            // Each of the four coordinates is offset independently, so neighbouring sub-segments
            // need not share an endpoint and the path looks ragged.
            InfluenceSegment scatteredSegment = new InfluenceSegment(xFraction0 + RandomMap.RandFloat(-randomness, randomness), z0 + RandomMap.RandFloat(-randomness, randomness),
               xFraction1 + RandomMap.RandFloat(-randomness, randomness), z1 + RandomMap.RandFloat(-randomness, randomness));

            float xFraction, z;
            // The area is centred on the midpoint of the offset segment, so the segment stretches
            // it evenly in both directions.
            scatteredSegment.GetMidpoint(out xFraction, out z);
            Area pathArea = new Area(name + i.ToString() + j.ToString());
            pathArea.SetCoherence(coherence);
            pathArea.SetLocation(xFraction, z);
            pathArea.AddInfluenceSegment(scatteredSegment.xFraction1, scatteredSegment.zFraction1, scatteredSegment.xFraction2, scatteredSegment.zFraction2);
            pathArea.SetSize(minSize, maxSize);
            pathArea.SetTerrainType(pathTexture);
            pathArea.SetWarnFailure(false);
            // Zero blobs and zero blob distance keep the area tied to the single segment.
            pathArea.SetBlobParams(0, 0, 0.0f, 0.0f);
            pathArea.SetSmoothDistance(smoothDistance);
            pathArea.AddToClass(mClassPath);
            pathArea.Build();
         }
      }
   }

   public override void Main()
   {
	  //Hack to leverage new gaia tower health formula
   	  UtilsGT_PreInit();
	  
      SetStatusText("", 0.01f);
      // Object placements below are given in meters and converted with XMetersToFraction, so they
      // depend on the size set here.
      SetMapSize(300, 300);

      // The random civ choice drives every later UtilsCH lookup, the object replacements, and most
      // PlaceAtLoc calls, so units, fortress and walls all come from the same civ.
      int playerCivTemplate = RandInt(2, 6);
      int playerTemplate = 7;
      int smallGroupUnits = 25;
      int mediumGroupUnits = 15;

      AddObjectReplacement("Gr_Bldg_Fortress", UtilsCH_GetFortress(playerCivTemplate));// NOTE - Greek fortress isn't defined unless we're greek
      AddObjectReplacement("Gr_Bldg_House", UtilsCH_GetHouse(playerCivTemplate));
      UtilsCH_ForceWallsToMatchPlayerCiv(playerCivTemplate);

      // Read the scenario name from the variable and initialize the map using the scenario.
      string scenarioName = VariableGet("scenarioFile", "");
      // Returns before any terrain or objects exist, so the map is left empty apart from the
      // failure status.
      if (string.IsNullOrEmpty(scenarioName))
      {
         SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
         return;
      }

      // Random terrain is picked before the scenario is loaded; FinishMapVisuals then paints over
      // it, and createRandomMapClasses runs before any placement below that uses mClassPlayer or
      // mQuestTargetClass.
      GetRandomTerrain(true, null);
      InitializeFromScenario(scenarioName);
      SetSkipBeautify(false);
      FinishMapVisuals();
      createRandomMapClasses();

      // Model placement data
      List<Vector<float>> ramPlacements = new List<Vector<float>>();
      ramPlacements.Add(new Vector<float>(365, 363));
      ramPlacements.Add(new Vector<float>(365, 208));
      ramPlacements.Add(new Vector<float>(248, 217));
      ramPlacements.Add(new Vector<float>(252, 14));
      ramPlacements.Add(new Vector<float>(105, 370));
      ramPlacements.Add(new Vector<float>(317, 117));

      List<Vector<float>> smallGroupPlacements = new List<Vector<float>>();
      smallGroupPlacements.Add(new Vector<float>(40, 140));
      smallGroupPlacements.Add(new Vector<float>(82, 149));
      smallGroupPlacements.Add(new Vector<float>(65, 225));
      smallGroupPlacements.Add(new Vector<float>(76, 312));
      smallGroupPlacements.Add(new Vector<float>(116, 309));
      smallGroupPlacements.Add(new Vector<float>(66, 373));
      smallGroupPlacements.Add(new Vector<float>(155, 334));
      smallGroupPlacements.Add(new Vector<float>(164, 308));
      smallGroupPlacements.Add(new Vector<float>(210, 328));
      smallGroupPlacements.Add(new Vector<float>(226, 342));
      smallGroupPlacements.Add(new Vector<float>(217, 298));
      smallGroupPlacements.Add(new Vector<float>(250, 301));
      smallGroupPlacements.Add(new Vector<float>(281, 338));
      smallGroupPlacements.Add(new Vector<float>(285, 299));
      smallGroupPlacements.Add(new Vector<float>(341, 316));
      smallGroupPlacements.Add(new Vector<float>(334, 274));
      smallGroupPlacements.Add(new Vector<float>(316, 237));
      smallGroupPlacements.Add(new Vector<float>(370, 258));
      smallGroupPlacements.Add(new Vector<float>(353, 105));
      smallGroupPlacements.Add(new Vector<float>(376, 070));
      smallGroupPlacements.Add(new Vector<float>(329, 060));
      smallGroupPlacements.Add(new Vector<float>(099, 025));
      smallGroupPlacements.Add(new Vector<float>(257, 142));
      smallGroupPlacements.Add(new Vector<float>(227, 154));
      smallGroupPlacements.Add(new Vector<float>(190, 160));
      smallGroupPlacements.Add(new Vector<float>(146, 143));
      smallGroupPlacements.Add(new Vector<float>(135, 076));
      smallGroupPlacements.Add(new Vector<float>(230, 052));
      smallGroupPlacements.Add(new Vector<float>(220, 103));
      smallGroupPlacements.Add(new Vector<float>(171, 57));
      smallGroupPlacements.Add(new Vector<float>(277, 206));

      // Candidates are removed as they are used. With mediumGroupUnits at 15 and 19 entries here,
      // 4 spots stay empty on each run.
      List<Vector<float>> mediumGroupPlacements = new List<Vector<float>>();
      mediumGroupPlacements.Add(new Vector<float>(010, 180));
      mediumGroupPlacements.Add(new Vector<float>(012, 266));
      mediumGroupPlacements.Add(new Vector<float>(116, 245));
      mediumGroupPlacements.Add(new Vector<float>(040, 360));
      mediumGroupPlacements.Add(new Vector<float>(127, 367));
      mediumGroupPlacements.Add(new Vector<float>(183, 276));
      mediumGroupPlacements.Add(new Vector<float>(293, 371));
      mediumGroupPlacements.Add(new Vector<float>(243, 384));
      mediumGroupPlacements.Add(new Vector<float>(368, 145));
      mediumGroupPlacements.Add(new Vector<float>(360, 015));
      mediumGroupPlacements.Add(new Vector<float>(325, 011));
      mediumGroupPlacements.Add(new Vector<float>(294, 081));
      mediumGroupPlacements.Add(new Vector<float>(288, 123));
      mediumGroupPlacements.Add(new Vector<float>(168, 182));
      mediumGroupPlacements.Add(new Vector<float>(200, 212));
      mediumGroupPlacements.Add(new Vector<float>(147, 025));
      mediumGroupPlacements.Add(new Vector<float>(188, 117));
      mediumGroupPlacements.Add(new Vector<float>(187, 012));
      mediumGroupPlacements.Add(new Vector<float>(312, 306));

      // Place firstGroup
      ObjectDef player1Start = new ObjectDef("player1Start");
      // Ten healers in a 4.0 spread plus two scouts form player 1's start, placed once at (39, 50)
      // meters.
      player1Start.AddItem("NPC_MercenaryHealer", 10, 4.0f);
      player1Start.AddItem(UtilsCH_GetScout(1), 2, 5.0f);
      player1Start.AddToClass(mClassPlayer);
      player1Start.PlaceAtLoc(1, XMetersToFraction(39.0f), ZMetersToFraction(50.0f), 1);

      // Place Palintonon
      ObjectDef palintonon = new ObjectDef("palintonon");
      palintonon.AddItem(UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Siege, UnitRoleType.Trebuchet, true), 1, 0.0f);
      // Zero min and max distance put the unit exactly on the given spot.
      palintonon.SetMinDistance(0.0f);
      palintonon.SetMaxDistance(0.0f);
      // PlaceAtLoc returns how many were placed. The trigger is made only when that count is 1,
      // because GetUnitPlaced(0) supplies the unit ID the convert effect needs.
      if (palintonon.PlaceAtLoc(playerTemplate, XMetersToFraction(301), ZMetersToFraction(172), 1) == 1)
      {
         int PalintononID = palintonon.GetUnitPlaced(0);
         CreateTrigger("convertPalintonon", true, false, false, 3, false, true); // Convert W33 near Palintonon
         // Both conditions check player 1 units within 20 of (301, 172): one for the victory-type
         // logical group and one for scouts. The effect then gives the placed siege unit to player
         // 1.
         TriggerCondition_UnitsInAreaOfPosition(GetTriggerLocationString(301, 172), 1, "LogicalTypeNeededForVictory", 20, ">=", 1);
         TriggerCondition_UnitsInAreaOfPosition(GetTriggerLocationString(301, 172), 1, "LogicalTypeScout", 20, ">=", 1);
         TriggerEffect_Convert(PalintononID, 1);
      }

      // The speed change targets player 1's prototype, which is the owner the siege unit has after
      // conversion.
      CreateTrigger("buffPalintononSpeed", true, true);
      TriggerEffect_ModifyProtounit(1, UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Siege, UnitRoleType.Trebuchet, true), ModifyProtoUnitFields.Speed, 1.5f);// 1.5 fewd speed for Palintonon

      // Place ramGroup
      ObjectDef ramGroup = new ObjectDef("ramGroup");
      ramGroup.AddItem(UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Siege, UnitRoleType.Ram, true), 1, 0.0f);
      ramGroup.SetMinDistance(0.0f);
      ramGroup.SetMaxDistance(0.0f);
      // Each entry in ramPlacements gets one ram, with the civ template value passed as the
      // PlaceAtLoc owner argument.
      for (int i = 0; i < ramPlacements.Count; i++)
      {
         ramGroup.PlaceAtLoc(playerCivTemplate, XMetersToFraction(ramPlacements[i].X), ZMetersToFraction(ramPlacements[i].Z), 1);
      }
      CreateTrigger("buffRamSpeed", true, true);
      TriggerEffect_ModifyProtounit(1, UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Siege, UnitRoleType.Ram, true), ModifyProtoUnitFields.Speed, 1.5f);// 1.5 fewd speed for Ram

      // Place mediumGroup
      ObjectDef mediumGroup = new ObjectDef("mediumGroup");
      mediumGroup.AddItem(UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Infantry, UnitRoleType.AntiCavalry, true), 2, 3.0f);
      mediumGroup.AddItem(UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Infantry, UnitRoleType.AntiInfantry, true), 3, 5.0f);
      mediumGroup.SetMinDistance(0.0f);
      mediumGroup.SetMaxDistance(0.0f);
      // Caps the count at the number of candidates, so the loop below never asks for more spots
      // than exist.
      if (mediumGroupUnits > mediumGroupPlacements.Count)
         mediumGroupUnits = mediumGroupPlacements.Count;
      for (int i = 0; i < mediumGroupUnits; i++)
      {
         // Picks a random remaining index and removes it after placing, so no spot is used twice.
         // RandInt is given Count - 1 as the upper bound, and the list shrinks by one each time.
         int current = RandInt(0, mediumGroupPlacements.Count - 1);
         mediumGroup.PlaceAtLoc(playerCivTemplate, XMetersToFraction(mediumGroupPlacements[current].X), ZMetersToFraction(mediumGroupPlacements[current].Z), 1);
         mediumGroupPlacements.RemoveAt(current);
      }

      // Place smallGroup
      ObjectDef smallGroup = new ObjectDef("smallGroup");
      smallGroup.AddItem(UtilsCH_GetCivUnitByClassAndRole(playerCivTemplate, UnitClassType.Infantry, UnitRoleType.AntiCavalry, true), 4, 5.0f);
      smallGroup.SetMinDistance(0.0f);
      smallGroup.SetMaxDistance(0.0f);
      // This fixed group is always placed, in addition to the random picks below, and player 1
      // gets a small revealer on the same spot so it can be seen from the start.
      Vector<float> firstLoc = new Vector<float>(72, 084);
      smallGroup.PlaceAtLoc(playerCivTemplate, XMetersToFraction(firstLoc.X), ZMetersToFraction(firstLoc.Z), 1);
      ObjectDef firstGroupRevealer = new ObjectDef("firstGroupRevealer");
      firstGroupRevealer.AddItem("Qst_RevealerSmall", 1, 1.0f);
      firstGroupRevealer.SetMinDistance(0.0f);
      firstGroupRevealer.SetMaxDistance(0.0f);
      firstGroupRevealer.PlaceAtLoc(1, XMetersToFraction(firstLoc.X), ZMetersToFraction(firstLoc.Z), 1);
      // Same clamp-and-remove pattern as the medium groups; 25 of the 31 candidates are used,
      // leaving 6 empty.
      if (smallGroupUnits > smallGroupPlacements.Count)
         smallGroupUnits = smallGroupPlacements.Count;
      for (int i = 0; i < smallGroupUnits; i++)
      {
         int current = RandInt(0, smallGroupPlacements.Count - 1);
         smallGroup.PlaceAtLoc(playerCivTemplate, XMetersToFraction(smallGroupPlacements[current].X), ZMetersToFraction(smallGroupPlacements[current].Z), 1);
         smallGroupPlacements.RemoveAt(current);
      }

      // Places objects of the quest target class with a distance value of 0.0, after all units
      // placed by this method.
      PlaceExternalObjects(mQuestTargetClass, 0.0f);
      
	  //Hack to leverage new gaia tower health formula
	  UtilsGT_Init();
	  
	  //Fortress buff
      CreateTrigger("buffFortress", true, true);
      // Applies to player 2's fortress prototype, chosen by the same civ lookup as the replacement
      // for "Gr_Bldg_Fortress".
      TriggerEffect_ModifyProtounit(2, UtilsCH_GetFortress(playerCivTemplate), ModifyProtoUnitFields.Hitpoints, 8000);// Give the fortress 8000 hitpoints.
      SetStatusText("Done.", 1.0f);
   }

   /// <summary>
   /// Adds base terrain textures.
   /// </summary>
   private void FinishMapVisuals()
   {
      // One constraint instance is shared by every base patch below, keeping each patch 2.0 away
      // from objects of type Tree.
      Constraint forestToBase = new TypeDistanceConstraint("AvoidForest", "Tree", 2.0f);

      // Passage Terrain
      Area passageTerrain = new Area("BaseMap");
      // Full size at the centre, so this single area covers the whole map with forestMix before
      // the patches are laid on top.
      passageTerrain.SetSize(1f, 1f);
      passageTerrain.SetLocation(0.5f, 0.5f);
      passageTerrain.SetMix(forestMix); // Overridden by OT areas
      passageTerrain.Build();

      // Player1 base areas.
      for (int tileX = 1; tileX <= 5; tileX++)
      {
         for (int tileZ = 1; tileZ <= 5; tileZ++)
         {
            // The centres step by 0.2 starting at 0.1: tileX = 1 gives 0.1 and tileX = 5 gives
            // 0.9, a 5x5 grid set inside the map edges.
            float xLoc = 0.1f + (tileX - 1) * 0.2f;
            float zLoc = 0.1f + (tileZ - 1) * 0.2f;
            Area landTerrain = new Area("OT_P1_" + tileX + "_" + tileZ + "_Main");
            // A minimum of 0 lets a patch come out very small, for example when the forest
            // constraint leaves little room, with 0.08 of the map as the upper limit.
            landTerrain.SetSize(0, 0.08f);
            landTerrain.SetLocation(xLoc, zLoc);
            landTerrain.SetCoherence(0.3f);
            landTerrain.SetSmoothDistance(1);
            landTerrain.AddConstraint(forestToBase);

            landTerrain.SetMix(baseMix);
            landTerrain.Build();
         }
      }

      // Player2 base areas.
      for (int tileX = 0; tileX <= 5; tileX++)
      {
         for (int tileZ = 0; tileZ <= 5; tileZ++)
         {
            float xLoc = 0.0f + tileX * 0.2f;
            float zLoc = 0.0f + tileZ * 0.2f;
            Area landTerrain = new Area("OT_P2_" + tileX + "_" + tileZ + "_Main");
            landTerrain.SetSize(0, 0.08f);
            landTerrain.SetLocation(xLoc, zLoc);
            landTerrain.SetCoherence(0.3f);
            landTerrain.SetSmoothDistance(1);
            landTerrain.AddConstraint(forestToBase);
            
            // Both grids use baseMix, so together they lay a close pattern of base terrain over
            // the forest mix, broken only where trees hold it back.
            landTerrain.SetMix(baseMix);
            landTerrain.Build();
         }
      }
   }
}
