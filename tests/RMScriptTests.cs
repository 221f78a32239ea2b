using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RMScriptTests
{
   /// <summary>
   /// Constructing an RMScript makes it RandomMap.Current for this thread, so the areas and units
   /// Main creates register with this script. The pairs become map variables before Main runs, as
   /// the engine would hand them over.
   /// </summary>
   private static RMScript generate(params (string name, string value)[] variables)
   {
      RMScript script = new RMScript();
      foreach ((string name, string value) in variables)
         script.VariableSet(name, value);
      script.Main();
      return script;
   }

   /// <summary>
   /// PlaceAtLoc gives every unit of one call the same spot, so this counts placement spots rather
   /// than units. For example, 26 small groups of 4 units give 104 units but 26 spots. Two calls at
   /// the same spot count once.
   /// </summary>
   private static int spots(RMScript script, string def)
   {
      return script.Units.Where(u => u.Def == def).Select(u => (u.XFraction, u.ZFraction)).Distinct().Count();
   }

   [Fact]
   public void GeneratesTheMapFromTheScenario()
   {
      RMScript script = generate(("scenarioFile", "quest"));

      Assert.Equal(("Done.", 1.0f), (script.StatusText, script.StatusProgress));
      Assert.Equal("quest", script.Scenario);
      List<Area> built = script.Areas.Where(a => a.Built).ToList();
      Assert.Equal(62, built.Count);
      // The terrain is identified by matching the BaseMap area's mix against each terrain's
      // forestMix. Single fails if no terrain or more than one terrain has that forest mix.
      TerrainData terrain = script.terrainList.Values.Single(t => t.forestMix == built.Single(a => a.Name == "BaseMap").Mix);
      Assert.All(built.Where(a => a.Name.StartsWith("OT_")), a => Assert.Equal(terrain.baseMix, a.Mix));
      Assert.Equal(61, built.Count(a => a.Name.StartsWith("OT_")));

      List<PlacedUnit> start = script.Units.Where(u => u.Def == "player1Start").ToList();
      Assert.All(start, u => Assert.Equal((1, 39 / 600f, 50 / 600f), (u.Player, u.XFraction, u.ZFraction)));
      Assert.Equal(new[] { "Gr_Cavalry_Scout", "NPC_MercenaryHealer" }, start.Select(u => u.Proto).Distinct().Order());
      Assert.Equal(12, start.Count);

      PlacedUnit palintonon = script.Units.Single(u => u.Def == "palintonon");
      Assert.Equal(7, palintonon.Player);
      Trigger convert = script.Triggers.Single(t => t.Name == "convertPalintonon");
      Assert.Equal(new[] { $"Convert({palintonon.Id}, 1)" }, convert.Effects);
      Assert.Equal(new[] { "LogicalTypeNeededForVictory", "LogicalTypeScout" },
         convert.Conditions.Select(c => c.Split(", ")[2]));

      Assert.Equal(6, script.Units.Count(u => u.Def == "ramGroup"));
      Assert.Equal(6, spots(script, "ramGroup"));
      Assert.Equal(15 * 5, script.Units.Count(u => u.Def == "mediumGroup"));
      Assert.Equal(15, spots(script, "mediumGroup"));
      Assert.Equal(26 * 4, script.Units.Count(u => u.Def == "smallGroup"));
      Assert.Equal(26, spots(script, "smallGroup"));
      PlacedUnit revealer = script.Units.Single(u => u.Def == "firstGroupRevealer");
      PlacedUnit firstSmall = script.Units.First(u => u.Def == "smallGroup");
      Assert.Equal((1, 72 / 600f, 84 / 600f), (revealer.Player, revealer.XFraction, revealer.ZFraction));
      // The revealer must sit exactly on the first small group's spot, so it shows that group to
      // player 1.
      Assert.Equal((firstSmall.XFraction, firstSmall.ZFraction), (revealer.XFraction, revealer.ZFraction));

      // The drawn civ's code is the part of the first replacement's target before its first
      // underscore. For example, Vy_Bldg_WallConnector gives Vy.
      string civ = script.ObjectReplacements[0].Value.Split('_')[0];
      Assert.Equal(new[] { $"ModifyProtounit(2, {civ}_Bldg_Fortress, Hitpoints, 8000)" },
         script.Triggers.Single(t => t.Name == "buffFortress").Effects);
      Assert.Equal(7, script.ObjectReplacements.Count);
      Assert.All(script.ObjectReplacements, r => Assert.Equal(("Gr_", civ + "_"), (r.Key[..3], r.Value[..3])));
      Assert.All(script.Units.Where(u => u.Player != 1), u => Assert.StartsWith($"NPC_{civ}_", u.Proto));
      Assert.All(script.Triggers.Where(t => t.Name.StartsWith("buff")).SelectMany(t => t.Effects), e => Assert.Contains($"{civ}_", e));
   }

   [Fact]
   public void StopsWithoutAScenarioFile()
   {
      RMScript script = generate();

      // Without scenarioFile, the script reports failure and leaves no area built and no unit
      // placed.
      Assert.Equal(("Failed to load. Invalid scenarioFile.", 1.0f), (script.StatusText, script.StatusProgress));
      Assert.Null(script.Scenario);
      Assert.DoesNotContain(script.Areas, a => a.Built);
      Assert.Empty(script.Units);
   }

   /// <summary>
   /// A null row sets no playerLevel, so the default level applies. The level is clamped and
   /// divided by the levels per tier, so rows with equal expected values, such as 40 and 55, fall
   /// in one tier.
   /// </summary>
   [Theory]
   [InlineData(null, "150", "0.18", "0.15")]
   [InlineData("12", "150", "0.18", "0.15")]
   [InlineData("27", "180", "0.18", "0.15")]
   [InlineData("40", "700", "0.7", "0.7")]
   [InlineData("55", "700", "0.7", "0.7")]
   public void GivesNuggetGuardiansThePlayerLevelsTier(string playerLevel, string hp, string melee, string ranged)
   {
      RMScript script = playerLevel == null ? generate(("scenarioFile", "quest")) : generate(("scenarioFile", "quest"), ("playerLevel", playerLevel));

      // Effects are recorded with invariant formatting, so 0.18 prints with a dot whatever the
      // culture.
      Assert.Equal(new[]
      {
         $"ModifyProtounit(0, LogicalTypeNugget, Hitpoints, {hp})",
         $"ModifyProtounit(0, LogicalTypeNugget, MeleeDamage, {melee})",
         $"ModifyProtounit(0, LogicalTypeNugget, RangedDamage, {ranged})",
      }, script.Triggers.Single(t => t.Effects.Any(e => e.Contains("LogicalTypeNugget"))).Effects);
   }
}
