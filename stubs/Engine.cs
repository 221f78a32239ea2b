// Stand-in for the game engine that hosts random map scripts, which can't be had here. It is not
// the engine: it holds only the members that src/ calls, builds no terrain and runs no trigger,
// and records what the script asks for so that the example and the tests can read it back.
using System;
using System.Collections.Generic;
using static System.FormattableString;

/// <summary>
/// The engine's base class for a random map script: the engine sets the map variables, calls
/// Main() and builds what the script asked for.
/// </summary>
public abstract class RandomMap
{
   /// <summary>
   /// The map whose script runs on this thread; areas and objects register with it.
   /// </summary>
   [ThreadStatic]
   internal static RandomMap Current;

   public string StatusText;
   public float StatusProgress;
   public int SizeX, SizeZ;
   public string Scenario;
   public bool SkipBeautify;
   public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
   public readonly List<KeyValuePair<string, string>> ObjectReplacements = new List<KeyValuePair<string, string>>();
   public readonly List<Area> Areas = new List<Area>();
   public readonly List<PlacedUnit> Units = new List<PlacedUnit>();
   public readonly List<Trigger> Triggers = new List<Trigger>();

   protected RandomMap()
   {
      Current = this;
   }

   public abstract void Main();

   public void SetStatusText(string text, float progress)
   {
      StatusText = text;
      StatusProgress = progress;
   }

   /// <summary>
   /// Sets the map size in tiles; a tile is 2 meters wide.
   /// </summary>
   public void SetMapSize(int x, int z)
   {
      SizeX = x;
      SizeZ = z;
   }

   public float XMetersToFraction(float meters) => meters / (2.0f * SizeX);

   public float ZMetersToFraction(float meters) => meters / (2.0f * SizeZ);

   /// <summary>
   /// A random integer from min to max, both included.
   /// </summary>
   public int RandInt(int min, int max) => Random.Shared.Next(min, max + 1);

   public static float RandFloat(float min, float max) => min + (float)Random.Shared.NextDouble() * (max - min);

   public string VariableGet(string name, string defaultValue) => Variables.TryGetValue(name, out string value) ? value : defaultValue;

   public void VariableSet(string name, string value) => Variables[name] = value;

   public void AddObjectReplacement(string from, string to) => ObjectReplacements.Add(new KeyValuePair<string, string>(from, to));

   public void InitializeFromScenario(string name) => Scenario = name;

   public void SetSkipBeautify(bool skip) => SkipBeautify = skip;

   public void BuildAllAreas()
   {
      foreach (Area area in Areas)
      {
         if (!area.Built)
            area.Build();
      }
   }

   /// <summary>
   /// The scenario's external objects are not modelled by this stand-in, so there is nothing to
   /// place.
   /// </summary>
   public void PlaceExternalObjects(Class objectClass, float distance)
   {
   }

   /// <summary>
   /// Starts a trigger; the conditions and effects that follow go into it. The settings are kept
   /// as given.
   /// </summary>
   public void CreateTrigger(string name, params object[] settings) => Triggers.Add(new Trigger(name, settings));

   public string GetTriggerLocationString(float x, float z) => Invariant($"{x},{z}");

   public void TriggerCondition_UnitsInAreaOfPosition(string location, int player, string unitType, float distance, string comparison, int count)
   {
      Triggers[Triggers.Count - 1].Conditions.Add(Invariant($"UnitsInAreaOfPosition({location}, {player}, {unitType}, {distance}, {comparison}, {count})"));
   }

   public void TriggerEffect_Convert(int unitId, int player)
   {
      Triggers[Triggers.Count - 1].Effects.Add(Invariant($"Convert({unitId}, {player})"));
   }

   public void TriggerEffect_ModifyProtounit(int player, string protoUnit, ModifyProtoUnitFields field, float value)
   {
      Triggers[Triggers.Count - 1].Effects.Add(Invariant($"ModifyProtounit({player}, {protoUnit}, {field}, {value})"));
   }
}

public class Trigger
{
   public readonly string Name;
   public readonly object[] Settings;
   public readonly List<string> Conditions = new List<string>();
   public readonly List<string> Effects = new List<string>();

   public Trigger(string name, object[] settings)
   {
      Name = name;
      Settings = settings;
   }
}

/// <summary>
/// An area of the map; it registers with the map when made and keeps each value set on it.
/// </summary>
public class Area
{
   public readonly string Name;
   public bool Built;
   public float MinSize, MaxSize, XFraction, ZFraction, BaseHeight, Coherence, MinBlobDistance, MaxBlobDistance;
   public int MinBlobs, MaxBlobs, SmoothDistance, HeightBlend, NoiseOctaves;
   public float NoiseFreq, NoisePersistence, NoiseVariation, NoiseBias, ElevationEdgeFalloffDist, MinForestDensity, MaxForestDensity;
   public bool WarnFailure = true, ElevationRelative;
   public string Mix, TerrainType, WaterType, ForestType;
   public ElevationType ElevationType;
   public readonly List<Constraint> Constraints = new List<Constraint>();
   public readonly List<Class> Classes = new List<Class>();
   public readonly List<Vector<float>> InfluencePoints = new List<Vector<float>>();
   public readonly List<float[]> InfluenceSegments = new List<float[]>();

   public Area(string name)
   {
      Name = name;
      RandomMap.Current.Areas.Add(this);
   }

   public void SetSize(float minSize, float maxSize)
   {
      MinSize = minSize;
      MaxSize = maxSize;
   }

   public void SetLocation(float xFraction, float zFraction)
   {
      XFraction = xFraction;
      ZFraction = zFraction;
   }

   public void SetBlobParams(int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance)
   {
      MinBlobs = minBlobs;
      MaxBlobs = maxBlobs;
      MinBlobDistance = minBlobDistance;
      MaxBlobDistance = maxBlobDistance;
   }

   public void SetElevationNoiseParams(float freq, int octaves, float persistence, float variation, float bias)
   {
      NoiseFreq = freq;
      NoiseOctaves = octaves;
      NoisePersistence = persistence;
      NoiseVariation = variation;
      NoiseBias = bias;
   }

   public void SetForestDensity(float minDensity, float maxDensity)
   {
      MinForestDensity = minDensity;
      MaxForestDensity = maxDensity;
   }

   public void SetMinBlobs(int minBlobs) => MinBlobs = minBlobs;
   public void SetMaxBlobs(int maxBlobs) => MaxBlobs = maxBlobs;
   public void SetMinBlobDistance(float distance) => MinBlobDistance = distance;
   public void SetMaxBlobDistance(float distance) => MaxBlobDistance = distance;
   public void SetBaseHeight(float height) => BaseHeight = height;
   public void SetCoherence(float coherence) => Coherence = coherence;
   public void SetSmoothDistance(int distance) => SmoothDistance = distance;
   public void SetHeightBlend(int blend) => HeightBlend = blend;
   public void SetWarnFailure(bool warn) => WarnFailure = warn;
   public void SetMix(string mix) => Mix = mix;
   public void SetTerrainType(string terrainType) => TerrainType = terrainType;
   public void SetWaterType(string waterType) => WaterType = waterType;
   public void SetForestType(string forestType) => ForestType = forestType;
   public void SetElevationType(ElevationType elevationType) => ElevationType = elevationType;
   public void SetElevationEdgeFalloffDist(float distance) => ElevationEdgeFalloffDist = distance;
   public void SetElevationRelative(bool relative) => ElevationRelative = relative;
   public void AddConstraint(Constraint constraint) => Constraints.Add(constraint);
   public void AddToClass(Class areaClass) => Classes.Add(areaClass);
   public void AddInfluencePoint(float xFraction, float zFraction) => InfluencePoints.Add(new Vector<float>(xFraction, zFraction));
   public void AddInfluenceSegment(float xFraction1, float zFraction1, float xFraction2, float zFraction2) => InfluenceSegments.Add(new[] { xFraction1, zFraction1, xFraction2, zFraction2 });

   /// <summary>
   /// Marks the area built; the stand-in paints no terrain, so building never fails.
   /// </summary>
   public bool Build()
   {
      Built = true;
      return true;
   }
}

/// <summary>
/// One unit that an ObjectDef placed.
/// </summary>
public class PlacedUnit
{
   public int Id, Player;
   public string Def, Proto;
   public float XFraction, ZFraction;
}

/// <summary>
/// A definition of objects to place: a list of items, each a proto unit with a count.
/// </summary>
public class ObjectDef
{
   public readonly string Name;
   public float MinDistance, MaxDistance;
   public readonly List<Class> Classes = new List<Class>();
   private readonly List<KeyValuePair<string, int>> items = new List<KeyValuePair<string, int>>();
   private readonly List<int> unitsPlaced = new List<int>();

   public ObjectDef(string name)
   {
      Name = name;
   }

   public void AddItem(string protoUnit, int count, float distance) => items.Add(new KeyValuePair<string, int>(protoUnit, count));
   public void AddToClass(Class objectClass) => Classes.Add(objectClass);
   public void SetMinDistance(float distance) => MinDistance = distance;
   public void SetMaxDistance(float distance) => MaxDistance = distance;

   /// <summary>
   /// Places groups copies of the items for the player at the spot and returns the number of
   /// groups placed.
   /// </summary>
   public int PlaceAtLoc(int player, float xFraction, float zFraction, int groups)
   {
      List<PlacedUnit> units = RandomMap.Current.Units;
      for (int group = 0; group < groups; group++)
      {
         foreach (KeyValuePair<string, int> item in items)
         {
            for (int i = 0; i < item.Value; i++)
            {
               PlacedUnit unit = new PlacedUnit { Id = units.Count + 1, Def = Name, Player = player, Proto = item.Key, XFraction = xFraction, ZFraction = zFraction };
               units.Add(unit);
               unitsPlaced.Add(unit.Id);
            }
         }
      }
      return groups;
   }

   public int GetUnitPlaced(int index) => unitsPlaced[index];
}

public class Class
{
   public readonly string Name;

   public Class(string name)
   {
      Name = name;
   }
}

public class Constraint
{
}

/// <summary>
/// Keeps an object at least distance away from units of the given type.
/// </summary>
public class TypeDistanceConstraint : Constraint
{
   public readonly string Name, UnitType;
   public readonly float Distance;

   public TypeDistanceConstraint(string name, string unitType, float distance)
   {
      Name = name;
      UnitType = unitType;
      Distance = distance;
   }
}

public class Vector<T>
{
   public T X, Z;

   public Vector(T x, T z)
   {
      X = x;
      Z = z;
   }
}

public enum ElevationType
{
   ELEVATION_NONE,
}

public enum ModifyProtoUnitFields
{
   Speed,
   Hitpoints,
   MeleeDamage,
   RangedDamage,
}
