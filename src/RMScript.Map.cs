using System.Collections.Generic;
using System.Linq;

public partial class RMScript : RandomMap
{
   private Class mClassPlayer;
   private Class mClassHill;
   private Class mClassIsland;
   private Class mClassPath;
   private Class mQuestTargetClass;
   private string forestMix;
   private string baseMix;

   /// <summary>
   /// Creates the classes that the script adds areas and objects to.
   /// </summary>
   private void createRandomMapClasses()
   {
      mClassPlayer = new Class("player");
      mClassHill = new Class("hill");
      mClassIsland = new Class("island");
      mClassPath = new Class("path");
      mQuestTargetClass = new Class("quest target");
   }

   /// <summary>
   /// Picks one terrain at random, from the given region only when one is given, and when
   /// setMixes is true takes its base and forest mixes for the map.
   /// </summary>
   private TerrainData GetRandomTerrain(bool setMixes, TerrainPickerRegionType? region)
   {
      if (terrainList.Count == 0)
      {
         foreach (TerrainData data in new[]
         {
            new TerrainData("meadow", TerrainPickerRegionType.Temperate, "meadow_grass", "meadow_forest_floor"),
            new TerrainData("steppe", TerrainPickerRegionType.Arid, "steppe_dry_grass", "steppe_scrub"),
            new TerrainData("dunes", TerrainPickerRegionType.Arid, "dunes_sand", "dunes_palm_floor"),
            new TerrainData("jungle", TerrainPickerRegionType.Tropical, "jungle_moss", "jungle_undergrowth"),
         })
         {
            terrainList.Add(data.name, data);
         }
      }

      List<TerrainData> choices = terrainList.Values.Where(t => region == null || t.regionType == region).ToList();
      TerrainData terrain = choices[RandInt(0, choices.Count - 1)];
      if (setMixes)
      {
         baseMix = terrain.baseMix;
         forestMix = terrain.forestMix;
      }
      return terrain;
   }

   /// <summary>
   /// Builds desiredForestCount separate forest areas named forestName plus an index, in the
   /// manner of createWaterType: a location is used only when both fractions are non-negative.
   /// </summary>
   private void createForest(List<Constraint> constraints, string forestName, int desiredForestCount, float minFraction, float maxFraction,
      string forestTypeName, float minDensity, float maxDensity, float height, int minBlobs, int maxBlobs, float minBlobDistance,
      float maxBlobDistance, float coherence, int smoothDistance, float xLocFraction, float zLocFraction, bool elevationRelative,
      float elevationEdgeFalloffDist, bool warnFailure)
   {
      for (int i = 0; i < desiredForestCount; i++)
      {
         Area forestArea = new Area(forestName + i);
         forestArea.SetSize(minFraction, maxFraction);
         forestArea.SetForestType(forestTypeName);
         forestArea.SetForestDensity(minDensity, maxDensity);
         forestArea.SetBaseHeight(height);
         forestArea.SetElevationRelative(elevationRelative);
         forestArea.SetElevationEdgeFalloffDist(elevationEdgeFalloffDist);
         forestArea.SetMinBlobs(minBlobs);
         forestArea.SetMaxBlobs(maxBlobs);
         forestArea.SetMinBlobDistance(minBlobDistance);
         forestArea.SetMaxBlobDistance(maxBlobDistance);
         if (xLocFraction >= 0.0f && zLocFraction >= 0.0f)
         {
            forestArea.SetLocation(xLocFraction, zLocFraction);
         }
         forestArea.SetCoherence(coherence);
         forestArea.SetSmoothDistance(smoothDistance);
         forestArea.SetWarnFailure(warnFailure);

         // Add constraints.
         if (constraints != null)
         {
            foreach (Constraint c in constraints)
            {
               forestArea.AddConstraint(c);
            }
         }

         // Build it.
         forestArea.Build();
      }
   }
}

/// <summary>
/// The kind of land a terrain belongs to.
/// </summary>
public enum TerrainPickerRegionType
{
   Temperate,
   Arid,
   Tropical,
}

/// <summary>
/// One terrain the picker can choose: its mixes for open ground and for forests.
/// </summary>
public class TerrainData
{
   public string name;
   public TerrainPickerRegionType regionType;
   public string baseMix;
   public string forestMix;

   public TerrainData(string name, TerrainPickerRegionType regionType, string baseMix, string forestMix)
   {
      this.name = name;
      this.regionType = regionType;
      this.baseMix = baseMix;
      this.forestMix = forestMix;
   }
}

/// <summary>
/// The animals of one region; the script keeps a list of them by region.
/// </summary>
public class AnimalCollective
{
}

/// <summary>
/// A point of influence on the map, in fractions of its size.
/// </summary>
public class InfluencePoint
{
   public float xFraction;
   public float zFraction;
}

/// <summary>
/// A segment of influence on the map, from point 1 to point 2, in fractions of its size.
/// </summary>
public class InfluenceSegment
{
   public float xFraction1;
   public float zFraction1;
   public float xFraction2;
   public float zFraction2;

   public InfluenceSegment(float xFraction1, float zFraction1, float xFraction2, float zFraction2)
   {
      this.xFraction1 = xFraction1;
      this.zFraction1 = zFraction1;
      this.xFraction2 = xFraction2;
      this.zFraction2 = zFraction2;
   }

   /// <summary>
   /// The point at t along the segment: 0 is point 1 and 1 is point 2.
   /// </summary>
   public void GetPoint(float t, out float xFraction, out float zFraction)
   {
      xFraction = xFraction1 + (xFraction2 - xFraction1) * t;
      zFraction = zFraction1 + (zFraction2 - zFraction1) * t;
   }

   public void GetMidpoint(out float xFraction, out float zFraction)
   {
      GetPoint(0.5f, out xFraction, out zFraction);
   }
}

/// <summary>
/// Whether the create helpers build each area as it is made or all of them together at the end.
/// </summary>
public enum buildTerrainSettings
{
   eBuildIndividual,
   eBuildAllAreas,
}
